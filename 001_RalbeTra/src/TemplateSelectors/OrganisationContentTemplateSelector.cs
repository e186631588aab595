/*
 * Chooses the content layout for an organisation tab from the tab's Id, using whatever templates
 * were assigned to the four properties.
 */
using RalbeTra.Models;
using Xamarin.Forms;
using Tab = RalbeTra.Models.Tab;

namespace RalbeTra.TemplateSelectors
{
    public class OrganisationContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WebContentTemplate { get; set; }
        public DataTemplate NewsListTemplate { get; set; }
        public DataTemplate EventsListTemplate { get; set; }
        public DataTemplate CommitteListTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not a Tab, and Tabs whose Id is outside 1 to 4, fall back to the web
            // content template.
            var items = item as Tab;
            if (items != null)
            {
                // Id mapping: 1 web content, 2 news list, 3 events list, 4 CommitteListTemplate.
                if(items.Id == 1)
                {
                    return WebContentTemplate;
                }
                if(items.Id == 2)
                {
                    return NewsListTemplate;
                }
                if (items.Id == 3)
                {
                    return EventsListTemplate;
                }
                if(items.Id == 4)
                {
                    return CommitteListTemplate;
                }
            }
            // An unassigned property yields null here, just as in the branches above.
            return WebContentTemplate; ;
        }
    }
}

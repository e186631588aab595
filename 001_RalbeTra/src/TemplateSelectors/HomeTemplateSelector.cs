/*
 * Chooses the row view for each home-feed item by the item's exact runtime type, and gives the
 * chosen template the home view model's item-selected command so tapping a row reaches it.
 */
using RalbeTra.ViewModels;
using RalbeTra.Views.Templates;
using Xamarin.Forms;

namespace RalbeTra.TemplateSelectors
{
    public class HomeTemplateSelector : DataTemplateSelector
    {     
        private readonly DataTemplate newsTemplate;
        private readonly DataTemplate eventTemplate;
        private readonly DataTemplate organisationTemplate;
        private readonly DataTemplate electionTemplate;
        private readonly DataTemplate featureTemplate;

        /// <summary>
        /// Each template is built once here and reused for every item, so choosing a template
        /// creates no new objects.
        /// </summary>
        public HomeTemplateSelector()
        {
            newsTemplate = new DataTemplate(typeof(NewsRowView));
            eventTemplate = new DataTemplate(typeof(EventRowView));
            featureTemplate = new DataTemplate(typeof(FeaturedRowView));
            organisationTemplate = new DataTemplate(typeof(OrganisationHomeRowView));
            electionTemplate = new DataTemplate(typeof(ElectionRowView));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // item must not be null, because its runtime type decides the choice.
            var type = item.GetType();

            DataTemplate template;

            // Types are compared exactly, so a subclass of one of these DTOs, like any type not
            // listed, gets the featured row.
            if (type == typeof(Models.NewsListItemDto))
                template = newsTemplate;
            else if (type == typeof(Models.EventListItemDto))
                template = eventTemplate;
            else if (type == typeof(Models.OrganisationListItemDto))
                template = organisationTemplate;
            else if (type == typeof(Models.ElectionListItemDto))
                template = electionTemplate;
            else
                template = featureTemplate;

            // The command is set on the shared template, so it applies to every row made from it;
            // the container's BindingContext must be a HomeViewModel or the cast throws.
            template.SetValue(Views.Templates.BaseRow.ItemSelectedCommandProperty, ((HomeViewModel)container.BindingContext).ItemSelectedCommand);

            return template;
        }
    }
}

using Xamarin.Forms;

namespace RalbeTra.Views.Templates
{
    /// <summary>
    /// An event row on a society's page; a tap runs the page's ItemSelectedCommand.
    /// </summary>
    public class OrgEventsTemplate : EventRowView
    {
        public OrgEventsTemplate()
        {
            SetBinding(ItemSelectedCommandProperty, new Binding("BindingContext.ItemSelectedCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(OrganisationDetailView))));
        }
    }
}

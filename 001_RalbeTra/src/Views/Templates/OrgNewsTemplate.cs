using Xamarin.Forms;

namespace RalbeTra.Views.Templates
{
    /// <summary>
    /// A news row on a society's page; a tap runs the page's ItemSelectedCommand.
    /// </summary>
    public class OrgNewsTemplate : NewsRowView
    {
        public OrgNewsTemplate()
        {
            SetBinding(ItemSelectedCommandProperty, new Binding("BindingContext.ItemSelectedCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(OrganisationDetailView))));
        }
    }
}

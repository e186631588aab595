/*
 * Builds row templates for news, events and committees; news and event rows take their selection
 * command from the page's binding context, committee rows get none.
 */
using Xamarin.Forms;
using RalbeTra.Views.Templates;

namespace RalbeTra.Views
{
    public partial class OrganisationDetailView : BasePage
    {
        /// <summary>
        /// Each read of this property builds a new DataTemplate.
        /// </summary>
        DataTemplate NewsTemplate => new DataTemplate(() =>
        {
            var row = new NewsRowView();
            // The binding's source is organisationDetailView, so the path resolves against its
            // BindingContext instead of the row's own.
            row.SetBinding(BaseRow.ItemSelectedCommandProperty,
                new Binding("BindingContext.ItemSelectedCommand", source: organisationDetailView));
            return row;
        });

        DataTemplate EventTemplate => new DataTemplate(() =>
        {
            var row = new EventRowView();
            row.SetBinding(BaseRow.ItemSelectedCommandProperty,
                new Binding("BindingContext.ItemSelectedCommand", source: organisationDetailView));
            return row;
        });

        DataTemplate CommitteeTemplate => new DataTemplate(() => new CommitteeRowView());
    }
}

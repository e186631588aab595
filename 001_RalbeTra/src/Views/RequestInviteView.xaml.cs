/*
 * Code-behind that focuses the entry when the page appears and, on button click, starts the view
 * model's register command without awaiting it.
 */
using RalbeTra.Common;
using RalbeTra.ViewModels;
using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AsyncAwaitBestPractices;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestInviteView : BasePage
    {
        public RequestInviteView ()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Skips focusing while the form is hidden.
            if (mainContainer.IsVisible)
            {
                infoEntry.Focus();
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // BindingContext must be a RequestInviteViewModel, or the cast throws before the
            // command starts.
            infoEntry.Unfocus();
            ((RequestInviteViewModel)BindingContext).RegisterCommand.ExecuteAsync().SafeFireAndForget();
        }
    }
}

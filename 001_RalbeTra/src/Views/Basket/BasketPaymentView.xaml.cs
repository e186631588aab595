  /*
   * Hosts a payment web page and shows a loading indicator while it loads. After each load it
   * reads the value of the element with id ProcessComplete and, if the script returns a result,
   * runs the view model's CompletePaymentCommand.
   */
  using AsyncAwaitBestPractices;
using RalbeTra.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketPaymentView : BasePage
    {
        public BasketPaymentView()
        {
            InitializeComponent();
        }

        void WebviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            loadingIndicator.IsLoading = true;
        }

        void WebviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            loadingIndicator.IsLoading = false;

            if (sender is WebView webView)
            {
                // The check runs without being awaited, so the handler returns at once.
                EvaluateJavaScript(webView).SafeFireAndForget();
            }
        }

        async Task EvaluateJavaScript(WebView webView)
        {
            string result = await webView.EvaluateJavaScriptAsync("document.getElementById('ProcessComplete').value;");

            // Any non-null result completes payment, even an empty string.
            if (result is object)
            {
                await CompletePayment();
            }
        }

        async Task CompletePayment()
        {
            // The cast requires the BindingContext to be a BasketPaymentViewModel; otherwise it
            // throws.
            await ((BasketPaymentViewModel)BindingContext).CompletePaymentCommand.ExecuteAsync();
        }
    }
}

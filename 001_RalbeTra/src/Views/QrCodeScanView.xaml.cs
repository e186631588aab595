/*
 * Code-behind page that hands the text of each scan result to its bound QrCodeScanViewModel for
 * parsing.
 */
using RalbeTra.ViewModels;
using AsyncAwaitBestPractices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrCodeScanView : BasePage
    {
        public QrCodeScanView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast needs BindingContext to be a QrCodeScanViewModel; SafeFireAndForget starts the
        /// parse without awaiting it, so this handler returns at once.
        /// </summary>
        public void Handle_OnScanResult(Result result)
        {
            ((QrCodeScanViewModel)BindingContext)
                .ParseParametersFromQrCode(result.Text)
                .SafeFireAndForget();
        }
    }
}

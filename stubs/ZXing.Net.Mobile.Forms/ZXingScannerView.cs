// Stands in for ZXing.Net.Mobile.Forms' ZXingScannerView: the camera preview that reports the codes it reads.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// The phone's camera calls RaiseScanResult when it sees a code; OnScanResult is raised, on the
    /// caller's thread, only while IsScanning is true.
    /// </summary>
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(
                nameof(IsScanning),
                typeof(bool),
                typeof(ZXingScannerView),
                false);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>
        /// Reports a code the camera read. Returns whether it was delivered (IsScanning was true).
        /// </summary>
        public bool RaiseScanResult(global::ZXing.Result result)
        {
            if (result == null || !IsScanning)
            {
                return false;
            }

            OnScanResult?.Invoke(result);
            return true;
        }

        /// <summary>
        /// Reports a code holding text, read as the given format (QR code unless told).
        /// </summary>
        public bool RaiseScanResult(string text, global::ZXing.BarcodeFormat format = global::ZXing.BarcodeFormat.QR_CODE)
        {
            return RaiseScanResult(new global::ZXing.Result(text, null, null, format));
        }
    }
}

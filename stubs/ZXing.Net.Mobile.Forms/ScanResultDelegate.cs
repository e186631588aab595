// Stands in for ZXing.Net.Mobile.Forms' ScanResultDelegate: the handler type of ZXingScannerView.OnScanResult.
namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(global::ZXing.Result result);
}

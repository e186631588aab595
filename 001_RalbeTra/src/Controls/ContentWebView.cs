/*
 * Keeps local file navigations inside the web view and, when external launching is on or the app
 * runs on Android, opens other addresses in the system browser instead.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public class ContentWebView : WebView
    {
        private bool launchExternally;

        public ContentWebView()
        {
            Navigating += WebView_Navigating;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs args)
        {
            if (args.Url.StartsWith("file://"))
                return;
            else if (launchExternally || DeviceInfo.Platform == DevicePlatform.Android)
            {
                Browser.OpenAsync(new Uri(args.Url));
                // Cancelling stops the web view from also loading the page it handed to the
                // browser.
                args.Cancel = true;
            }
        }

        public void SetShouldLaunchExternally(bool launchExternally)
        {
            this.launchExternally = launchExternally;
        }
    }
}

// Stand-in for Xamarin.Essentials.Share, Email and Browser: the phone reports what was shared, mailed or opened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrEmpty(request.Text) && string.IsNullOrEmpty(request.Uri))
                throw new ArgumentException("Both the text and the uri are empty.", nameof(request));

            var shared = string.Join(" ", new[] { request.Text, request.Uri }.Where(p => !string.IsNullOrEmpty(p)));
            var title = string.IsNullOrEmpty(request.Title) ? string.Empty : $" (title \"{request.Title}\")";
            Phone.Report($"shared: {shared}{title}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var to = message?.To == null ? string.Empty : string.Join(", ", message.To.Where(p => !string.IsNullOrEmpty(p)));
            // Only reports the non-empty recipients and completes at once, where
            // Xamarin.Essentials opens the phone's mail composer.
            Phone.Report($"e-mail to {to}");
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Phone.Report($"opened {uri.AbsoluteUri}");
            return Task.CompletedTask;
        }
    }
}

/*
 * Shows a one-button message popup. Prepare copies a Message's text and picks an icon glyph and
 * colour pair from IsSuccess, and CloseCommand navigates back to dismiss the popup.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class MessagePopupViewModel : ViewModelBase<Message>
    {
        private string message;

        public MessagePopupViewModel()
        {
            CloseCommand = new AsyncCommand(Close);
        }

        public AsyncCommand CloseCommand { get; }
        public string CloseCommandText => AppResources.Ok;
        public string Message { get => message; set => SetProperty(ref message, value); }
        /// <summary>
        /// Icon and IconColor raise no change notification, so they reach the view only when they
        /// are set before it binds, as Prepare does.
        /// </summary>
        public string Icon { get; set; }
        public string IconColor { get; set; }

        public override void Prepare(Message message)
        {
            Message = message.Text;
            if (message.IsSuccess)
            {
                Icon = "\uF5E0";
                IconColor = "#56C894";
            }
            else
            {
                Icon = "\uF159";
                IconColor = "#F44336";
            }
        }

        public Task Close()
        {
            return NavigationService.NavigateBackAsync();
        }
    }
}

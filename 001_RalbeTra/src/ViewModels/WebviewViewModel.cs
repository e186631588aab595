/*
 * Drives a web page view: Prepare copies the title and address from a ParameterString and sets
 * close-button visibility from its flag, while the close command navigates back.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class WebviewViewModel : ViewModelBase<ParameterString>
    {
        string webAddress;
        bool closeButtonVisible;
        public WebviewViewModel()
        {
            CloseCommand = new AsyncCommand(Close);
            // Stays visible unless Prepare receives HideCloseButton true.
            CloseButtonVisible = true;
        }
        public bool CloseButtonVisible
        {
            get => closeButtonVisible;
            set => SetProperty(ref closeButtonVisible, value);
        }
        public AsyncCommand CloseCommand{ get; }
        public string WebAddress
        {
            get => webAddress;
            set => SetProperty(ref webAddress, value);
        }
        
        public override void Prepare(ParameterString parameter)
         {
            Title = parameter.Title;
            WebAddress = parameter.ParameterValue;
            CloseButtonVisible = !parameter.HideCloseButton;
         }

        async Task Close()
        {
            // Closing only navigates back; WebAddress and the button flag are left as they are.
            await NavigationService.NavigateBackAsync();
        }
    }
}

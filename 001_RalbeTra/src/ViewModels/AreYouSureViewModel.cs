/*
 * A yes/no confirmation popup. Prepare copies the message and button captions from an AreYouSure
 * request. Each of the two commands closes the popup, returning true for yes and false for no as
 * the popup's bool result.
 */
using AsyncAwaitBestPractices.MVVM;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class AreYouSureViewModel : ViewModelBase<AreYouSure, bool>
    {
        private string message;
        private string yesCommandText;
        private string noCommandText;

        public AreYouSureViewModel()
        {
            NoCommand = new AsyncCommand(() => ClosePopup(false));
            YesCommand = new AsyncCommand(() => ClosePopup(true));
        }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        public AsyncCommand YesCommand { get; }
        public AsyncCommand NoCommand { get; }
        public string NoCommandText
        {
            get => noCommandText;
            set => SetProperty(ref noCommandText, value);
        }

        public string YesCommandText
        {
            get => yesCommandText;
            set => SetProperty(ref yesCommandText, value);
        }

        /// <summary>
        /// A null caption falls back to the localised Ok or Cancel text, so callers only need to
        /// set Message. An empty string is kept as given.
        /// </summary>
        public override void Prepare(AreYouSure areYouSure)
        {
            Message = areYouSure.Message;
            YesCommandText = areYouSure.YesCommandLabel ?? AppResources.Ok;
            NoCommandText = areYouSure.NoCommandLabel ?? AppResources.Cancel;
        }

        public Task ClosePopup(bool sure)
        {
            return SetResultAndClose(sure);
        }
    }
}

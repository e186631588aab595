/*
 * Confirmation step for a referendum vote. It holds the chosen MotionChoice for display and closes
 * with a bool result: true from ConfirmCommand, false from CancelCommand. The ballot page awaits
 * that result before posting the vote.
 */
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class ReferendumConfirmViewModel : ViewModelBase<MotionChoice, bool>
    {
        public ReferendumConfirmViewModel() 
            : base()
        {
            CancelCommand = new AsyncCommand(ExecuteCancelCommand);
            ConfirmCommand = new AsyncCommand(ExecuteConfirmCommand);
        }

        public AsyncCommand CancelCommand { get; }

        public string CancelCommandLabel => AppResources.Cancel;

        public AsyncCommand ConfirmCommand { get; }

        public string ConfirmCommandLabel => AppResources.Confirm_Vote;

        public MotionChoice Choice { get; set; }

        /// <summary>
        /// Choice is the object the ballot page passes in, so the view shows the selection being
        /// confirmed.
        /// </summary>
        public override void Prepare(MotionChoice parameter)
        {
            base.Prepare(parameter);
            Choice = parameter;
        }

        private async Task ExecuteCancelCommand()
        {
            await SetResultAndClose(false);
        }

        private async Task ExecuteConfirmCommand()
        {
            await SetResultAndClose(true);
        }
    }
}

/*
 * Confirmation page shown before a vote is cast. The ballot screen navigates here with its chosen
 * candidates and awaits a bool. Prepare stores the list for display, and both commands end the
 * page through SetResultAndClose: true confirms and false cancels. ElectionBallotViewModel uses
 * that result to decide whether to submit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class ElectionConfirmVoteViewModel : ViewModelBase<List<ElectionCandidate>, bool>
    {
        #region Private Fields

        private List<ElectionCandidate> candidates;

        #endregion

        #region Public Properties

        public AsyncCommand CancelCommand { get; }

        public string CancelCommandLabel => AppResources.Cancel;

        public List<ElectionCandidate> Candidates
        {
            get => candidates;
            set => SetProperty(ref candidates, value);
        }

        public AsyncCommand ConfirmCommand { get; }

        public string ConfirmCommandLabel => AppResources.Confirm_Vote;

        #endregion

        #region Constructor

        public ElectionConfirmVoteViewModel()
        {
            CancelCommand = new AsyncCommand(ExecuteCancelCommand);
            ConfirmCommand = new AsyncCommand(ExecuteConfirmCommand);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Receives the selection list in preference order, as built by the ballot screen, so the
        /// page can show the ranking.
        /// </summary>
        public override void Prepare(List<ElectionCandidate> candidates)
        {
            Candidates = candidates;
        }

        async Task ExecuteCancelCommand() => await SetResultAndClose(false);

        async Task ExecuteConfirmCommand() => await SetResultAndClose(true);

        #endregion

    }
}

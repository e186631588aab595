/*
 * Shows the signed-in member's identifiers. The navigation parameter becomes the page title, then
 * the identifiers are fetched from the member service into Member for binding. IsBusy is set for
 * the length of the call. A failed fetch is reported to analytics and leaves Member as it was.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Member;
using RalbeTra.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class StudentBarcodeViewModel : ViewModelBase<string>
    {
        private readonly IMemberService memberService;
        private readonly IAnalyticsService analyticsService;

        public StudentBarcodeViewModel(IMemberService memberService,
            IAnalyticsService analyticsService)
        {
            this.memberService = memberService;
            this.analyticsService = analyticsService;
        }

        private MemberIdentifier member;
        public MemberIdentifier Member
        {
            get => member;
            set => SetProperty(ref member, value);
        }

        public override async Task InitialiseAsync(string parameter)
        {
            Title = parameter;
            // Title is set first, so it appears while the identifiers are still loading.
            await LoadMemberIdentifiers().ConfigureAwait(false);
        }

        private async Task LoadMemberIdentifiers()
        {
            IsBusy = true;

            try
            {
                MemberIdentifier memberIdentifiers = await memberService.GetMemberIdentifiers().ConfigureAwait(false);
                Member = memberIdentifiers;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
            // Reached after both the success and the caught path, so the busy state clears once
            // the call ends.
            IsBusy = false;
        }
    }
}

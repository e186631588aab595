/*
 * Lists elections and referendums through the shared infinite-list base, which gets its loader in
 * Prepare, and opens the matching detail page for a tapped item.
 */
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Election;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class ElectionsViewModel : InfiniteListViewModel<ElectionListItemDto>
    {
        readonly IElectionService electionService;
        public ElectionsViewModel(IElectionService electionService, IAnalyticsService analyticsService)
            : base(analyticsService)
        {
            this.electionService = electionService;
        }

        public override void Prepare(ParameterKey parameter)
        {
            Title = parameter.ViewTitle;

            // The service's Elections member is handed to the base list as its load task.
            LoadTask = electionService.Elections;
        }

        internal override async Task ExecuteItemSelectedCommand(ElectionListItemDto item)
        {
            if (item == null)
            {
                return;
            }

            var articlePrams = new ParameterId { Id = item.Id };

            // Elections open ElectionPostViewModel and referendums open ReferendumViewModel, both
            // with the item id; any other type does nothing.
            switch (item.Type)
            {
                case ElectionType.Election:
                    await NavigationService.NavigateToAsync<ElectionPostViewModel, ParameterId>(articlePrams);
                    break;
                case ElectionType.Referendum:
                    await NavigationService.NavigateToAsync<ReferendumViewModel, ParameterId>(articlePrams);
                    break;
            }
        }
    }
}

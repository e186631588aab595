/*
 * Shows a single text page for either a candidate's manifesto or an argument; both modes are
 * reached through ElectionNavigationParams. Prepare picks the mode from CandidateId and sets the
 * page title. InitialiseAsync relies on the IsElection flag set there: it either copies Title and
 * Argument straight from the parameters, or fetches the candidate's manifesto from the election
 * service and maps it onto the bound properties. Fetch failures are only reported to analytics.
 */
using System;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class ElectionManifestoViewModel : ViewModelBase<ElectionNavigationParams>
    {

        #region private fields
        private string imageUrl;
        private string manifestoContent;
        private string name;
        private string postTitle;
        private string slate;
        private string slogan;
        private readonly IAnalyticsService analyticsService;
        private readonly IElectionService electionService;
        #endregion

        #region Public Properties

        public string ImageUrl
        {
            get
            {

                return imageUrl;
            }
            set
            {
                SetProperty(ref imageUrl, value);
            }
        }

        public string ManifestoContent
        {
            get
            {

                return manifestoContent;
            }
            set
            {
                SetProperty(ref manifestoContent, value);
            }
        }

        public string Name
        {
            get
            {

                return name;
            }
            set
            {
                SetProperty(ref name, value);
            }
        }

        public string PostTitle
        {
            get
            {

                return postTitle;
            }
            set
            {
                SetProperty(ref postTitle, value);
            }
        }

        public string Slate
        {
            get
            {

                return slate;
            }
            set
            {
                SetProperty(ref slate, value);
            }
        }

        public string Slogan
        {
            get
            {

                return slogan;
            }
            set
            {
                SetProperty(ref slogan, value);
            }
        }

        /// <summary>
        /// True when a non-zero candidate id was supplied; it selects the manifesto branch in
        /// InitialiseAsync.
        /// </summary>
        public bool IsElection { get; set; }

        #endregion


        #region Constructor

        public ElectionManifestoViewModel(IElectionService electionService, IAnalyticsService analyticsService)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;
        }

        #endregion

        #region Methods

        public override void Prepare(ElectionNavigationParams parameter)
        {
            base.Prepare(parameter);
            // A CandidateId of 0 selects argument mode. The ballot screen passes candidate.Id
            // here, which selects manifesto mode for any non-zero id.
            IsElection = parameter.CandidateId != 0;
            Title = IsElection ? AppResources.Manifesto : AppResources.Argument;
        }

        public async override Task InitialiseAsync(ElectionNavigationParams parameter)
        {
            // Busy is set before either branch and cleared after both, including when the fetch
            // throws.
            IsBusy = true;
            if (!IsElection)
            {
                Name = parameter.Title;
                ManifestoContent = parameter.Argument;
            }
            else
            {
                try
                {
                    // Because of ConfigureAwait(false), the assignments below may run off the
                    // original context, so their change notifications may be raised from another
                    // thread.
                    var electionCandidateManifesto = await electionService.GetElectionCandidateManifesto(parameter.CandidateId).ConfigureAwait(false);

                    if (electionCandidateManifesto != null)
                    {

                        // An image is applied only when one is present. A value starting with "/"
                        // is treated as a relative path and expanded by
                        // ImageUrlHelper.ConvertToFullUrl; any other value is used as given.
                        if (!string.IsNullOrEmpty(electionCandidateManifesto.Manifesto?.Image))
                        {
                            string itemImageUrl = electionCandidateManifesto.Manifesto.Image;
                            if (itemImageUrl.StartsWith("/"))
                            {
                                itemImageUrl = ImageUrlHelper.ConvertToFullUrl(itemImageUrl, true);
                            }
                            ImageUrl = itemImageUrl;
                        }

                        Name = electionCandidateManifesto.Name;
                        // Null-conditional access turns a missing Slate, Manifesto or Post into
                        // null. With no Post, PostTitle becomes just "Candidate for " because
                        // concatenating null adds nothing.
                        Slate = electionCandidateManifesto.Slate?.Name;
                        Slogan = electionCandidateManifesto.Manifesto?.Slogan;
                        PostTitle = "Candidate for " + electionCandidateManifesto.Post?.Name;
                        ManifestoContent = electionCandidateManifesto.Manifesto?.Text;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only tracked; no message is shown, and fields not yet set
                    // stay empty.
                    analyticsService.TrackException(ex);
                }
            }
            IsBusy = false;
        }

        #endregion
    }
}

/*
 * Turns a scanned QR code string into navigation. A scan that starts with the ralbetra-content
 * prefix goes straight to URL navigation. Any other scan is parsed as a URI, and its query string
 * is split into lowercased key/value pairs. When the pairs hold type, id and v, and v equals v1,
 * ProcessVersionOneOfQr asks the content service whether the referenced news article, event or
 * organisation exists, then navigates to its detail page. If no redirect happens, the raw scan is
 * exposed through ScanText for display.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Content;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace RalbeTra.ViewModels
{
    public class QrCodeScanViewModel : ViewModelBase<string>
    {
        private readonly IContentService contentService;
        private readonly IAnalyticsService analyticsService;
        private string scanText;

        /// <summary>
        /// TestScanCommand runs Test, which sends a fixed scan through the same entry point a real
        /// scan uses.
        /// </summary>
        public QrCodeScanViewModel(IContentService contentService, IAnalyticsService analyticsService)
        {
            this.contentService = contentService;
            this.analyticsService = analyticsService;
            TestScanCommand = new AsyncCommand(Test);
        }

        public AsyncCommand TestScanCommand { get; set; }

        public string IntroText => AppResources.ScanNow_IntroText;

        public string ScanText
        {
            get => scanText;
            set => SetProperty(ref scanText, value);
        }

        /// <summary>
        /// The navigation parameter is used directly as the page title.
        /// </summary>
        public override void Prepare(string parameter)
        {
            Title = parameter;
        }

        public async Task ParseParametersFromQrCode(string scan)
        {
            if (scan.StartsWith("ralbetra-content"))
            {
                await NavigationService.NavigateToUrl(scan);
                return;
            }

            // This fallback applies when the scan is not a valid absolute URI. Its Query is empty,
            // so IndexOf('?') gives -1 and the substring starts at 0, yielding an empty string. No
            // pair then splits into two parts, so the scan ends up in ScanText.
            var codeUrl = new Uri("http://localhost.noquerystring");

            try
            {
                codeUrl = new Uri(scan);
            }
            catch (Exception)
            {
            }


            // Query includes the leading '?', which this strips. For a query of
            // ?Type=EventListItem&id=42&v=V1 the pairs become type=eventlistitem, id=42 and v=v1.
            var query = codeUrl.Query.Substring(codeUrl.Query.IndexOf('?') + 1);
            var pairs = query.Split('&');

            var queryComponents = new Dictionary<String, String>();

            foreach (var item in pairs)
            {
                var keyValueItem = item.Split('=');
                // Pairs without exactly one '=' are skipped, such as a bare flag or a=b=c.
                if (keyValueItem.Count() == 2)
                {
                    var key = Uri.UnescapeDataString(keyValueItem[0]);
                    var keyValue = Uri.UnescapeDataString(keyValueItem[1]);

                    // Keys and values are lowercased, so matching is case-insensitive. For a
                    // repeated key the first occurrence wins.
                    if (!queryComponents.ContainsKey(key.ToLower()))
                    {
                        queryComponents.Add(key.ToLower(), keyValue.ToLower());
                    }
                }
            }

            var didRedirect = false;

            if (queryComponents.ContainsKey("type") && 
                queryComponents.ContainsKey("id") && 
                queryComponents.ContainsKey("v"))
            {
                // Any version other than v1 counts as not redirected, so the scan text is shown
                // instead.
                didRedirect = queryComponents["v"] == "v1" ?
                    await ProcessVersionOneOfQr(queryComponents) :
                    false;
            }

            if (!didRedirect)
            {
                this.ScanText = scan;
            }
        }

        /// <summary>
        /// Existence is confirmed only when the service returns an object whose Id matches the
        /// requested id. A null result makes the lifted comparison false, and the two methods below
        /// follow the same rule.
        /// </summary>
        internal async Task<Boolean> DoesEventExist(int id)
        {
            var result = await contentService.EventDetails(id, false).ConfigureAwait(false);
            return result?.Id == id;
        }

        internal async Task<Boolean> DoesNewsArticleExist(int id)
        {
            var result = await contentService.NewsArticle(id, false).ConfigureAwait(false);
            return result?.Id == id;
        }

        internal async Task<Boolean> DoesOrganisationExist(int id)
        {
            var result = await contentService.OrganisationDetails(id, false).ConfigureAwait(false);
            return result?.Id == id;
        }

        internal async Task<Boolean> ProcessVersionOneOfQr(Dictionary<String, String> queryComponents)
        {
            var didRedirect = true;

            try 
            { 
                // A non-numeric id leaves bundleId at 0. That falls into the else branch below and
                // reports no redirect.
                int.TryParse(queryComponents["id"], out int bundleId);

                if (bundleId > 0)
                {
                    var bundle = new ParameterId { Id = bundleId };

                    // type was lowercased during parsing, so the case labels are all lowercase.
                    // Unknown types fall to default and report no redirect.
                    switch (queryComponents["type"])
                    {
                        case "newslistitem":
                            // Check there's a valid object linked to this code
                            var articleExists = await DoesNewsArticleExist(bundleId).ConfigureAwait(false);

                            if (articleExists)
                            {
                                await NavigationService.NavigateToAsync<NewsArticleViewModel, ParameterId>(bundle);
                            }
                            else
                            {
                                didRedirect = false;
                            }
                            break;
                        case "eventlistitem":
                            // Check there's a valid object linked to this code
                            var eventExists = await DoesEventExist(bundleId).ConfigureAwait(false);

                            if (eventExists)
                            {
                                await NavigationService.NavigateToAsync<EventDetailViewModel, ParameterId>(bundle);
                            }
                            else
                            {
                                didRedirect = false;
                            }
                            break;
                        case "organisationlistitem":
                            // Check there's a valid object linked to this code
                            var organisationExists = await DoesOrganisationExist(bundleId).ConfigureAwait(false);

                            if (organisationExists)
                            {
                                await NavigationService.NavigateToAsync<OrganisationDetailViewModel, ParameterId>(bundle);
                            }
                            else
                            {
                                didRedirect = false;
                            }
                            break;
                        default:
                            didRedirect = false;
                            break;
                    }
                }
                else
                {
                    didRedirect = false;
                }
            }
            catch (Exception ex)
            {
                // After an exception the scan text is shown.
                didRedirect = false;
                this.analyticsService.TrackException(ex);
            }

            return didRedirect;
        }

        /// <summary>
        /// Because of the ralbetra-content prefix, this sample takes the direct URL navigation
        /// branch and never reaches the query parsing.
        /// </summary>
        private async Task Test()
        {
            await ParseParametersFromQrCode("ralbetra-content://?id=839909&type=election&v=v1");
        }
    }
}

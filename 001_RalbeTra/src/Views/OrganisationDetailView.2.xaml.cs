using System;
using AsyncAwaitBestPractices;
using Refit;
using RalbeTra.Common;
using RalbeTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace RalbeTra.Views
{
    public partial class OrganisationDetailView : BasePage
    {
        public OrganisationDetailView()
        {
            InitializeComponent();
        }

        void ItemSelected(object sender, System.EventArgs e)
        {
            // Any title other than News or Committee falls back to the events image.
            orgImg.Source = ((TabItemViewModel)IndicatorView.SelectedItem).Title switch
            {
                "News" => ImageSource.FromResource("RalbeTra.Resources.Images.news.jpg"),
                "Committee" => ImageSource.FromResource("RalbeTra.Resources.Images.committee.jpg"),
                _ => ImageSource.FromResource("RalbeTra.Resources.Images.events.jpg")
            };

            // Scrolls the tab strip down by the header height once the page has scrolled past the
            // image, otherwise by the current scroll plus 56, so the strip stays pinned under the
            // toolbar.
            TabLayout.AnimateScroll(atEnd: true, (orgImg.HeightRequest < TheScroll.ScrollY) ? orgImg.HeightRequest : TheScroll.ScrollY + 56, 200);

            var x = ((TabItemViewModel)IndicatorView.SelectedItem).Title switch
            {
                "News" => news.Y - ImageContainer.Height,
                "Committee" => committee.Y,
                _ => events.Y
            };

            // Only scrolls forward once past the header image; a target at or above zero always
            // scrolls.
            if ((x > 0 && TheScroll.ScrollY > orgImg.HeightRequest) || x <= 0)
                TheScroll.AnimateScroll(atEnd: true, x, 300);
        }
    }
}

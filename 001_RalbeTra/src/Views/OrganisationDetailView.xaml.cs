/*
 * Keeps a tab strip in step with a scrolling detail page. Size changes of the image, title and
 * socials rows recompute the header height, which becomes the tab strip's top margin and the
 * stored scroll limit. Scroll changes move the strip up with the content until that limit, then
 * hold it there, and mark the tab for the furthest section passed. Choosing a tab scrolls to its
 * section. The handlers are attached in OnAppearing and detached in OnDisappearing.
 */
using System;
using System.Linq;
using RalbeTra.Controls;
using Xamarin.Forms;
using System.ComponentModel;
using RalbeTra.Models;
using Tab = RalbeTra.Models.Tab;

namespace RalbeTra.Views
{
    public partial class OrganisationDetailView : BasePage
    {
        /// <summary>
        /// Header height from the last size change; while it is zero, any scroll leaves
        /// TranslationY at zero.
        /// </summary>
        double tabLayoutTop = 0;

        public OrganisationDetailView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ImageContainer.SizeChanged += OnLayoutSizeChanged;
            TitleLabel.SizeChanged += OnLayoutSizeChanged;
            SocialsLayout.SizeChanged += OnLayoutSizeChanged;
            TheScroll.PropertyChanged += OnScrollViewPropertyChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ImageContainer.SizeChanged -= OnLayoutSizeChanged;
            TitleLabel.SizeChanged -= OnLayoutSizeChanged;
            SocialsLayout.SizeChanged -= OnLayoutSizeChanged;
            TheScroll.PropertyChanged -= OnScrollViewPropertyChanged;
        }

        void OnLayoutSizeChanged(object sender, EventArgs e)
        {
            // Adds 30 of spacing to the three heights, e.g. 40 + 30 + 200 + 30 = 300.
            var imageHeight = TitleLabel.Height + SocialsLayout.Height + ImageContainer.Height + 30;
            TabLayout.Margin = new Thickness(0, imageHeight, 0, 0);
            tabLayoutTop = imageHeight;
        }

        void OnScrollViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName.Equals(ScrollView.ScrollYProperty.PropertyName)) {
                var scrollView = (ScrollView)sender;
                var scrollPosition = scrollView.ScrollY;
                // Clamps the upward shift at the header height: with tabLayoutTop 300, a scroll of
                // 120 gives -120 and a scroll of 450 gives -300.
                if (scrollPosition < tabLayoutTop) {
                    TabLayout.TranslationY = 0 - scrollPosition;
                }
                else {
                    TabLayout.TranslationY = 0 - tabLayoutTop;
                }

                // The checks run in order, so the last section passed sets the tab; a Y of zero
                // counts as not laid out, except for webContent. Any exception is only written to
                // the console.
                try {
                    if (scrollPosition > webContent.Y)
                        IndicatorView.CurrentItem = IndicatorView.Items.FirstOrDefault(i => ((Tab)i).Id == 1);
                    if (news.Y != 0 && scrollPosition > news.Y)
                        IndicatorView.CurrentItem = IndicatorView.Items.FirstOrDefault(i => ((Tab)i).Id == 2);
                    if (events.Y != 0 && scrollPosition > events.Y) {
                        IndicatorView.CurrentItem = IndicatorView.Items.FirstOrDefault(i => ((Tab)i).Id == 3);
                    }
                    if (committee.Y != 0 && scrollPosition > committee.Y) {
                        IndicatorView.CurrentItem = IndicatorView.Items.FirstOrDefault(i => ((Tab)i).Id == 4);
                    }
                }
                catch (Exception e1) {
                    Console.WriteLine(e1);
                }
            }
        }

        private void ItemSelected(object sender, EventArgs e) {

            var tab = ((Tab)sender);

            // Ids other than 1 to 4 fall back to the news section.
            VisualElement itemPosition = news; 
            switch (tab.Id) { 
                case 1: { 
                        itemPosition = webContent;
                        break;
                    }
                case 2:
                    {
                        itemPosition = news;
                        break;
                    }
                case 3:
                    {
                        itemPosition = events;
                        break;
                    }
                case 4:
                    {
                        itemPosition = committee;
                        break;
                    }
            } 

            // Adds the indicator's height to the section's Y; the scroll is started and not
            // awaited.
            this.TheScroll.ScrollToAsync(0, itemPosition.Y + IndicatorView.Height, true); 
        }
    }
}

/*
 * Builds the ballot page in code: a header with a clear-vote link, a scrolling candidate list and
 * a vote button fill three grid rows, while info, busy, error and loading overlays span all rows,
 * with their visibility and text mostly bound to the binding context.
 */
using RalbeTra.Behaviors;
using RalbeTra.Common;
using RalbeTra.Converters;
using RalbeTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlFilePath("Views/ElectionBallotView.xaml")]
    public partial class ElectionBallotView : BasePage
    {
        /// <summary>
        /// Overlays are added after the main rows, so each later child draws on top of earlier
        /// ones.
        /// </summary>
        private void InitializeComponent()
        {
            StyleId = "electionBallotView";

            Resources.Add("VisibilityConverter", new Converters.VisibilityConverter());
            Resources.Add("BoolColourConverter", new BoolColourConverter
            {
                FalseColour = new Xamarin.Forms.Internals.DynamicResource("MainBackground"),
                TrueColour = new Xamarin.Forms.Internals.DynamicResource("AccentColour")
            });

            var infoToolbarItem = new ToolbarItem
            {
                IconImageSource = new FontImageSource
                {
                    FontFamily = FindStaticResource<string>("FontIcon"),
                    Glyph = "\uF2FD",
                    Size = 35
                }
            };
            infoToolbarItem.SetBinding(MenuItem.CommandProperty, "ShowInfoCommand");
            ToolbarItems.Add(infoToolbarItem);

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header: title and clear vote link
            var headerGrid = new Grid
            {
                Margin = new Thickness(16, 8, 16, 0),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(headerGrid, 0);

            var candidatesLabel = new Label
            {
                FontFamily = FindStaticResource<string>("Roboto-Regular"),
                FontSize = 18,
                Text = "Candidates"
            };
            Grid.SetColumn(candidatesLabel, 0);
            headerGrid.Children.Add(candidatesLabel);

            var clearVoteLabel = new Label
            {
                FontFamily = FindStaticResource<string>("Roboto-Regular"),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(clearVoteLabel, 1);
            clearVoteLabel.SetBinding(VisualElement.IsVisibleProperty, "ClearVoteCommandVisible");
            clearVoteLabel.SetBinding(Label.TextProperty, "ClearVoteCommandLabel");
            clearVoteLabel.SetDynamicResource(Label.TextColorProperty, "AccentColour");
            var clearVoteTap = new TapGestureRecognizer();
            clearVoteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ClearVoteCommand", source: this));
            clearVoteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            clearVoteLabel.GestureRecognizers.Add(clearVoteTap);
            clearVoteLabel.Behaviors.Add(new ViewTappedButtonBehavior());
            headerGrid.Children.Add(clearVoteLabel);

            mainGrid.Children.Add(headerGrid);

            // Candidate list
            var candidatesScrollView = new ScrollView { Margin = new Thickness(0, 8) };
            Grid.SetRow(candidatesScrollView, 1);
            var candidatesStack = new StackLayout();
            var candidatesView = new Controls.ItemsView { VerticalOptions = LayoutOptions.FillAndExpand };
            candidatesView.SetBinding(Controls.ItemsView.ItemSelectedCommandProperty, "SelectCandidateCommand");
            candidatesView.SetBinding(Controls.ItemsView.ItemsSourceProperty, "Candidates");
            candidatesView.SetValue(Controls.ItemsView.ItemTemplateProperty, new DataTemplate(LoadCandidateTemplate));
            candidatesStack.Children.Add(candidatesView);
            candidatesScrollView.Content = candidatesStack;
            mainGrid.Children.Add(candidatesScrollView);

            // Vote button
            var voteButton = new Button { Margin = new Thickness(16, 0, 16, 16) };
            Grid.SetRow(voteButton, 2);
            voteButton.SetBinding(Button.CommandProperty, "VoteCommand");
            voteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("VoteCommandLabel", converter: FindStaticResource<IValueConverter>("VisibilityConverter")));
            voteButton.SetBinding(Button.TextProperty, "VoteCommandLabel");
            mainGrid.Children.Add(voteButton);

            // Information overlay
            var infoBackground = new ContentView
            {
                BackgroundColor = FindStaticResource<Color>("Gray-Black"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.4,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(infoBackground, 3);
            infoBackground.SetBinding(VisualElement.IsVisibleProperty, "ShowInfo");
            mainGrid.Children.Add(infoBackground);

            var infoPanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Margin = new Thickness(16),
                CornerRadius = new CornerRadius(1),
                Opacity = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRowSpan(infoPanel, 3);
            infoPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainBackground");
            infoPanel.SetBinding(VisualElement.IsVisibleProperty, "ShowInfo");

            var infoGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var infoScrollView = new ScrollView();
            var infoStack = new StackLayout
            {
                Padding = new Thickness(16),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var titleLabel = new Controls.HtmlLabel
            {
                FontFamily = FindStaticResource<string>("Roboto-Regular"),
                FontSize = 18
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            infoStack.Children.Add(titleLabel);

            var placesLabel = new Controls.HtmlLabel { FontSize = 12 };
            placesLabel.SetBinding(Label.TextProperty, "PlacesText");
            infoStack.Children.Add(placesLabel);

            var descriptionLabel = new Controls.HtmlLabel
            {
                Margin = new Thickness(0, 8, 0, 4),
                FontFamily = FindStaticResource<string>("Roboto-Light"),
                FontSize = 14
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            infoStack.Children.Add(descriptionLabel);

            var rubricLabel = new Controls.HtmlLabel
            {
                FontFamily = FindStaticResource<string>("Roboto-Light"),
                FontSize = 14,
                IsVisible = true
            };
            rubricLabel.SetBinding(Controls.HtmlLabel.HtmlProperty, "Rubric");
            rubricLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            infoStack.Children.Add(rubricLabel);

            var reminderGrid = new Grid
            {
                Margin = new Thickness(0, 16, 0, 0),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            reminderGrid.SetBinding(VisualElement.IsVisibleProperty, "IsReminder");

            var dontShowAgainCheckBox = new CheckBox
            {
                Margin = new Thickness(-8, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Visual = VisualMarker.Material,
                Color = FindStaticResource<Color>("AccentColour")
            };
            Grid.SetColumn(dontShowAgainCheckBox, 0);
            dontShowAgainCheckBox.SetBinding(CheckBox.IsCheckedProperty, "DontShowAgain");
            reminderGrid.Children.Add(dontShowAgainCheckBox);

            var dontShowAgainLabel = new Label
            {
                Margin = new Thickness(-8, 0, 0, 0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(dontShowAgainLabel, 1);
            dontShowAgainLabel.SetBinding(Label.TextProperty, "DontShowAgainText");
            reminderGrid.Children.Add(dontShowAgainLabel);

            infoStack.Children.Add(reminderGrid);
            infoScrollView.Content = infoStack;
            infoGrid.Children.Add(infoScrollView);

            var infoOkLabel = new Label
            {
                Margin = new Thickness(16),
                FontFamily = FindStaticResource<string>("Roboto-Regular"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.End,
                Text = AppResources.Ok
            };
            Grid.SetRow(infoOkLabel, 1);
            infoOkLabel.SetDynamicResource(Label.TextColorProperty, "AccentColour");
            var infoOkTap = new TapGestureRecognizer();
            infoOkTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowInfoCommand");
            infoOkLabel.GestureRecognizers.Add(infoOkTap);
            infoOkLabel.Behaviors.Add(new ViewTappedButtonBehavior());
            infoGrid.Children.Add(infoOkLabel);

            infoPanel.Content = infoGrid;
            mainGrid.Children.Add(infoPanel);

            // Busy overlay
            var busyBackground = new ContentView
            {
                BackgroundColor = FindStaticResource<Color>("Gray-Black"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(busyBackground, 3);
            busyBackground.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(busyBackground);

            // Error overlay
            var errorStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRowSpan(errorStack, 3);
            errorStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainBackground");
            errorStack.SetBinding(VisualElement.IsVisibleProperty, "HasError");

            var errorPanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Margin = new Thickness(30),
                CornerRadius = new CornerRadius(4),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRowSpan(errorPanel, 3);

            var errorContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                MinimumHeightRequest = 300,
                Spacing = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var errorIconLabel = new Label
            {
                Margin = new Thickness(0, 15, 0, 0),
                FontFamily = FindStaticResource<string>("FontIcon"),
                FontSize = 32,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF159",
                TextColor = FindStaticResource<Color>("AppRed"),
                VerticalOptions = LayoutOptions.Center
            };
            errorContent.Children.Add(errorIconLabel);

            var errorMessageLabel = new Label
            {
                Margin = new Thickness(15, 0),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            errorMessageLabel.SetBinding(Label.TextProperty, "ErrorMessage");
            errorContent.Children.Add(errorMessageLabel);

            var closeButton = new Button
            {
                Margin = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = AppResources.Ok,
                VerticalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            errorContent.Children.Add(closeButton);

            errorPanel.Content = errorContent;
            errorStack.Children.Add(errorPanel);
            mainGrid.Children.Add(errorStack);

            // Loading indicator
            var loadingIndicator = new Controls.LoadingIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRowSpan(loadingIndicator, 3);
            loadingIndicator.SetBinding(Controls.LoadingIndicator.IsLoadingProperty, "IsBusy");
            loadingIndicator.SetBinding(Controls.LoadingIndicator.TextProperty, "BusyMessage");
            loadingIndicator.SetValue(Controls.LoadingIndicator.TextFontSizeProperty, 18d);
            mainGrid.Children.Add(loadingIndicator);

            Content = mainGrid;
        }

        /// <summary>
        /// Page resources are checked before application resources; a key missing from both yields
        /// default(T), so null for strings and an empty Color. A per-platform resource gives this
        /// platform's value.
        /// </summary>
        private T FindStaticResource<T>(string key)
        {
            // A stored value that is neither T nor OnPlatform<T> makes the cast throw.
            if (Resources.TryGetValue(key, out var value))
                return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
            return default(T);
        }
    }
}

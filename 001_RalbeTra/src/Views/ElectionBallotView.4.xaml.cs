/*
 * Builds in code the visual for one candidate row of a ballot list. The row is a three-column grid
 * holding an optional image, a stack of name, slogan, slate and manifesto text, and a round
 * selection toggle. Text and state bind to the candidate item, which is the row's binding context.
 * Commands, the manifesto label and ballot mode bind back to the page's own binding context
 * through source: this. Converters, fonts and colours come by key from FindStaticResource, which
 * checks the page's resources before the application's.
 */
using System.Linq;
using RalbeTra.Behaviors;
using RalbeTra.Common;
using RalbeTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ElectionBallotView : BasePage
	{
		/// <summary>
		/// Looks the key up in the page dictionary first. An OnPlatform&lt;string&gt; entry is
		/// converted to the running platform's string, and any other value is returned as stored.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value is OnPlatform<string> onPlatform ? (string)onPlatform : value;
			}

			// If the page has no such key, the application dictionary, with the themes merged into
			// it, is used; this returns null when there is no current application or no such key.
			// A per-platform string gives this platform's value.
			value = null;
			Application.Current?.Resources.TryGetValue(key, out value);
			return value is OnPlatform<string> platformValue ? (string)platformValue : value;
		}

		// Item layout for a single candidate on the ballot.
		private View LoadCandidateTemplate()
		{
			// If the key is missing, the cast yields null and the binding runs without a
			// converter.
			var visibilityConverter = (IValueConverter)FindStaticResource("VisibilityConverter");

			var grid = new Grid
			{
				Margin = new Thickness(8),
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			// Auto, Star, Auto: the image and toggle take their natural width and the details
			// column takes whatever remains.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var image = new Image
			{
				Margin = new Thickness(8, 0, 8, 0),
				Aspect = Aspect.AspectFit,
				HeightRequest = 62,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = 62
			};
			// The image shows or hides according to ImageFullUrl passed through the visibility
			// converter, the same property that supplies its source.
			image.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImageFullUrl", converter: visibilityConverter));
			image.SetBinding(Image.SourceProperty, new Binding("ImageFullUrl"));
			Grid.SetColumn(image, 0);
			grid.Children.Add(image);

			var details = new StackLayout
			{
				Padding = new Thickness(8, 0),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(details, 1);

			var nameLabel = new Label { FontSize = 18 };
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			details.Children.Add(nameLabel);

			var sloganLabel = new Label { FontSize = 12 };
			sloganLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Slogan", converter: (IValueConverter)FindStaticResource("VisibilityConverter")));
			sloganLabel.SetBinding(Label.TextProperty, new Binding("Slogan"));
			// Unlike the one-off static lookups, a dynamic resource keeps following the key, so
			// the colour updates if the dictionary entry is replaced.
			sloganLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
			details.Children.Add(sloganLabel);

			var slateLabel = new Label { FontSize = 12 };
			slateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Slate.Name", converter: (IValueConverter)FindStaticResource("VisibilityConverter")));
			slateLabel.SetBinding(Label.TextProperty, new Binding("Slate.Name"));
			slateLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
			details.Children.Add(slateLabel);

			var manifestoLabel = new Label
			{
				Margin = new Thickness(0, 8),
				FontFamily = (string)FindStaticResource("Roboto-Regular"),
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start
			};
			manifestoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasManifesto"));
			// The row's context is the candidate, so the label text is resolved against the page
			// with source: this to reach the page's binding context.
			manifestoLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.ManifestoCommandLabel", source: this));
			manifestoLabel.SetDynamicResource(Label.TextColorProperty, "AccentColour");
			var manifestoTap = new TapGestureRecognizer();
			manifestoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ManifestoCommand", source: this));
			// The "." path passes the whole candidate item as the parameter, so the page command
			// knows which row was tapped.
			manifestoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			manifestoLabel.GestureRecognizers.Add(manifestoTap);
			manifestoLabel.Behaviors.Add(new ViewTappedButtonBehavior());
			details.Children.Add(manifestoLabel);

			grid.Children.Add(details);

			var selectButton = new Xamarin.Forms.PancakeView.PancakeView
			{
				Margin = new Thickness(8, 0),
				CornerRadius = 16,
				HeightRequest = 32,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 32
			};
			Grid.SetColumn(selectButton, 2);
			// The circle's fill is derived from the candidate's Selected flag by
			// BoolColourConverter.
			selectButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Selected", converter: (IValueConverter)FindStaticResource("BoolColourConverter")));
			// The toggle appears only while the page's IsBallot is true.
			selectButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsBallot", source: this));
			var selectTap = new TapGestureRecognizer();
			selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectCandidateCommand", source: this));
			selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			selectButton.GestureRecognizers.Add(selectTap);
			selectButton.Behaviors.Add(new ViewTappedButtonBehavior());
			selectButton.Border = new Xamarin.Forms.PancakeView.Border
			{
				Thickness = 2,
				Color = (Color)FindStaticResource("AccentColour")
			};

			var selectedLabel = new Label
			{
				FontFamily = (string)FindStaticResource("FontIcon"),
				FontSize = 30,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The glyph from the icon font is shown only while Selected is true, on top of the
			// converter-chosen fill.
			selectedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
			selectedLabel.SetBinding(Label.TextProperty, new Binding("SelectedText"));
			selectedLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
			selectButton.Content = selectedLabel;

			grid.Children.Add(selectButton);

			return grid;
		}
	}
}

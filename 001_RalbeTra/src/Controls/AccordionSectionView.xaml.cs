using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    // Make sure to inherit from ContentView!
    public partial class AccordionSectionView : ContentView
    {

        // Create your own Header/Body content property so we can assign to it in xaml
        // it's important to create a change handler to know when we're hiding / showing
        // the body content.
        public static readonly BindableProperty IsBodyVisibleProperty = BindableProperty.Create(nameof(IsBodyVisible), typeof(bool), typeof(AccordionSectionView), true, BindingMode.OneWay, null, (bindable, oldVal, newVal) => { ((AccordionSectionView)bindable).UpdateBodyVisibility((bool)newVal); });
        /// <summary>
        /// The declared default of true is overridden to false in the constructor, so sections
        /// start collapsed.
        /// </summary>
        public static readonly BindableProperty HeaderSelectedCommandProperty = BindableProperty.Create(nameof(HeaderSelectedCommand), typeof(ICommand), typeof(AccordionSectionView), null, BindingMode.TwoWay);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(AccordionSectionView), null, BindingMode.TwoWay);
        public AccordionSectionView()
        {
            // This must run first, because the property-changed handler touches BodyView, which
            // only exists after InitializeComponent.
            InitializeComponent();

            // initialize props
            IsBodyVisible = false;
        }

        // this properties can be assigned from xaml
        public System.Collections.Generic.IList<Xamarin.Forms.View> HeaderContent { get { return HeaderView.Children; } }
        /// <summary>
        /// Children assigned in XAML go straight into the named grids, so header and body content
        /// never share a container.
        /// </summary>
        public System.Collections.Generic.IList<Xamarin.Forms.View> BodyContent { get { return BodyView.Children; } }

        // property to determine if the body is visible
        public bool IsBodyVisible
        {
            get { return (bool)GetValue(IsBodyVisibleProperty); }
            set { SetValue(IsBodyVisibleProperty, value); }
        }

        // command to execute when header is selected
        public ICommand HeaderSelectedCommand
        {
            get => (ICommand)GetValue(HeaderSelectedCommandProperty);
            set => SetValue(HeaderSelectedCommandProperty, value);
        }

        // command parameter to pass to header selected command
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public void UpdateBodyVisibility(bool isVisible)
        {
            // Toggle visibility
            BodyView.IsVisible = isVisible;
        }

        /// <summary>
        /// A bound command that can execute takes over the tap completely. In that case the section
        /// does not toggle itself, and the command owner must set IsBodyVisible.
        /// </summary>
        private void HandleTapped(object sender, EventArgs e)
        {
            // if command is handled via binding (MVVM FTW!!!!)
            if (HeaderSelectedCommand != null && HeaderSelectedCommand.CanExecute(CommandParameter))
            {
                HeaderSelectedCommand.Execute(CommandParameter);
                // Without this return, the section would also toggle after the command runs, so
                // visibility would be changed twice.
                return;
            }
            // Toggle visibility
            IsBodyVisible = !IsBodyVisible;
        }
    }
}

/*
 * Code-behind for a shared resource dictionary filled from its paired XAML; Preserve keeps all its
 * members from being stripped by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RalbeTra.Themes;
using RalbeTra.Enumerations;
using Xamarin.Essentials;
using RalbeTra.Ioc;

namespace RalbeTra.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class BaseTheme : ResourceDictionary
    {
        public BaseTheme()
        {
            InitializeComponent();
        }
    }
}

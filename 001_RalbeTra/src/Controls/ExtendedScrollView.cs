using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// The scroll view of the sign-in forms.
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {
    }
}

/*
 * Declares a Grid subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public class KeyboardView : Grid
    {
        public KeyboardView()
        {
        }
    }
}

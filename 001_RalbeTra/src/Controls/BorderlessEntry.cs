/*
 * Entry subclass adding nothing; Preserve keeps all its members from linker removal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalbeTra.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry { }
}

/*
 * A content view whose children are built by InitializeComponent from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace RalbeTra.Controls
{
    public partial class ConnectionView : ContentView
    {
        public ConnectionView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a BaseRow whose layout is declared in its paired XAML.
 */
namespace RalbeTra.Views.Templates
{
    public partial class EventRowView : BaseRow
    {
        public EventRowView()
        {
            // Builds the XAML-declared elements, so it must run before anything uses them.
            InitializeComponent();
        }
    }
}

// Stands in for PancakeView's Border: the colour and thickness of a PancakeView's outline.
namespace Xamarin.Forms.PancakeView
{
    public class Border
    {
        public Color Color { get; set; } = Color.Default;

        public int Thickness { get; set; }
    }
}

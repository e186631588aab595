// Stands in for PancakeView's DropShadow: the shadow under a PancakeView.
namespace Xamarin.Forms.PancakeView
{
    public class DropShadow
    {
        public float BlurRadius { get; set; } = 10;
    }
}

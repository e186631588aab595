// Stands in for Rg.Plugins.Popup's MoveAnimationOptions: where a popup comes in from and leaves to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

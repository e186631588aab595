// Stands in for Rg.Plugins.Popup's IPopupAnimation: what PopupPage.Animation holds.
namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        uint DurationIn { get; }

        uint DurationOut { get; }
    }
}

// Stands in for Rg.Plugins.Popup's PopupNavigationEventArgs: the page a popup stack event is about.
using System;

using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page) => Page = page;

        public PopupPage Page { get; }
    }
}

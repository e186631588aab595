// Stand-in for Android.Views: the activity's window, whose status-bar colour the phone reports.
using System;
using Android.Runtime;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LightStatusBar = 0x2000 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    public class View
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }
    }

    public class Window
    {
        public View DecorView { get; } = new View();

        /// <summary>
        /// Empty here, as is ClearFlags; on Android these set and clear the window's flags.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
        }

        public void SetStatusBarColor(Graphics.Color color) => Phone.Report($"status bar colour {color}");
    }
}

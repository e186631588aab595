// Stand-in for Android.OS (bundles, the build version), Android.Graphics.Color and
// Android.Runtime.ResourceIdManager.
namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Resource ids are the ones aapt wrote into Resource.designer.cs; nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

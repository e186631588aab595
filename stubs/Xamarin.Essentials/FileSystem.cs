// Stand-in for Xamarin.Essentials.FileSystem: the app's files folder in the phone's storage.
using System.IO;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var path = Path.Combine(Phone.DataDirectory, "files");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}

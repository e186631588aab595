/*
 * Reports the running platform's name as a string.
 */
using Xamarin.Essentials;

namespace RalbeTra.Services.DeviceInformation
{
    public class DeviceInformation : IDeviceInformation
    {
        public string DeviceType => DeviceInfo.Platform.ToString();
    }
}

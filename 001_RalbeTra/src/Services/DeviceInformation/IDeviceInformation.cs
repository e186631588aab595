/*
 * Exposes one read-only string, DeviceType, describing the running device.
 */
namespace RalbeTra.Services.DeviceInformation
{
    public interface IDeviceInformation
    {
        string DeviceType { get; }
    }
}

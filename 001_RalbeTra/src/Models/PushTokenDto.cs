/*
 * Push registration payload: bundle id, device token and a byte device type.
 */
namespace RalbeTra.Models
{
    public class PushTokenDto
    {
        public string BundleId { get; set; }
        public string DeviceToken { get; set; }
        public byte DeviceType { get; set; }
    }
}

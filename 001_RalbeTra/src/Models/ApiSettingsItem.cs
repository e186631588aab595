/*
 * One raw name/value setting from the server, with an encrypted flag.
 */
namespace RalbeTra.Models
{
    public class ApiSettingsItem
    {
        public bool IsEncrypted { get; set; }
        public string Name { get; set; }
        public string Setting { get; set; }
    }
}

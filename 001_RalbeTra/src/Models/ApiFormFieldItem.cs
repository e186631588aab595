/*
 * One configurable form field from server settings; TypedName holds the case-insensitive enum
 * match of Name.
 */
namespace RalbeTra.Models
{
    public class ApiFormFieldItem
    {
        public string Hint { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public ApiSettings.FormFields TypedName { get; set; }
        public bool Visible { get; set; }
    }
}

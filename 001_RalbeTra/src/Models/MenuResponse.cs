/*
 * Response carrying the menu as an array of named sections.
 */
namespace RalbeTra.Models
{
    public class MenuResponse : BaseResponse
    {
        public MenuSectionDto[] Sections { get; set; }
    }
}

/*
 * One menu section: a name and its items.
 */
namespace RalbeTra.Models
{
    public class MenuSectionDto
    {
        public MenuItem[] Items { get; set; }

        public string Name { get; set; }
    }
}

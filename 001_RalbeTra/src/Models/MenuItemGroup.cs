/*
 * Named list of menu items. The constructor copies the given items into the list, and the name
 * cannot change afterwards.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class MenuItemGroup : List<MenuItem>
    {
        public MenuItemGroup(string name, IEnumerable<MenuItem> items)
            : base(items)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

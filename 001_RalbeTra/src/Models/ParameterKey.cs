using System.Collections.Generic;

namespace RalbeTra.Models
{
    /// <summary>
    /// Navigation parameter for listing and shop pages: an id, the page title and the menu item's
    /// named parameters.
    /// </summary>
    public class ParameterKey
    {
        public int Id { get; set; }

        public string ViewTitle { get; set; }

        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
    }
}

/*
 * Adds Description, Name and Title to ContentBase.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class CatalogueListItemDto : ContentBase, IHomeContent
    {
        /// <summary>
        /// Description and Title hide the ContentBase members of the same names, so code reading
        /// through a ContentBase reference gets the base values.
        /// </summary>
        public string Description { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }
    }
}

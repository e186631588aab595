/*
 * Groups the Customisation entries for one product item, identified by product id, item number and
 * product name.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class CustomisationSection
    {
        public List<Customisation> Customisations { get; set; }

        public int ProductId { get; set; }

        public int ItemNumber { get; set; }

        public string ProductName { get; set; }
    }
}

/*
 * Holds a member's card data: name, card number, image URL and a list of Identifier entries.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class MemberIdentifier
    {
        public string Name { get; set; }

        public string CardNumber { get; set; }

        public string ImageUrl { get; set; }

        public List<Identifier> Identifiers { get; set; }
    }
}

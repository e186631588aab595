/*
 * Pairs help text with a list of SelfDefinition entries.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ElectionProfile
    {
        public string HelpText { get; set; }

        public List<SelfDefinition> SelfDefinitions { get; set; }
    }
}

/*
 * Pairs an ElectionStatusValue with a message string.
 */
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class ElectionStatus
    {
        public string Message { get; set; }

        public ElectionStatusValue Value { get; set; }
    }
}

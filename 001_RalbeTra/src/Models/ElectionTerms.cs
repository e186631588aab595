/*
 * Wraps the terms text as a single string.
 */
namespace RalbeTra.Models
{
    public class ElectionTerms
    {
        public string Text { get; set; }
    }
}

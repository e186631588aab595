/*
 * Country code and name pair whose text form is its name.
 */
namespace RalbeTra.Models
{
    public class Country
    {
        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Returns Name, so any control that shows items through ToString displays the country
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

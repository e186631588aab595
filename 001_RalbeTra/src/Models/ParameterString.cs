/*
 * Title and string value parameter with a close-button flag.
 */
namespace RalbeTra.Models
{
    public class ParameterString
    {
        public ParameterString()
        {
        }

        /// <summary>
        /// Only this constructor sets HideCloseButton to true. The parameterless one leaves it
        /// false.
        /// </summary>
        public ParameterString(string title, string parameter)
        {
            Title = title;
            ParameterValue = parameter;
            HideCloseButton = true;
        }

        public string Title { get; set; }

        public string ParameterValue { get; set; }

        public bool HideCloseButton { get; set; }
    }
}

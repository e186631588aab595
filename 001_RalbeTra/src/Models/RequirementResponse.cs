/*
 * One requirement, tied to an option code and an integer type.
 */
namespace RalbeTra.Models
{
    public class RequirementResponse
    {
        public string OptionCode { get; set; }

        public string Requirement { get; set; }

        public int RequirementType { get; set; }
    }
}

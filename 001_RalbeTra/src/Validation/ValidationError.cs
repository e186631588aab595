/*
 * Read-only pair of property name and message, one for each failed rule, built by
 * ValidationController.ToModel.
 */
namespace RalbeTra.Validation
{
    public class ValidationError
    {
        public ValidationError(string propertyName, string errorMessage)
        {
            PropertyName = propertyName;
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }

        public string PropertyName { get; private set; }
    }
}

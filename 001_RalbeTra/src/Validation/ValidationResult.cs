/*
 * Holds one validation run's validity flag and converted errors; ValidationController creates it
 * and ViewModelBase.AddError reads it.
 */
using System.Collections.Generic;

namespace RalbeTra.Validation
{
    public class ValidationResult
	{
        public ValidationResult(bool isValid, IEnumerable<ValidationError> errors)
        {
            IsValid = isValid;
            Errors = errors;
        }

        public IEnumerable<ValidationError> Errors { get; private set; }

        public bool IsValid { get; private set; }
	}
}

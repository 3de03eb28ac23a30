/*
 * Defines a validation attribute that accepts an integer property only when its value is at least
 * the minimum given to the constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace RalreTec.Models.ZVT.ValidationRules
{
    public class MinValue : ValidationAttribute
    {
        private readonly int _minValue;
        public MinValue(int minValue)
        {
            _minValue = minValue;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A null value passes, so missing values are reported only by an attribute such as
            // Required. A non-null value that is not an int makes the cast below throw.
            if (value == null)
            {
                return ValidationResult.Success;
            }

            if ((int) value >= _minValue)
            {
                return ValidationResult.Success;
            }
            
            // The failure names the member "value" rather than the name of the validated property.
            return new ValidationResult($"Required minimum value is {_minValue}",new []{"value"});
        }
        
    }
}

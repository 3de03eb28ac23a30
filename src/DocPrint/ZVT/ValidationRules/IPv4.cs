using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DocPrint.ZVT.ValidationRules
{
    /// <summary>
    /// Null counts as valid so that [Required] alone decides whether the value must be present; a
    /// string is valid when it is four dot-separated numbers from 0 to 255.
    /// </summary>
    public class IPv4 : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            string[] parts = (value as string)?.Split('.');
            if (parts != null && parts.Length == 4 && Array.TrueForAll(parts, IsByte))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult("Required is an IPv4 address such as 127.0.0.1", new[] { "value" });
        }

        private static bool IsByte(string part)
        {
            return part.Length > 0 && part.Length <= 3 && part.All(c => c >= '0' && c <= '9') && int.Parse(part) <= 255;
        }
    }
}

/*
 * These tests run Validator over the ZVT models with every property validated, so any failing
 * attribute makes the model invalid.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DocPrint.Models.ZVT;
using DocPrint.ZVT;
using Xunit;

namespace DocPrint.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void ValidationRulesCheckAddressPortAndAmount()
        {
            // Each failing case changes one field of a valid model: an octet above 255, letters,
            // port 0, or an amount of 0.
            Assert.True(IsValid(new ZvtNetReversal("127.0.0.1", 65535, "17")));
            Assert.False(IsValid(new ZvtNetReversal("127.0.0.256", 65535, "17")));
            Assert.False(IsValid(new ZvtNetReversal("a.b.c.d", 65535, "17")));
            Assert.False(IsValid(new ZvtNetReversal("127.0.0.1", 0, "17")));
            Assert.True(IsValid(new ZvtNetPayment("127.0.0.1", 65535, 1)));
            Assert.False(IsValid(new ZvtNetPayment("127.0.0.1", 65535, 0)));
        }

        private static bool IsValid(object model)
        {
            return Validator.TryValidateObject(model, new ValidationContext(model), new List<ValidationResult>(), true);
        }
    }
}

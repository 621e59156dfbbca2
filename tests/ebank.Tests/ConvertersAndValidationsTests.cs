/*
 * These tests call the converters and validation classes directly, with no phone session.
 * Converters run under InvariantCulture, and the validations are checked through Validate, IsValid
 * and Errors.
 */
using System.Collections.Generic;
using System.Globalization;
using ebank.Converters;
using ebank.Helpers.Validations;
using Xunit;

namespace ebank.Tests
{
    public class ConvertersAndValidationsTests
    {
        [Fact]
        public void ConvertersFollowTheRulesThePagesBindTo()
        {
            var culture = CultureInfo.InvariantCulture;

            var reverse = new ReverseBooleanConverter();
            Assert.Equal(false, reverse.Convert(true, typeof(bool), null, culture));
            Assert.Equal(true, reverse.Convert(false, typeof(bool), null, culture));

            var emptyList = new InverseCountToBoolConverter();
            // The converter is true only for an empty count: 0 gives true and 3 gives false.
            Assert.Equal(true, emptyList.Convert(0, typeof(bool), null, culture));
            Assert.Equal(false, emptyList.Convert(3, typeof(bool), null, culture));

            var firstError = new FirstValidationErrorConverter();
            Assert.Equal("Usuario requerido", firstError.Convert(new List<string> { "Usuario requerido", "otro" }, typeof(string), null, culture));
            // An empty list gives null, not an empty string.
            Assert.Null(firstError.Convert(new List<string>(), typeof(string), null, culture));
        }

        [Fact]
        public void ValidatableObjectCollectsTheMessagesOfFailedRules()
        {
            var userName = new ValidatableObject<string>();
            userName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Usuario requerido" });

            // A new ValidatableObject starts with a null value, so the not-empty rule fails at
            // once.
            Assert.False(userName.Validate());
            Assert.False(userName.IsValid);
            Assert.Equal(new[] { "Usuario requerido" }, userName.Errors);

            userName.Value = "ana";
            Assert.True(userName.Validate());
            // Errors is empty after a passing Validate, so messages from an earlier failure do not
            // remain.
            Assert.Empty(userName.Errors);

            var amount = new ValidatableObject<decimal> { Value = 1500m };
            amount.Validations.Add(new IsValidRangeRule<decimal> { MinValue = 1, MaxValue = 1250m, Type = NumberType.Amount, ValidationMessage = "Monto fuera de rango" });

            Assert.False(amount.Validate());
            Assert.Equal(new[] { "Monto fuera de rango" }, amount.Errors);

            // 1250 passes while 1500 failed, so MaxValue is inclusive.
            amount.Value = 1250m;
            Assert.True(amount.Validate());
        }
    }
}

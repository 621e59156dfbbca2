/*
 * Password rules as ints: length range, minimum digits, maximum vowels, and upper- and lower-case
 * requirements.
 */
namespace ebank.Models.Base
{
    public class SecurityParameters
    {
        public int PasswordMinumumLength { get; set; }
        public int PasswordMaxLength { get; set; }
        public int PasswordMinimumNumbersRequired { get; set; }
        public int MaxVowels { get; set; }
        public int PasswordUpperCaseRequired { get; set; }
        public int PasswordLowerCaseRequired { get; set; }
    }
}

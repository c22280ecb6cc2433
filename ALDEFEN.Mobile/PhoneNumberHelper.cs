using System.Text.RegularExpressions;

namespace ALDEFEN.Mobile
{
    public static class PhoneNumberHelper
    {
        /// <summary>
        /// Digits, optionally led by "+", with spaces, dashes, slashes or brackets between them;
        /// at least six digits, e.g. "+49 (30) 123-456".
        /// </summary>
        public static bool IsValid(string number)
        {
            return number != null && Regex.IsMatch(number, @"^\+?[\d\s()/-]+$") && Regex.Matches(number, @"\d").Count >= 6;
        }
    }
}

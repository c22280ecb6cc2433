using System.Text.RegularExpressions;

namespace ALDEFEN.Mobile
{
    public static class EmailAddressHelper
    {
        /// <summary>
        /// One "@" with a name before it and a dotted domain after it, e.g. "ann@example.org".
        /// </summary>
        public static bool IsValid(string address)
        {
            return address != null && Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}

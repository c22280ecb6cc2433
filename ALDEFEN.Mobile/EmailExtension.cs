namespace ALDEFEN.Mobile
{
    public static class EmailExtension
    {
        /// <summary>
        /// Whether the text is an e-mail address, by the rule of EmailAddressHelper.
        /// </summary>
        public static bool IsMail(this string text)
        {
            return EmailAddressHelper.IsValid(text);
        }
    }
}

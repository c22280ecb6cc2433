namespace ALDEFEN.Mobile
{
    /// <summary>
    /// The signed-in user as the menu shows it, with the steps a first login still asks for.
    /// </summary>
    public class User
    {
        public long ID { get; set; }

        /// <summary>
        /// The login, which is the user's e-mail address.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The first name.
        /// </summary>
        public string Name { get; set; }

        public string LastName { get; set; }

        public bool? NeedsToAcceptEULA { get; set; }

        public bool NeedsToChangePassword { get; set; }

        public bool? NeedsToChangeUserName { get; set; }
    }
}

using System;
using ALDEFEN.Mobile.Internals;
using SQLite;

namespace ALDEFEN.Mobile.Models
{
    /// <summary>
    /// The signed-in user's credentials and token, kept as the single row CurrentUserId.
    /// </summary>
    public class CurrentUser
    {
        [PrimaryKey]
        public int Id { get; set; } = MobileConstants.InternalConstants.CurrentUserId;

        public string AuthType { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }

        public DateTime TokenCreatedOn { get; set; }
    }
}

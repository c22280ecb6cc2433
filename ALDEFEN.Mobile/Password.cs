/*
 * Keeps a private copy of a password character array and returns a new copy for BouncyCastle each
 * time it is asked.
 */
using Org.BouncyCastle.OpenSsl;

namespace ALDEFEN.Mobile
{
    internal class Password : IPasswordFinder
    {
        readonly private char[] _password;

        public Password(char[] word)
        {
            _password = (char[])word.Clone();
        }

        public char[] GetPassword()
        {
            return (char[])_password.Clone();
        }
    }
}

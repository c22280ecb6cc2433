/*
 * Exception whose own Message property hides the inherited Exception.Message.
 */
using System;

namespace ALDEFEN.SecureDataSpace.Client.Exceptions
{
    public class InvalidRangeException : Exception
    {
        public string Message { get; set; }
        public string DebugInfo { get; set; }
    }
}

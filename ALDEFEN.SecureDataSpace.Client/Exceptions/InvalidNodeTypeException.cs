/*
 * Exception whose own Message property hides the inherited Exception.Message.
 */
using System;

namespace ALDEFEN.SecureDataSpace.Client.Exceptions
{
    public class InvalidNodeTypeException : Exception
    {
        public string Message { get; set; }
        public string DebugInfo { get; set; }
    }
}

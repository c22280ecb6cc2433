/*
 * Exceptions that hold an error response's status code, message, debug info and error code; the
 * subclasses add nothing and differ only by type.
 */
using System;

namespace ALDEFEN.SecureDataSpace.Client.Exceptions
{
    public class BadRequestException : Exception
    {
        public int HttpStatusCode { get; set; }
        /// <summary>
        /// Hides Exception.Message, so code that reads it through an Exception-typed reference gets
        /// the base message instead.
        /// </summary>
        public string Message { get; set; }
        public string DebugInfo { get; set; }
        public string ErrorCode { get; set; }
    }

    public class NotSupportedLanguageException : BadRequestException
    {
    }

    public class InsufficientStorageException : BadRequestException
    {
    }

    public class NotValidAuthMethodException : BadRequestException
    {
    }

    public class UnauthorizedException : BadRequestException
    {
    }
}

/*
 * Logs an exception together with the calling member, file path and line, which the C# caller-info
 * attributes fill in at each call site.
 */
using System.Runtime.CompilerServices;

namespace ALDEFEN.Mobile.Contracts
{
    public interface ILogs
    {
        void Exception(
            System.Exception ex,
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0);
    }
}

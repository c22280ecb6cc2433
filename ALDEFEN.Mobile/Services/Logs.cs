/*
 * Sends an exception to Xamarin Insights at Error severity together with where it was reported
 * from.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ALDEFEN.Mobile.Contracts;

namespace ALDEFEN.Mobile.Services
{
    public class Logs : ILogs
    {
        public void Exception(Exception ex,
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            // Caller attributes fill in member, source path and line at compile time unless passed
            // explicitly; they become the Method, FileName and LineNumber entries.
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("Method", callerMemberName);
            dictionary.Add("FileName", callerFilePath);
            dictionary.Add("LineNumber", callerLineNumber);
            Xamarin.Insights.Report(ex, dictionary, Xamarin.Insights.Severity.Error);
        }
    }
}

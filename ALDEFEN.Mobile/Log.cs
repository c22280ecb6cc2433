using System;
using System.Collections.Generic;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// The app's log: events and exceptions go to the analytics service (Xamarin.Insights).
    /// </summary>
    public static class Log
    {
        public static void Track(string message)
        {
            Xamarin.Insights.Track(message);
        }

        public static void Track(string message, Dictionary<string, string> properties)
        {
            Xamarin.Insights.Track(message, properties);
        }

        /// <summary>
        /// One named value with the event, e.g. Track("Start CheckHostIsSet", "Host", host).
        /// </summary>
        public static void Track(string message, string key, string value)
        {
            Xamarin.Insights.Track(message, new Dictionary<string, string> { { key, value } });
        }

        public static void Write(Exception exception, Xamarin.Insights.Severity severity = Xamarin.Insights.Severity.Error)
        {
            Xamarin.Insights.Report(exception, severity);
        }

        public static void Write(Exception exception, Xamarin.Insights.Severity severity, string method)
        {
            Xamarin.Insights.Report(exception, new Dictionary<string, object> { { "Method", method } }, severity);
        }

        /// <summary>
        /// Reports where it happened under the same keys as Services.Logs: method, file and line.
        /// </summary>
        public static void Write(Exception exception, Xamarin.Insights.Severity severity, string method, string fileName, int lineNumber)
        {
            Xamarin.Insights.Report(exception, new Dictionary<string, object> { { "Method", method }, { "FileName", fileName }, { "LineNumber", lineNumber } }, severity);
        }
    }
}

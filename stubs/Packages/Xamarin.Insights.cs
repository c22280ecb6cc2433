// Stand-in for the Xamarin.Insights package (crash reporting and analytics service). What the
// app hands it is written to the log (standard error); nothing is sent anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin
{
    public static class Insights
    {
        public enum Severity { Warning, Error }

        /// <summary>
        /// These three flags are stored but read nowhere, so setting them changes nothing here,
        /// unlike Insights, where they switch off data collection, data sending and crash catching.
        /// </summary>
        public static bool DisableCollection { get; set; }
        public static bool DisableDataTransmission { get; set; }
        public static bool DisableExceptionCatching { get; set; }

        /// <summary>Never raised: no crash report is ever kept.</summary>
        public static event EventHandler<bool> HasPendingCrashReport;

        static void Write(string text)
        {
            Console.Error.WriteLine("[log] " + text);
        }

        static string Join(IEnumerable pairs)
        {
            return pairs == null ? string.Empty : " " + string.Join(", ", pairs.Cast<object>());
        }

        public static void Initialize(string apiKey, object appContext, bool ensureStartup = true)
        {
            Write("started");
        }

        public static Task PurgePendingCrashReports()
        {
            return Task.CompletedTask;
        }

        public static void Track(string trackIdentifier, IDictionary<string, string> table = null)
        {
            Write(trackIdentifier + Join(table));
        }

        public static IDisposable TrackTime(string identifier)
        {
            return new Timed(identifier);
        }

        public static void Identify(string uid, IDictionary<string, string> table)
        {
            Write("user " + uid + Join(table));
        }

        public static void Report(Exception exception, Severity warningLevel = Severity.Warning)
        {
            Report(exception, null, warningLevel);
        }

        public static void Report(Exception exception, IDictionary extraData, Severity warningLevel = Severity.Warning)
        {
            Write($"{warningLevel}: {exception}{Join(extraData)}");
        }

        class Timed : IDisposable
        {
            readonly string identifier;
            readonly DateTime start = DateTime.UtcNow;

            public Timed(string identifier)
            {
                this.identifier = identifier;
            }

            public void Dispose()
            {
                Write($"{identifier} took {(DateTime.UtcNow - start).TotalMilliseconds:0} ms");
            }
        }
    }
}

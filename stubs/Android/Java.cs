// Stand-in for the Java runtime classes (Java.Lang, Java.IO, Java.Text, Java.Util) that the Android
// platform provides and that cannot be had here: only the members the Android head calls.
using System;
using System.Globalization;

namespace Java.Lang
{
    /// <summary>Base of platform objects; also boxes the plain values put into cursor rows.</summary>
    public class Object : IDisposable
    {
        readonly object value;

        public Object() { }
        Object(object value) { this.value = value; }

        public static implicit operator Object(string value) => value == null ? null : new Object(value);
        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(double value) => new Object(value);

        public override string ToString() => value == null ? base.ToString() : Convert.ToString(value, CultureInfo.InvariantCulture);

        public virtual void Dispose() { }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname ?? throw new ArgumentNullException(nameof(pathname)); }
        public string Path { get; }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    /// <summary>The phone's language setting: the process culture, or en_US (a new phone's) when that is the invariant one.</summary>
    public class Locale : Java.Lang.Object
    {
        readonly string name;
        Locale(string name) { this.name = name; }

        public static Locale Default => new Locale(string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name) ? "en_US" : CultureInfo.CurrentCulture.Name.Replace("-", "_"));

        public override string ToString() => name;
    }

    public class Date : Java.Lang.Object
    {
        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
        internal Date(long time) { Time = time; }
    }
}

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public abstract Java.Util.Date Parse(string source);
    }

    /// <summary>Parses local times with the patterns that .NET reads alike (y, M, d, H, m, s).</summary>
    public class SimpleDateFormat : DateFormat
    {
        readonly string pattern;
        public SimpleDateFormat(string pattern) { this.pattern = pattern; }

        public override Java.Util.Date Parse(string source) =>
            new Java.Util.Date(new DateTimeOffset(DateTime.ParseExact(source.Trim(), pattern, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal)).ToUnixTimeMilliseconds());
    }
}

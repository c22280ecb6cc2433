// Stand-in for the Android platform (Android.App, Content, OS, Runtime, Util, Views, Widget, Webkit,
// Net, Text) and Android.Support, which cannot be had here: only the members the Android head calls.
// Services run on the main-thread queue; the log goes to logcat.txt in the device folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Headless;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// These are empty in this stub. On Android the base versions do framework work, and an
        /// override that skips the base call throws SuperNotCalledException, which this stub never
        /// checks.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnRestart() { }

        /// <summary>Host hooks: the system's calls into the lifecycle.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            Phone.Boot();
            OnCreate(savedInstanceState);
        }
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformRestart() => OnRestart();

        /// <summary>Closes the activity; the host sees IsFinishing and goes back to the home screen.</summary>
        public void Finish() => IsFinishing = true;
        public bool IsFinishing { get; private set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public enum StartCommandResult { Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
    }
}

namespace Android.Content
{
    using Android.App;
    using Android.Content.PM;
    using Android.Database;
    using Android.OS;

    public abstract class Context
    {
        static int startId;

        public Context ApplicationContext => Application.Context;
        public PackageManager PackageManager { get; } = new PackageManager();
        /// <summary>
        /// Taken from the entry assembly's name, lowercased, or app when there is none; on Android
        /// it is the package name declared in the manifest.
        /// </summary>
        public string PackageName => (Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
        public ContentResolver ContentResolver => ContentResolver.Instance;
        public Java.IO.File CacheDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(Phone.DataFolder, "cache")).FullName);

        public const string ClipboardService = "clipboard";
        public const string BatteryService = "batterymanager";

        public object GetSystemService(string name) => name == ClipboardService ? ClipboardManager.Instance : name == BatteryService ? new BatteryManager() : null;

        /// <summary>Another app's activity: the host (the launcher) is told; no app of this process starts.</summary>
        public void StartActivity(Intent intent) => Phone.StartActivity(intent);
        public Looper MainLooper => Looper.Main;

        /// <summary>As on a device, the service is created and started later, on the main thread.</summary>
        public void StartService(Intent service) => MainThread.Post(() =>
        {
            if (!Phone.running.TryGetValue(service.Type, out var s))
            {
                Phone.running[service.Type] = s = (Service)Activator.CreateInstance(service.Type);
                s.OnCreate();
            }
            s.OnStartCommand(service, 0, ++startId);
        });

        public void StopService(Intent service) => MainThread.Post(() =>
        {
            if (Phone.running.TryGetValue(service.Type, out var s))
            {
                Phone.running.Remove(service.Type);
                s.OnDestroy();
            }
        });
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";

        internal readonly Type Type;
        public Intent(Context packageContext, Type type) { Type = type; }
        public Intent(string action) { Action = action; }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string MimeType { get; private set; }
        /// <summary>For a chooser: the intent the chosen app gets, and the chooser's title.</summary>
        public Intent Target { get; private set; }
        public string Title { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            MimeType = type;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser) { Target = target, Title = title };
    }

    public class ContentObserver { }

    /// <summary>The clipboard, kept in clipboard.txt in the device folder so the user can read what was copied.</summary>
    public class ClipboardManager
    {
        internal static readonly ClipboardManager Instance = new ClipboardManager();
        static string FilePath => Path.Combine(Phone.Folder, "clipboard.txt");

        public string Text
        {
            get => File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
            set { Directory.CreateDirectory(Phone.Folder); File.WriteAllText(FilePath, value ?? string.Empty); }
        }
    }

    public class ContentResolver
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        /// <summary>Raised by NotifyChange: whoever watches a URI (a picker) queries again.</summary>
        public event Action<Android.Net.Uri> Changed;

        /// <summary>Only the media store is served: image files in the device folder, app data excepted.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri != Android.Provider.MediaStore.Images.Media.ExternalContentUri) return null;
            var cursor = new MatrixCursor(projection ?? new[] { "_data", "_display_name", "_size" });
            if (!Directory.Exists(Phone.Folder)) return cursor;
            var files = new List<string>(Directory.EnumerateFiles(Phone.Folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (var f in files)
            {
                var mime = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(f).TrimStart('.'));
                if (f.StartsWith(Phone.DataFolder + Path.DirectorySeparatorChar) || mime == null || !mime.StartsWith("image/")) continue;
                cursor.NewRow().Add("_data", f).Add("_display_name", Path.GetFileName(f)).Add("_size", new FileInfo(f).Length);
            }
            return cursor;
        }

        public void NotifyChange(Android.Net.Uri uri, ContentObserver observer) => Changed?.Invoke(uri);
        public void NotifyChange(Android.Net.Uri uri, ContentObserver observer, bool syncToNetwork) => Changed?.Invoke(uri);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }
        public string[] Authorities { get; }
        public bool Exported { get; set; }
        public bool GrantUriPermissions { get; set; }
        public string Permission { get; set; }
    }

    public abstract class ContentProvider
    {
        public Context Context => Application.Context;
        public abstract bool OnCreate();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }

    [Flags]
    public enum PackageInfoFlags { }

    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// The package name and flags are ignored, and the version comes from the entry assembly
        /// (three parts, or 1.0.0 without one). Android reads the installed package and throws
        /// NameNotFoundException for an unknown name.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0" };
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        internal Uri(string text) { this.text = text; }
        public override string ToString() => text;

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsoluteUri);
    }
}

namespace Android.OS
{
    using Headless;

    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void PutBoolean(string key, bool value) => values[key] = value;
        /// <summary>
        /// A value under the key that is not a bool throws InvalidCastException here, whereas
        /// Android logs a warning and returns false.
        /// </summary>
        public bool GetBoolean(string key) => values.TryGetValue(key, out var v) && (bool)v;
    }

    public enum BuildVersionCodes { Kitkat = 19 }

    /// <summary>The shared storage: folders in the device folder.</summary>
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new Java.IO.File(System.IO.Path.Combine(Phone.Folder, type));
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always SDK level 29 in this stub, whatever runs it; on a device it is the installed
            /// Android version.
            /// </summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)29;
        }
    }

    public interface IBinder { }

    /// <summary>The battery: charging unless ALDEFEN_CHARGING is "false".</summary>
    public class BatteryManager
    {
        public bool IsCharging => System.Environment.GetEnvironmentVariable("ALDEFEN_CHARGING") != "false";
    }

    public class CancellationSignal { }

    public class Looper
    {
        internal static readonly Looper Main = new Looper();
    }

    /// <summary>Runs posted work on the main thread (the only looper here).</summary>
    public class Handler
    {
        public Handler(Looper looper) { }
        internal void Post(Action action) => MainThread.Post(action);
    }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public Exception Exception { get; }
        internal RaiseThrowableEventArgs(Exception e) { Exception = e; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception thrown by main-thread work, before the app crashes.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(Exception e) => UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(e));
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { TextFlagNoSuggestions = 0x80000 }
}

namespace Android.Util
{
    using Headless;

    public static class Log
    {
        static readonly object gate = new object();

        /// <summary>Appends to logcat.txt in the device folder.</summary>
        public static void Debug(string tag, string msg)
        {
            lock (gate)
            {
                Directory.CreateDirectory(Phone.Folder);
                File.AppendAllText(Path.Combine(Phone.Folder, "logcat.txt"), $"{DateTime.Now:HH:mm:ss.fff} D/{tag}: {msg}\n");
            }
        }
    }
}

namespace Android.Views
{
    using Android.Content;

    public enum SoftInput { AdjustPan = 0x20 }

    public class View
    {
        public View(Context context = null) { Context = context ?? Xamarin.Forms.Forms.Context; }
        public Context Context { get; }
        public string ContentDescription { get; set; }
    }
}

namespace Android.Widget
{
    public class ListView : Android.Views.View { }

    public class EditText : Android.Views.View
    {
        public Android.Text.InputTypes InputType { get; set; }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif",
            ["bmp"] = "image/bmp", ["webp"] = "image/webp", ["heic"] = "image/heic",
            ["txt"] = "text/plain", ["csv"] = "text/csv", ["htm"] = "text/html", ["html"] = "text/html",
            ["xml"] = "text/xml", ["vcf"] = "text/x-vcard", ["json"] = "application/json",
            ["pdf"] = "application/pdf", ["zip"] = "application/zip", ["apk"] = "application/vnd.android.package-archive",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            ["mp3"] = "audio/mpeg", ["m4a"] = "audio/mp4", ["wav"] = "audio/x-wav",
            ["mp4"] = "video/mp4", ["3gp"] = "video/3gpp", ["mov"] = "video/quicktime",
        };

        /// <summary>
        /// Only the extensions listed above are known, so many extensions Android maps give null
        /// here.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && types.TryGetValue(extension.ToLowerInvariant(), out var t) ? t : null;
    }
}

namespace Android.Support.V4.Content
{
    using Android.Content;
    using Android.Content.PM;

    public static class ContextCompat
    {
        /// <summary>Every permission is granted on this device.</summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }
}

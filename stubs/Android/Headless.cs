// Stand-in for the Android device itself (its storage, its main thread and its running services),
// which cannot be had here. These are the hooks a host program (the launcher, tests) drives.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Headless
{
    /// <summary>The device: its storage folder, the loaded Forms application and running services.</summary>
    public static class Phone
    {
        static string folder;

        /// <summary>Shared storage root (the phone's /sdcard). ALDEFEN_DEVICE_DIR or ~/.aldefen-device.</summary>
        public static string Folder
        {
            get => folder ?? (folder = Environment.GetEnvironmentVariable("ALDEFEN_DEVICE_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aldefen-device"));
            set => folder = value;
        }

        /// <summary>Camera photos.</summary>
        public static string Dcim => Path.Combine(Folder, "DCIM");

        /// <summary>App-private storage; the media store does not index it.</summary>
        public static string DataFolder => Path.Combine(Folder, "data");

        /// <summary>
        /// As Android lays out an app's process: the app's files folder is its documents folder
        /// (Environment.SpecialFolder.MyDocuments) and its local storage, inside the app data,
        /// unless ALDEFEN_APP_DATA names another.
        /// </summary>
        public static void Boot()
        {
            var files = Directory.CreateDirectory(Path.Combine(DataFolder, "files")).FullName;
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            if (Environment.GetEnvironmentVariable("ALDEFEN_APP_DATA") == null)
                Environment.SetEnvironmentVariable("ALDEFEN_APP_DATA", files);
        }

        /// <summary>The content providers created at process start, by authority.</summary>
        public static readonly Dictionary<string, global::Android.Content.ContentProvider> Providers = new Dictionary<string, global::Android.Content.ContentProvider>();

        /// <summary>
        /// As Android starts the app's process, on the calling (main) thread and before any activity:
        /// each [ContentProvider] class in the loaded assemblies is created and its OnCreate called. Once a process.
        /// </summary>
        public static void StartProcess()
        {
            Boot();
            if (Providers.Count > 0) return;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var type in types)
                {
                    var attribute = type == null ? null : (global::Android.Content.ContentProviderAttribute)Attribute.GetCustomAttribute(type, typeof(global::Android.Content.ContentProviderAttribute));
                    if (attribute == null) continue;
                    var provider = (global::Android.Content.ContentProvider)Activator.CreateInstance(type);
                    provider.OnCreate();
                    foreach (var authority in attribute.Authorities) Providers[authority] = provider;
                }
            }
        }

        /// <summary>The application given to FormsApplicationActivity.LoadApplication.</summary>
        public static Xamarin.Forms.Application Application { get; internal set; }

        internal static readonly Dictionary<Type, global::Android.App.Service> running = new Dictionary<Type, global::Android.App.Service>();

        /// <summary>Services started with Context.StartService and not stopped.</summary>
        public static IEnumerable<global::Android.App.Service> Services => running.Values;

        /// <summary>Raised by Context.StartActivity: the app asks for another app (viewer, player, share).</summary>
        public static event Action<global::Android.Content.Intent> ActivityStarted;

        internal static void StartActivity(global::Android.Content.Intent intent)
        {
            global::Android.Util.Log.Debug("ActivityManager", "START " + intent.Action + " " + (intent.Target ?? intent).Data);
            ActivityStarted?.Invoke(intent);
        }
    }

    /// <summary>The single main (UI) thread queue. The host pumps it.</summary>
    public static class MainThread
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static int mainId = -1;

        public static SynchronizationContext Context { get; } = new MainContext();

        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainId;

        /// <summary>Makes the calling thread the main thread.</summary>
        public static void Attach()
        {
            mainId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public static void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Runs queued work on the calling thread until the queue stays empty for quietMs
        /// milliseconds. Returns the number of items run. An exception from an item is handed to
        /// AndroidEnvironment.UnhandledExceptionRaiser and then rethrown (the app crashes).
        /// </summary>
        public static int Pump(int quietMs = 0)
        {
            if (!IsMainThread) Attach();
            int n = 0;
            while (queue.TryTake(out var action, quietMs))
            {
                n++;
                try { action(); }
                catch (Exception e)
                {
                    global::Android.Runtime.AndroidEnvironment.Raise(e);
                    throw;
                }
            }
            return n;
        }

        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainThread.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

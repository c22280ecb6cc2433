// Stand-in for Xamarin.Forms.Platform.Android (Forms.Init, the Forms activity, renderers), which
// cannot be had here: only the members the Android head calls. Forms.Init runs Xamarin.Forms
// headless: main-thread queue (also ReactiveUI's main-thread scheduler), real timers, no drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Headless;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>Never raised: no native views are made here.</summary>
        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        /// <summary>Makes the calling thread the main thread and sets Forms' platform services.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            MainThread.Attach();
            // As ReactiveUI's Android platform does: command results and property changes observed
            // on the main thread run on its queue (not under a unit test runner).
            if (!Splat.ModeDetector.InUnitTestRunner())
                ReactiveUI.RxApp.MainThreadScheduler = new System.Reactive.Concurrency.SynchronizationContextScheduler(MainThread.Context);
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new PhoneInfo();
            // Always reports a phone, while Xamarin.Forms on Android picks the tablet idiom for
            // large screens.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed figures here, whereas Xamarin.Forms on Android reads the screen size and
            /// scaling from the device display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary
            {
                [Device.Styles.TitleStyleKey] = new Style(typeof(Label)),
                [Device.Styles.SubtitleStyleKey] = new Style(typeof(Label)),
                [Device.Styles.BodyStyleKey] = new Style(typeof(Label)),
                [Device.Styles.CaptionStyleKey] = new Style(typeof(Label)),
                [Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label)),
                [Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label)),
            };
        }

        class HeadlessPlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => !MainThread.IsMainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always light here, while Xamarin.Forms on Android follows the device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

            public Ticker CreateTicker() => new HeadlessTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
            }

            /// <summary>
            /// The element type and useOldSizes are ignored, so every element gets the same fixed
            /// size for a given NamedSize.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default here, while Xamarin.Forms on Android resolves named
            /// system colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// The cancellation token is ignored here, so a started download cannot be cancelled
            /// through it.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            /// <summary>No other app is here to open it: the request goes to the log.</summary>
            public void OpenUriAction(Uri uri) => Android.Util.Log.Debug("OpenUri", uri.ToString());

            /// <summary>Calls the callback on the main thread every interval while it returns true.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => MainThread.Post(() =>
                {
                    if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Android.Util.Log.Debug("Forms", "QuitApplication");

            /// <summary>
            /// Always an empty size request, since no native view exists to measure; on Android
            /// this comes from the native view's measurement.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }

        /// <summary>Animation frames every 16 ms, signalled on the main thread.</summary>
        class HeadlessTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() =>
                timer = new Timer(_ => MainThread.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>The application's isolated storage: a folder in the app data.</summary>
        class Store : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Phone.DataFolder, "isolated", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    /// <summary>Names the renderer of a Forms view; there is no drawing here, so nothing reads it.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public class ViewInitializedEventArgs : EventArgs
    {
        public VisualElement View { get; internal set; }
        public Android.Views.View NativeView { get; internal set; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.App;
    using global::Android.Widget;

    public class FormsApplicationActivity : Activity
    {
        bool started;

        /// <summary>Keeps the application; the host finds it at Headless.Phone.Application.</summary>
        public void LoadApplication(Xamarin.Forms.Application application)
        {
            Phone.Application = application;
        }

        /// <summary>The first resume starts the application; later ones resume it.</summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (started) Phone.Application?.SendResume();
            else if (Phone.Application != null) { started = true; Phone.Application.SendStart(); }
        }

        /// <summary>Paused and then stopped, the application sleeps.</summary>
        protected override void OnStop()
        {
            base.OnStop();
            Phone.Application?.SendSleep();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class PickerRenderer : global::Android.Views.View
    {
        public EditText Control { get; } = new EditText();
        /// <summary>
        /// Empty here: the Xamarin.Forms renderer sets up its native control in this method, so a
        /// derived override calling base gets no setup from it.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<Picker> e) { }
    }

    public class TableViewRenderer : global::Android.Views.View
    {
        protected virtual TableViewModelRenderer GetModelRenderer(ListView listView, TableView view) =>
            new TableViewModelRenderer(Context, listView, view);
    }

    public class TableViewModelRenderer
    {
        /// <summary>
        /// Keeps none of its arguments and builds no cells, unlike the Xamarin.Forms model
        /// renderer, which supplies the table's rows to the list view.
        /// </summary>
        public TableViewModelRenderer(Context context, ListView listView, TableView view) { }
    }
}

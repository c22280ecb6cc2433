/*
 * Android launcher activity that boots the app. It sets up crash reporting, registers platform
 * services in two service locators, initializes Forms and dialogs, starts a background camera
 * upload service and loads the shared App. Registrations are made before Forms.Init and App.Init
 * run. The activity also acts as the upload service: it registers itself under IUploadService so
 * shared code can call RestartUploadService, and OnResume runs that same restart each time the
 * activity resumes.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using ALDEFEN.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Droid;
using System.Reflection;
using Acr.UserDialogs;
using System.Runtime.ExceptionServices;
using AndroidApp = global::Android.App.Application;
using Xamarin;
using XLabs.Platform.Services.Media;
using Splat;
using ALDEFEN.Mobile.Contracts;
using ALDEFEN.Mobile.Clients.SDS.DependencyServices;
using ALDEFEN.Mobile.Clients.SDS.Droid.DependencyServices.CameraUpload;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Droid.Data;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
	/// <summary>
	/// Because orientation, screen size and keyboard changes are listed here, Android does not
	/// recreate the activity for them, so OnCreate and its service start do not rerun on rotation.
	/// </summary>
	[Activity (Label = "Brirenix SDD", Theme = "@style/Theme.SDS.Light", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, WindowSoftInputMode = SoftInput.AdjustPan)]
	public class MainActivity : FormsApplicationActivity, ALDEFEN.Mobile.IUploadService 

	{
		private Intent cameraUploadService;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// When the pending report comes from a startup crash, it is purged, and Wait blocks
			// until the purge finishes.
			Insights.HasPendingCrashReport += (sender, isStartupCrash) =>
			{
				if (isStartupCrash)
				{
					Insights.PurgePendingCrashReports().Wait();
				}
			};
			Insights.Initialize(App.InsightsKey, ApplicationContext, false);
			Insights.DisableCollection = false;
			Insights.DisableDataTransmission = false;
			Insights.DisableExceptionCatching = false;

			// Unhandled exceptions raised through the Android runtime are routed to the handler
			// below, which reports and logs them.
			AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

			App.IsSDS = true;

			SetIoc ();

			Forms.Init (this, bundle);

			UserDialogs.Init (()=> (Activity)Forms.Context);

		
			App.Init ();

			App.ClientAssembly = Assembly.GetAssembly (typeof(LoginViewModel));

			// Each Forms view with a non-blank StyleId has that id copied to its native
			// ContentDescription; blank or whitespace ids are skipped.
			Forms.ViewInitialized += (object sender, ViewInitializedEventArgs e) =>
			{
				if (!String.IsNullOrWhiteSpace (e.View.StyleId))
				{
					e.NativeView.ContentDescription = e.View.StyleId;
				}
			};

			var context = ApplicationContext;
			App.AppVersion = context.PackageManager.GetPackageInfo (context.PackageName, 0).VersionName;

			// The intent is kept in a field so RestartUploadService can stop and start the same
			// service later.
			cameraUploadService = new Intent (context, typeof(CameraUploadService));
			context.StartService (cameraUploadService);
				
			LoadApplication (new App ());
		}

		void AndroidEnvironment_UnhandledExceptionRaiser (object sender, RaiseThrowableEventArgs e)
		{
			//let's report this
			Insights.Report (e.Exception);
			Android.Util.Log.Debug ("ALDEFEN", "Unhandled Exception: " + e.Exception.Message);
		}


		private void SetIoc ()
		{
			Locator.CurrentMutable.Register (() => new MediaPicker (), typeof(IMediaPicker));
			Locator.CurrentMutable.Register (() => new OpenIn_Droid (), typeof(IOpenIn));
			// The factory returns this activity instance, so every resolve of IUploadService
			// yields the running activity.
			Locator.CurrentMutable.Register (() => this, typeof(IUploadService));
			Locator.CurrentMutable.Register (() => new CameraUploadService (), typeof(ICameraUploadService));

			DependencyService.Register<IPhotosService, PhotosService>();
			DependencyService.Register<IDatabase, Database_Android>();
			DependencyService.Register<ICameraHelper, CameraHelper>();
			DependencyService.Register<IAndroidApp, AndroidApp>();
			DependencyService.Register<ICultureService, CultureService>();
			DependencyService.Register<IClipboard, Clipboard_Droid>();
			DependencyService.Register<IUnzip, Unzip_Droid>();
			DependencyService.Register<IThumbnailService, ThumbnailService>();
			DependencyService.Register<INavigationService, NavigationService>();
			DependencyService.Register<IDocumentProviderService, DocumentProviderService>();
			DependencyService.Register<IBarCodeWriter, BarCodeWriter_Droid>();
			DependencyService.Register<ALDEFEN.Mobile.DependencyServices.IBarCodeScanner, BarCodeScanner_Droid>();
		}

		protected override void OnResume ()
		{
			Android.Util.Log.Debug("ALDEFEN", "MainActivity OnResume Start");
			// A failed restart is only logged, so base.OnResume still runs.
			try {
				RestartUploadService ();
				Android.Util.Log.Debug("ALDEFEN", "MainActivity Restart upload service successed");
			}catch(Exception ex) {
				Android.Util.Log.Debug("ALDEFEN", "MainActivity Restart upload service error " + ex.Message);
			}
			base.OnResume ();
			Android.Util.Log.Debug("ALDEFEN", "MainActivity OnResume End");
		}

		public void RestartUploadService ()
		{
			// The field is null until OnCreate builds the intent, and in that case the call does
			// nothing.
			if (cameraUploadService != null) {
				// The running service is stopped before it is started again, so a fresh instance
				// is created.
				ApplicationContext.StopService (cameraUploadService);
				ApplicationContext.StartService (cameraUploadService);
			}
		}
	}
}

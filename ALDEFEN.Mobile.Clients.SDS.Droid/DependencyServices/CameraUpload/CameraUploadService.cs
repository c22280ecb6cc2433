/*
 * Runs as a started Android service that uploads camera photos on a timer. OnCreate reads the
 * period setting and builds the timer, unless the period setting turns uploads off. OnStartCommand
 * starts the timer. Each tick claims a static busy flag under a lock, checks the sync, WLAN and
 * charging settings, and then hands one pass to a fresh Uploader together with the service's
 * cancellation source. OnDestroy cancels that source and stops the timer.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using ALDEFEN.Mobile.Contracts;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Helpers;

using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

using System.Timers;

namespace ALDEFEN.Mobile.Clients.SDS.Droid.DependencyServices.CameraUpload
{
	[Service(Enabled = true)]
    public class CameraUploadService : Android.App.Service, ICameraUploadService
	{
        CancellationTokenSource _cts;
        IRemoteService _remoteService;
        /// <summary>
        /// Milliseconds per minute; the timer interval is the chosen period times this.
        /// </summary>
        static int minute = 60000;
        /// <summary>
        /// Stays null when the period setting disables uploads or when OnCreate fails before
        /// creating it; OnStartCommand and OnDestroy check for that.
        /// </summary>
        System.Timers.Timer timer;
        public CameraUploadService()
        {
            
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Android.Util.Log.Debug("ALDEFEN", "OnCreate Start");
            try
            {
                _remoteService = DependencyService.Get<IRemoteService>(DependencyFetchTarget.GlobalInstance);
                _cts = new CancellationTokenSource();
                // The period in minutes that the settings picker chose, e.g. 5 gives 300000 ms.
                currentSyncPeriod = GetSyncPeriod();
                Android.Util.Log.Debug("ALDEFEN", "OnCreate GetSyncPeriod: " + currentSyncPeriod);
                // 9999 is the disable value from GetSyncPeriod: no timer is made, so
                // OnStartCommand starts nothing and no pass ever runs.
                if (currentSyncPeriod != 9999)
                {
                    // For example, picker index 2 gives 60 minutes, or 3,600,000 ms; the first
                    // tick comes one full interval after Start, not at once, and later ticks
                    // repeat.
                    timer = new System.Timers.Timer(currentSyncPeriod* minute);
                    Android.Util.Log.Debug("ALDEFEN", "Timer settings: " + timer.Interval);
                    timer.Elapsed += TimerElapsed;
                }
            }
            catch(Exception e)
            {
                // Failures are only logged; the service still runs, possibly without a timer.
                Android.Util.Log.Debug("ALDEFEN", "OnCreate exception " + e.Message);
            }
            Android.Util.Log.Debug("ALDEFEN", "OnCreate Exit function");
        }

        /// <summary>
        /// Maps the picker index in Settings.SyncPeriod to minutes; index 5 gives the disable value
        /// 9999, and any unknown index falls back to 60.
        /// </summary>
        private int GetSyncPeriod()
        {
            switch(Settings.SyncPeriod)
            {
                case 0: return 5;
                case 1: return 30;
                case 2: return 60;
                case 3: return 120;
                case 4: return 240;
                case 5:return 9999;// disable upload
                default: return 60;
            }
        }

        double currentSyncPeriod;
        /// <summary>
        /// Static, so the lock and the busy flag are shared by every instance of the service in the
        /// process.
        /// </summary>
        public static object _lock = new object();
        public static bool isUploadingRunning = false;

        /// <summary>
        /// One pass at a time: a tick while a pass runs, also one of a restarted service, is
        /// skipped.
        /// </summary>
        async private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            lock (_lock)
            {
                if (isUploadingRunning)
                {
                    return;
                }
                // Set inside the lock, so the check and the claim happen as one step and two ticks
                // cannot both start a pass.
                isUploadingRunning = true;
            }
            try
            {
                // The flag is cleared in finally, so a pass that throws does not block later
                // ticks.
                await UploadActionAsync().ConfigureAwait(false);
            }
            finally
            {
                isUploadingRunning = false;
            }
        }

        /// <summary>
        /// Uploads nothing while sync is off, or while the settings ask for WLAN or charging and
        /// the phone has none.
        /// </summary>
        public async Task<bool> UploadActionAsync()
        {
            // These settings are read anew at each tick, so changing them takes effect on the next
            // tick; the period, by contrast, is read only in OnCreate.
            if (!Settings.EnableUploadSync
                || Settings.SyncOnWlanOnly && !CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi)
                || Settings.SyncOnIfChargingOnly && !((BatteryManager)GetSystemService(BatteryService)).IsCharging)
            {
                return false;
            }
            // A new Uploader per pass, so it fetches its dependency services again each time.
            var uploader = new Uploader();

            // Passes the same token source that OnDestroy cancels.
            return await uploader.UploadFilesAsync(_cts).ConfigureAwait(false);
        }

        public override void OnDestroy()
        {
            if(_cts != null)
            {
                _cts.Token.ThrowIfCancellationRequested();

                // Cancels the source handed to passes started by this service.
                _cts.Cancel();
            }
            if(timer != null)
            {
                // Stops further ticks.
                timer.Stop();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Sticky asks Android to recreate the service after the system kills it, which runs
        /// OnCreate again and rebuilds the timer.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if(timer != null)
            {
                timer.Start();
            }
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// The service is only started, never bound; returning null refuses binding.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}

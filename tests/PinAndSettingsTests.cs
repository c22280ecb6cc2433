/*
 * Tests run the settings view model on a headless Forms application whose main page is a bare
 * ContentPage, so every modal it pushes lands on that page's ModalStack, where the tests inspect
 * it. The constructor gets the runtime ready and gives each test a fresh PIN view model. Dispose
 * resets the persisted settings that tests change, and Pump drives the main-thread queue until a
 * condition holds or ten seconds pass. Two tests instead start a whole app through FreshPhone,
 * which needs the thread's synchronization context cleared first.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Helpers;
using PCLStorage;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J6 and J16: the settings page's view model over the app's PIN pages and file cache, with Forms headless.</summary>
    [Collection("Phone")]
    public class PinAndSettingsTests : IDisposable
    {
        /// <summary>
        /// Application.Current's main page, so navigation from a SettingsViewModel built over its
        /// Navigation shows up in _root.Navigation.ModalStack.
        /// </summary>
        private readonly ContentPage _root = new ContentPage();

        public PinAndSettingsTests()
        {
            // Runs MobileTests' static constructor now, so its one-time setup happens before Forms
            // is initialised, whichever test class xUnit runs first.
            RuntimeHelpers.RunClassConstructor(typeof(MobileTests).TypeHandle);
            Forms.Init(null, null);
            Application.Current = new Application { MainPage = _root };
            // A new PinProtectionViewModel for each test keeps PIN state from one test out of the
            // next.
            App.PinViewModel = new PinProtectionViewModel();
        }

        /// <summary>
        /// Settings outlive the test object, so every value a test may change is set back; emptying
        /// the PIN and switching protection off keeps the next test from starting locked.
        /// </summary>
        public void Dispose()
        {
            Settings.AppPinSettings = string.Empty;
            Settings.EnablePinProtectionSettings = false;
            Settings.PinExpirationTimerSettings = 0;
            Settings.EnableUploadSync = false;
            Settings.SyncFolderIsEncrypted = false;
        }

        /// <summary>
        /// Returns as soon as done() is true or after ten seconds; it never fails on timeout, so
        /// the asserts that follow report a condition that never came true.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < until)
                Headless.MainThread.Pump(20);
        }

        [Fact]
        public void SwitchingProtectionOnAsksForANewPinTwiceAndStoresIt()
        {
            var settings = new SettingsViewModel(_root.Navigation);

            settings.PinProtectionEnabled = true;
            Pump(() => _root.Navigation.ModalStack.Count > 0);
            // Switching protection on must push exactly one modal NavigationPage holding a
            // PinValidationPage; Single() throws if there are none or more.
            var page = (PinValidationPage)((NavigationPage)_root.Navigation.ModalStack.Single()).CurrentPage;
            var entry = ((StackLayout)page.Content).Children.OfType<RoundedEntry>().Single().Entry;
            // The same text is set twice, once as the new PIN and once as its confirmation, after
            // which the page is expected to close and store the PIN.
            entry.Text = "1234";
            entry.Text = "1234";
            Pump(() => _root.Navigation.ModalStack.Count == 0);

            Assert.Equal(PinValidationMode.New, page.Mode);
            Assert.Equal("1234", Settings.AppPinSettings);
            Assert.True(Settings.EnablePinProtectionSettings);
            Assert.Empty(_root.Navigation.ModalStack);
        }

        [Fact]
        public void ResetPinOpensALoginWithoutTheTypedCredentialsThatRefusesAnEmptyLogin()
        {
            // Port 0 lets the system choose a free port; the real address is read back from
            // server.Urls after the server has started.
            using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret" });
            server.StartAsync().Wait();
            var host = server.Urls.First() + "/api/v3/";
            // The class set this thread up as Forms' main thread; the launcher starts the phone afresh.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using var phone = new FreshPhone();
            var launcher = phone.Launcher;
            phone.LogIn(host, "alice", "secret");
            // The PIN is on and the time it allows has passed: the app asks for it.
            Settings.AppPinSettings = "1234";
            Settings.EnablePinProtectionSettings = true;
            // Calling the timeout callback directly stands for the PIN validity running out, which
            // must bring up the PIN page.
            App.HandleAppPinValidityTimeoutCallback();
            launcher.Settle();
            var (keyboard, screen, alerts) = (Console.In, Console.Out, new StringWriter());
            // The queued answer on Console.In is there for the confirmation that the reset asks.
            Console.SetIn(new StringReader("Yes\n"));
            launcher.Render();
            launcher.Views.First(v => (v.Element as Button)?.Text == Branding.Texts.ValidationPinPageTextReset).Tap();
            launcher.Settle();
            launcher.Render();
            // Entry texts are captured before anything is typed; the test expects all three to be
            // empty, so the earlier login's host, name and password must not be prefilled.
            var entries = launcher.Views.Select(v => v.Element).OfType<Entry>().Select(e => e.Text ?? "").ToArray();
            // Output is captured only around the tap on the first button, so the alert that the
            // empty login raises can be found in alerts.
            Console.SetOut(alerts);
            launcher.Views.First(v => v.Element is Button).Tap();
            launcher.Settle();
            // The console streams are restored before any assert, so a failing assert cannot leave
            // later tests reading the queued input or writing into alerts.
            Console.SetIn(keyboard);
            Console.SetOut(screen);

            Assert.IsType<SDSLoginPage>(launcher.TopPage);
            Assert.Equal(new[] { "", "", "" }, entries);
            Assert.Contains($"[alert] {Branding.Texts.AlertTitleInvalidUrl}: {Branding.Texts.AlertTextInvalidUrl}", alerts.ToString());
            // Logging in again must end on MainPage inside the detail NavigationPage, with no
            // modal left open.
            phone.LogIn(host, "alice", "secret");
            Assert.IsType<MainPage>(((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).CurrentPage);
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void AfterARestartSettingsShowTheStoredLockAfterAndClearCacheRemovesTheCachedFiles()
        {
            // The stored lock-after value that the restarted settings page must show as the
            // five-minute choice.
            Settings.PinExpirationTimerSettings = 2;
            var cached = Path.Combine(FileSystem.Current.LocalStorage.Path, "sspdata", "files", "7", "a.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            File.WriteAllText(cached, "cached");
            // The restarted app's objects: nothing has used the file storage yet.
            App.PinViewModel = new PinProtectionViewModel();
            // A fresh storage singleton, so the view model sees storage that no code has used yet,
            // as it would after a restart.
            DependencyService.RegisterSingleton<IFileStorage>(new DefaultFileStorage());
            var settings = new SettingsViewModel(_root.Navigation);

            // Appearing loads SelectedTimerText from the stored setting before the cache is
            // cleared.
            settings.OnViewAppearing();
            settings.ClearCacheCommand.Execute(null);
            Pump(() => !File.Exists(cached));

            Assert.Equal(App.PinViewModel.GetFormattedPinValidity(TimeSpan.FromMinutes(5)), settings.SelectedTimerText);
            Assert.False(File.Exists(cached));
        }

        [Fact]
        public void ADoubleTapOnTheUploadFolderOpensOnePicker()
        {
            var settings = new SettingsViewModel(_root.Navigation);

            // Two executes with no pumping in between act as a double tap; only one picker may end
            // up on the modal stack.
            settings.OpenChoseUploadFolderPage.Execute(null);
            settings.OpenChoseUploadFolderPage.Execute(null);
            Pump(() => _root.Navigation.ModalStack.Count > 0);

            Assert.Single(_root.Navigation.ModalStack);
        }

        [Fact]
        public void TheUploadFolderPickerSavesOnlyAConfirmedFolderWithItsEncryption()
        {
            var settings = new SettingsViewModel(_root.Navigation);
            settings.OpenChoseUploadFolderPage.Execute(null);
            Pump(() => _root.Navigation.ModalStack.Count > 0);
            var picker = (NavigationPage)_root.Navigation.ModalStack.Single();

            // The rooms' level is no folder: confirming it switches nothing on.
            ((FolderSelectionPageViewModel)picker.RootPage.BindingContext).ConfirmTapped.Execute(null);
            // A fixed pump, because a refused confirm leaves nothing to wait for.
            Headless.MainThread.Pump(200);
            Assert.False(Settings.EnableUploadSync);
            // An encrypted room looked into and left with Cancel changes nothing.
            ((FolderSelectionPageViewModel)picker.RootPage.BindingContext).OpenItem.Execute(new DataRoomItem { Id = 5, Name = "Secret", IsEncrypted = true });
            Pump(() => picker.CurrentPage != picker.RootPage);
            ((FolderSelectionPageViewModel)picker.CurrentPage.BindingContext).CancelTapped.Execute(null);
            Pump(() => _root.Navigation.ModalStack.Count == 0);

            Assert.False(Settings.SyncFolderIsEncrypted);
        }

        [Fact]
        public void AStartRemovesTheDecryptedCopiesThatTheLastRunLeft()
        {
            var decrypted = Path.Combine(FileSystem.Current.LocalStorage.Path, "sspdata", "dec", "6", "notes.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(decrypted));
            File.WriteAllText(decrypted, "plain");
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);

            // The leftover decrypted file must already be gone while the new phone is still
            // running.
            using (new FreshPhone())
                Assert.False(File.Exists(decrypted));
        }
    }
}

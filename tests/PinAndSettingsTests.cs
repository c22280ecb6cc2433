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
        private readonly ContentPage _root = new ContentPage();

        public PinAndSettingsTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(MobileTests).TypeHandle);
            Forms.Init(null, null);
            Application.Current = new Application { MainPage = _root };
            App.PinViewModel = new PinProtectionViewModel();
        }

        public void Dispose()
        {
            Settings.AppPinSettings = string.Empty;
            Settings.EnablePinProtectionSettings = false;
            Settings.PinExpirationTimerSettings = 0;
        }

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
            var page = (PinValidationPage)((NavigationPage)_root.Navigation.ModalStack.Single()).CurrentPage;
            var entry = ((StackLayout)page.Content).Children.OfType<RoundedEntry>().Single().Entry;
            entry.Text = "1234";
            entry.Text = "1234";
            Pump(() => _root.Navigation.ModalStack.Count == 0);

            Assert.Equal(PinValidationMode.New, page.Mode);
            Assert.Equal("1234", Settings.AppPinSettings);
            Assert.True(Settings.EnablePinProtectionSettings);
            Assert.Empty(_root.Navigation.ModalStack);
        }

        [Fact]
        public void AfterARestartSettingsShowTheStoredLockAfterAndClearCacheRemovesTheCachedFiles()
        {
            Settings.PinExpirationTimerSettings = 2;
            var cached = Path.Combine(FileSystem.Current.LocalStorage.Path, "sspdata", "files", "7", "a.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            File.WriteAllText(cached, "cached");
            // The restarted app's objects: nothing has used the file storage yet.
            App.PinViewModel = new PinProtectionViewModel();
            DependencyService.RegisterSingleton<IFileStorage>(new DefaultFileStorage());
            var settings = new SettingsViewModel(_root.Navigation);

            settings.OnViewAppearing();
            settings.ClearCacheCommand.Execute(null);
            Pump(() => !File.Exists(cached));

            Assert.Equal(App.PinViewModel.GetFormattedPinValidity(TimeSpan.FromMinutes(5)), settings.SelectedTimerText);
            Assert.False(File.Exists(cached));
        }
    }
}

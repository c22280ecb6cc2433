using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Helpers;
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
    }
}

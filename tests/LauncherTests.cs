using System;
using System.IO;
using System.Linq;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Droid;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using Refractored.Xam.Settings;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>The phone is one per process: its main thread, its loaded app and its services.</summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>
    /// The app as after a fresh install, started by the launcher: empty settings, database and
    /// device folder, and the app's own services where other tests registered theirs. Dispose puts
    /// back their services and the branding texts that a customer's bundle changed.
    /// </summary>
    public sealed class FreshPhone : IDisposable
    {
        private readonly IRemoteService _otherTestsRemoteService;
        private readonly System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> _texts;

        public HomeScreen Launcher { get; } = new HomeScreen(new StringWriter()) { QuietMs = 300 };

        /// <param name="hostUri">The host a login on this phone stored before, if any.</param>
        public FreshPhone(string hostUri = null)
        {
            MobileTests.RegisterAppServices();
            CrossSettings.Current.Clear();
            if (hostUri != null) ALDEFEN.Mobile.Helpers.Settings.HostUriSettings = hostUri;
            Headless.Phone.Folder = Directory.CreateTempSubdirectory("aldefen-device").FullName;
            _otherTestsRemoteService = DependencyService.Get<IRemoteService>();
            DependencyService.RegisterSingleton<IRemoteService>(new DefaultRemoteService());
            _texts = typeof(Branding.Texts).GetFields().ToDictionary(f => f, f => f.GetValue(null));
            Launcher.Start(HomeScreen.FindMainActivity());
        }

        /// <summary>Types host, user and password into the login page, taps its button and waits until it closes.</summary>
        public void LogIn(string hostUri, string user, string password)
        {
            foreach (var command in new[] { "type 1 " + hostUri, "type 2 " + user, "type 3 " + password })
                Launcher.Do(command);
            Launcher.Views.First(v => v.Element is Button).Tap();
            // The login's requests run off the main thread; the page closes when they are done.
            for (var i = 0; i < 40 && Launcher.TopPage is SDSLoginPage; i++)
                Launcher.Settle();
        }

        public void Dispose()
        {
            // The phone's app ends with it: its start page leaves sight and hears no more messages.
            if (Application.Current?.MainPage is MasterDetailPage root && root.Detail is NavigationPage detail)
                detail.CurrentPage.SendDisappearing();
            DependencyService.RegisterSingleton(_otherTestsRemoteService);
            foreach (var text in _texts) text.Key.SetValue(null, text.Value);
        }
    }

    /// <summary>J0: the launcher starts the app as the home screen does.</summary>
    [Collection("Phone")]
    public class LauncherTests
    {
        [Fact]
        public void MainActivityStartedAsTheLauncherDoesEndsOnTheLoginPage()
        {
            Headless.Phone.Folder = Directory.CreateTempSubdirectory("aldefen-device").FullName;
            var launcher = new HomeScreen(new StringWriter());

            var activity = launcher.Start(HomeScreen.FindMainActivity());

            Assert.IsType<MainActivity>(activity);
            Assert.IsType<App>(Headless.Phone.Application);
            Assert.IsType<SDSLoginPage>(launcher.TopPage);
            var screen = launcher.Render();
            var entries = launcher.Views.Select(v => v.Element).OfType<Entry>().ToList();
            Assert.Equal(
                new[] { Branding.Texts.LoginPageTextHostEntryPlaceholder, Branding.Texts.LoginPageTextUsernameEntryPlaceholder, Branding.Texts.LoginPageTextPasswordEntryPlaceholder },
                entries.Select(e => e.Placeholder).ToArray());
            Assert.True(entries[2].IsPassword);
            Assert.Contains("[entry] " + Branding.Texts.LoginPageTextHostEntryPlaceholder, screen);
        }
    }
}

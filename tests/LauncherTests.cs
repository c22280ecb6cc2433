using System;
using System.IO;
using System.Linq;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Droid;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>The phone is one per process: its main thread, its loaded app and its services.</summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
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

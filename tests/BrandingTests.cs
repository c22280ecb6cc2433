using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Helpers;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J19: the customer's branding bundle, served by the server stand-in, is applied after login.</summary>
    [Collection("Phone")]
    public class BrandingTests
    {
        [Fact]
        public async Task TheSampleBundleIsAppliedAfterLoginAndTurnsOnItsMenuRows()
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs"))) root = root.Parent;
            var sample = Path.Combine(root.FullName, "stubs", "Server", "branding", "sample");
            await using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret", "--branding", sample });
            await server.StartAsync();
            Headless.Phone.Folder = Directory.CreateTempSubdirectory("aldefen-device").FullName;
            Settings.TokenSettings = string.Empty;
            // Other tests leave their own remote service registered; the app's is DefaultRemoteService.
            var registered = DependencyService.Get<IRemoteService>();
            DependencyService.RegisterSingleton<IRemoteService>(new DefaultRemoteService());
            try
            {
                var launcher = new HomeScreen(new StringWriter()) { QuietMs = 300 };
                launcher.Start(HomeScreen.FindMainActivity());
                foreach (var command in new[] { "type 1 " + server.Urls.First() + "/api/v3/", "type 2 alice", "type 3 secret", "tap 6" })
                {
                    launcher.Do(command);
                    launcher.Settle();
                }
                // The bundle is fetched in the background once the rooms are listed; then the menu is rebuilt.
                for (var i = 0; i < 20 && !File.Exists(Path.Combine(Environment.GetEnvironmentVariable("ALDEFEN_APP_DATA"), "Brandings", "sample", "branding.json")); i++)
                    launcher.Settle();
                launcher.Do("menu");
                launcher.Settle();

                Assert.Equal("true", Branding.Texts.FeatureRegistration);
                Assert.Contains("[row] " + Branding.Texts.MenuUploadKeyText, launcher.Render());
            }
            finally
            {
                DependencyService.RegisterSingleton(registered);
            }
        }
    }
}

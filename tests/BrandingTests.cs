using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Pages;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J19: the customer's branding bundle, served by the server stand-in, is applied before the login.</summary>
    [Collection("Phone")]
    public class BrandingTests
    {
        [Fact]
        public async Task TheSampleBundleIsAppliedOnceTheHostIsKnownAndAtTheNextStartBeforeTheLogin()
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs"))) root = root.Parent;
            var sample = Path.Combine(root.FullName, "stubs", "Server", "branding", "sample");
            await using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret", "--branding", sample });
            await server.StartAsync();
            var host = server.Urls.First() + "/api/v3/";
            var context = SynchronizationContext.Current;
            using (var firstStart = new FreshPhone())
            {
                // Leaving the host field fetches the bundle; the login is built again with its quick links.
                firstStart.Launcher.Do("type 1 " + host);
                for (var i = 0; i < 20 && !(firstStart.Launcher.TopPage is QuicklinksPage); i++)
                    firstStart.Launcher.Settle();
                Assert.IsType<QuicklinksPage>(firstStart.Launcher.TopPage);
            }

            // The next start has the host: the quick links come first, their Login the branded login page.
            SynchronizationContext.SetSynchronizationContext(context);
            using var phone = new FreshPhone(host);
            var launcher = phone.Launcher;
            Assert.IsType<QuicklinksPage>(launcher.TopPage);
            launcher.Render();
            launcher.Views.First(v => v.Element is ToolbarItem).Tap();
            launcher.Settle();
            Assert.Contains("[label] " + Branding.Texts.ResetPasswordPagePasswordForgotten, launcher.Render());
            phone.LogIn(host, "alice", "secret");
            launcher.Do("menu");
            launcher.Settle();

            Assert.Contains("[row] " + Branding.Texts.MenuUploadKeyText, launcher.Render());
            launcher.Do("back");
            // The start page was built again with the footer that the bundle turns on.
            Assert.Contains("[image] " + Branding.Images.UlKeyRegistration_Inactive, launcher.Render());
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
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
            using var phone = new FreshPhone();
            phone.LogIn(server.Urls.First() + "/api/v3/", "alice", "secret");
            var launcher = phone.Launcher;
            // The bundle is fetched in the background once the rooms are listed; then the menu is rebuilt.
            for (var i = 0; i < 20 && !File.Exists(Path.Combine(Environment.GetEnvironmentVariable("ALDEFEN_APP_DATA"), "Brandings", "sample", "branding.json")); i++)
                launcher.Settle();
            launcher.Do("menu");
            launcher.Settle();

            Assert.Equal("true", Branding.Texts.FeatureRegistration);
            Assert.Contains("[row] " + Branding.Texts.MenuUploadKeyText, launcher.Render());
            launcher.Do("back");
            // The start page is built again with the footer that the bundle turns on.
            Assert.Contains("[image] " + Branding.Images.UlKeyRegistration_Inactive, launcher.Render());
        }
    }
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Helpers;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J7: browsing rooms, folders and files against the server stand-in.</summary>
    [Collection("Phone")]
    public class BrowsingTests : IClassFixture<ServerFixture>, IDisposable
    {
        class Culture : ICultureService
        {
            public CultureInfo GetCurrentCulture() => new CultureInfo("en");
        }

        private readonly ServerFixture _server;
        private readonly IRemoteService _registered;
        private readonly TextReader _keyboard = Console.In;
        private readonly DefaultFileStorage _storage = new DefaultFileStorage();

        public BrowsingTests(ServerFixture server)
        {
            _server = server;
            RuntimeHelpers.RunClassConstructor(typeof(MobileTests).TypeHandle);
            MobileTests.NewDatabase().Wait();
            DependencyService.RegisterSingleton<IFileStorage>(_storage);
            DependencyService.RegisterSingleton<IUserRepository>(new UserRepository());
            DependencyService.RegisterSingleton<ICultureService>(new Culture());
            _registered = DependencyService.Get<IRemoteService>();
            DependencyService.RegisterSingleton<IRemoteService>(new DefaultRemoteService());
        }

        public void Dispose()
        {
            Console.SetIn(_keyboard);
            Settings.TokenSettings = string.Empty;
            Settings.HostUriSettings = string.Empty;
            Settings.UsernameSettings = string.Empty;
            DependencyService.RegisterSingleton(_registered);
        }

        [Fact]
        public void ARoomCreatedAfterASearchWasClearedShowsInTheList()
        {
            Headless.Phone.Folder = Directory.CreateTempSubdirectory("aldefen-device").FullName;
            Settings.TokenSettings = string.Empty;
            var launcher = new HomeScreen(new StringWriter()) { QuietMs = 300 };
            launcher.Start(HomeScreen.FindMainActivity());
            foreach (var command in new[] { "type 1 " + _server.HostUri, "type 2 alice", "type 3 secret", "tap 6", "type 1 x", "type 1" })
            {
                launcher.Do(command);
                // The login waits for the server; the rooms page follows it.
                for (var i = 0; i < 20 && (i == 0 || command == "tap 6" && !(launcher.TopPage is MainPage)); i++)
                    launcher.Settle();
            }

            Console.SetIn(new StringReader("Reports\n"));
            launcher.Do("tap " + (launcher.Views.ToList().FindIndex(v => v.Text == "[toolbar] " + Branding.Texts.ButtonTextNew) + 1));
            launcher.Settle();

            Assert.Contains("[row] Reports", launcher.Render());
        }
    }
}

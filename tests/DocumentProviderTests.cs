using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Services;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J18: the system's Files app (the launcher's stand-in) calls the document provider created at process start.</summary>
    [Collection("Phone")]
    public class DocumentProviderTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly ServerFixture _server;
        private readonly IRemoteService _otherTestsRemoteService;

        /// <summary>The app's own remote service, as on a phone where no other test registered one.</summary>
        public DocumentProviderTests(ServerFixture server)
        {
            RuntimeHelpers.RunClassConstructor(typeof(MobileTests).TypeHandle);
            MobileTests.NewDatabase().Wait();
            _server = server;
            _otherTestsRemoteService = DependencyService.Get<IRemoteService>();
            DependencyService.RegisterSingleton<IFileStorage>(new DefaultFileStorage());
            DependencyService.RegisterSingleton<IUserRepository>(new UserRepository());
            DependencyService.RegisterSingleton<IRemoteService>(new DefaultRemoteService());
        }

        public void Dispose() => DependencyService.RegisterSingleton(_otherTestsRemoteService);

        static string Id(string rows, string name) =>
            Regex.Match(rows, @"document_id=(\d+) \| _display_name=" + Regex.Escape(name) + " ").Groups[1].Value;

        [Fact]
        public async Task AFileCreatedTwoLevelsDownIsWrittenFoundOpenedAndDeleted()
        {
            // Another of alice's clients makes a folder in her Inbox (before the phone's main thread takes this one).
            var token = await new Authentication(_server.HostUri).GetAuthenticationToken("alice", "secret", "en");
            var inbox = (await new Nodes(_server.HostUri).GetNodes(token, 0, 0, null, null)).Items.Single(n => n.Name == "Inbox").Id;
            var folder = (await new NodesFolders(_server.HostUri).CreateFolder(token, inbox.Value, "Docs")).Id;
            Headless.Phone.Folder = Directory.CreateTempSubdirectory("aldefen-device").FullName;
            var launcher = new HomeScreen(new StringWriter());
            launcher.Start(HomeScreen.FindMainActivity());
            foreach (var command in new[] { "type 1 " + _server.HostUri, "type 2 alice", "type 3 secret", "tap 6" })
            {
                launcher.Do(command);
                launcher.Settle();
            }
            Assert.IsType<MainPage>(launcher.TopPage);

            Assert.Contains("summary=alice", launcher.Do("files roots"));
            Assert.Equal(inbox.ToString(), Id(launcher.Do("files children 0"), "Inbox"));
            Assert.Equal(folder.ToString(), Id(launcher.Do("files children " + inbox), "Docs"));
            var created = Regex.Match(launcher.Do($"files create {folder} text/plain note.txt"), @"document (\d+)$").Groups[1].Value;
            launcher.Do($"files write {created} Hello");
            launcher.Settle();

            var found = Id(launcher.Do("files search 0 note"), "note.txt");
            Assert.Equal($"[files] opened {found}: 5 bytes: Hello", launcher.Do("files open " + found));
            launcher.Do("files delete " + found);
            Assert.Equal($"[files] children of {folder}: 0 row(s)", launcher.Do("files children " + folder));
        }
    }
}

using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Services;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J18: the system's Files app (the launcher's stand-in) calls the document provider created at process start.</summary>
    [Collection("Phone")]
    public class DocumentProviderTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public DocumentProviderTests(ServerFixture server) => _server = server;

        static string Id(string rows, string name) =>
            Regex.Match(rows, @"document_id=(\d+) \| _display_name=" + Regex.Escape(name) + " ").Groups[1].Value;

        [Fact]
        public async Task AFileCreatedTwoLevelsDownIsWrittenFoundOpenedAndDeleted()
        {
            // Another of alice's clients makes a folder in her Inbox (before the phone's main thread takes this one).
            var token = await new Authentication(_server.HostUri).GetAuthenticationToken("alice", "secret", "en");
            var inbox = (await new Nodes(_server.HostUri).GetNodes(token, 0, 0, null, null)).Items.Single(n => n.Name == "Inbox").Id;
            var folder = (await new NodesFolders(_server.HostUri).CreateFolder(token, inbox.Value, "Docs")).Id;
            using var phone = new FreshPhone();
            phone.LogIn(_server.HostUri, "alice", "secret");
            var launcher = phone.Launcher;
            Assert.IsType<MainPage>(launcher.TopPage);

            Assert.Contains("summary=alice", launcher.Do("files roots"));
            Assert.Equal(inbox.ToString(), Id(launcher.Do("files children 0"), "Inbox"));
            Assert.Equal(folder.ToString(), Id(launcher.Do("files children " + inbox), "Docs"));
            var created = Regex.Match(launcher.Do($"files create {folder} text/plain note.txt"), @"document (\d+)$").Groups[1].Value;
            launcher.Do($"files write {created} Hello");
            // The upload on close runs off the main thread; wait until the server holds the content.
            for (var i = 0; i < 40 && Task.Run(() => new Nodes(_server.HostUri).GetNodes(token, 0, folder.Value, null, null)).Result.Items.All(n => n.Size != 5); i++)
                launcher.Settle();

            var found = Id(launcher.Do("files search 0 note"), "note.txt");
            Assert.Equal($"[files] opened {found}: 5 bytes: Hello", launcher.Do("files open " + found));
            Assert.Equal("[files] deleted " + found, launcher.Do("files delete " + found));
            // Gone already: a second delete is refused, not reported as done.
            Assert.StartsWith("[files] error: ", launcher.Do("files delete " + found));
            Assert.Equal($"[files] children of {folder}: 0 row(s)", launcher.Do("files children " + folder));

            // Another client deletes the folder: a document can't be created in it any more.
            Task.Run(() => new NodesFolders(_server.HostUri).DeleteFolder(token, folder.Value)).Wait();
            Assert.StartsWith("[files] error: ", launcher.Do($"files create {folder} text/plain late.txt"));
        }
    }
}

/*
 * Drives the app's cells, pages and view models against a running server and checks browsing
 * behaviour: row context actions, room creation after a cleared search, details saved from room
 * and file rows, and offline folders. The constructor keeps the registered IRemoteService and
 * Console.In and registers a new DefaultRemoteService. Dispose puts both back and blanks the
 * token, host and user settings, so each test starts logged out. Answers to the app's prompts are
 * queued on Console.In before the tap that raises them. Settle and Pump loops wait for
 * asynchronous work to show up before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.SecureDataSpace.Client.Models;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J7: browsing rooms, folders and files against the server stand-in.</summary>
    [Collection("Phone")]
    public class BrowsingTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly ServerFixture _server;
        /// <summary>
        /// Holds the service registered before the test, so Dispose can restore it after the
        /// constructor replaces it.
        /// </summary>
        private readonly IRemoteService _registered;
        /// <summary>
        /// Kept because tests swap Console.In for a StringReader that feeds prompt answers.
        /// </summary>
        private readonly TextReader _keyboard = Console.In;
        /// <summary>
        /// Used at the end of the offline test to find where downloaded files were written.
        /// </summary>
        private readonly DefaultFileStorage _storage = MobileTests.RegisterAppServices();

        public BrowsingTests(ServerFixture server)
        {
            _server = server;
            _registered = DependencyService.Get<IRemoteService>();
            // xUnit builds one class instance per test, so every test gets its own
            // DefaultRemoteService.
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
        public void AReusedRowShowsOnlyTheActionsOfItsNewItem()
        {
            Forms.Init(null, null);
            var cell = new NodeItemCell();
            // Assigning a second item models a reused row; the assert checks that the actions are
            // replaced, not appended, so More and Delete each appear once.
            cell.BindingContext = new FolderItem();
            cell.BindingContext = new FolderItem();
            Assert.Equal(new[] { Branding.Texts.MainPageTextActionMoreTitle, Branding.Texts.MainPageTextActionDeleteTitle }, cell.ContextActions.Select(a => a.Text));

            // An item that refuses context actions must leave the reused row with none at all.
            cell.BindingContext = new FolderItem { CanHaveContextActions = false };
            Assert.Empty(cell.ContextActions);
        }

        [Fact]
        public void ARoomCreatedAfterASearchWasClearedShowsInTheList()
        {
            using var phone = new FreshPhone();
            phone.LogIn(_server.HostUri, "alice", "secret");
            var launcher = phone.Launcher;
            // Types x into view 1 and then empties it, settling after each step so the filtered
            // list and its clearing are both applied.
            foreach (var command in new[] { "type 1 x", "type 1" })
            {
                launcher.Do(command);
                launcher.Settle();
            }

            // The new room's name is read from Console.In, so it must be queued before the tap.
            Console.SetIn(new StringReader("Reports\n"));
            // Tap numbers are one-based, so the zero-based FindIndex result gets 1 added; a
            // missing button gives -1 and sends "tap 0".
            launcher.Do("tap " + (launcher.Views.ToList().FindIndex(v => v.Text == "[toolbar] " + Branding.Texts.ButtonTextNew) + 1));
            launcher.Settle();

            Assert.Contains("[row] Reports", launcher.Render());
        }

        /// <summary>J9: details saved from a room's and a file's row.</summary>
        [Fact]
        public void SavedDetailsKeepADotInARoomNameAndARefusedFileNameLeavesOneExtension()
        {
            // A server of its own: the rooms of the other tests stay as they are.
            using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret" });
            server.StartAsync().Wait();
            using var phone = new FreshPhone();
            // The API base is the server's first bound URL with /api/v3/ appended.
            phone.LogIn(server.Urls.First() + "/api/v3/", "alice", "secret");
            var launcher = phone.Launcher;
            var remote = DependencyService.Get<IRemoteService>();
            // The async remote calls run on a worker and are waited on, creating a room whose name
            // contains a dot and two 3-byte files in it.
            Task.Run(async () =>
            {
                await remote.CreateNode(null, "Trip 1.2", false);
                var roomId = (await remote.GetAllNodes(0)).Single(i => i.Name == "Trip 1.2").Id;
                foreach (var name in new[] { "a.txt", "b.txt" })
                    await remote.UploadFile(roomId, name, (int)Classification.Internal, new byte[3], null, null, 3, null, null);
            }).Wait();
            launcher.Settle();
            // Renders to refresh Views, taps the matching view shifted by below, then settles up
            // to 40 times until the condition holds. For example, a row at zero-based index 4 with
            // below 1 sends "tap 6", the view right after the row.
            void Tap(Func<string, bool> view, Func<bool> until, int below = 0)
            {
                launcher.Render();
                launcher.Do("tap " + (launcher.Views.ToList().FindIndex(v => view(v.Text)) + 1 + below));
                for (var i = 0; i < 40 && !until(); i++)
                    launcher.Settle();
            }
            bool Details() => launcher.TopPage is DetailPage;
            // Five answers are consumed in the order the following taps raise prompts; one prompt
            // more or fewer shifts every later answer.
            Console.SetIn(new StringReader($"Detail\nDetail\nDetail\n{Branding.Texts.ButtonTextYes}\nDetail\n"));

            Tap(text => text.StartsWith("[row] Trip 1.2"), Details, below: 1);
            Tap(text => text.StartsWith("[button] "), () => !Details());
            // After saving, the room must still be listed under its full dotted name.
            Assert.Contains("[row] Trip 1.2", launcher.Render());
            Tap(text => text.StartsWith("[row] Trip 1.2"), () => launcher.Render().Contains("[row] a.txt"));
            Tap(text => text.StartsWith("[row] a.txt"), Details, below: 1);
            launcher.Do("type 1 b");
            // Renames the file to b, then waits until the render no longer shows the name as "b".
            Tap(text => text.StartsWith("[button] "), () => !launcher.Render().Contains("Name : \"b\""));
            Tap(text => text.StartsWith("[button] "), () => !Details());

            // The row keeps its old name a.txt with a single extension, and no doubled extension
            // appears anywhere.
            Assert.Contains("[row] a.txt |", launcher.Render());
            Assert.DoesNotContain("a.txt.txt", launcher.Render());

            // A description typed and then discarded is not kept on the file.
            Tap(text => text.StartsWith("[row] a.txt"), Details, below: 1);
            launcher.Do("type 2 draft");
            // Leaves through the toolbar rather than the button, so the typed description is
            // discarded.
            Tap(text => text.StartsWith("[toolbar] "), () => !Details());
            Tap(text => text.StartsWith("[row] a.txt"), Details, below: 1);
            Assert.DoesNotContain("draft", launcher.Render());
        }

        [Fact]
        public void AFolderSwitchedOfflineHasItsFilesInTheAppsStorage()
        {
            // The host must be set before the remote service logs in.
            Settings.HostUriSettings = _server.HostUri;
            App.PinViewModel = new PinProtectionViewModel();
            var remote = new DefaultRemoteService();
            DependencyService.RegisterSingleton<IRemoteService>(remote);
            // The cast wraps every 256 values, so the 5000 bytes run 0 to 255 repeatedly.
            var bytes = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            var room = Task.Run(async () =>
            {
                await remote.GetAuthenticationTokenAsync("alice", "secret", null);
                await remote.CreateNode(null, "Offline", false);
                var roomId = (await remote.GetAllNodes(0)).Single(i => i.Name == "Offline").Id;
                foreach (var name in new[] { "a.pdf", "b.pdf", "c.pdf" })
                    await remote.UploadFile(roomId, name, (int)Classification.Internal, bytes, null, null, bytes.Length, null, null);
                // Fetched again after the uploads so that Details reflects the three files.
                return (await remote.GetAllNodes(0)).Single(i => i.Id == roomId);
            }).Result;
            Assert.EndsWith(string.Format(Branding.Texts.NodeListSecondDetailFileCountTextPlural, 3), room.Details);

            Forms.Init(null, null);
            var viewModel = new MainPageViewModel(new NodeViewModel(), null, room);
            viewModel.LoadNodesCommand.Execute(null);
            // Pump also returns on timeout, so the next line asserts the result.
            Pump(() => viewModel.HasFiles);
            Assert.True(viewModel.HasFiles);
            // Switching offline on starts the folder download at once, which is why it is already
            // running on the next line.
            viewModel.OfflineIsToggled = true;
            Assert.True(viewModel.FolderDownloadRunning);
            Pump(() => !viewModel.FolderDownloadRunning);

            Assert.Equal(3, viewModel.Items.OfType<FileItem>().Count(f => f.Downloaded));
            foreach (var file in viewModel.Items.OfType<FileItem>())
                Assert.Equal(bytes, File.ReadAllBytes(_storage.GetFilePath(file).Result));
            // Offline folder ids are stored wrapped in single quotes.
            Assert.Contains($"'{room.Id}'", Settings.OfflineFolders);
        }

        [Fact]
        public void AFolderKeptOfflineOpensWithItsSwitchOnAndSwitchingItOffForgetsIt()
        {
            // Marks folder 14 as kept offline, in the same quoted form the app writes.
            Settings.OfflineFolders = "'14'";

            var offline = new MainPageViewModel(new NodeViewModel(), null, new FolderItem { Id = 14 });
            var other = new MainPageViewModel(new NodeViewModel(), null, new FolderItem { Id = 1 });

            Assert.True(offline.OfflineIsToggled);
            Assert.False(offline.FolderDownloadRunning);
            Assert.False(other.OfflineIsToggled);
            offline.OfflineIsToggled = false;
            // Removing the only entry leaves the setting an empty string.
            Assert.Equal(string.Empty, Settings.OfflineFolders);
        }

        /// <summary>
        /// Polls done and pumps the headless main thread between checks, giving up after 20 seconds
        /// without failing; callers assert afterwards.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!done() && DateTime.UtcNow < until)
                Headless.MainThread.Pump(20);
        }
    }
}

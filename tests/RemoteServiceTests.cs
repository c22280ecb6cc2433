/*
 * Tests drive DefaultRemoteService against the running server that ServerFixture provides. Each
 * test first registers the app's services and points the host setting at the fixture's URI with an
 * empty token. NewRoom logs in, which stores the token that later calls send, creates a top-level
 * room and finds its id by name in the listing of node 0. Room names carry a GUID because the
 * server and its data are shared by every test in the collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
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
    /// <summary>
    /// The app's remote layer (DefaultRemoteService) against the server stand-in, with the
    /// services it takes from DependencyService registered as the app registers them.
    /// </summary>
    [Collection("server")]
    public class RemoteServiceTests
    {
        /// <summary>
        /// A new remote service for each test, since xUnit constructs the class once per test.
        /// </summary>
        private readonly IRemoteService _remote;

        public RemoteServiceTests(ServerFixture server)
        {
            MobileTests.RegisterAppServices();
            Settings.HostUriSettings = server.HostUri;
            Settings.TokenSettings = string.Empty;
            App.PinViewModel = new PinProtectionViewModel();
            _remote = new DefaultRemoteService();
        }

        private async Task<int> NewRoom(string name)
        {
            Assert.False(string.IsNullOrEmpty(await _remote.GetAuthenticationTokenAsync("alice", "secret", null)));
            Assert.True(await _remote.CreateNode(null, name, false));
            // Single throws if another room has the same name, which the GUID suffix in every
            // caller prevents.
            return (await _remote.GetAllNodes(0)).Single(i => i.Name == name).Id;
        }

        [Fact]
        public async Task LoginStoresTheTokenThatTheServerIssued()
        {
            var token = await _remote.GetAuthenticationTokenAsync("alice", "secret", null);

            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, Settings.TokenSettings);
            Assert.Equal("alice", (await _remote.GetUserAccount()).Login);
        }

        [Fact]
        public async Task AFolderCreatedInARoomIsListedAsAFolder()
        {
            var roomId = await NewRoom("Projects " + Guid.NewGuid().ToString("N"));
            Assert.True(await _remote.CreateNode(roomId, "Docs", false));

            var item = Assert.Single(await _remote.GetNode(roomId));
            Assert.IsType<FolderItem>(item);
            Assert.Equal(("Docs", "folder"), (item.Name, item.Type));
        }

        [Fact]
        public async Task AnUploadDownloadsAsTheSameBytesAndIsShared()
        {
            var roomId = await NewRoom("Uploads " + Guid.NewGuid().ToString("N"));
            // 10000 bytes cycling through 0 to 255, so any reordered or dropped part of the upload
            // shows up in the byte comparison below.
            var bytes = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();

            var uploaded = await _remote.UploadFile(roomId, "data.bin", (int)Classification.Internal, bytes, null, 4096, bytes.Length, null, null);
            Assert.Equal(roomId, uploaded.ParentId);

            var file = await _remote.GetRemoteFileData(uploaded.Id.Value);
            Assert.Equal(bytes.Length, file.Size);
            Assert.Equal(bytes, await _remote.DownloadFile(file, null));

            var share = await _remote.Share(file.Id, false, false, null, null);
            // The share link must end with the public download path followed by the access key the
            // server returned.
            Assert.EndsWith("/#/public/shares-downloads/" + share.AccessKey, share.ShareLink);
        }

        [Fact]
        public async Task ATokenTheServerNoLongerAcceptsAsksForTheLoginPage()
        {
            var roomId = await NewRoom("Expiry " + Guid.NewGuid().ToString("N"));
            // The server refuses this token, so GetRemoteFileData must return null and send
            // open_login_page with true.
            Settings.TokenSettings = "no-longer-valid";
            bool? expired = null;
            MessagingCenter.Subscribe<IRemoteService, bool>(this, "open_login_page", (sender, value) => expired = value);

            Assert.Null(await _remote.GetRemoteFileData(roomId));

            // Unsubscribing before the asserts keeps the handler, which writes this test's local
            // variable, from staying registered if an assert fails.
            MessagingCenter.Unsubscribe<IRemoteService, bool>(this, "open_login_page");
            Assert.True(expired);
        }
    }
}

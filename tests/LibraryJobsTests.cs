/*
 * Exercises the client library's service classes against the test server from ServerFixture. Each
 * test logs in first, and most work in a fresh room so tests do not see each other's nodes. Login
 * and NewRoom are the shared setup: a token for the seeded account, then a uniquely named room
 * whose id the folder, file and room calls take as their parent. Refusals come back as
 * BadRequestException carrying the HTTP status, which the tests check for 401 and 404. Tests in
 * the "server" collection never run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;
using Xunit;
using Range = ALDEFEN.SecureDataSpace.Client.Models.Range;

namespace ALDEFEN.Tests
{
    /// <summary>
    /// The client library's public calls (L1-L9) against the server stand-in.
    /// </summary>
    [Collection("server")]
    public class LibraryJobsTests
    {
        /// <summary>A progress that cancels the upload when the first chunk is reported.</summary>
        private sealed class CancelOnReport : IProgress<float>
        {
            private readonly System.Threading.CancellationTokenSource _cancel;
            public CancelOnReport(System.Threading.CancellationTokenSource cancel) => _cancel = cancel;
            /// <summary>
            /// Cancels on every report, so the first chunk's progress report is enough to stop the
            /// upload; later reports only cancel a source that is already cancelled.
            /// </summary>
            public void Report(float value) => _cancel.Cancel();
        }

        private readonly string _host;

        /// <summary>
        /// The fixture is shared by the "server" collection, so every test here talks to one
        /// running server and sees the data earlier tests left on it.
        /// </summary>
        public LibraryJobsTests(ServerFixture server)
        {
            _host = server.HostUri;
        }

        private Task<string> Login() => new Authentication(_host).GetAuthenticationToken("alice", "secret", "en");

        private async Task<int> NewRoom(string token)
        {
            // The GUID is written as 32 hex digits without dashes, so rooms made by repeated runs
            // on one server never share a name.
            var room = await new NodesRooms(_host).CreateRoom(token, "Room " + Guid.NewGuid().ToString("N"));
            return room.Id.Value;
        }

        [Fact]
        public async Task L1_LoginGivesATokenAndAuthMethods_WrongPasswordIsRefused()
        {
            var auth = new Authentication(_host);
            Assert.False(string.IsNullOrEmpty(await Login()));
            Assert.Contains("sql", (await auth.GetAuthenticationResources()).AuthTypes.Keys);

            // A wrong password is refused with status 401 inside BadRequestException, not with a
            // different exception type.
            var ex = await Assert.ThrowsAsync<BadRequestException>(() => auth.GetAuthenticationToken("alice", "wrong", "en"));
            Assert.Equal(401, ex.HttpStatusCode);
        }

        [Fact]
        public async Task L2_UserAccountIsReadAndUpdated_ATokenThatIsNotLiveIsRefused()
        {
            var token = await Login();
            var user = new User(_host);
            var account = await user.GetUserAccount(token);
            Assert.Equal("alice", account.Login);

            // The whole account object that was read is changed and sent back, so the second read
            // shows the server stored the new first name.
            account.FirstName = "Alice";
            await user.SetUserAccount(token, account);
            Assert.Equal("Alice", (await user.GetUserAccount(token)).FirstName);

            // A token the server never issued is refused with the same 401 as a wrong password.
            var ex = await Assert.ThrowsAsync<BadRequestException>(() => user.GetUserAccount("not-a-token"));
            Assert.Equal(401, ex.HttpStatusCode);
        }

        [Fact]
        public async Task L3_SystemSettingsRoundTrip()
        {
            var token = await Login();
            var configuration = new Configuration(_host);
            await configuration.SetSystemSettings(token, new Dictionary<string, string> { { "branding", "blue" } });
            // The key set in the previous call must be readable from the dictionary the server
            // returns.
            Assert.Equal("blue", (await configuration.GetSystemSettings(token))["branding"]);
        }

        [Fact]
        public async Task L4_L6_FoldersAreCreatedListedFilteredRenamedAndDeleted()
        {
            var token = await Login();
            var roomId = await NewRoom(token);
            var folders = new NodesFolders(_host);
            var reports = await folders.CreateFolder(token, roomId, "Reports");
            await folders.CreateFolder(token, roomId, "Photos");

            var nodes = new Nodes(_host);
            var children = await nodes.GetNodes(token, 0, roomId, null, null);
            // Both folders are direct children of the room; sorting by name keeps the check
            // independent of the server's listing order.
            Assert.Equal(new[] { "Photos", "Reports" }, children.Items.Select(n => n.Name).OrderBy(n => n));
            Assert.All(children.Items, n => Assert.Equal("folder", n.Type));
            // The filter "name:cn:Rep" must leave only the folder whose name contains "Rep".
            var filtered = await nodes.GetNodes(token, 0, roomId, "name:cn:Rep", null);
            Assert.Equal("Reports", Assert.Single(filtered.Items).Name);
            await folders.CreateFolder(token, reports.Id.Value, "R&D");
            await folders.CreateFolder(token, reports.Id.Value, "Rx");
            // "Rx" shares the leading R with "R&D", so a single match shows that the whole filter
            // value, ampersand included, reached the server.
            Assert.Equal("R&D", Assert.Single((await folders.GetNodesInFolder(token, reports.Id.Value, null, "name:cn:R&D")).Items).Name);

            Assert.Equal("Annual", (await folders.RenameFolder(token, reports.Id.Value, "Annual")).Name);
            await folders.DeleteFolder(token, reports.Id.Value);
            // Once the folder is deleted, reading it fails with 404 rather than returning an empty
            // node.
            var ex = await Assert.ThrowsAsync<BadRequestException>(() => folders.GetFolder(token, reports.Id.Value));
            Assert.Equal(404, ex.HttpStatusCode);
        }

        [Fact]
        public async Task L5_AnUploadInThreeChunksDownloadsAsTheSameBytesAndRanges()
        {
            var token = await Login();
            var roomId = await NewRoom(token);
            var files = new NodesFiles(_host);
            // The text is 30 ASCII bytes, so the loop below sends chunks of 12, 12 and 6 bytes at
            // offsets 0, 12 and 24.
            var bytes = Encoding.ASCII.GetBytes("first chunk|second chunk|third");
            var upload = await files.CreateFileUpload(token, roomId, "notes.txt", Classification.Internal, bytes.Length);
            for (int offset = 0; offset < bytes.Length; offset += 12)
            {
                var count = Math.Min(12, bytes.Length - offset);
                var chunk = bytes.Skip(offset).Take(count).ToArray();
                // Limit is the index of the chunk's last byte, inclusive, and Total is the whole
                // length; for example, the third chunk is Offset 24, Limit 29, Total 30.
                await files.UploadFile(token, upload.UploadId, chunk, new Range { Offset = offset, Limit = offset + count - 1, Total = bytes.Length });
            }
            // Completing the upload turns the upload id into a file node named as it was created.
            var file = await files.CompleteFileUpload(token, upload.UploadId);
#pragma warning disable CS0618 // the byte-array form is deprecated, and still offered
            // The same 30 bytes go through the one-call upload, so both upload paths are checked
            // against the same download below.
            var whole = await files.UploadFileWithProgress(token, roomId, "whole.txt", Classification.Internal, bytes, new Progress<float>(), 12);
#pragma warning restore CS0618

            Assert.Equal("notes.txt", file.Name);
            Assert.Equal(bytes, await files.DownloadFile(token, file.Id.Value));
            Assert.Equal(bytes, await files.DownloadFile(token, whole.Id.Value));
            // Offset 12 through Limit 17 inclusive is six bytes, which is exactly the word
            // "second" in the uploaded text.
            Assert.Equal("second", Encoding.ASCII.GetString(await files.DownloadFile(token, file.Id.Value, new Range { Offset = 12, Limit = 17 })));

            var key = new FileKey { Key = "a2V5", InitialVector = "aXY=", Version = "A" };
            // The file key is set for the logged-in user's own id, taken from the account and cast
            // to int, so the following read for that user returns it.
            await files.SetUserFileKeys(token, new[] { new UserFileKeySetRequest { FileId = file.Id.Value, UserId = (int)(await new User(_host).GetUserAccount(token)).Id.Value, FileKey = key } });
            Assert.Equal("a2V5", (await files.GetUserFileKey(token, file.Id.Value)).Key);
        }

        [Fact]
        public async Task L7_RoomsHoldMovedAndCopiedNodesAndTheirCreatorsPermissions()
        {
            var token = await Login();
            var rooms = new NodesRooms(_host);
            var source = await NewRoom(token);
            var target = await NewRoom(token);
            var folder = await new NodesFolders(_host).CreateFolder(token, source, "Plans");

            // A copy leaves the source folder in place, so the target room then holds exactly the
            // copy.
            await rooms.CopyToRoom(token, target, new NodeId { Id = folder.Id.Value, Type = "folder" });
            Assert.Equal("Plans", Assert.Single((await rooms.GetNodesInRoom(token, target)).Items).Name);
            await rooms.MoveToRoom(token, target, new NodeId { Id = folder.Id.Value, Type = "folder" });
            Assert.Empty((await rooms.GetNodesInRoom(token, source)).Items);
            // After the move, the target holds the earlier copy plus the moved folder, which gives
            // two items, and the source room is empty.
            Assert.Equal(2, (await rooms.GetNodesInRoom(token, target)).Items.Count);

            // A new room lists one permission entry, its creator, and that entry has the Manage
            // right.
            var user = Assert.Single((await rooms.GetUsersPermissions(token, target)).Items);
            Assert.Equal("alice", user.LoginName);
            Assert.True(user.Permissions.Manage);
        }

        [Fact]
        public async Task L8_ADownloadShareGivesALinkWithItsAccessKey()
        {
            var token = await Login();
            var roomId = await NewRoom(token);
            var files = new NodesFiles(_host);
            var upload = await files.CreateFileUpload(token, roomId, "a.txt", Classification.Internal);
            await files.UploadFile(token, upload.UploadId, new byte[] { 1 });
            var file = await files.CompleteFileUpload(token, upload.UploadId);

            // The link must end with the public download path followed by the share's own access
            // key.
            var share = await new Shares(_host).CreateDownloadShare(token, file.Id.Value, false, false);
            Assert.False(string.IsNullOrEmpty(share.AccessKey));
            Assert.EndsWith("/#/public/shares-downloads/" + share.AccessKey, share.ShareLink);
        }

        [Fact]
        public async Task L9_AnUploadKeyTakesAnonymousUploadsAndRegistersCustomers()
        {
            var token = await Login();
            // The inbox settings supply both the upload key used below and the id of the room that
            // receives anonymous uploads.
            var settings = await new InboxSettings(_host).GetSettings(token);
            var uploadKey = settings.Identity.UploadKey;

            // The anonymous upload takes no token; the upload key alone authorises it.
            var node = await new Uploads(_host).UploadFileWithProgress(0, "drop.txt", uploadKey, Classification.Internal, Encoding.ASCII.GetBytes("dropped"), new Progress<float>());
            Assert.Equal("drop.txt", node.Name);
            // Cancelled after its first chunk: no file, and no exception.
            var cancel = new System.Threading.CancellationTokenSource();
            // With 20 bytes in chunks of 10, the first chunk's progress report cancels the token,
            // and the upload then returns null.
            Assert.Null(await new Uploads(_host, cancel.Token).UploadFileWithProgress(0, "half.txt", uploadKey, Classification.Internal, new byte[20], new CancelOnReport(cancel), 10));
            var inbox = await new Nodes(_host).GetNodes(token, 0, settings.Identity.InboxRoomId, null, null);
            // The completed anonymous upload is listed in the inbox room.
            Assert.Contains(inbox.Items, n => n.Name == "drop.txt");

            // Registration is authorised by the upload key; a token for the new account's login
            // and password proves the account exists.
            await new RegisterOnlineCustomer(_host).Register(uploadKey, "bob@example.org", "mr", "Bob", "Builder", "bobsecret");
            Assert.False(string.IsNullOrEmpty(await new Authentication(_host).GetAuthenticationToken("bob@example.org", "bobsecret", "en")));
        }
    }
}

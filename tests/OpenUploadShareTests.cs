/*
 * Runs opening, encrypted upload, copying and sharing through the app's own services against the
 * test server, with Forms initialised on an Android activity and the services registered as the
 * app registers them. EncryptedRoom is the common setup: it logs in through the app's remote
 * service and stores a new RSA key pair for the user with the client library. It then creates a
 * room, encrypts it, adds a folder and marks that folder as the app's page would. Each test body
 * goes through Run, off the main thread, while the main thread is pumped so that posted UI work
 * finishes. Alerts are read from the captured console, and Dispose restores the console, the token
 * and the remote service.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Droid;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Splat;
using Xamarin.Forms;
using XLabs.Platform.Services.Media;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>
    /// J13 open, J14 encrypted upload and J12 share link, through the app's services registered as
    /// MainActivity and App register them, against the server stand-in. Alice's key pair and the
    /// room's encryption are set up with the client library's calls, as the web client would.
    /// </summary>
    [Collection("Phone")]
    public class OpenUploadShareTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Encrypts the private key stored by EncryptedRoom; the tests pass it back in whenever a
        /// file has to be decrypted.
        /// </summary>
        const string CryptoPassword = "Crypto1!";
        private readonly ServerFixture _server;
        private readonly IRemoteService _appRemoteService;
        /// <summary>
        /// The DefaultRemoteService registered by the constructor, also called directly by the
        /// tests and by EncryptedRoom.
        /// </summary>
        private readonly IRemoteService _remote;
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _screen = new StringWriter();

        public OpenUploadShareTests(ServerFixture server)
        {
            _server = server;
            MobileTests.RegisterAppServices();
            _appRemoteService = DependencyService.Get<IRemoteService>();
            Forms.Init(new Android.App.Activity(), null);
            DependencyService.Register<TripleCryptService>();
            DependencyService.Register<ICameraHelper, CameraHelper>();
            // IOpenIn is registered with the Splat locator rather than with DependencyService.
            Locator.CurrentMutable.Register(() => new OpenIn_Droid(), typeof(IOpenIn));
            Settings.HostUriSettings = server.HostUri;
            Settings.TokenSettings = string.Empty;
            App.PinViewModel = new PinProtectionViewModel();
            // Registered last, so this service replaces the one RegisterAppServices put in place.
            DependencyService.RegisterSingleton(_remote = new DefaultRemoteService());
            Console.SetOut(_screen);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Settings.TokenSettings = string.Empty;
            DependencyService.RegisterSingleton(_appRemoteService);
        }

        /// <summary>
        /// Runs the test off the main thread, as the app's awaits run, while the main thread is
        /// pumped as the launcher pumps it.
        /// </summary>
        private static void Run(Func<Task> test)
        {
            // The test runs on the thread pool, so its awaits do not need the main thread that
            // this loop pumps.
            var task = Task.Run(test);
            // Pumps for at most 60 seconds; a test still running after that fails as timed out.
            for (var until = DateTime.UtcNow.AddSeconds(60); !task.IsCompleted && DateTime.UtcNow < until;)
                Headless.MainThread.Pump(20);
            Assert.True(task.IsCompleted, "timed out");
            // GetResult rethrows the test's own exception rather than an AggregateException.
            task.GetAwaiter().GetResult();
        }

        /// <summary>Logs alice in, gives her a new key pair and makes an encrypted room with a folder.</summary>
        private async Task<(DataRoomItem Room, FolderItem Folder)> EncryptedRoom()
        {
            // Logging in through the app's service is what later code relies on, since the
            // downloads read the token from Settings.TokenSettings.
            var token = await _remote.GetAuthenticationTokenAsync("alice", "secret", null);
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var pair = generator.GenerateKeyPair();
            var pkcs8 = new Pkcs8Generator(pair.Private, Pkcs8Generator.PbeSha1_3DES) { Password = CryptoPassword.ToCharArray(), IterationCount = 1000 };
            var publicKey = MobileTests.Pem(pair.Public);
            // Both halves of the key pair are stored with version "A", and the private half is the
            // password-protected PEM.
            await new ALDEFEN.SecureDataSpace.Client.Services.User(new Uri(_server.HostUri)).SetUserKeys(token, new UserKeyPairContainer
            {
                PrivateKeyContainer = new PrivateKeyContainer { Key = MobileTests.Pem(pkcs8), Version = "A" },
                PublicKeyContainer = new PublicKeyContainer { Key = publicKey, Version = "A" },
            });
            Assert.Equal(publicKey, (await _remote.GetUserKeys()).PublicKeyContainer.Key);
            var name = "Secret " + Guid.NewGuid().ToString("N");
            // A null parent creates a top-level room, which GetAllNodes(0) then lists by its
            // unique name.
            Assert.True(await _remote.CreateNode(null, name, false));
            var roomId = (await _remote.GetAllNodes(0)).Single(i => i.Name == name).Id;
            await new NodesRooms(new Uri(_server.HostUri)).EncryptRoom(token, roomId, true);
            Assert.True(await _remote.CreateNode(roomId, "Sub", false));
            // The room is read again after encryption so that its IsEncrypted value reflects the
            // change.
            var room = (DataRoomItem)(await _remote.GetAllNodes(0)).Single(i => i.Id == roomId);
            // The new folder is the room's only child.
            var folder = (FolderItem)(await _remote.GetNode(roomId)).Single();
            // As MainPage marks a folder it lists in an encrypted room.
            folder.ParentRoomIsEncrypted = room.IsEncrypted;
            folder.ParentRoomId = roomId;
            return (room, folder);
        }

        private static string NewFile(string name, int length)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
            // i*31 alone would repeat every 256 bytes; the i/997 term shifts it every 997 bytes,
            // so data written at a wrong offset changes the content.
            File.WriteAllBytes(path, Enumerable.Range(0, length).Select(i => (byte)(i * 31 + i / 997)).ToArray());
            return path;
        }

        [Fact]
        public void ACameraPhotoInAnEncryptedFolderIsStoredEncryptedAndDecryptsToTheOriginal() => Run(async () =>
        {
            var (_, folder) = await EncryptedRoom();
            var photo = NewFile("IMG_0001.jpg", 1200000);
            // Progress<float> is created here off the main thread, with no synchronisation
            // context, so its callbacks run on pool threads in any order; the queue takes them
            // safely and the values are sorted before comparing.
            var reported = new ConcurrentQueue<float>();

            var uploaded = await DependencyService.Get<ICameraHelper>().UploadFile(new MediaFile(photo), folder, new Progress<float>(reported.Enqueue));

            Assert.Equal(folder.Id, uploaded.ParentId);
            var stored = await new NodesFiles(new Uri(_server.HostUri)).DownloadFile(Settings.TokenSettings, uploaded.Id.Value);
            // The server holds ciphertext, so its bytes must differ from the photo.
            Assert.NotEqual(File.ReadAllBytes(photo), stored);
            // Decrypting with the password and the folder's room id must give back the photo
            // exactly.
            Assert.Equal(File.ReadAllBytes(photo), await DependencyService.Get<ITripleCrypt>().DecryptFile(stored, uploaded.Id.Value, CryptoPassword, folder.ParentRoomId));
            // Three chunks of at most 500,000 bytes, each reported in percent.
            Assert.Equal(new[] { 100f * 500000 / 1200000, 100f * 1000000 / 1200000, 100f }, reported.OrderBy(v => v));
        });

        [Fact]
        public void ACameraClosedWithoutAPhotoTurnsTheStartPageOnStopBackOn() => Run(async () =>
        {
            var keyboard = Console.In;
            // One empty line is queued on standard input, and the original reader is restored
            // after the wait.
            Console.SetIn(new StringReader("\n"));
            Locator.CurrentMutable.Register(() => new MediaPicker(), typeof(IMediaPicker));
            CameraViewModel camera = null;

            // The command must run on the main thread, so it is posted there; camera is assigned
            // inside the posted action.
            Headless.MainThread.Post(() => (camera = new CameraViewModel(new FolderItem())).TakePictureCommand.Execute(null));
            // Polls for up to 500 × 20 ms, about ten seconds.
            for (var i = 0; i < 500 && camera?.Status != "Canceled"; i++)
                await Task.Delay(20);
            Console.SetIn(keyboard);

            Assert.Equal("Canceled", camera.Status);
            // After the cancelled capture, the open-start-page-on-stop setting is on.
            Assert.True(Settings.OpenStartPageOnStopSettings);
        });

        [Fact]
        public void TappingAnEncryptedFileHandsItsDecryptedCopyToTheViewerWithoutAnAlert() => Run(async () =>
        {
            var (room, _) = await EncryptedRoom();
            // A video as well: the server holds it encrypted, so it must not stream from there.
            var clip = NewFile("clip.mp4", 70000);
            await DependencyService.Get<ICameraHelper>().UploadFile(new MediaFile(clip), room, null);
            var file = (await _remote.GetNode(room.Id)).OfType<FileItem>().Single();
            // As MainPage prepares a file of an encrypted room for opening.
            file.IsEncrypted = true;
            file.ParentRoomId = room.Id;
            file.EncryptionPassword = CryptoPassword;
            Android.Content.Intent viewer = null;
            // The captured intent is the started intent's Target when it has one, and the started
            // intent itself otherwise.
            Headless.Phone.ActivityStarted += intent => viewer = intent.Target ?? intent;
            // Clearing the captured console leaves only output produced from here on, so earlier
            // alerts are not counted.
            _screen.GetStringBuilder().Clear();

            Headless.MainThread.Post(() => new MainPageViewModel(new NodeViewModel(), null, room).OpenFileAndroid.Execute(file));
            for (var i = 0; i < 500 && viewer == null; i++)
                await Task.Delay(20);

            Assert.Equal(Android.Content.Intent.ActionView, viewer?.Action);
            Assert.Equal("video/mp4", viewer.MimeType);
            // The viewer receives a file URI whose local file must hold the decrypted clip, byte
            // for byte.
            Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(new Uri(viewer.Data.ToString()).LocalPath));
            Assert.DoesNotContain("[alert]", _screen.ToString());
        });

        /// <summary>J11: a plain room's file pasted into an encrypted room.</summary>
        [Fact]
        public void AFileCopiedIntoAnEncryptedRoomIsRefusedWithTheEncryptedRoomsAlert() => Run(async () =>
        {
            var (room, _) = await EncryptedRoom();
            var name = "Plain " + Guid.NewGuid().ToString("N");
            await _remote.CreateNode(null, name, false);
            var plain = (await _remote.GetAllNodes(0)).Single(i => i.Name == name);
            // The source room is not encrypted, so its file is stored in plain form.
            await DependencyService.Get<ICameraHelper>().UploadFile(new MediaFile(NewFile("a.txt", 10)), plain, null);
            _screen.GetStringBuilder().Clear();

            await _remote.CopyNode((await _remote.GetNode(plain.Id)).Single(), room);
            // The alert appears asynchronously, so the console is polled for up to about two
            // seconds.
            for (var i = 0; i < 100 && !_screen.ToString().Contains("[alert]"); i++)
                await Task.Delay(20);

            Assert.Contains($"[alert] {Branding.Texts.RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle}: {Branding.Texts.RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage}", _screen.ToString());
            // The refused copy leaves no file in the encrypted room.
            Assert.Empty((await _remote.GetNode(room.Id)).OfType<FileItem>());
        });

        [Fact]
        public void AShareLinkOpenedInABrowserGivesTheFileAfterItsPassword() => Run(async () =>
        {
            await _remote.GetAuthenticationTokenAsync("alice", "secret", null);
            var name = "Shared " + Guid.NewGuid().ToString("N");
            Assert.True(await _remote.CreateNode(null, name, false));
            var bytes = File.ReadAllBytes(NewFile("notes.txt", 5000));
            var file = await _remote.UploadFile((await _remote.GetAllNodes(0)).Single(i => i.Name == name).Id, "notes.txt", (int)Classification.Internal, bytes, null, null, bytes.Length, null, null);
            // The share is protected by the password "Pw1", which the second POST below supplies.
            var link = (await _remote.Share(file.Id.Value, false, false, null, null, "Pw1")).ShareLink;

            // What the page at the link does: it posts the key from the fragment, with the
            // password once the first answer asks for it, and goes to the download named.
            var browser = new HttpClient { BaseAddress = new Uri(link.Split('#')[0]) };
            // The page's script must build its POST path from the key it reads.
            Assert.Contains("\"api/v3/public/shares/downloads/\" + key", await browser.GetStringAsync(""));
            // The key is the part of the link after "/public/shares-downloads/".
            var post = "api/v3/public/shares/downloads/" + link.Split("/public/shares-downloads/")[1];
            // Without a password, the share refuses with 401, which is what prompts the page to
            // ask for one.
            Assert.Equal(HttpStatusCode.Unauthorized, (await browser.PostAsync(post, new StringContent("{}"))).StatusCode);
            var answer = await browser.PostAsync(post, new StringContent("{\"password\":\"Pw1\"}"));
            // The answer to the POST with the password carries the token that names the download.
            var token = System.Text.Json.JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement.GetProperty("token").GetString();
            // Downloading by that token must return the bytes that were uploaded.
            Assert.Equal(bytes, await browser.GetByteArrayAsync("api/v3/downloads/" + token));
        });
    }
}

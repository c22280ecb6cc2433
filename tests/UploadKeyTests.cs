using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.ViewModels;
using ALDEFEN.Mobile.Helpers;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J15: upload keys, their QR codes and uploads into the key owner's inbox.</summary>
    [Collection("Phone")]
    public class UploadKeyTests
    {
        [Fact]
        public async Task AScannedUploadKeyQRCodeUploadsAPictureIntoTheKeyOwnersInbox()
        {
            await using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret", "--user", "bob:hunter2" });
            await server.StartAsync();
            // The launcher makes this thread the phone's main thread; the test then goes on as before.
            var context = SynchronizationContext.Current;
            using var phone = new FreshPhone();
            SynchronizationContext.SetSynchronizationContext(context);
            Settings.HostUriSettings = server.Urls.First() + "/api/v3/";
            var remote = new DefaultRemoteService();
            await remote.GetAuthenticationTokenAsync("alice", "secret", null);
            var key = (await remote.GetInboxSettings()).Identity.UploadKey;

            // The QR code alice shows is photographed: the camera hands on the picture's path.
            var picture = Path.Combine(Headless.Phone.Folder, "key.png");
            using (var image = DependencyService.Get<IBarCodeWriter>().Write(key))
            using (var file = File.Create(picture))
                image.CopyTo(file);
            var console = Console.In;
            Console.SetIn(new StringReader(picture + "\n" + key + "\n"));
            var scanned = await new QuicklinksPageViewModel().ScanUlKey();
            // Or typed into the quick links' prompt.
            var typed = new QuicklinksPageViewModel();
            typed.PromptEnterUlKeyDialog.Execute(null);
            Console.SetIn(console);
            Assert.Equal(key, scanned);
            Assert.Equal(key, typed.ULKey);

            await remote.GetAuthenticationTokenAsync("bob", "hunter2", null);
            // 1561 bytes go in chunks of 157 bytes; the tenth holds the last 148.
            var bytes = Enumerable.Range(0, 1561).Select(i => (byte)i).ToArray();
            var uploaded = await remote.UploadToInbox("photo.jpg", scanned, bytes, new Progress<float>(), null, bytes.Length);

            await remote.GetAuthenticationTokenAsync("alice", "secret", null);
            Assert.Equal(1, (await remote.GetInboxSettings()).CurrentNumberOfFiles);
            Assert.Equal(bytes, await remote.DownloadFile(await remote.GetRemoteFileData(uploaded.Id.Value), null));
        }
    }
}

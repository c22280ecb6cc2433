/*
 * Checks that the camera upload service sends photos from the phone's DCIM Camera folder into the
 * chosen folder. It starts its own server, writes one broken file and two JPEGs, and logs in. It
 * then runs the service under settings that must block it: sync off, then WLAN-only on cellular.
 * On WiFi it runs the service twice and expects each photo only once. A later photo adds exactly
 * one more. The test also checks the uploaded names and that each upload was queued once on the
 * upload page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALDEFEN.Launcher;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Contracts;
using ALDEFEN.Mobile.Helpers;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>J17: the camera upload service started by the app uploads new DCIM photos into the chosen folder.</summary>
    [Collection("Phone")]
    public class CameraUploadTests
    {
        [Fact]
        public async Task EachNewDcimPhotoIsUploadedOnceIntoTheChosenFolderAndQueuedOnTheUploadPage()
        {
            await using var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret" });
            await server.StartAsync();
            using var phone = new FreshPhone();
            var launcher = phone.Launcher;
            var camera = Directory.CreateDirectory(Path.Combine(Headless.Phone.Dcim, "Camera")).FullName;
            // A broken file comes first; the photos after it still go up.
            File.WriteAllText(Path.Combine(camera, "IMG_0.jpg"), "not a picture");
            File.WriteAllBytes(Path.Combine(camera, "IMG_1.jpg"), Photo(1));
            File.WriteAllBytes(Path.Combine(camera, "IMG_2.jpg"), Photo(2));
            // Runs the job on a worker while settling the launcher, so work the job waits on can
            // progress.
            T Run<T>(Func<Task<T>> job)
            {
                var task = Task.Run(job);
                while (!task.IsCompleted) launcher.Settle();
                return task.Result;
            }
            phone.LogIn(server.Urls.First() + "/api/v3/", "alice", "secret");
            var remote = DependencyService.Get<IRemoteService>();
            // A fresh server has an Inbox room; Single throws if it is missing or duplicated.
            var inbox = Run(() => remote.GetAllNodes(0)).Single(i => i.Name == "Inbox").Id;
            string[] Uploaded() => Run(() => remote.GetAllNodes(inbox)).Select(i => i.Name).ToArray();
            var service = Headless.Phone.Services.OfType<ICameraUploadService>().Single();
            var listed = new List<string>();
            // NewItems is null on a reset, hence the empty fallback; every added queue item's name
            // is recorded.
            App.UploadPageViewModel.Items.CollectionChanged += (s, e) => listed.AddRange(e.NewItems?.Cast<UploadQueItem>().Select(i => i.Name) ?? new string[0]);

            Settings.EnableUploadSync = false;
            Run(() => service.UploadActionAsync());
            // With sync off, nothing is uploaded.
            Assert.Empty(Uploaded());

            Settings.EnableUploadSync = true;
            Settings.UploadNodeId = inbox;
            Settings.SyncOnWlanOnly = true;
            CrossConnectivity.Current.ConnectionTypes = new[] { ConnectionType.Cellular };
            Run(() => service.UploadActionAsync());
            // WLAN-only on a cellular connection also blocks uploading.
            Assert.Empty(Uploaded());

            CrossConnectivity.Current.ConnectionTypes = new[] { ConnectionType.WiFi };
            Run(() => service.UploadActionAsync());
            Run(() => service.UploadActionAsync());
            // Two runs still give 2 files: the broken IMG_0 is skipped and IMG_1 and IMG_2 each go
            // up once.
            Assert.Equal(2, Uploaded().Length);

            File.WriteAllBytes(Path.Combine(camera, "IMG_3.jpg"), Photo(3));
            Run(() => service.UploadActionAsync());
            Run(() => service.UploadActionAsync());
            Assert.Equal(3, Uploaded().Length);
            // Uploaded names follow the Image_*.Jpeg pattern, not the camera's IMG_ names.
            Assert.All(Uploaded(), name => Assert.Matches(@"^Image_.*\.Jpeg$", name));
            Assert.Equal(3, listed.Count);
        }

        /// <summary>A small JPEG photo, different for each seed.</summary>
        static byte[] Photo(int seed)
        {
            // A 64×48 bitmap is filled with one colour and encoded as JPEG at quality 90.
            using var bitmap = new SkiaSharp.SKBitmap(64, 48);
            // Red is seed*80 cast to byte: seeds 1, 2 and 3 give 80, 160 and 240, so the three
            // photos differ.
            bitmap.Erase(new SkiaSharp.SKColor((byte)(seed * 80), 100, 200));
            using var data = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90);
            return data.ToArray();
        }
    }
}

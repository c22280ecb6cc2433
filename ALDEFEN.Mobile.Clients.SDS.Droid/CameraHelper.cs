/*
 * Android camera helper that checks camera permission and uploads a picked media file through the
 * remote service registered with the dependency service. Uploads read the whole file into memory
 * and send it marked confidential, except that the folder overload encrypts files bound for
 * encrypted rooms.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;
using XLabs.Platform.Services.Media;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ALDEFEN.Mobile.Clients.SDS;
using Xamarin.Forms;
using Uri = Android.Net.Uri;


namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    public class CameraHelper : ICameraHelper
    {
        public CameraHelper()
        {
        }

        /// <summary>
        /// Enabled means only that camera permission is already granted.
        /// </summary>
        public bool IsCameraEnabled()
        {
            return IsAccessToCamera();
        }

        /// <summary>
        /// Reports only whether camera permission is currently granted; it never requests it.
        /// </summary>
        public bool IsAccessToCamera()
        {
            var result = ContextCompat.CheckSelfPermission(Forms.Context, Android.Manifest.Permission.Camera);

            if (result != Permission.Granted)
            {
                return false;
            }

            return true;
        }

        public DateTime GetCreationDate(string path)
        {
            return File.GetCreationTime(path);
        }

        public async Task<FileData> UploadFile(MediaFile file, string ulKey, IProgress<float> progress)
        {
            // The whole file is held in memory, and its length is passed as the upload size.
            var bytes = File.ReadAllBytes(file.Path);
            return await DependencyService.Get<IRemoteService>().UploadToInbox(Path.GetFileName(file.Path), ulKey, bytes, progress, null, bytes.Length).ConfigureAwait(false);
        }

        /// <summary>
        /// In an encrypted room the file is encrypted on the phone before it is uploaded.
        /// </summary>
        public async Task<FileData> UploadFile(MediaFile file, Item folder, IProgress<float> progress)
        {
            var fileName = Path.GetFileName(file.Path);
            // An item that is not a data room makes the cast null, so only the parent-room flag
            // decides.
            if (folder.ParentRoomIsEncrypted || (folder as DataRoomItem)?.IsEncrypted == true)
            {
                // The source stream is disposed once encryption completes.
                using (var stream = file.Source)
                {
                    // The room id is the folder's own id when it is a data room, otherwise its
                    // parent room id.
                    return await DependencyService.Get<ITripleCrypt>().EncryptFile(stream, folder.Id, folder is DataRoomItem ? folder.Id : folder.ParentRoomId, fileName, progress).ConfigureAwait(false);
                }
            }

            var bytes = File.ReadAllBytes(file.Path);
            return await DependencyService.Get<IRemoteService>().UploadFile(folder.Id, fileName, (int)Classification.Confidential, bytes, progress, null, bytes.Length, null, null).ConfigureAwait(false);
        }
    }
}

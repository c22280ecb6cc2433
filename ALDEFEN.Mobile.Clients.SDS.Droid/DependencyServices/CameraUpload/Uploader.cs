/*
 * Finds camera photos and uploads the new ones. UploadFilesAsync queries the media store for image
 * paths and keeps those under a DCIM folder. Each photo is hashed and checked against the upload
 * repository, then queued on the upload page. The queued photos are uploaded one at a time,
 * encrypted first when the sync folder is encrypted. Successes are recorded in the repository so
 * that later passes skip them. Errors are caught at every level, so a pass ends with a bool rather
 * than an exception.
 */
using ALDEFEN.Mobile.Contracts.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Security.Cryptography;
using Android.Content;
using Android.Net;
using System.Text;
using Android.Provider;
using Android.Graphics;
using Android.Media;
using Android.Database;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS.Droid.DependencyServices.CameraUpload
{
    public class Uploader
    {
        IFileStorage _fileService;
        IRemoteService _remoteService;
        ICameraUploadRepository _cameraUploadRepository;
        ICameraHelper _cameraHelper;

        public Uploader()
        {
            _fileService = DependencyService.Get<IFileStorage>(DependencyFetchTarget.GlobalInstance);
            _remoteService = DependencyService.Get<IRemoteService>(DependencyFetchTarget.GlobalInstance);
            _cameraUploadRepository = DependencyService.Get<ICameraUploadRepository>(DependencyFetchTarget.GlobalInstance);
            _cameraHelper = DependencyService.Get<ICameraHelper>(DependencyFetchTarget.GlobalInstance);
        }
        
        public async Task<bool> UploadFilesAsync(CancellationTokenSource cancellationTokenSource)
        {
            bool result = false;
            Android.Util.Log.Debug("ALDEFEN", "UploadFilesAsync OnEnter");
            // Without a file storage service nothing is scanned and the pass returns false.
            if (_fileService != null)
            {
                try
                {
                    result = await GetLocalFilesAsync(cancellationTokenSource).ConfigureAwait(false);
                }
                catch(Exception e)
                {
                    // Exceptions are logged and the pass reports false.
                    Log.Write(e, Xamarin.Insights.Severity.Error);
                }
            }
            Android.Util.Log.Debug("ALDEFEN", "UploadFilesAsync OnExit");
            return result;
        }

        async Task<bool> GetLocalFilesAsync(CancellationTokenSource cancellationTokenSource)
        {
            // Becomes true once DCIM paths were found and processed, whatever GetFilesAsync itself
            // reports.
            bool isSuccess = false;
            try
            {
                //DCIM
                List<string> files = new List<string>();
                string[] projection = new string[] { "_data", "_display_name", "_size" };

                ContentResolver cr = Android.App.Application.Context.ContentResolver;
                // Null selection and sort order: every image row the provider exposes, in its
                // default order.
                ICursor imagecursor = cr.Query(MediaStore.Images.Media.ExternalContentUri, projection,
                    null, null, null);

                try
                {
                    // The index is -1 when the provider has no _data column; then no paths are
                    // collected and nothing uploads.
                    int image_column_index = imagecursor.GetColumnIndex(projection[0]);

                    if (image_column_index != -1)
                    {
                        //DCIM for camera directory
                        files = await GetPathsFromMediaQueryAsync(imagecursor, image_column_index).ConfigureAwait(false);
                    }
                }
                finally
                {
                    // Closed whether the scan succeeds or throws.
                    imagecursor.Close();
                }

                // With no DCIM photos the pass ends with false.
                if (files.Any())
                {
                    await GetFilesAsync(files).ConfigureAwait(false);
                    isSuccess = true;
                }
            }
            catch(Exception e)
            {
                // Any exception here comes before isSuccess is set, so the pass reports false.
                return isSuccess;
            }
            return isSuccess;
        }

        async Task<List<string>> GetPathsFromMediaQueryAsync(ICursor cursor, int columnIndex)
        {
            try
            {
                List<string> files = new List<string>();
                // Each MoveToNext call moves one row forward, so every row is read once; the
                // caller owns the cursor and closes it.
                while (cursor.MoveToNext())
                {
                    var absolutePathOfImage = cursor.GetString(columnIndex);
                    // The match is case-insensitive and anywhere in the path: for example,
                    // /storage/emulated/0/DCIM/Camera/a.jpg is kept and
                    // /storage/emulated/0/Pictures/b.jpg is dropped.
                    if (absolutePathOfImage.ToLowerInvariant().Contains("dcim"))
                    {
                       files.Add(absolutePathOfImage);
                    }
                }

                return files;
            }
            catch(Exception e)
            {
                // throw; rethrows with the original stack trace to GetLocalFilesAsync, which still
                // closes the cursor in its finally block.
                throw;
            }
        }

        /// <summary>
        /// Returns true once any single upload succeeds, not only when all do; an exception stops
        /// the loop and returns the flag so far. A photo already uploaded (same path, same
        /// content) is skipped; the others are queued on the upload page first, then uploaded.
        /// </summary>
        async Task<bool> GetFilesAsync(List<string> paths)
        {
            bool anyUploadSucceeded = false;
            try
            {
                var queue = new List<UploadQueItem>();
                for (var i = 0; i < paths.Count; i++)
                {
                    // i is the position in the list and serves only to make the upload name
                    // unique; a null result marks an unreadable photo.
                    var item = await CreateMd5HashFromFileAsync(paths[i], i).ConfigureAwait(false);

                    // Duplicates are found by path and hash together, so a photo edited in place
                    // gets a new hash and is uploaded again.
                    if(item != null && !await _cameraUploadRepository.ExistsAsync(item.Path, item.CloudHash).ConfigureAwait(false))
                    {
                        queue.Add(item);
                        // The page is touched only on the UI thread, and every photo is listed
                        // before any upload starts.
                        Device.BeginInvokeOnMainThread(() => App.UploadPageViewModel.AddItemIfNotInList(item));
                    }
                }

                // Uploads run one after another, in the order the media query returned the photos.
                foreach (var item in queue)
                {
                        var result = await UploadFileAsync(item).ConfigureAwait(false);

                            if (result)
                            {
                                anyUploadSucceeded = true;
                                // A photo is recorded only after it uploads, so a failed one is
                                // found as new and retried on the next pass.
                                await _cameraUploadRepository.CreateCameraUploadItemAsync(item.Path, item.CloudHash).ConfigureAwait(false);
                                // 1f marks the item complete on the page, where progress runs as a
                                // fraction from 0 to 1.
                                Device.BeginInvokeOnMainThread(() => App.UploadPageViewModel.ReloadData(item.Name, 1f));
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() => App.UploadPageViewModel.UploadFailed(item.Name));
                            }
                }
            }
            catch
            {
                return anyUploadSucceeded;
            }
            return anyUploadSucceeded;
        }

        /// <summary>
        /// The name is built from the current time to the second and the photo's index i, so two
        /// photos handled within the same second get different upload names.
        /// </summary>
        async Task<UploadQueItem> CreateMd5HashFromFileAsync(string path, int i)
        {
            try
            {
                 // Local time; for index 2 the name takes the form
                 // Image_dd_MM_yyyy_HH_mm_ss_2.Jpeg.
                 string uploadFileName = "Image_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + "_" + i + ".Jpeg";

                // The hash is taken over the stream ImageResizer returns for the path, not over
                // the raw file bytes.
                using (var md5 = MD5.Create()) using (var stream = await ImageResizer.ResizeImage(path, 1024, 1024).ConfigureAwait(false))
                {
                    var hash = md5.ComputeHash(stream);
                    var base64Hash = Convert.ToBase64String(hash);
                    // Each item starts as Uploading with a zero id and size; ParentId takes the
                    // sync folder node from Settings at queue time.
                    return new UploadQueItem()
                        {
                                CloudHash = base64Hash,
                                CreationDate = File.GetCreationTime(path),
                                DateUpdated = File.GetCreationTime(path),
                                Name = uploadFileName,
                                UploadStatus = UploadStatus.Uploading,
                                Path = path,
                                        Id = 0,
                                        ModifiedDate = DateTime.Now,
                                        ProgressInPercentage = "0",
                                        ServerExists = false,
                                        ParentId = Settings.UploadNodeId,
                                        Extension = string.Empty,
                                        OriginalName = uploadFileName,
                                        UserId = 0,
                                        FileSize = 0

                            };
                }
            }
            catch
            {
                // A photo that can't be read (a broken file) is left out; the others go on.
                return null;
            }
        }

        async Task<bool> UploadFileAsync(UploadQueItem file)
        {
            bool finalResult = false;
            try
            {
                // A null item or a missing remote service gives false without an upload attempt.
                if (file != null && _remoteService != null)
                {
                    ALDEFEN.SecureDataSpace.Client.Models.FileData uploadedFile = null;

                    // Progress goes to the upload page, on the UI thread after the queued item.
                    var progress = new Progress<float>();
                    progress.ProgressChanged += (sender, e) =>
                    {
                        Device.BeginInvokeOnMainThread(() => App.UploadPageViewModel.ReloadData(file.Name, e));
                    };

                    string fileName = GetValidFileName(file.Name);
                    // Fetched on each call, not in the constructor.
                    IPhotosService photosService = DependencyService.Get<IPhotosService>();
                    // The bytes sent are the EXIF-rotated, re-encoded JPEG, downsampled by a power
                    // of two, rather than the original file. This runs outside the inner try, so a
                    // decode failure lands in the outer catch.
                    var photoBytes = photosService.RotateIfNeededToBytes(file.Path);
                    try
                    {
                        // A folder in an encrypted room gets the photo encrypted on the phone, as
                        // the app's other uploads into such rooms do; the encryption counts in
                        // percent, the page in fractions.
                        uploadedFile = Settings.SyncFolderIsEncrypted
                            ? await DependencyService.Get<ITripleCrypt>().EncryptFile(new MemoryStream(photoBytes), file.ParentId, file.ParentId, fileName, new Progress<float>(p => ((IProgress<float>)progress).Report(p / 100))).ConfigureAwait(false)
                            : await _remoteService.UploadFile(
                            parentId: file.ParentId,
                            fileName: fileName,
                            classification: (int)ALDEFEN.SecureDataSpace.Client.Models.Classification.Confidential,
                            bytes: photoBytes,
                            progress: progress,
                            chunkSize: null,
                            fileSize: photoBytes.Length,
                            expireAt: null,
                            notes: null).ConfigureAwait(false);

                        // A null result counts as a failed upload.
                        if (uploadedFile == null)
                        {
                            finalResult = false;
                        }
                        else
                        {
                            finalResult = true;
                        }

                    }
                    catch (Exception e)
                    {
                        // An upload error fails only this photo; GetFilesAsync goes on with the
                        // next one.
                        Log.Write(e, Xamarin.Insights.Severity.Error);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors before the upload, such as failing to decode the photo, are written only
                // to the Android log.
                Android.Util.Log.Debug("ALDEFEN", "Upload file error " + e.Message);
                finalResult = false;
            }
            return finalResult;
        }

        /// <summary>
        /// Drops each character in Path.GetInvalidFileNameChars rather than replacing it; for
        /// example, a/b.jpg becomes ab.jpg.
        /// </summary>
        private string GetValidFileName(string fileName)
        {
            var stringBuilder = new System.Text.StringBuilder();

            var invalidCharacters = System.IO.Path.GetInvalidFileNameChars();

            foreach (char c in fileName)
            {
                if (!invalidCharacters.Contains(c))
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString();
        }
    }
}

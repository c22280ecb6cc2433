/*
 * Maps file item types to subfolders of an "sspdata" folder in the app's local storage, and works
 * with cached items stored as folder/Id/Name. It builds their paths, checks that they exist, opens
 * streams and deletes them. Init fills the type map and sets the root and cache folders on first
 * use. Each public method calls Init while cacheFolder is null, so any of them can be called
 * first. Decrypted copies are kept apart in a "dec" folder, keyed by Id. Many methods catch every
 * exception and return null, false or nothing instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PCLStorage;
using FileAccess = PCLStorage.FileAccess;

namespace ALDEFEN.Mobile
{
    public class DefaultFileStorage : IDisposable, IFileStorage
    {
        #region Private fields

        /// <summary>
        /// The key is an item's runtime type from GetType(), not T, so a subclass that is not
        /// listed is rejected even when its base type is mapped.
        /// </summary>
        readonly Dictionary<Type, string> folders = new Dictionary<Type, string>();
        /// <summary>
        /// Stays null until Init has finished; every public method tests this field to decide
        /// whether Init must run.
        /// </summary>
        IFolder cacheFolder;
        IFolder rootFolder;

        #endregion


        #region Constructors

        public DefaultFileStorage()
        {
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Two callers may both reach the folder step; OpenIfExists makes the second one open the
        /// existing folder instead of failing.
        /// </summary>
        private async Task Init()
        {
            // Fills the map only once, and before cacheFolder is set, so calls that start together
            // neither add duplicate keys, which Dictionary.Add would reject with an exception, nor
            // find the folder set and the map still empty.
            lock (folders)
            {
                if ((folders != null) && (folders.Count <= 0))
                {
                    // UploadQueItem and UploadedItem share "tmp", so an Id under one is the same
                    // folder as that Id under the other.
                    folders.Add(typeof(FileItem), "files");
                    folders.Add(typeof(UploadQueItem), "tmp");
                    folders.Add(typeof(UploadedItem), "tmp");
                }
            }

            rootFolder = FileSystem.Current.LocalStorage;
            cacheFolder = await rootFolder
                .CreateFolderAsync("sspdata", CreationCollisionOption.OpenIfExists)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Only formats a string and never touches the file system. For example, a FileItem with Id
        /// 42 and Name "a.pdf" and thumbnail set gives cachePath/files/42/thumbnail-a.pdf.
        /// </summary>
        public async Task<string> GetFilePath<T>(T item, bool thumbnail = false) where T : FileItem
        {
            if (cacheFolder == null)
                await Init().ConfigureAwait(false);

            // Unmapped types are rejected here, before a path with an empty folder segment could
            // be built.
            if (!folders.ContainsKey(item.GetType())) throw new ArgumentOutOfRangeException("item");

            if (!IsPlainFileName(item.Name)) throw new ArgumentOutOfRangeException("item");
            
            var folderName = string.Empty;
            folders.TryGetValue(item.GetType(), out folderName);

            return string.Format(
                thumbnail ? "{0}/{1}/{2}/thumbnail-{3}" : "{0}/{1}/{2}/{3}",
                cacheFolder.Path, folderName, item.Id, item.Name);
        }

        /// <summary>
        /// Rejects null, empty, any name with '/' or '\\', and the exact names "." and "..", so a
        /// name cannot climb out of or stand for its Id folder; "..x" and "a.b" still pass.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(new[] { '/', '\\' }) < 0
                && name != "."
                && name != "..";
        }

        /// <summary>
        /// A null item gives false. The type and name checks sit inside the try, so their
        /// exceptions are caught as well and also give false instead of reaching the caller.
        /// </summary>
        public async Task<bool> FileExists<T>(T item, CancellationToken cancellationToken = default(CancellationToken), bool thumbnail = false) where T : FileItem
        {
            var itemExists = false;

            try {

                if (item != null)
                {
                    if (cacheFolder == null)
                        await Init().ConfigureAwait(false);

                    if (!folders.ContainsKey(item.GetType()))
                        throw new ArgumentOutOfRangeException("item");

                    if (!IsPlainFileName(item.Name))
                        throw new ArgumentOutOfRangeException("item");

                    var folderName = string.Empty;

                    folders.TryGetValue(item.GetType(), out folderName);

                    if (!string.IsNullOrWhiteSpace(folderName))
                    {
                        var isFolderExists = await cacheFolder.CheckExistsAsync(folderName, cancellationToken).ConfigureAwait(false);

                        // Either result kind counts as present; GetFolderAsync then settles
                        // whether it really is a folder, and any exception from it ends in false.
                        if (isFolderExists == ExistenceCheckResult.FileExists || isFolderExists == ExistenceCheckResult.FolderExists)
                        {
                            var serviceFolder = await cacheFolder.GetFolderAsync(folderName, cancellationToken).ConfigureAwait(false);

                            var isParentFolderExists = await serviceFolder.CheckExistsAsync(item.Id.ToString(), cancellationToken).ConfigureAwait(false);

                            if (isParentFolderExists == ExistenceCheckResult.FileExists || isParentFolderExists == ExistenceCheckResult.FolderExists)
                            {
                                var parentFolder = await serviceFolder.GetFolderAsync(item.Id.ToString(), cancellationToken).ConfigureAwait(false);

                                // The "thumbnail-" prefix must match the one GetFilePath writes,
                                // or a thumbnail would never be found.
                                var file = await parentFolder.GetFileAsync(thumbnail ? "thumbnail-" + item.Name : item.Name, cancellationToken).ConfigureAwait(false);
                                itemExists = file != null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex){}
            return itemExists;
        }

        /// <summary>
        /// Empties the decrypted-copy area by recreating "dec" with ReplaceExisting. Any failure
        /// is swallowed.
        /// </summary>
        public async Task DeleteDecFiles(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The same folder name as in GetDecFileStream; ReplaceExisting drops all Id subfolders
            // in one call.
            const string folderName = "dec";

            try
            {
                if (cacheFolder == null)
                    await Init().ConfigureAwait(false);

                if(cacheFolder!=null)
                    await cacheFolder.CreateFolderAsync(folderName, CreationCollisionOption.ReplaceExisting, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex){}
        }

        #endregion
        
        #region IFileStorage Members

        /// <summary>
        /// Argument errors are thrown before the try. Later failures return null. The file is
        /// created with ReplaceExisting, so the returned read-write stream starts empty at position
        /// 0, ready to be written.
        /// </summary>
        public async Task<Stream> GetDecFileStream<T>(T item,CancellationToken cancellationToken = default(CancellationToken)) where T : FileItem
        {
            if (item == null)
                throw new System.ArgumentNullException("item");

            if (cacheFolder == null)
                await Init().ConfigureAwait(false);

            const string folderName = "dec";

            if (string.IsNullOrWhiteSpace("fileExtension"))
                throw new System.ArgumentNullException("fileExtension");

            if (!folders.ContainsKey(item.GetType()))
                throw new ArgumentOutOfRangeException("item");

            if (!IsPlainFileName(item.Name))
                throw new ArgumentOutOfRangeException("item");
            
            // This creation sits outside the try, so a failure here reaches the caller, unlike the
            // same call inside the try.
            if(cacheFolder!=null)
                await cacheFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists, cancellationToken).ConfigureAwait(false);

            // Uses "dec" rather than the type's mapped folder, so decrypted copies of every type
            // share one tree keyed only by Id.
            var sFilePath = string.Format("{0}/{1}/{2}/{3}", cacheFolder.Path, folderName, item.Id, item.Name);

            Stream fs = null;

            try
            {
                if (cacheFolder != null)
                {
                    var dec = await cacheFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists, cancellationToken).ConfigureAwait(false);
                    var serviceFolder = await dec.CreateFolderAsync(item.Id.ToString(), CreationCollisionOption.OpenIfExists, cancellationToken).ConfigureAwait(false);
                    var file = await serviceFolder.CreateFileAsync(sFilePath, CreationCollisionOption.ReplaceExisting, cancellationToken).ConfigureAwait(false);
                    fs = await file.OpenAsync(FileAccess.ReadAndWrite, cancellationToken).ConfigureAwait(false);
                    fs.Position = 0;
                }
            }
            catch (Exception ex){}

            return fs;
        }

        /// <summary>
        /// Like GetDecFileStream, but the file goes under the type's mapped folder, and the
        /// thumbnail flag picks the "thumbnail-" name.
        /// </summary>
        public async Task<Stream> GetDownloadFileStream<T>(T item,CancellationToken cancellationToken = default(CancellationToken), bool thumbnail = false) where T : FileItem
        {
            if (item == null)
                throw new System.ArgumentNullException("item");

            if (cacheFolder == null)
                await Init().ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace("fileExtension"))
                throw new System.ArgumentNullException("fileExtension");

            if (!folders.ContainsKey(item.GetType()))
                throw new ArgumentOutOfRangeException("item");

            var folderName = string.Empty;

            folders.TryGetValue(item.GetType(), out folderName);

            // GetFilePath runs its own name check here, before the try, so an unsafe name throws
            // instead of returning null.
            string sFilePath = await GetFilePath<T>(item, thumbnail).ConfigureAwait(false);
            Stream fs = null;

            try
            {
                if (cacheFolder != null)
                {
                    var serviceFolder = await cacheFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists, cancellationToken).ConfigureAwait(false);
                    var parentFolder = await serviceFolder.CreateFolderAsync(item.Id.ToString(), CreationCollisionOption.OpenIfExists, cancellationToken).ConfigureAwait(false);

                    var file = await parentFolder.CreateFileAsync(sFilePath, CreationCollisionOption.ReplaceExisting, cancellationToken).ConfigureAwait(false);
                    fs = await file.OpenAsync(FileAccess.ReadAndWrite, cancellationToken).ConfigureAwait(false);
                    fs.Position = 0;
                }
            }
            catch (Exception ex){}

            return fs;
        }
        
        /// <summary>
        /// Removes the whole Id folder, including the thumbnail and any other files in it. If a
        /// folder is missing, the method returns quietly.
        /// </summary>
        public async Task DeleteFile(int id, Type type, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (id <= 0)
                throw new System.ArgumentNullException("id");

            if (type == null)
                throw new System.ArgumentNullException("type");

            if (cacheFolder == null)
                await Init();

            string folderName = string.Empty;
            folders.TryGetValue(type, out folderName);
            
            try
            {                
                var serviceFolder = await cacheFolder.GetFolderAsync(folderName, cancellationToken);
                var parentFolder = await serviceFolder.GetFolderAsync(id.ToString(), cancellationToken);
                await parentFolder.DeleteAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                return;
            }

        }

        /// <summary>
        /// Returns the Id folder names as strings. The result is null when the type folder is
        /// missing, when it holds no Id folders or on any failure, never an empty list.
        /// </summary>
        public async Task<List<string>> GetAllFileIds(Type type,CancellationToken cancellationToken = default(CancellationToken))
        {
            if (type == null)
                throw new System.ArgumentNullException("type");

            if (cacheFolder == null)
                await Init();

            List<string> fileIds = null;     
            string folderName = string.Empty;
            folders.TryGetValue(type, out folderName);

            try
            {                
                var serviceFolder = await cacheFolder.GetFolderAsync(folderName, cancellationToken).ConfigureAwait(false);
                if (serviceFolder == null) return null;
                IList<IFolder> idFolders = await serviceFolder.GetFoldersAsync(cancellationToken).ConfigureAwait(false);

                if (idFolders.Any())
                {
                    fileIds = new List<string>();
                    foreach (var idFolder in idFolders)
                    {
                        fileIds.Add(idFolder.Name);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return fileIds;
        }

        /// <summary>
        /// Opens an existing file without replacing it, read-write at position 0. A missing file or
        /// any other failure gives null.
        /// </summary>
        public async Task<Stream> OpenFileStream<T>(T item, CancellationToken cancellationToken = default(CancellationToken)) where T : FileItem
        {
            if (item == null)
                throw new System.ArgumentNullException("item");

            if (cacheFolder == null)
                await Init();

            // The "tmp" start value does not survive: TryGetValue overwrites it, and GetFilePath
            // below throws for unmapped types anyway.
            string folderName = "tmp";
            folders.TryGetValue(item.GetType(), out folderName);

            var sFilePath = await GetFilePath<T>(item).ConfigureAwait(false);
            Stream fs = null;

            try
            {                
                var serviceFolder = await cacheFolder.GetFolderAsync(folderName, cancellationToken).ConfigureAwait(false);
                var parentFolder = await serviceFolder.GetFolderAsync(item.Id.ToString(), cancellationToken).ConfigureAwait(false);
                var file = await parentFolder.GetFileAsync(sFilePath, cancellationToken);
                fs = await file.OpenAsync(FileAccess.ReadAndWrite, cancellationToken).ConfigureAwait(false);
                fs.Position = 0;
            }
            catch (Exception ex){}

            return fs;
        }

        public async Task SaveFile(FileItem item)
        {
            // Invalid base64 throws FormatException here, before any file is created or replaced.
            var bytes = Convert.FromBase64String(item.Content);
            // GetDownloadFileStream replaces the file, so the decoded bytes become its whole
            // content; disposing the stream closes it.
            using (var stream = await GetDownloadFileStream(item).ConfigureAwait(false))
            {
                await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Delete all files async.
        /// </summary>
        public async Task<bool> DeleteAllCachedFiles()
        {
            // Always returns true. "dec" is not in the map and is left alone.
            if (cacheFolder == null)
                await Init().ConfigureAwait(false);

            foreach (var folder in folders)
            {
                // "tmp" appears twice in the map, so the second delete finds nothing, and its
                // exception is caught like any other.
                var folderName = folder.Value;
                try
                {
                    if (cacheFolder != null)
                    {
                        var parentFolder = await cacheFolder.GetFolderAsync(folderName).ConfigureAwait(false);
                        await parentFolder.DeleteAsync();
                    }
                }
                catch (Exception ex){}
            }

            return true;
        }

        #endregion
    }
}

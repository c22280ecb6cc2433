/*
 * Manages local cached copies of FileItem contents: file paths, existence checks, download and Dec
 * file streams, saving and deleting. The generic methods are constrained to FileItem, and most
 * take a CancellationToken that defaults to none. The thumbnail flag selects the thumbnail copy
 * instead of the full file. Deletion works per id and type, for all Dec files, or for the whole
 * cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public interface IFileStorage : IDisposable
    {
        Task<string> GetFilePath<T>(T item, bool thumbnail = false) where T : FileItem;

        Task<bool> FileExists<T>(T item, CancellationToken cancellationToken = default(CancellationToken), bool thumbnail = false) where T : FileItem;

        Task<Stream> GetDownloadFileStream<T>(T item, CancellationToken cancellationToken = default(CancellationToken), bool thumbnail = false) where T : FileItem;

        Task DeleteDecFiles(CancellationToken cancellationToken = default(CancellationToken));

        Task<Stream> GetDecFileStream<T>(T item, CancellationToken cancellationToken = default(CancellationToken)) where T : FileItem;

        /// <summary>
        /// Identifies the cached file by an int id plus the item Type rather than by a FileItem
        /// instance; GetAllFileIds lists those ids per Type as strings.
        /// </summary>
        Task DeleteFile(int id, Type type, CancellationToken cancellationToken = default(CancellationToken));

        Task<List<string>> GetAllFileIds(Type type, CancellationToken cancellationToken = default(CancellationToken));

        Task<bool> DeleteAllCachedFiles();

        /// <summary>
        /// Stores the item's base64 Content as its cached file.
        /// </summary>
        Task SaveFile(FileItem item);

        Task<Stream> OpenFileStream<T>(T item, CancellationToken cancellationToken = default(CancellationToken)) where T : FileItem;
    }
}

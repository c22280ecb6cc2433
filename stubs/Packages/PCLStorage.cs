// Stand-in for the PCLStorage package (portable file and folder access). It hands every call on
// to System.IO. The app's local storage is the folder ALDEFEN_APP_DATA, or LocalApplicationData/ALDEFEN.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption { OpenIfExists, ReplaceExisting }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public enum FileAccess { ReadAndWrite }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));
        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
        Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
        Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken));
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage => new FileSystemFolder(
            Environment.GetEnvironmentVariable("ALDEFEN_APP_DATA")
                ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ALDEFEN"));
    }

    /// <summary>A name is combined with the folder's path, so a rooted name stands for itself.</summary>
    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        string Child(string name) => System.IO.Path.Combine(Path, name);

        /// <summary>
        /// Each method here ignores its cancellation token and does all its work before returning
        /// an already finished task, unlike PCLStorage, which checks the token and does the file
        /// system work off the calling thread.
        /// </summary>
        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = Child(desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = Child(name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult<IList<IFolder>>(Directory.GetDirectories(Path).Select(d => (IFolder)new FileSystemFolder(d)).ToList());
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = Child(desiredName);
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                File.Create(path).Dispose();
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = Child(name);
            if (!File.Exists(path))
                throw new FileNotFoundException(path);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = Child(name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        /// <summary>
        /// Any folder can be deleted here, LocalStorage included, unlike PCLStorage, which refuses
        /// to delete its root storage folder.
        /// </summary>
        public Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            Directory.Delete(Path, true);
            return Task.CompletedTask;
        }
    }

    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult<Stream>(new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite));
        }
    }
}

/*
 * Exposes one pending file import: its filename, whether it exists, a stream to read it, and its
 * deletion.
 */
using System.IO;

namespace ALDEFEN.Mobile
{
    public interface IFileImportService
    {
        string PendingImportFilename { get; }
        bool HasPendingFileImport { get; }

        void DeletePendingImport();

        Stream GetStream();
    }
}

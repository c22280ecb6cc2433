/*
 * Extracts every entry of a zip archive under a target folder. The archive is opened read-only and
 * disposed at the end, folders are created as they are met, and existing files are overwritten.
 */
using System.IO;
using System.IO.Compression;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Unpacks a zip file into a folder; files already there are replaced.
    /// </summary>
    public class Unzip_Droid : IUnzip
    {
        public void ExtractToDirectory(string bundleName, string directoryName)
        {
            using (var zip = ZipFile.OpenRead(bundleName))
            {
                foreach (var entry in zip.Entries)
                {
                    var path = Path.GetFullPath(Path.Combine(directoryName, entry.FullName));
                    // An entry whose resolved path does not begin with the target folder's full
                    // path is skipped silently, e.g. ../x under /data/out resolves to /data/x.
                    if (!path.StartsWith(Path.GetFullPath(directoryName)))
                    {
                        continue;
                    }

                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }

                    // ExtractToFile needs the parent folder to exist, and zips may list a file
                    // before its folder.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }
    }
}

/*
 * Reads a file's UTC creation time and opens a Stream on it by path.
 */
using System;
using System.IO;

namespace ALDEFEN.Mobile
{
    public interface IStorage
    {
        DateTime GetCreationTimeUtc(string path);

        Stream OpenFileStream(string path);
    }
}

/*
 * Encodes string content as a barcode and returns the result as a Stream.
 */
using System.IO;

namespace ALDEFEN.Mobile
{
    public interface IBarCodeWriter
    {
        Stream Write(string content);
    }
}

/*
 * Reads a barcode asynchronously and returns its content as a string.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.DependencyServices
{
    public interface IBarCodeScanner
    {
        Task<string> ReadAsync();
    }
}

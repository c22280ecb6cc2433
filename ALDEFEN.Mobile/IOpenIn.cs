/*
 * Opens a file at a path in another app, or shares it when share is true.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public interface IOpenIn
    {
        Task OpenActivity(string path, string fileName, string message, bool share = false);
    }
}

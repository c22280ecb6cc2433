/*
 * Extracts the named bundle into a directory.
 */
namespace ALDEFEN.Mobile
{
    public interface IUnzip
    {
        void ExtractToDirectory (string bundleName, string directoryName);
    }
}

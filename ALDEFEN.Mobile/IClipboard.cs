/*
 * Reads and writes plain text on the device clipboard.
 */
namespace ALDEFEN.Mobile
{
    public interface IClipboard
    {
        string GetText();

        void SetText(string text);
    }
}

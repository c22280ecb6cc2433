/*
 * Reads and writes plain text on the Android system clipboard, fetching the ClipboardManager again
 * from Forms.Context on every call instead of keeping one.
 */
using Android.Content;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// The phone's clipboard, shared with other apps.
    /// </summary>
    public class Clipboard_Droid : IClipboard
    {
        static ClipboardManager Manager => (ClipboardManager)Forms.Context.GetSystemService(Context.ClipboardService);

        public string GetText()
        {
            return Manager.Text;
        }

        public void SetText(string text)
        {
            Manager.Text = text;
        }
    }
}

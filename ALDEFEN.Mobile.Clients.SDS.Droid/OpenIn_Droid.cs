using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Webkit;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Hands a local file to the app the user picks, to view it or, with share, to send it on.
    /// </summary>
    public class OpenIn_Droid : IOpenIn
    {
        public Task OpenActivity(string path, string fileName, string message, bool share = false)
        {
            var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(fileName).TrimStart('.')) ?? "*/*";
            var intent = new Intent(share ? Intent.ActionSend : Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), mimeType);
            Forms.Context.StartActivity(Intent.CreateChooser(intent, message));
            return Task.CompletedTask;
        }
    }
}

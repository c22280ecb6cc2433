using Android.App;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Closes the app: the activity finishes and the phone shows the home screen.
    /// </summary>
    public class AndroidApp : IAndroidApp
    {
        public void Close()
        {
            ((Activity)Forms.Context).Finish();
        }
    }
}

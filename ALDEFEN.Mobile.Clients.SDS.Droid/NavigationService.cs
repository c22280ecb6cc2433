using Android.Content;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Plays a video in the phone's video player, streamed from its URL.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public void NavigateToVideoPlayer(VideoItem item)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.Parse(item.Url), "video/*");
            Forms.Context.StartActivity(intent);
        }
    }
}

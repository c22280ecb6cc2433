/*
 * Lets shared code close the app on Android through a single Close call.
 */
namespace ALDEFEN.Mobile
{
    public interface IAndroidApp
    {
        void Close();
    }
}

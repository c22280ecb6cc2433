// Stand-in for the Acr.DeviceInfo package (facts about the phone's hardware). The headless
// phone reports a common portrait screen size in pixels.
namespace Acr.DeviceInfo
{
    public static class DeviceInfo
    {
        public static Hardware Hardware { get; } = new Hardware();
    }

    public class Hardware
    {
        public int ScreenHeight => 1920;
        public int ScreenWidth => 1080;
    }
}

/*
 * Switches the device idle timer on or off through a bool.
 */
namespace ALDEFEN.Mobile.DependencyServices
{
    public interface ITouchSleepService
    {
        void SetIdleTimer(bool value);
    }
}

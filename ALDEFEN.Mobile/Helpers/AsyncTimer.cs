using System;
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.Helpers
{
    /// <summary>
    /// Runs the callback after dueTime milliseconds and then every period milliseconds, each run
    /// awaited before the next wait. It starts when built and runs as long as the app does.
    /// </summary>
    public class AsyncTimer
    {
        public AsyncTimer(Func<Task> callback, int dueTime, int period)
        {
            Task.Run(async () =>
            {
                await Task.Delay(dueTime).ConfigureAwait(false);
                while (true)
                {
                    await callback().ConfigureAwait(false);
                    await Task.Delay(period).ConfigureAwait(false);
                }
            });
        }
    }
}

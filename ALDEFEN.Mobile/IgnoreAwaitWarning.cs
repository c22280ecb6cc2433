using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Marks a task that is started on purpose without being awaited.
        /// </summary>
        public static void IgnoreAwaitWarning(this Task task)
        {
        }
    }
}

using System;
using System.Threading.Tasks;

namespace util.fiscal.io
{
    public static class clsTaskExtension
    {
        /// <summary>
        /// Waits for the task at most the time given: true when it ended in time (it goes on
        /// running otherwise).
        /// </summary>
        public static async Task<bool> WaitAsync(this Task pTask, TimeSpan pTimeout)
        {
            return await Task.WhenAny(pTask, Task.Delay(pTimeout)) == pTask;
        }
    }
}

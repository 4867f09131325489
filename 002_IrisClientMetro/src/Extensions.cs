/*
 * Races a task against a delay of the given length and throws TimeoutException if the delay wins;
 * otherwise returns the task's result.
 */
using System;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    /// <summary>
    /// Generic API
    /// </summary>
    public static class Extensions
    {
        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            var timeoutTask = Task.Delay(timeout);
            var result = await Task.WhenAny(task, timeoutTask);

            if (result == timeoutTask)
                throw new TimeoutException("Task timed out");

            return task.Result;
        }
    }
}

using WelneVio.Internals.InternalErrorLogging;

namespace WelneVio.Internals
{
    static class WelneVioInternals
    {
        /// <summary>
        /// Logs a bad argument of a public call by its name; the call goes on all the same.
        /// </summary>
        public static void LogInternalError(string argumentName)
        {
            LoggingManager.Instance.LogError("Invalid argument: " + argumentName, null);
        }
    }
}

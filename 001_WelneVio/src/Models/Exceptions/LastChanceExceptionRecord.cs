using System;

namespace WelneVio.Models.Exceptions {
    /// <summary>
    /// An exception that is about to end the app, with the message it is reported under.
    /// </summary>
    internal sealed class LastChanceExceptionRecord {
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneVio.Clients {
    /// <summary>
    /// Named events of the running session, with optional name/value pairs.
    /// </summary>
    internal interface ISessionApi {
        void SessionEvent(string name);
        void SessionEvent(string name, IDictionary<string, string> state);
    }

    internal interface IAsyncSessionApi {
        Task SessionEventAsync(string name);
        Task SessionEventAsync(string name, IDictionary<string, string> state);
    }
}

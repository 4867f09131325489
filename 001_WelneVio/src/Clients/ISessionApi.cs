using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneVio.Clients {
    /// <summary>
    /// Named events of the running session, with optional name/value pairs. They have no
    /// fire-and-forget form here: AnalyticClient.SessionEvent is that form.
    /// </summary>
    internal interface ISessionApi {
    }

    internal interface IAsyncSessionApi {
        Task SessionEventAsync(string name);
        Task SessionEventAsync(string name, IDictionary<string, string> state);
    }
}

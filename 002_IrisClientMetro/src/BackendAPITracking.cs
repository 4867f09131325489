using System.Collections.Generic;
using System.Threading.Tasks;
using IrisClientMetro;

namespace CollectYourDataHelper
{
    /// <summary>
    /// Reports how a backend request went (which call, the HTTP status, the time it took) as an
    /// analytics event, so it leaves the device only while the user takes part in product
    /// improvement.
    /// </summary>
    public static class BackendAPITracking
    {
        public enum DeviceType
        {
            dtHandset,
        }

        public enum APIType
        {
            atVerifyUser,
            atSRCInit,
            atCreateUser,
            atResetPwd,
            atPurchase,
            atFeatures,
            atServers,
            atRemoteWakeUp,
            atTeams,
            atRelaySrc,
            atServiceGet,
        }

        public const string EVENT_BACKEND_API = "BACKEND_API";

        public static Task SendLogAsync(DeviceType device, APIType api, Windows.Web.Http.HttpStatusCode status, uint nElapsedMilliseconds)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("device", device.ToString().Substring(2));
            values.Add("api", api.ToString().Substring(2));
            values.Add("status", ((int)status).ToString());
            values.Add("elapsed", nElapsedMilliseconds.ToString());
            return Task.Run(() => Analytics.LogEvent(EVENT_BACKEND_API, values));
        }
    }
}

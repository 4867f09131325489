/*
 * Sends WelneVio session events only while the user's "ProductImprove" setting equals 1.
 * StartSession stores the key, reads that setting through App and sets the shared _IsEnabled flag;
 * it initializes the WelneVio client only when the setting is on. Both LogEvent overloads check
 * the flag and otherwise drop the event, so nothing is sent until StartSession has run. Calling
 * StartSession again re-reads the setting and can switch sending on or off.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Popups;
using Windows.ApplicationModel.Background;
using WelneVio;

namespace IrisClientMetro
{
    /// <summary>
    /// Thin wrapper over WelneVio that forwards events only while the user has opted in to product
    /// improvement.
    /// </summary>
    public static class Analytics
    {
        public const string KEY_STP_WIN8 = "YOUR-WELNEVIO-API-KEY-STP-WIN8";
        public const string KEY_STP_WINRT = "YOUR-WELNEVIO-API-KEY-STP-WINRT";
        public const string KEY_STB_WIN8 = "YOUR-WELNEVIO-API-KEY-STB-WIN8";
        public const string KEY_STB_WINRT = "YOUR-WELNEVIO-API-KEY-STB-WINRT";

        // Events
        public const String EVENT_REMOTE_SESSION = "REMOTE_SESSION";
        public const String EVENT_REMOTE_SESSION_RELAY = "REMOTE_SESSION_RELAY";
        public const String EVENT_RECONNECT = "RECONNECT";
        public const String EVENT_APPBAR_BUTTON_DISCONNECT = "APPBAR_BUTTON_DISCONNECT";
        public const String EVENT_APPBAR_WIN8_BUTTONS = "APPBAR_WIN8_BUTTONS";
        public const String EVENT_APPBAR_SHARP_SMOOTH = "APPBAR_SHARP_SMOOTH";
        public const String EVENT_APPBAR_ARROW_PAD = "APPBAR_ARROW_PAD";
        public const String EVENT_APPBAR_SCROLL_BAR = "APPBAR_SCROLL_BAR";
        public const String EVENT_APPBAR_SWITCH_DISPLAY = "APPBAR_SWITCH_DISPLAY";
        public const String EVENT_APPBAR_CTRL_ALT_DEL = "APPBAR_CTRL_ALT_DEL";
        public const String EVENT_APPBAR_TRACKPAD = "APPBAR_TRACKPAD";
        public const String EVENT_APPBAR_GESTURE = "APPBAR_GESTURE";
        public const String EVENT_OPTION_SHOW_OFFLINE = "OPTION_SHOW_OFFLINE";
        public const String EVENT_OPTION_NETWORK_OPTIMIZATION = "OPTION_NETWORK_OPTIMIZATION";
        public const String EVENT_OPTION_BACKGROUND_MODE = "OPTION_BACKGROUND_MODE";
        public const String EVENT_SERVER_IP_CHANGED = "EVENT_SERVER_IP_CHANGED";
        public const String EVENT_SERVER_PORT_CHANGED = "EVENT_SERVER_PORT_CHANGED";
        public const String EVENT_SERVER_RESOLUTION = "EVENT_SERVER_RESOLUTION";
        public const String EVENT_TRY_CONNECTING_RELAY_WITHOUT_AAP = "_TRY_CONNECTING_RELAY_WITHOUT_AAP";
        public const String EVENT_TRY_SUBSCRIBING_AAP = "_TRY_SUBSCRIBING_AAP";
        public const String EVENT_UNHANDLED_EXCEPTION = "__UNHANDLED_EXCEPTION";

        /// <summary>
        /// Starts false, so events logged before StartSession are dropped; StartSession then
        /// overwrites it from the user setting.
        /// </summary>
        static private bool _IsEnabled = false;

        /// <summary>
        /// The key App started the session with; StartSession(ApiKey) applies a changed opt-in at once.
        /// </summary>
        public static String ApiKey { get; private set; }

        #region Handling of analytic event

        public static void StartSession(String apiKey)
        {
            App app = App.GetAppInstance();
            // The key is stored before the setting is checked, so ApiKey holds it even for an
            // opted-out user, and a later StartSession(ApiKey) can turn sending on with the same
            // key.
            ApiKey = apiKey;
            // Any value other than 1 counts as opted out.
            if (app.GetSettingValue("ProductImprove") == 1)
            {
                Analytics._IsEnabled = true;
                // This runs only on the opt-in path, so the WelneVio client is never initialized
                // while the user is opted out.
                WelneVio.AnalyticClient.Initialize(apiKey);
            }
            else
            {
                // Clearing the flag lets a repeated StartSession stop later LogEvent calls, even
                // though an earlier call may already have initialized the client.
                Analytics._IsEnabled = false;
            }
        }

        /// <summary>
        /// The body is empty, so _IsEnabled stays as it is and LogEvent keeps sending after this
        /// call.
        /// </summary>
        public static void EndSession()
        {

        }

        public static void LogEvent(String eventName)
        {
            // Events logged while disabled are dropped rather than queued, so they are not sent
            // later.
            if (_IsEnabled)
            {
                WelneVio.AnalyticClient.SessionEvent(eventName);
            }
        }
        public static void LogEvent(String eventName, Dictionary <string, string> ParamValuePairs)
        {
            if (_IsEnabled)
            {
                // The parameter dictionary is passed through unchanged.
                WelneVio.AnalyticClient.SessionEvent(eventName, ParamValuePairs);
            }
        }
        #endregion
    }
}

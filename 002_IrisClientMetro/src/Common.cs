/*
 * Shared enums and interfaces: toolbar and paging codes, pinch phases, swipe directions, client
 * request kinds, a three-method pinch handler contract, and an HTTP client contract whose
 * SendRequest returns a string.
 */
namespace IrisClientMetro
{
    public enum ZENNETRO
    {
        /// <summary>
        /// SWITCHMODE is 0 and the rest follow in order: HIDE_TOOLBAR 1 through PAGEDOWN 4.
        /// </summary>
        SWITCHMODE = 0,
        HIDE_TOOLBAR,
        SHOW_TOOLBAR,
        PAGEUP,
        PAGEDOWN,
    }

    public enum SpotlightPinchAction
    {
        Start = 0,
        Move,
        End
    }
    /// <summary>
    /// Directions go clockwise from Left as 0: Up is 1, Right 2, Down 3.
    /// </summary>
    public enum SwipeDirection
    {
        Left,
        Up,
        Right,
        Down,
    }

    public enum REQUEST_TYPE
    {
        CLIENT_REQ_TYPE_PROFILE, // profile for selected device name
        CLIENT_REQ_TYPE_AUTO_POP_KB, // auto pop of keyboard
        CLIENT_REQ_TYPE_POP_KB, // pop of keyboard
    }

    public interface IPinchHandler
    {
        void StartPinch();

        void UpdatePinch(Windows.UI.Input.ManipulationUpdatedEventArgs args);

        void CompletePinch();
    }

    public interface IHttpWebClient
    {
        string BaseAddress { get; set; }

        string Command { get; set; }

        int Port { get; set; }

        string Method { get; set; }

        string PostData { get; set; }

        string Response { get; set; }

        Windows.Web.Http.HttpStatusCode StatusCode { get; set; }

        void AddHeaders(string strName, string strValue);

        string SendRequest();
    }
}

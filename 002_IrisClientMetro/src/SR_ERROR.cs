namespace IrisClientMetro
{
    /// <summary>
    /// Streamer login results that App.ConnectCallback sorts by. The refusals take the numbers
    /// ConnectManager.ParseAuthAck gives them: 7 rejected (wrong password), 8 busy; 9 stands for a
    /// dropped control connection; 2 is the code the relay path gives while its relay connection
    /// is not open (CommonConstant.ERR_CONNECTION_REFUSED).
    /// </summary>
    public enum SR_ERROR
    {
        SrErr_Failure = 1,
        SrErr_Relay_Has_Not_Connected = CommonConstant.ERR_CONNECTION_REFUSED,
        SrErr_Incorrect_Password = 7,
        SrErr_Streamer_Is_Busy = 8,
        SrErr_Communication_Disconnect = 9,
        SrErr_Communication_Timeout,
        SrErr_Incompatible_Version,
        SrErr_Server_Offline,
        SrErr_Service_Auth_Failed,
    }
}

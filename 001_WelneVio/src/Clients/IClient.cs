namespace WelneVio.Clients {
    /// <summary>
    /// Every call of the SDK in its fire-and-forget form.
    /// </summary>
    internal interface IClient : ILoggingApi, ISessionApi, ICommerceApi {
    }

    /// <summary>
    /// Every call of the SDK as a Task the caller can await.
    /// </summary>
    internal interface IAsyncClient : IAsyncLoggingApi, IAsyncSessionApi, IAsyncCommerceApi {
    }
}

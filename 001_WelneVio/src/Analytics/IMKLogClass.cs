namespace WelneVio.Analytics
{
    /// <summary>
    /// Marker for the SDK's log classes; it declares no members.
    /// </summary>
    internal interface IMKLogClass
    {
    }
}

namespace ObteRex.SmartClient.Constants
{
    /// <summary>The result of an application's OnInit, as a talkback reports it.</summary>
    public enum OnInitStatus : uint
    {
        OnInitStatusFailed = 0x67,
        OnInitStatusSucceeded = 0x69
    }
}

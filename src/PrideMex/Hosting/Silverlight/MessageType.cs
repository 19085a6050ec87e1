namespace PrideMex.Hosting.Silverlight
{
    /// <summary>
    /// Kinds of message exchanged with a hosted app; SyncMessage carries the frames handled by
    /// SyncMsgServiceProxy.
    /// </summary>
    public enum MessageType
    {
        ScMessage = 2,
        UnhandledException = 3,
        Log = 4,
        File = 5,
        AppStarted = 6,
        SyncMessage = 7,
        GetImageById = 8,
        CreateBlurFactory = 9,
        DestroyBlurFactory = 10,
        BlurConnected = 11
    }
}

namespace PrideMex.Hosting.Silverlight
{
    /// <summary>
    /// Kinds of message exchanged with a hosted app, as the byte that leads each frame;
    /// SyncMessage carries the frames handled by SyncMsgServiceProxy. Some kinds go by two names.
    /// </summary>
    public static class MessageType
    {
        public const byte ScMessage = 2;
        public const byte SC = ScMessage;
        public const byte UnhandledException = 3;
        public const byte Exception = UnhandledException;
        public const byte Log = 4;
        public const byte File = 5;
        public const byte FileRequest = File;
        public const byte AppStarted = 6;
        public const byte SyncMessage = 7;
        public const byte GetImageById = 8;
        public const byte CreateBlurFactory = 9;
        public const byte DestroyBlurFactory = 10;
        public const byte BlurConnected = 11;
        /// <summary>The app closes its blur port: the next kind after the blur ones.</summary>
        public const byte CommandSLHostCommunicationStop = 12;
    }
}

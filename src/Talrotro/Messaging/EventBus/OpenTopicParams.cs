namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// How Subscribe opens its topic: create it, open it whether or not it exists, or open it
    /// only if it exists.
    /// </summary>
    public enum OpenTopicMode
    {
        CreateNew,
        OpenAlways,
        OpenExisting
    }

    /// <summary>
    /// Options for opening a topic; by default a topic is opened always, with no participant limit.
    /// </summary>
    public class OpenTopicParams
    {
        public bool IsCloseEnd;
        public int NumOfParticipants;
        public bool IsOwner;
        public bool NoEcho;
        public OpenTopicMode OpenMode = OpenTopicMode.OpenAlways;
    }
}

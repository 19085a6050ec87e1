namespace PrideMex.Hosting
{
    /// <summary>
    /// This class allows the host application to capture certain events from the
    /// SKD.
    /// </summary>
    public sealed class PropertyPageCallback
    {
        /// <summary>
        /// Static property to set the callback for the host to handle
        /// Property Page creation events.
        /// </summary>
        public static CreatePropertyPageCallbackHandler CreatePropertyPageCallback
        {
            // A static callback, so one handler serves the whole AppDomain and the last assignment
            // wins.
            get { return _propertyPageCallback; }
            set { _propertyPageCallback = value; }
        }

        static CreatePropertyPageCallbackHandler _propertyPageCallback;
    }
}

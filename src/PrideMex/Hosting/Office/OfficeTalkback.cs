namespace PrideMex.Hosting.Office
{
    using System;

    using Talrotro.Messaging;
    using PrideMex.Util;
    using PrideMex.Hosting.Interfaces;

    #region Public Types

    /// <summary>
    /// A class that handles callbacks from SmartClient applications, relating to
    /// application state and the availability of images, and passes messages to Agent
    /// </summary>
    internal class OfficeTalkback : MarshalByRefObjectNoLifetime, ISCTalkback, ISCTalkBackEx
    {
        #region Private Fields
        /// <summary>
        /// The callback that reports the result of the application startup.
        /// </summary>
        private readonly Action<IServiceEndPoint, string, bool, string> _callback;

        /// <summary>
        /// The application pipe name.
        /// </summary>
        private readonly string _appPipeName;
        /// <summary>
        /// The sender.
        /// </summary>
        private readonly IServiceEndPoint _sender;


        /// <summary>
        /// The startup error message, if applicable
        /// </summary>
        private string _errorDescription;


        /// <summary>
        /// Stored at construction, but no shown member reads it.
        /// </summary>
        private readonly string _progId;
        #endregion
        #region Public Methods

        #region Constructors

        /// <summary>
        /// The callback may be null. Every use checks for null, so in that case startup results are
        /// dropped without notice. The sender and the pipe name are returned unchanged in each
        /// callback, so the receiver can tell which hosted application reported.
        /// </summary>
        public OfficeTalkback(Action<IServiceEndPoint, string, bool, string> callback, string progId, string appPipeName, IServiceEndPoint sender)
        {
            _callback = callback;
            _appPipeName = appPipeName;
            _sender = sender;            
            _progId = progId;
        }
        #endregion

        #region ISCTalkback Implementation

        /// <summary>
        /// SmartClient Application Startup notification informs HostingMgr that application has been launched and is ready to display.
        /// It also contains initial display size and version information.
        /// </summary>
        /// <param name="appStatus">Number representing resulting status of OnInit call from application - 0x69 for success, 0x67 for failure.</param>
        /// <param name="propertyPageStatus">Number showing whether property page is available for this application.</param>
        /// <param name="height">Initial height of application's display.</param>
        /// <param name="width">Initial width of application's display.</param>
        /// <param name="version">Version of this SmartClient running on this machine</param>
        public void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version)
        {

            // We want to turn AppStatus back into OnInitStatus
            //  i.e. 0x69 == OnInitStatusSucceeded
            if (appStatus == (uint) ObteRex.SmartClient.Constants.OnInitStatus.OnInitStatusFailed)
            {
                // Explicit failure to be distinguished from crashes
                if (_callback != null)
                {       
                    // Only an explicit failure status reaches here. It reports the text last given
                    // to SetErrorDescription, or a fixed generic message if none was given or null
                    // was passed.
                    _callback(_sender, _appPipeName, false, _errorDescription ?? "An Unspecified error has occurred.");
                }
            }
            else if(appStatus == (uint)ObteRex.SmartClient.Constants.OnInitStatus.OnInitStatusSucceeded)
            {
                if (_callback != null)
                {
                    // A status that matches neither the failure value nor the success value
                    // invokes no callback at all. The caller then receives no result from this
                    // notification.
                    _callback(_sender, _appPipeName, true, "OK");
                }
            }
        }

        /// <summary>
        /// This must be called before SCAppStartupInfo reports failure, or the text is lost. A
        /// later call does not change a result already reported. Repeated calls overwrite each
        /// other, and the last one wins.
        /// </summary>
        public void SetErrorDescription(string description)
        {            
            _errorDescription = description;
        }

        #endregion

        #region ISCTalkback Implementation


        /// <summary>
        /// SmartClient Application Startup notification for a windowless applicaiton informs HostingMgr that application has either finished loading, failed to
        /// load, or encountered an exception while loading. It also contains initial version information.
        /// </summary>
        /// <param name="appStatus">Number representing resulting status of OnInit call from application - 1 for success, 0 for failure.</param>
        /// <param name="version">Version of this SmartClient running on this machine</param>
        public void SCWindowlessAppStartupInfo(uint appStatus, string version)
        {
        }

        /// <summary>
        /// SmartClient Windowless Application Exception Message callback.
        /// </summary>
        /// <param name="exceptionMessage">If Windowless application failed to start, injector sends SCWindowlessAppExceptionMessage callback with exception message.</param>
        public void SCWindowlessAppExceptionMessage(string exceptionMessage)
        {
        }

        /// <summary>
        /// Retrieves the image associated with the specified id and updates the display
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="correlationId">The correlation id for the request.</param>
        public void GetImageById(uint imageId, uint correlationId)
        {
        }

        /// <summary>
        /// Retrieves the images associated with the specified ids and updates the display
        /// </summary>
        /// <param name="imageIds">The image ids.</param>
        /// <param name="correlationIds">The correlation ids for the request.</param>
        public void GetImageByIdBulk(uint[] imageIds, uint[] correlationIds)
        {
        }



        #endregion
        #endregion


    }

    #endregion
}

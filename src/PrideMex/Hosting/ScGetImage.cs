using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;
using Talrotro.Util;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Represents an exception while using <see cref="ImageSourceService"/>.
    /// </summary>
    public sealed class GetImageException : Exception
    {
        internal GetImageException()
        {
        }

        internal GetImageException(string message)
            : base(message)
        {
        }

        internal GetImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal GetImageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents the result of a call to <see cref="ImageSourceService.GetImageById(uint, object, ScGetImageEventHandler)"/>.
    /// </summary>
    public sealed class GetImageByIdResult
    {
        internal static GetImageByIdResult CreateImagePathResult(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath.Trim()))
            {
                throw new ArgumentException("Invalid image path", "imagePath");
            }

            return new GetImageByIdResult
            {
                IsCompleted = true,
                ErrorMessage = null,
                ImagePath = imagePath
            };
        }

        internal static GetImageByIdResult CreateErrorResult(string errorMessage)
        {
            return new GetImageByIdResult
            {
                IsCompleted = false,
                ErrorMessage = errorMessage,
                ImagePath = null
            };
        }

        private GetImageByIdResult()
        {
        }

        /// <summary>
        /// Gets a value whether the call was completed successfully.
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Gets the path of the image. In case of an error the value is null.
        /// </summary>
        public string ImagePath { get; private set; }

        /// <summary>
        /// Gets the error message. In case of a success the value is null.
        /// </summary>
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Provides methods to retrieve the browser image files.
    /// </summary>
    public class ImageSourceService
    {
        /// <summary>
        /// Guards only the lazy creation of the singleton; request bookkeeping uses _lockObject.
        /// </summary>
        private static readonly object StaticLock = new object();
        internal static ProcessSCMessageIn ProcessSCMessageIn = new ProcessSCMessageIn();
        /// <summary>
        /// Volatile so the double-checked read in Instance sees a fully constructed object.
        /// </summary>
        private static volatile ImageSourceService _instance;

        private const string PENDING_REQUEST_MSG = "There is a pending request with this cookie";

        /// <summary>
        /// Wraps past uint.MaxValue back to 1 in RegisterRequest, so 0 is never handed out as a
        /// correlation id.
        /// </summary>
        private uint _nextCorrelationId;
        private readonly object _lockObject = new object();
        private readonly Dictionary<object, ScGetImageEventHandler> _pendingRequests;
        private readonly Dictionary<uint, object> _correlationIdToCookieMap;
        private readonly ReentryMonitor _monitor;
        private readonly Queue<IImageRequest> _requests;

        /// <summary>
        /// Gets the singleton instance of the <see cref="ImageSourceService"/>.
        /// </summary>
        public static ImageSourceService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (StaticLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ImageSourceService();
                        }
                    }
                }

                return _instance;
            }
        }

        private ImageSourceService()
        {
            _pendingRequests = new Dictionary<object, ScGetImageEventHandler>();
            _correlationIdToCookieMap = new Dictionary<uint, object>();
            _monitor = new ReentryMonitor();
            _requests = new Queue<IImageRequest>();
        }

        /// <summary>
        /// Maps a fresh correlation id to the cookie and the cookie to its handler; a cookie may
        /// have only one pending request, a duplicate throws GetImageException.
        /// </summary>
        private uint RegisterRequest(object cookie, ScGetImageEventHandler handler)
        {
            lock (_lockObject)
            {
                if (_pendingRequests.ContainsKey(cookie))
                {
                    Logger.WriteLine(LoggingLevel.Error, PENDING_REQUEST_MSG);
                    throw new GetImageException(PENDING_REQUEST_MSG);
                }

                uint correlationId = 0;

                // Skips ids still in use, so after wraparound a long-pending request keeps its id;
                // e.g. with 5 pending, the next free id after 4 is 6.
                do
                {
                    _nextCorrelationId = _nextCorrelationId + 1;

                    // uint.MaxValue itself is also excluded, so ids run 1..MaxValue-1.
                    if (_nextCorrelationId < 1 || _nextCorrelationId >= uint.MaxValue)
                    {
                        _nextCorrelationId = 1;
                    }

                    correlationId = _nextCorrelationId;
                } while (_correlationIdToCookieMap.ContainsKey(correlationId));

                _correlationIdToCookieMap[correlationId] = cookie;
                _pendingRequests[cookie] = handler;

                return correlationId;
            }
        }

        /// <summary>
        /// Callback for a reply; an unknown correlation id, or one removed by Cancel, yields no
        /// handler call.
        /// </summary>
        private void OnImageResult(uint imageId, uint correlationId, string imagePath, string errorMessage)
        {
            GetImageByIdResult result = null;
            ScGetImageEventHandler handler = null;
            object cookie;

            lock (_lockObject)
            {
                if (_correlationIdToCookieMap.TryGetValue(correlationId, out cookie))
                {
                    _correlationIdToCookieMap.Remove(correlationId);

                    if (_pendingRequests.TryGetValue(cookie, out handler))
                    {
                        _pendingRequests.Remove(cookie);

                        // An empty or null path is treated as failure and errorMessage is passed
                        // on as is.
                        result = string.IsNullOrEmpty(imagePath) ?
                            GetImageByIdResult.CreateErrorResult(errorMessage) :
                            GetImageByIdResult.CreateImagePathResult(imagePath);
                    }
                }
            }

            // The handler runs outside the lock so it may start or cancel requests without
            // deadlocking.
            if (handler != null && cookie != null && result != null)
            {
                handler(imageId, cookie, result);
            }
        }

        /// <summary>
        /// Queued through Run, like a bulk request.
        /// </summary>
        private void GetImageByIdCore(uint imageId, object cookie, ScGetImageEventHandler handler)
        {
            if (cookie == null)
            {
                throw new ArgumentNullException("cookie");
            }

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            Run(new ImageRequest(imageId, cookie, handler));
        }

        /// <summary>
        /// Queued through Run, like a single request; argument checks are done by the caller.
        /// </summary>
        private void GetImageByIdBulkCore(
            uint[] imageIds, object[] cookies,
            ScGetImageEventHandler handler)
        {
            Run(new BulkImageRequest(imageIds, cookies, handler));
        }

        /// <summary>
        /// Requests are queued so that one started from inside a handler during Process is run by
        /// the outer loop instead of recursing; the queue and monitor are guarded by a lock on
        /// _requests, which the calling thread may re-enter.
        /// </summary>
        private void Run(IImageRequest request)
        {
            lock (_requests)
            {
                _requests.Enqueue(request);

                // Already draining further up the stack: that loop will pick this request up.
                if (_monitor.Busy)
                {
                    return;
                }

                using (_monitor.Enter())
                {
                    while (_requests.Count != 0)
                    {
                        _requests.Dequeue().Process();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels a request given its cookie.
        /// </summary>
        /// <param name="cookie">The cookie associated with the image request.</param>
        public void Cancel(object cookie)
        {
            // Removes the handler and the cookie's correlation ids, so that a late reply is dropped
            // and not taken for the reply to a new request with the same cookie.
            lock (_lockObject)
            {
                if (cookie == null)
                {
                    throw new ArgumentNullException("cookie");
                }

                _pendingRequests.Remove(cookie);
                foreach (uint correlationId in _correlationIdToCookieMap.Where(p => p.Value.Equals(cookie)).Select(p => p.Key).ToList())
                {
                    _correlationIdToCookieMap.Remove(correlationId);
                }
            }
        }

        /// <summary>
        /// Retrieves the image path in an asynchronous way.
        /// Upon completion the callback method specified in the third parameter is called with the result.
        /// The call can be cancelled at anytime by supplying the same cookie that was used as second parameter
        /// to the <see cref="Cancel(object)"/> method.
        /// </summary>
        /// <param name="imageId">The the id of the image.</param>
        /// <param name="cookie">A unique object to identify the call.</param>
        /// <param name="handler">The callback method.</param>
        /// <exception cref="GetImageException">
        /// Thrown if a request is already pending for the cookie.
        /// </exception>
        [CLSCompliant(false)]
        public void GetImageById(uint imageId, object cookie, ScGetImageEventHandler handler)
        {
            GetImageByIdCore(imageId, cookie, handler);
        }

        /// <summary>
        /// Retrieves the image path in an asynchronous way.
        /// Upon completion the callback method specified in the third parameter is called with the result.
        /// The call can be cancelled at anytime by supplying an element in the second parameter
        /// to the <see cref="Cancel(object)"/> method.
        /// </summary>
        /// <param name="imageIds">The the ids of the image.</param>
        /// <param name="cookies">The request cookies.</param>
        /// <param name="handler">The callback method.</param>
        [CLSCompliant(false)]
        public void GetImageByIdBulk(uint[] imageIds, object[] cookies, ScGetImageEventHandler handler)
        {
            if (imageIds == null)
            {
                throw new ArgumentNullException("imageIds");
            }

            if (cookies == null)
            {
                throw new ArgumentNullException("cookies");
            }

            if (imageIds.Length != cookies.Length)
            {
                throw new ArgumentException("imageIds.Length != cookies.Length");
            }

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            GetImageByIdBulkCore(imageIds, cookies, handler);
        }

        /// <summary>
        /// Retrieves the image path synchronously.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="imagePath">Shall contain the image path upon completition, otherwise null.</param>
        /// <param name="errorMessage">Shall contain the error message upon error, otherwise null.</param>
        public void GetImageById(uint imageId, out string imagePath, out string errorMessage)
        {
            // Stays empty, not null, for whichever of the two outputs the result does not fill.
            string path = string.Empty;
            string error = string.Empty;

            var evt = new ManualResetEvent(false);

            // Runs on a pool thread; the caller blocks on evt until the handler fires, and waits
            // forever if no reply ever comes.
            ThreadPool.QueueUserWorkItem((a) =>
            {
                GetImageByIdCore(imageId, Guid.NewGuid(),
                    (uint ImageId, object RequestCookie, GetImageByIdResult Result) =>
                    {
                        if (Result.IsCompleted)
                        {
                            path = Result.ImagePath;
                        }
                        else
                        {
                            error = Result.ErrorMessage;
                        }

                        evt.Set();
                    });
            });

            evt.WaitOne();

            imagePath = path;
            errorMessage = error;
        }

        /// <summary>
        /// Retrieves the array of image paths synchronously.
        /// </summary>
        /// <param name="imageIds">The image ids.</param>
        /// <param name="imagePaths">
        /// Shall contain an array of image paths upon completition, otherwise empty.
        /// </param>
        /// <param name="errorMessages">
        /// Shall contain an array of error messages upon completition, otherwise empty.
        /// </param>
        public void GetImageByIdBulk(uint[] imageIds, out string[] imagePaths, out string[] errorMessages)
        {
            if (imageIds == null)
            {
                throw new ArgumentNullException("imageIds");
            }

            var evt = new ManualResetEvent(false);
            int total = imageIds.Length;
            var paths = new string[total];
            var errors = new string[total];

            // Returns early because with no ids the handler never runs and evt would never be set.
            if (total == 0)
            {
                imagePaths = new string[0];
                errorMessages = new string[0];
                return;
            }

            ThreadPool.QueueUserWorkItem((a) =>
            {
                int count = 0;
                object sync = new object();

                // One fresh Guid per id, so duplicate image ids still get distinct cookies.
                object[] cookies = imageIds.Select(i => Guid.NewGuid()).Cast<object>().ToArray();
                GetImageByIdBulkCore(imageIds, cookies,
                    (uint ImageId, object RequestCookie, GetImageByIdResult Result) =>
                    {
                        // Handler calls may come from different threads; sync serializes the array
                        // updates and the count.
                        lock (sync)
                        {
                            // Results are stored at the position of their cookie, matching the
                            // order of imageIds; each index pairs a path with an error, one of them empty.
                            int index = Array.IndexOf(cookies, RequestCookie);
                            if (Result.IsCompleted)
                            {
                                paths[index] = Result.ImagePath;
                                errors[index] = string.Empty;
                            }
                            else
                            {
                                paths[index] = string.Empty;
                                errors[index] = Result.ErrorMessage;
                            }

                            // Set once every id has answered; e.g. with 3 ids the third reply
                            // releases the caller.
                            if (++count == total)
                            {
                                evt.Set();
                            }
                        }
                    });
            });

            evt.WaitOne();

            imagePaths = paths.ToArray();
            errorMessages = errors.ToArray();
        }

        #region private classes
        /// <summary>
        /// Reentry flag, not a thread lock: Enter throws if already busy and disposing clears the
        /// flag.
        /// </summary>
        private class ReentryMonitor: IDisposable
        {
            public bool Busy { get; private set; }

            public IDisposable Enter()
            {
                if (Busy)
                {
                    throw new InvalidOperationException("Cannot reenter monitor");
                }

                Busy = true;
                return this;
            }

            public void Dispose()
            {
                Busy = false;
            }
        }

        private class ImageRequest: IImageRequest
        {
            private readonly object _cookie;
            private readonly uint _imageId;
            private readonly ScGetImageEventHandler _handler;

            public ImageRequest(uint imageId, object cookie, ScGetImageEventHandler handler)
            {
                _imageId = imageId;
                _cookie = cookie;
                _handler = handler;
            }

            /// <summary>
            /// The callback is registered before the request goes out so a fast reply is not
            /// missed.
            /// </summary>
            public void Process()
            {
                uint correlationId = ImageSourceService.Instance.RegisterRequest(_cookie, _handler);
                ImageSourceService.ProcessSCMessageIn.RegisterProcessImageByIdCallback(
                    _imageId,
                    correlationId,
                    ImageSourceService.Instance.OnImageResult);
                try
                {
                    WintrvHelperSvcWrapper.GetImageById(_imageId, correlationId);
                }
                catch (Exception ex)
                {
                    Logger.WriteLine(LoggingLevel.Error, ex.ToString());
                    // Rethrown after logging, the id stays registered and leaves the remaining
                    // queue entries undrained by this loop.
                    throw;
                }
            }
        }

        private class BulkImageRequest: IImageRequest
        {
            private readonly object[] _cookies;
            private readonly uint[] _imageIds;
            private readonly ScGetImageEventHandler _handler;

            public BulkImageRequest(uint[] imageIds, object[] cookies, ScGetImageEventHandler handler)
            {
                _imageIds = imageIds;
                _cookies = cookies;
                _handler = handler;
            }

            /// <summary>
            /// All ids are registered first, then sent in one bulk call.
            /// </summary>
            public void Process()
            {
                var correlationIds = new uint[_imageIds.Length];

                for (int i = 0; i < _imageIds.Length; i++)
                {
                    correlationIds[i] = ImageSourceService.Instance.RegisterRequest(_cookies[i], _handler);
                    ImageSourceService.ProcessSCMessageIn.RegisterProcessImageByIdCallback(
                        _imageIds[i],
                        correlationIds[i],
                        ImageSourceService.Instance.OnImageResult);
                }

                try
                {
                    WintrvHelperSvcWrapper.GetImageByIdBulk(_imageIds, correlationIds);
                }
                catch (Exception ex)
                {
                    // Check if the reason for the exception is that the window message
                    // handler was not yet registered and fall back to getting the images
                    // one by one.
                    if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("DISP_E_UNKNOWNNAME"))
                    {
                        // Falls back to one call per id reusing the same correlation ids; the
                        // first failure is rethrown and later ids are not sent.
                        for (int i = 0; i < _imageIds.Length; i++)
                        {
                            try
                            {
                                WintrvHelperSvcWrapper.GetImageById(_imageIds[i], correlationIds[i]);
                            }
                            catch (Exception ex2)
                            {
                                Logger.WriteLine(LoggingLevel.Error, ex2.ToString());
                                throw;
                            }
                        }
                    }
                    else
                    {
                        Logger.WriteLine(LoggingLevel.Error, ex.ToString());
                        throw;
                    }
                }
            }
        }

        private interface IImageRequest
        {
            void Process();
        }
        #endregion
    }
}

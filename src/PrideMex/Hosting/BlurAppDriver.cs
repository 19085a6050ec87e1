/*
 * Launches a Blur app through the ApplicationController and sends it a create-object request over
 * a named pipe. CreateApp makes a fresh guid, builds the pipe name from it and the current process
 * id, opens a RouterProxy client on that pipe and asks the controller to create the app with the
 * pipe name in its input properties. CreateObject queues a fixed-layout request on the proxy,
 * which holds it until the pipe connects, sends it and then raises ObjectCreated, setting IsAlive.
 * A one-shot timer relaunches the app and repeats the request if IsAlive is still false. CreateApp
 * must run before CreateObject, which uses _routerProxy.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Concurrent;

using Talrotro.Util;
using Talrotro.Messaging;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    class BlurAppDriver
    {
        private ApplicationController _appController;
        private string _progId;
        private String _allowedVersions;
        private Guid _appGuid;
        private RouterProxy _routerProxy;

        /// <summary>
        /// Set to true only by the ObjectCreated handler and never set back to false in this class.
        /// </summary>
        public Boolean IsAlive { get; private set; }

        public BlurAppDriver(ApplicationController appController, string progId, string allowedVersions = "obtain-from-server")
        {
            _appController = appController;
            _progId = progId;
            _allowedVersions = allowedVersions;
            _appGuid = Guid.NewGuid();
        }

        public void CreateApp()
        {
            // A new guid on each launch gives every relaunch its own pipe name and cookie; for
            // process id 1234 the pipe is "<guid>.Blur.Pipe.1234".
            _appGuid = Guid.NewGuid();
            string pipeName = string.Format("{0}.Blur.Pipe.{1}", _appGuid, Process.GetCurrentProcess().Id);
            _routerProxy = new RouterProxy(pipeName, "");
            _routerProxy.ObjectCreated += new EventHandler(_routerProxy_ObjectCreated);

            CreateAppArgs appArgs = CreateAppArgs.BlurApp(_progId, "", "");
            appArgs.IsBlurCustomStudy = false;

            appArgs.InputProperties["allowed versions"] = _allowedVersions; // allow compatible hosting app
            appArgs.InputProperties["RouterPipeName"] = pipeName;
            appArgs.InputProperties["RouterEndPointName"] = "";

            // Tagging the trace activity with the same guid ties log lines from this launch to its
            // cookie.
            Trace.CorrelationManager.ActivityId = _appGuid;
            // The "B" format wraps the guid in braces.
            string cookie = _appGuid.ToString("B");

            _appController.CreateApplication(appArgs, new Blur.BlurSCProviderIn((status, versions)=>{}),
                cookie, out _, null);
        }

        /// <summary>
        /// Counts relaunches for the life of the driver and is never reset, so at most three
        /// relaunches happen in total.
        /// </summary>
        private int _retryCount = 0;
        /// <summary>
        /// Remembered so that a relaunch can request the same object again.
        /// </summary>
        private int _objectId = 1;
        private System.Timers.Timer _retryTimer;

        public void CreateObject(int objectId)
        {
            _objectId = objectId;
            // The request is queued in the proxy's dispatcher and is sent only once the pipe
            // connection completes.
            _routerProxy.CreateObject(objectId);

            // check if we need situation like we launched the process but we didn't
            // hear back from it even created the object we wanted
            // in this case, relaunch, up to 3 times
            _retryTimer = new System.Timers.Timer();
            _retryTimer.Elapsed += new System.Timers.ElapsedEventHandler(_retryTimer_Elapsed);
            // 300000 ms is five minutes.
            _retryTimer.Interval = 300000; // 5mins, need to be much longer than relaunching time in remoting channel
            // With AutoReset off the timer fires once; each CreateObject call creates its own
            // timer.
            _retryTimer.AutoReset = false;
            _retryTimer.Enabled = true;
        }

        void _retryTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _retryTimer.Enabled = false;
                // Cleared before a retry so that the CreateObject call below installs a fresh
                // timer.
                _retryTimer = null;

                if (!IsAlive)
                {
                    // Example: on the first expiry the count becomes 1 and the app is relaunched.
                    // On the fourth it becomes 4, nothing is relaunched, no new timer is started
                    // and monitoring ends.
                    if (++_retryCount <= 3)
                    {
                        Logger.WriteLine(LoggingLevel.Warning, "{0} is not alive, retry launch", _progId);
                        CreateApp();
                        // Retries ask for the id originally requested.
                        CreateObject(_objectId);
                    }
                }
            }
            catch (Exception err)
            {
                // The handler runs on a timer thread, so failures are logged here instead of being
                // thrown.
                Logger.LogException(err);
            }
        }

        private void _routerProxy_ObjectCreated(object sender, EventArgs e)
        {
            IsAlive = true;
        }

        /// <summary>
        /// Starts an asynchronous named-pipe connection in its constructor. EndPoint blocks readers
        /// on _endpointAr until OnConnected has finished EndConnect.
        /// </summary>
        class ProxyBase
        {
            private AsyncResult _endpointAr;
            private IMsgStreamEndPoint _endpoint;

            public ProxyBase(string pipeName, string endpointName, ConnectionMode mode)
            {
                Connect(pipeName, endpointName, mode);
            }

            public IMsgStreamEndPoint EndPoint
            {
                get
                {
                    // Waits up to 5000 ms for the connection's completion signal.
                    _endpointAr.End(5000);
                    return _endpoint;
                }
            }

            private void Connect(string pipeName, string endpointName, ConnectionMode mode)
            {
                var ci = new ConnectionInfo()
                {
                    Type = ConnectionType.NamedPipe,
                    Mode = mode
                };
                ci.PipeInfo.PipeName = pipeName;

                var c = new Connection(ci);
                _endpoint = c.CreateChannel(endpointName).CreateMsgStreamEndPoint();

                // Created before BeginConnect so that OnConnected finds it even if the connect
                // callback runs at once.
                _endpointAr = new AsyncResult(null, null);
                c.BeginConnect(true, new AsyncCallback(OnConnected), c);
            }

            protected virtual void OnConnected(IAsyncResult ar)
            {
                try
                {
                    ((Connection)ar.AsyncState).EndConnect(ar);
                    // If EndConnect throws, Complete is skipped and the exception is only logged.
                    _endpointAr.Complete();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
        }

        class RouterProxy : ProxyBase
        {
            public event EventHandler ObjectCreated;

            /// <summary>
            /// Built without a default action; every Enqueue here passes CreateObject_.
            /// </summary>
            private GatedDispatcher<int> _queue = new GatedDispatcher<int>();

            public RouterProxy(string pipeName, string endpointName)
                : base(pipeName, endpointName, ConnectionMode.Client)
            {
            }

            public void CreateObject(int objectId)
            {
                _queue.Enqueue(CreateObject_, objectId);
            }

            /// <summary>
            /// Writes ten Int32 values and then a length-prefixed UTF-8 string; only the seventh
            /// value, objectId, varies between calls.
            /// </summary>
            private void CreateObject_(int objectId)
            {
                // hard-coding IDL signature for IDLInterfaceTAG::CreateObject::Functions::CreateObject
                using (OutMsgStream outStream = EndPoint.AllocateOutMsgStream())
                {
                    outStream.WriteInt32(2);
                    outStream.WriteInt32(0);
                    outStream.WriteInt32(1);
                    outStream.WriteInt32(1);
                    outStream.WriteInt32(0);
                    outStream.WriteInt32(0);
                    outStream.WriteInt32(objectId);
                    outStream.WriteInt32(0);
                    outStream.WriteInt32(0);
                    outStream.WriteInt32(0);
                    outStream.WriteUtf8StringWithLen("dummy"); // use a dummy string here
                    EndPoint.SendMsg(outStream);

                    // Copying the delegate first means an unsubscribe between the null check and
                    // the call cannot leave it null.
                    var copy = ObjectCreated;
                    if (copy != null)
                    {
                        // ObjectCreated is raised right after the message is sent.
                        copy.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            protected override void OnConnected(IAsyncResult ar)
            {
                // The base completes the endpoint signal first, so queued sends find the endpoint
                // ready; the gate opens even when EndConnect failed, because the base logs instead
                // of throwing.
                base.OnConnected(ar);
                _queue.OpenGate();
            }
        }
    }
}

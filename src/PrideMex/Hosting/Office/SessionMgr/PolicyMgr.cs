using System;
using Talrotro;
using Talrotro.Messaging;
using PrideMex.Util;

namespace PrideMex.Hosting.Office.SessionMgr
{
    /// <summary>
    /// Talks to the policy manager application over its router pipe: tells it of the user's
    /// session (SessionEvent) and raises its policy updates (PolicyUpdate), both of
    /// Internal/SessionMgrEvent carried by SendMessage. It connects once the application serves
    /// the pipe, and each timer tick tries again and sends the session state it has not yet sent.
    /// </summary>
    internal sealed class PolicyMgr : IPolicyMgr, IServiceEndPointEventListener
    {
        /// <summary>The schema name under which SendMessage carries Internal/SessionMgrEvent.</summary>
        public const string Schema = "Internal";

        private readonly object _lock = new object();
        private readonly string _pipeName;
        private Connection _connection;
        private IServiceEndPoint _endPoint;
        private bool _loggedIn;
        private bool _sessionSent;

        public event EventHandler<PolicyEventArgs> OnPolicyEvent;

        public PolicyMgr(string pipeName)
        {
            _pipeName = pipeName;
            _loggedIn = OfficeController.IsUserLogIn();
        }

        public void SessionEvent(bool loggedIn)
        {
            lock (_lock)
            {
                _loggedIn = loggedIn;
                _sessionSent = false;
            }
            SendSession();
        }

        public void TimerTick()
        {
            lock (_lock)
            {
                if (_endPoint == null)
                {
                    Connect();
                }
            }
            SendSession();
        }

        private void Connect()
        {
            var connection = new Connection(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = _pipeName }
            });
            IServiceEndPoint endPoint = connection.GetPassthroughChannel().CreateServiceEndPoint(new OfficeHostMsgFactory());
            endPoint.EventListener = this;
            try
            {
                connection.EndConnect(connection.BeginConnect(true, null, null));
                _connection = connection;
                _endPoint = endPoint;
                _sessionSent = false;
            }
            catch (Exception e)
            {
                connection.Dispose();
                Logger.WriteLine(ILoggingLevel.Verbose, "The policy manager does not serve {0} yet: {1}", _pipeName, e.Message);
            }
        }

        private void SendSession()
        {
            lock (_lock)
            {
                if (_endPoint == null || _sessionSent)
                {
                    return;
                }
                var message = new Internal.TopLevelMessage { SessionEvent = new Internal.SessionEvent { IsLogged = _loggedIn } };
                _endPoint.SendOneWayRequest(OfficeProxy.Envelope(_pipeName, Schema, message));
                _sessionSent = true;
            }
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            TopLevelMessage message = ((OfficeHostRequestWrapper)args.Request).Message;
            if (message.GetSelectionId() != TopLevelMessage.SelectionId.SendMessage || message.SendMessage.schema != Schema)
            {
                return;
            }
            var update = new Internal.TopLevelMessage();
            CodecUtil.BerDecode(update, message.SendMessage.data);
            if (update.GetSelectionId() != Internal.TopLevelMessage.SelectionId.PolicyUpdate)
            {
                return;
            }
            EventHandler<PolicyEventArgs> policyEvent = OnPolicyEvent;
            if (policyEvent != null)
            {
                policyEvent(this, new PolicyEventArgs { StopRunningApps = update.PolicyUpdate.StopExisting, CheckRunningApps = update.PolicyUpdate.CheckPermissions });
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            lock (_lock)
            {
                if (sender == _endPoint && !sender.Channel.IsConnected)
                {
                    _endPoint = null;
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_connection != null)
                {
                    _connection.Dispose();
                }
                _endPoint = null;
            }
        }
    }
}

/*
 * Runs a hosted application on the WinForms host base and reports its lifetime to metrics. The
 * constructor creates a BlurProxy as the communication component and reports the start, keyed by
 * the description's ProgId and the application cookie. Dispose reports the close under the same
 * key. SetAdditionalInputProperties fills the dictionary handed to the app with the Blur service
 * provider, terminal and user identity from the config settings, and web service addresses.
 */
using System;
using System.Collections;
using System.Diagnostics.Tracing;
using System.Windows.Forms;

using PrideMex.Hosting.Blur;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    internal class ApplicationHost : WinFormsHostBase
    {
        public ApplicationHost(ApplicationThread thread, ApplicationDescription appDescription,
            IApplicationRepository applicationRepository, CreateAppArgs appArgs)
                : this (thread, appDescription, applicationRepository, appArgs, Guid.Empty) { }

        public ApplicationHost(ApplicationThread thread, ApplicationDescription appDescription,
            IApplicationRepository applicationRepository, CreateAppArgs appArgs, Guid applicationCookieGuid)
            : base(thread, appDescription, applicationRepository, appArgs, applicationCookieGuid)
        {
            _appCommunicationComponent = new BlurProxy();
            MetricsUtil.ReportAppStart(appDescription.ProgId, ApplicationCookie);
        }

        protected override void SetAdditionalInputProperties(IDictionary inputProperties)
        {
            // The field is assigned only in the constructor body, so a call that runs before that
            // body finds it null and leaves out the BlurCookie entry.
            if (_appCommunicationComponent != null)
            {
                inputProperties["BlurCookie"] = _appCommunicationComponent.GetServiceProvider();
            }

            // Identity values are read from the ConfigSettings singleton on every call, so each
            // app gets the settings current at that moment.
            inputProperties["Terminal.FirmId"] = ConfigSettings.Instance.UserTerminal.Terminal.FirmId;
            inputProperties["Terminal.Sid"] = ConfigSettings.Instance.UserTerminal.Terminal.Sid;
            inputProperties["Terminal.SidInstance"] = ConfigSettings.Instance.UserTerminal.Terminal.SidInstance;
            inputProperties["Terminal.SerialNumber"] = ConfigSettings.Instance.UserTerminal.Terminal.SerialNumber;
            inputProperties["User.FirmId"] = ConfigSettings.Instance.UserTerminal.User.FirmId;
            inputProperties["User.Sid"] = ConfigSettings.Instance.UserTerminal.User.Sid;
            inputProperties["User.SidInstance"] = ConfigSettings.Instance.UserTerminal.User.SidInstance;
            inputProperties["User.Uuid"] = ConfigSettings.Instance.UserTerminal.User.Uuid;
            inputProperties["WebServiceRoot"] = WebServiceUrl.Root;
            inputProperties["WebServiceRootAndPrefix"] = WebServiceUrl.GetUrl("");
            inputProperties["Proxy"] = WebServiceUrl.Proxy;
        }

        public override void Dispose()
        {
            // The close is reported before the base is disposed, pairing with the start report
            // made in the constructor.
            MetricsUtil.ReportAppClose(_appDescription.ProgId, ApplicationCookie);
            base.Dispose();
        }
    }
}

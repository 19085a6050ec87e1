using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Talrotro.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using GenericResult = PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult;
using Request = PrideMex.Hosting.Schemas.Request;

namespace PrideMex.Hosting.Service.Messaging
{
    /// <summary>
    /// The host's repository service (ApplicationRepository.xsd): answers a sandbox target's
    /// requests (see AppRepositoryProxy) from the host's repository.
    /// </summary>
    internal sealed class AppRepositoryService : IServiceEndPointEventListener
    {
        private readonly LocalApplicationRepository _repository;

        public AppRepositoryService(LocalApplicationRepository repository)
        {
            _repository = repository;
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            Request request = ((AppRepRequestWrapper)args.Request).Request;
            var response = new AppRepResponseWrapper { CorrelationId = args.Request.CorrelationId };
            response.Response.makeSelection(request.selectionId());
            var result = response.Response.Selection as GenericResult;
            if (result != null)
            {
                result.error = "";
            }
            try
            {
                Answer(request, response.Response);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                if (result == null)
                {
                    throw;
                }
                result.resultCode = 1;
                result.error = e.Message;
            }
            if (!args.Request.IsOneWay)
            {
                sender.SendResponse(response);
            }
        }

        private void Answer(Request request, Schemas.Response response)
        {
            switch (request.GetSelectionId())
            {
                case Request.SelectionId.GetApplicationVersions:
                    Schemas.GetApplicationVersionsParams parameters = request.GetApplicationVersions.@params;
                    ApplicationToken application = string.IsNullOrEmpty(parameters.Application.tokenValue) ? null : new ApplicationToken
                    {
                        Token = parameters.Application.tokenValue,
                        Type = (ApplicationTokenType)Enum.Parse(typeof(ApplicationTokenType), parameters.Application.tokenType)
                    };
                    string version = string.IsNullOrEmpty(parameters.Version.tokenValue) ? null : parameters.Version.tokenValue;
                    response.GetApplicationVersions = Serialize(_repository.GetApplicationVersions(application, version));
                    break;
                case Request.SelectionId.GetMatchingAppDescription:
                    Schemas.GetMatchingAppDescriptionRequest match = request.GetMatchingAppDescription;
                    response.GetMatchingAppDescription = Serialize(_repository.GetMatchingAppDescription(match.assemblyName,
                        string.IsNullOrEmpty(match.version) ? null : new Version(match.version)));
                    break;
                case Request.SelectionId.ReportHitAndSetLastAccessDate:
                    Schemas.ReportHitAndSetLastAccessDateRequest hit = request.ReportHitAndSetLastAccessDate;
                    _repository.ReportHitAndSetLastAccessDate(hit.progId, hit.version, hit.launchTime, hit.launchMethod, hit.isDevApp, DateTime.FromOADate(hit.now));
                    break;
                case Request.SelectionId.SetLastAccessDate:
                    Schemas.SetLastAccessDateRequest access = request.SetLastAccessDate;
                    _repository.SetLastAccessDate(access.appId, access.versionId, DateTime.FromOADate(access.now));
                    break;
                case Request.SelectionId.SetHitForApplication:
                    _repository.ReportHit(null, 0, request.SetHitForApplication.progId, request.SetHitForApplication.version, "sandbox", false);
                    break;
                case Request.SelectionId.ForceCurrentVersion:
                    _repository.ForceCurrentVersion(request.ForceCurrentVersion.progId, request.ForceCurrentVersion.number);
                    break;
                case Request.SelectionId.GatewayCommand:
                    _repository.GatewayCommand(request.GatewayCommand.command, request.GatewayCommand.synchronous);
                    break;
                case Request.SelectionId.GetUUID:
                    response.GetUUID = ConfigSettings.Instance.UserTerminal.User.Uuid.ToString();
                    break;
                case Request.SelectionId.GetUserLoginStatus:
                    response.GetUserLoginStatus = _repository.GetUserLoginStatus();
                    break;
                case Request.SelectionId.LoadDevApps:
                    _repository.LoadDevApps();
                    break;
                case Request.SelectionId.RefreshMetadata:
                    _repository.RefreshMetadata();
                    break;
                case Request.SelectionId.ReportVersion:
                    Logger.WriteLine(ILoggingLevel.Info, "{0} runs version {1}", request.ReportVersion.ComponentName, request.ReportVersion.Version);
                    break;
                case Request.SelectionId.WriteLogEntry:
                    Logger.WriteLine((ILoggingLevel)request.WriteLogEntry.logLevel, "[sandbox] " + request.WriteLogEntry.message);
                    break;
            }
        }

        private static byte[] Serialize(object value)
        {
            if (value == null)
            {
                return new byte[0];
            }
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }
    }
}

using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using GenericResult = PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult;

namespace PrideMex.Hosting.Schemas
{
    /// <summary>
    /// The responses of ApplicationRepository.xsd, one for each request, under the same id. The
    /// versions and the description come as the runtime objects, serialised.
    /// </summary>
    public class Response : RepositoryChoice
    {
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY =
        {
            new AttributeInfo(0, 0, "GetApplicationVersions", false),
            new AttributeInfo(1, 0, "GetMatchingAppDescription", false),
            new AttributeInfo(2, 0, "ReportHitAndSetLastAccessDate", false),
            new AttributeInfo(3, 0, "SetLastAccessDate", false),
            new AttributeInfo(4, 0, "SetHitForApplication", false),
            new AttributeInfo(5, 0, "ForceCurrentVersion", false),
            new AttributeInfo(6, 0, "GatewayCommand", false),
            new AttributeInfo(7, 4, "GetUUID", false),
            new AttributeInfo(8, 0, "GetUserLoginStatus", false),
            new AttributeInfo(9, 0, "LoadDevApps", false),
            new AttributeInfo(10, 0, "RefreshMetadata", false),
            new AttributeInfo(11, 0, "ReportVersion", false),
            new AttributeInfo(12, 0, "WriteLogEntry", false)
        };

        public Response()
            : base(SELECTION_INFO_ARRAY, new Func<object>[]
            {
                () => new byte[0], () => new byte[0], () => new GenericResult(), () => new GenericResult(),
                () => new GenericResult(), () => new GenericResult(), () => new GenericResult(), () => "", () => false,
                () => new GenericResult(), () => new GenericResult(), () => new GenericResult(), () => new GenericResult()
            })
        {
        }

        public Request.SelectionId GetSelectionId()
        {
            return (Request.SelectionId)selectionId();
        }

        public byte[] GetApplicationVersions { get { return Get<byte[]>(0); } set { Set(0, value); } }
        public byte[] GetMatchingAppDescription { get { return Get<byte[]>(1); } set { Set(1, value); } }
        public string GetUUID { get { return Get<string>(7); } set { Set(7, value); } }
        public bool GetUserLoginStatus { get { return Get<bool>(8); } set { Set(8, value); } }

        /// <summary>The result of a request that gives nothing back.</summary>
        public GenericResult Result
        {
            get { return (GenericResult)Selection; }
        }
    }
}

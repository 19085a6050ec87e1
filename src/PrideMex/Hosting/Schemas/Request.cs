using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using PrideMex.Hosting.Service.WintrvService.Msg;

namespace PrideMex.Hosting.Schemas
{
    /// <summary>
    /// A choice of ApplicationRepository.xsd: which selections it has, by id, and the empty value
    /// each starts with.
    /// </summary>
    public abstract class RepositoryChoice : EncodeableChoice
    {
        private readonly AttributeInfo[] _selections;
        private readonly Func<object>[] _defaults;
        private int _selectionId = -1;
        private object _selection;

        protected RepositoryChoice(AttributeInfo[] selections, Func<object>[] defaults)
        {
            _selections = selections;
            _defaults = defaults;
        }

        public object Selection
        {
            get { return _selection; }
        }

        public AttributeInfo lookupSelectionInfo(int selectionId)
        {
            return selectionId >= 0 && selectionId < _selections.Length ? _selections[selectionId] : null;
        }

        public int selectionId()
        {
            return _selectionId;
        }

        public int makeSelection(int selectionId)
        {
            if (lookupSelectionInfo(selectionId) == null)
            {
                return -1;
            }
            _selectionId = selectionId;
            _selection = _defaults[selectionId]();
            return 0;
        }

        /// <summary>Selects the id and sets its value.</summary>
        protected void Set(int selectionId, object value)
        {
            makeSelection(selectionId);
            _selection = value;
        }

        /// <summary>The value of the selection, which must be the one given.</summary>
        protected T Get<T>(int selectionId)
        {
            if (_selectionId != selectionId)
            {
                throw new SystemException("Invalid Selection");
            }
            return (T)_selection;
        }

        public int accessSelection(AttributeVisitor visitor)
        {
            AttributeInfo info = lookupSelectionInfo(_selectionId);
            if (info == null)
            {
                return -1;
            }
            if (_selection is Encodeable) return visitor.visitAttribute((Encodeable)_selection, info);
            if (_selection is byte[]) return visitor.visitAttribute((byte[])_selection, info);
            if (_selection is bool) return visitor.visitAttribute((bool)_selection, info);
            return visitor.visitAttribute((string)_selection, info);
        }

        public int manipulateSelection(AttributeManipulator manipulator)
        {
            AttributeInfo info = lookupSelectionInfo(_selectionId);
            if (info == null)
            {
                return -1;
            }
            if (_selection is Encodeable) manipulator.manipulateAttribute((Encodeable)_selection, info);
            else if (_selection is byte[]) _selection = manipulator.manipulateAttribute((byte[])_selection, info);
            else if (_selection is bool) _selection = manipulator.manipulateAttribute((bool)_selection, info);
            else _selection = manipulator.manipulateAttribute((string)_selection, info);
            return 0;
        }

        public void reset()
        {
            _selectionId = -1;
            _selection = null;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The requests of ApplicationRepository.xsd, which a sandbox target sends the host's repository.</summary>
    public class Request : RepositoryChoice
    {
        public enum SelectionId
        {
            Undefined = -1,
            GetApplicationVersions = 0,
            GetMatchingAppDescription = 1,
            ReportHitAndSetLastAccessDate = 2,
            SetLastAccessDate = 3,
            SetHitForApplication = 4,
            ForceCurrentVersion = 5,
            GatewayCommand = 6,
            GetUUID = 7,
            GetUserLoginStatus = 8,
            LoadDevApps = 9,
            RefreshMetadata = 10,
            ReportVersion = 11,
            WriteLogEntry = 12
        }

        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY =
        {
            new AttributeInfo(0, 0, "GetApplicationVersions", false),
            new AttributeInfo(1, 0, "GetMatchingAppDescription", false),
            new AttributeInfo(2, 0, "ReportHitAndSetLastAccessDate", false),
            new AttributeInfo(3, 0, "SetLastAccessDate", false),
            new AttributeInfo(4, 0, "SetHitForApplication", false),
            new AttributeInfo(5, 0, "ForceCurrentVersion", false),
            new AttributeInfo(6, 0, "GatewayCommand", false),
            new AttributeInfo(7, 0, "GetUUID", false),
            new AttributeInfo(8, 0, "GetUserLoginStatus", false),
            new AttributeInfo(9, 0, "LoadDevApps", false),
            new AttributeInfo(10, 0, "RefreshMetadata", false),
            new AttributeInfo(11, 0, "ReportVersion", false),
            new AttributeInfo(12, 0, "WriteLogEntry", false)
        };

        public Request()
            : base(SELECTION_INFO_ARRAY, new Func<object>[]
            {
                () => new GetApplicationVersionsRequest(), () => new GetMatchingAppDescriptionRequest(),
                () => new ReportHitAndSetLastAccessDateRequest(), () => new SetLastAccessDateRequest(),
                () => new SetHitForApplicationRequest(), () => new ForceCurrentVersionRequest(),
                () => new GatewayCommandRequest(), () => new GetUUIDRequest(), () => new GetUserLoginStatusRequest(),
                () => new LoadDevAppsRequest(), () => new RefreshMetadataRequest(), () => new ReportVersionRequest(),
                () => new WriteLogEntryRequest()
            })
        {
        }

        public SelectionId GetSelectionId()
        {
            return (SelectionId)selectionId();
        }

        public GetApplicationVersionsRequest GetApplicationVersions { get { return Get<GetApplicationVersionsRequest>(0); } set { Set(0, value); } }
        public GetMatchingAppDescriptionRequest GetMatchingAppDescription { get { return Get<GetMatchingAppDescriptionRequest>(1); } set { Set(1, value); } }
        public ReportHitAndSetLastAccessDateRequest ReportHitAndSetLastAccessDate { get { return Get<ReportHitAndSetLastAccessDateRequest>(2); } set { Set(2, value); } }
        public SetLastAccessDateRequest SetLastAccessDate { get { return Get<SetLastAccessDateRequest>(3); } set { Set(3, value); } }
        public SetHitForApplicationRequest SetHitForApplication { get { return Get<SetHitForApplicationRequest>(4); } set { Set(4, value); } }
        public ForceCurrentVersionRequest ForceCurrentVersion { get { return Get<ForceCurrentVersionRequest>(5); } set { Set(5, value); } }
        public GatewayCommandRequest GatewayCommand { get { return Get<GatewayCommandRequest>(6); } set { Set(6, value); } }
        public ReportVersionRequest ReportVersion { get { return Get<ReportVersionRequest>(11); } set { Set(11, value); } }
        public WriteLogEntryRequest WriteLogEntry { get { return Get<WriteLogEntryRequest>(12); } set { Set(12, value); } }
    }
}

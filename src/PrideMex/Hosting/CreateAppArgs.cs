/*
 * Carries everything an application host needs to start one hosted app: its progId, window and
 * thread handles, launch mode, securities and a dictionary of input properties. Instances come
 * from the public constructors, from the internal constructors that copy CreateInPanel or
 * CreateOutOfPanel data, or from the factory methods for blur, dual interface and Office apps.
 * Typed accessors such as Luw, ChartAcid and AllowedVersions read values back from the input
 * property dictionary through the key constants. NeedRedirect decides from per-version startup
 * options whether a launch must be restarted. The redirect helpers rewrite the launch XML so the
 * restarted launch carries only the selected version and explicit StartupOptions.
 */
namespace PrideMex.Hosting
{
    using System;
    using System.Collections;
    using System.Text;
    using PrideMex.Util;
    using System.IO;
    
    using System.Xml;
    using Talrotro.Messaging;
    using System.Collections.Generic;
    using System.Linq;
    using PrideMex.Hosting.ValueObjects;
    using PrideMex.Util.Deployment;

    /// <summary> Represents an application that is hosted in an Application Host. </summary>
    /// <remarks>
    /// Application will receive an instance of this class as a property of its event argument,
    /// when you are applications CreateApplication method gets invoked.
    /// </remarks>
    [Serializable]
    public sealed class CreateAppArgs
    {
        /// <summary>
        /// Keys under which values are kept in the input property dictionary; constructors write
        /// them and the typed accessors below read them back, so a changed key must change on both
        /// sides. The text of InstalledVersionNumberKey is also the input name that
        /// GetScPropertiesForRedirect matches and rewrites.
        /// </summary>
        internal const string PublicBlobKey = "CsContext";
        internal const string PrivateBlobKey = "CsSettings";
        internal const string LuwKey = "application cookie";
        internal const string IsSharedDomainKey = "shared domain";
        internal const string ChartAcidKey = "Chart Acid";
        internal const string InstalledVersionNumberKey = "allowed versions";
        internal const string UsesPermanentDomainKey = "permanent domain";

        /// <summary>
        /// Fields marked readonly can be set only by constructors; the factory methods set the
        /// other fields through object initializers on a freshly built instance.
        /// </summary>
        private readonly uint _UIThreadID;
        private readonly uint _hSplashWnd;
        private string _progId;
        private string _blurContextId;
        private readonly string _arguments;
        private IntPtr _hWndParent;
        private readonly string _language;
        private string _launchMode;
        private readonly string _security1;
        private readonly string _security2;
        private readonly string _keyboardType;
        private System.DateTime _userTime;
        private readonly uint[] _colorPalette;
        private bool _isCustomStudy;
        private bool _isBlurApp;
        private bool _isSilverlightApp;
        private bool _isOfficeApp = false;
        private bool _isOfficeUiLessApp = false;
        private bool _isThirdPartyApp = false;

        /// <summary>
        /// The dual interface flag, port and cookie are set only by DualInterfaceApp or the full
        /// constructor; elsewhere they keep their defaults of false and 0.
        /// </summary>
        private bool _isDualInterfaceApp = false;
        /// <summary>
        /// Stays null until a factory method or the full constructor sets it, or until
        /// AppInstanceId first generates a GUID.
        /// </summary>
        private string _appInstanceId;
        private int _blurPort;
        private int _blurCookie;
        /// <summary>
        /// Only the out-of-panel constructor replaces this empty default.
        /// </summary>
        private string _appFeaturesData = string.Empty;
        
        /// <summary>
        /// Neither this endpoint nor the request message below is serialized, so a deserialized
        /// copy has both set to null.
        /// </summary>
        [NonSerialized]
        private IServiceEndPoint _serviceEndPoint;

        /// <summary>
        /// Object to hold the request message.
        /// </summary>
        [NonSerialized]
        private object _requestMsg = null;
 
        /// <summary>
        /// Create a new instance of <see cref="CreateAppArgs"/> that represents a dual interface app.
        /// </summary>
        /// <param name="progId"><see cref="string"/> representing the progId of the app.</param>
        /// <param name="appInstanceId"><see cref="string"/> representing the app instance id.</param>
        /// <param name="blurPort">Blur communication port</param>
        /// <param name="blurCookie">Blur communication cookie</param>
        /// <returns><see cref="CreateAppArgs"/> that reflect a dual interface app.</returns>
        internal static CreateAppArgs DualInterfaceApp(string progId, string appInstanceId, int blurPort, int blurCookie)
        {
            // The four-string constructor leaves progId and launch mode unset, so the initializer
            // fills them in. The user time comes from WinTrvTime, the same clock the object-array
            // constructor updates from a UserTime argument.
            CreateAppArgs createAppArgs = new CreateAppArgs(string.Empty, string.Empty, string.Empty, string.Empty)
            {
                _progId = progId,
                _launchMode = "BIG",
                _isBlurApp = true,
                _isDualInterfaceApp = true,
                _userTime = WinTrvTime.Now
            };

            createAppArgs.InputProperties["application type"] = "widget";

            // An empty instance id is not stored, so AppInstanceId later generates a GUID instead.
            if (string.IsNullOrEmpty(appInstanceId) == false)
            {
                createAppArgs._appInstanceId = appInstanceId;
            }

            createAppArgs._blurPort = blurPort;
            createAppArgs._blurCookie = blurCookie;

            return createAppArgs;
        }

        /// <summary>
        /// Creates a new CreateAppArgs to represent a blur app.
        /// </summary>
        /// <param name="progId">ProgId of the blur app.</param>
        /// <param name="appInstanceId">Instance ID of the blur app.</param>
        /// <param name="contextId">Context info required to initialize the webapp.</param>
        /// <returns>New CreateAppArgs to represent a blur app.</returns>
        internal static CreateAppArgs BlurApp(string progId, string appInstanceId, string contextId)
        {
            // Same as DualInterfaceApp except that it keeps the context id and leaves the dual
            // interface flag, port and cookie at their defaults.
            CreateAppArgs createAppArgs = new CreateAppArgs(string.Empty, string.Empty, string.Empty, string.Empty)
            {
                _progId = progId,
                _blurContextId = contextId,
                _launchMode = "BIG",
                _isBlurApp = true,
                _userTime = WinTrvTime.Now
            };

            createAppArgs.InputProperties["application type"] = "widget";

            if (string.IsNullOrEmpty(appInstanceId) == false)
            {
                createAppArgs._appInstanceId = appInstanceId;
            }

            return createAppArgs;
        }
        
        /// <summary>
        /// Builds arguments for an Office-hosted app. A zero parentHwnd marks it UI-less, which
        /// IsUIless then reports.
        /// </summary>
        internal static CreateAppArgs OfficeApp(string progId, string versions, string appData, IntPtr parentHwnd, CreateAppArgs.OfficeAppCreationFlags flags)
        {
            CreateAppArgs createAppArgs = new CreateAppArgs(string.Empty, string.Empty, string.Empty, string.Empty)
            {
                _isOfficeApp = true,
                _progId = progId,
                _hWndParent = parentHwnd,
                _isOfficeUiLessApp = parentHwnd == IntPtr.Zero
            };

            // Empty version text leaves the allowed versions key absent, so AllowedVersions
            // returns null for this instance.
            if (string.IsNullOrEmpty(versions) == false)
            {
                createAppArgs.InputProperties[InstalledVersionNumberKey] = versions;
            }

            createAppArgs.InputProperties["application data"] = appData;
            // A fresh GUID object is stored here, so AppInstanceId returns its text form rather
            // than generating another one.
            createAppArgs.InputProperties["InstanceId"] = Guid.NewGuid();
            // The LUW entry holds the progId text here, whereas the in-panel constructor stores
            // data.Luw.
            createAppArgs.InputProperties[LuwKey] = progId;

            createAppArgs._launchMode = "BIG";
            createAppArgs._userTime = DateTime.Now;

            createAppArgs.InputProperties["application type"] = "widget";

            // Masks the single defined flag, so Default (0) gives false. Both the shared domain
            // and permanent domain entries follow this one flag, as the strings "true" or "false"
            // that IsSharedDomain and UsesPermanentDomain compare against.
            bool useSharedDomain = (flags & OfficeAppCreationFlags.UseSharedDomain) == OfficeAppCreationFlags.UseSharedDomain;

            createAppArgs.InputProperties.Add(
                IsSharedDomainKey,
                useSharedDomain ? "true" : "false");

            createAppArgs.InputProperties.Add(
                UsesPermanentDomainKey,
                useSharedDomain ? "true" : "false");

            return createAppArgs;
        }

        /// <summary>
        /// A ulong flags enum; values combine by bitwise OR and are tested by masking, as OfficeApp
        /// does.
        /// </summary>
        [Flags]
        public enum OfficeAppCreationFlags : ulong
        {
            Default = 0,
            UseSharedDomain = 0x01,
        }

        /// <summary>
        /// Starts with a capacity of 50. The full constructor and the XML step of the object-array
        /// constructor may replace this instance, so read the dictionary through InputProperties
        /// rather than holding on to an earlier reference.
        /// </summary>
        private readonly IDictionary _inputProperties = new Dictionary<string, object>(50);

        #region inter-library methods & properties

        internal string CreateInfo { get; set; }
        
        /// <summary>
        /// True only when the launch mode is exactly "OutOfPanel", as the CreateOutOfPanel
        /// constructor sets it; the comparison is case-sensitive.
        /// </summary>
        internal bool IsOutOfPanel { get { return _launchMode == "OutOfPanel"; } }
        
        internal string ApplicationId { get; set; }
        
        /// <summary>
        /// Copies an out-of-panel request. The targeting info supplies the progId, the arguments,
        /// and the Mnemonic and allowed versions properties, and the launch mode is fixed to
        /// "OutOfPanel".
        /// </summary>
        internal CreateAppArgs(CreateOutOfPanel data, DateTime userTime, uint uiThreadId, uint hSplashWnd)
        {
            _progId = data.TargetingInfo.ProgId;
            _arguments = data.TargetingInfo.Tails;
            _inputProperties.Add("Mnemonic", data.TargetingInfo.Mnemonic);
            _inputProperties.Add(InstalledVersionNumberKey, data.TargetingInfo.Versions);
            // StartupOptions and VersionStartupOptions are stored only when non-empty, so
            // NeedRedirect can simply test whether they are present.
            if (string.IsNullOrEmpty(data.StartupOptions) == false)
            {
                _inputProperties.Add("StartupOptions", data.StartupOptions);
            }

            if (string.IsNullOrEmpty(data.VersionStartupOptions) == false)
            {
                _inputProperties.Add("VersionStartupOptions", data.VersionStartupOptions);
            }
            _userTime = userTime;
            _UIThreadID = uiThreadId;
            _hSplashWnd = hSplashWnd;
            _launchMode = "OutOfPanel";
            _language = data.LocaleName;
            // Missing securities and feature data become empty strings instead of null.
            _security1 = data.Parsekeyable1 ?? string.Empty;
            _security2 = data.Parsekeyable2 ?? string.Empty;
            _appFeaturesData = data.ApplicationFeatures ?? string.Empty;
        }

        /// <summary>
        /// Builds the arguments for a launch in the terminal's panel: a widget with UI whose
        /// domain the LUW cookie names when it is shared, and whose properties become input
        /// properties.
        /// </summary>
        internal CreateAppArgs(CreateInPanel data, DateTime userTime, uint uiThreadId, IntPtr hWndParent)
        {
            _progId = data.TargetingInfo.ProgId;
            _arguments = data.TargetingInfo.Tails ?? string.Empty;
            _inputProperties.Add("Mnemonic", data.TargetingInfo.Mnemonic);
            _inputProperties.Add(InstalledVersionNumberKey, data.TargetingInfo.Versions);
            _inputProperties.Add(IsSharedDomainKey, data.IsSharedDomain ? "true" : "false");
            _inputProperties.Add(LuwKey, data.Luw);
            _inputProperties.Add("application type", "widget");
            if (string.IsNullOrEmpty(data.WidgetId) == false)
            {
                _inputProperties.Add("widget id", data.WidgetId);
            }
            // A null property list is treated as empty. The indexer is used, so a property named
            // like an earlier entry, such as Mnemonic, overwrites it instead of throwing.
            foreach (SmartClientProperty property in data.Properties ?? new SmartClientProperty[0])
            {
                _inputProperties[property.Name] = property.Value;
            }
            _userTime = userTime;
            _UIThreadID = uiThreadId;
            _hWndParent = hWndParent;
            _launchMode = "BIG";
            _security1 = data.Parsekeyable1 ?? string.Empty;
            _security2 = data.Parsekeyable2 ?? string.Empty;
        }

        /// <summary>
        /// Copies every value exactly as given, with no trimming or validation.
        /// </summary>
        internal CreateAppArgs(
            uint UIThreadID, 
            uint hSplashWnd, 
            string progId, 
            string blurContextId, 
            string arguments, 
            IntPtr hWndParent,
            string language,
            string launchMode,
            string security1,
            string security2,
            string keyboardType,
            DateTime userTime, 
            uint[] colorPalette, 
            IDictionary inputProperties, 
            bool isCustomStudy, 
            bool isBlurApp,
            bool isSilverlightApp,
            bool isOfficeApp,
            bool isOfficeUiLessApp,
            bool isDualInterfaceApp,
            string appInstanceId,
            int blurPort,
            int blurCookie)
        {
            _UIThreadID = UIThreadID;
            _hSplashWnd = hSplashWnd;
            _progId = progId;
            _blurContextId = blurContextId;
            _arguments = arguments;
            _hWndParent = hWndParent;
            _language = language;
            _launchMode = launchMode;
            _security1 = security1;
            _security2 = security2;
            _keyboardType = keyboardType;
            _userTime = userTime;
            _colorPalette = colorPalette;
            // The caller's dictionary is kept by reference and replaces the default one, so later
            // changes on either side are shared.
            _inputProperties = inputProperties;
            _isCustomStudy = isCustomStudy;
            _isBlurApp = isBlurApp;
            _isSilverlightApp = isSilverlightApp;
            _isOfficeApp = isOfficeApp;
            _isOfficeUiLessApp = isOfficeUiLessApp;
            _isDualInterfaceApp = isDualInterfaceApp;
            _appInstanceId = appInstanceId;
            _blurPort = blurPort;
            _blurCookie = blurCookie;
        }
        #endregion
        #region public methods & properties

        /// <summary>
        /// Sets only the language, arguments and securities; the factory methods build on this
        /// constructor and fill the remaining fields themselves.
        /// </summary>
        public CreateAppArgs(string language, string arguments, string security1, string security2)
        {
            _language = language;
            _arguments = arguments;
            _security1 = security1;
            _security2 = security2;
        }
        
        /// <summary>
        /// Builds arguments from a two-column table of name/value rows plus a table of raw
        /// header/body messages. Rows whose first cell is not a string, or whose name is unknown,
        /// are ignored. Values are cast directly, so a value of the wrong type throws
        /// InvalidCastException. A dictionary-backed name that appears twice throws on the second
        /// Add.
        /// </summary>
        public CreateAppArgs(object[,] args, object[,] additionalMessages) 
        {

            for(int i = 0; i < args.GetLength(0); ++i)
            {
                if(args[i, 0] is string str)
                {
                    switch (str)
                    {
                        case "UIThreadId":
                            // Unboxing needs a boxed uint exactly; a boxed int would fail the
                            // cast.
                            _UIThreadID = (uint)args[i, 1];
                            break;
                        case "ProgID":
                            _progId = (string)args[i, 1];
                            break;
                        case "Arguments":
                            _arguments = (string)args[i, 1];
                            break;
                        case "Language":
                            _language = (string)args[i, 1];
                            break;
                        case "LaunchMode":
                            _launchMode = (string)args[i, 1];
                            break;
                        case "HWndParent":
                            // The handle arrives boxed as a uint and is widened to IntPtr.
                            _hWndParent = (IntPtr)(uint)args[i, 1];
                            break;
                        case "Security1":
                            _security1 = (string)args[i, 1];
                            break;
                        case "Security2":
                            _security2 = (string)args[i, 1];
                            break;
                        case "UserTime":
                            _userTime = (DateTime)args[i, 1];
                            // The user time is also pushed to WinTrvTime, whose Now the factory
                            // methods read.
                            WinTrvTime.SetWintrvTimeNow(_userTime);
                            break;
                        case "ColorPalette":
                            _colorPalette = (uint[])args[i, 1];
                            break;
                        // A public blob marks the launch as a custom study, which the block after
                        // the loop then rewrites.
                        case "PublicBlob":
                            _inputProperties.Add(PublicBlobKey, args[i, 1]);
                            _isCustomStudy = true;
                            break;
                        case "PrivateBlob":
                            _inputProperties.Add(PrivateBlobKey, args[i, 1]);
                            break;
                        case "Luw":
                            _inputProperties.Add(LuwKey, args[i, 1]);
                            break;
                        case "IsSharedDomain":
                            // Only 1 becomes "true"; any other uint gives "false".
                            _inputProperties.Add(IsSharedDomainKey, (uint)args[i, 1] == 1 ? "true" : "false");
                            break;
                        case "InstalledVersionNumber":
                            // The as cast stores null for a non-string value instead of throwing.
                            _inputProperties.Add(InstalledVersionNumberKey, args[i, 1] as string);
                            break;
                        case "ChartAcid":
                            _inputProperties.Add(ChartAcidKey, (uint)args[i, 1]);
                            break;
                        case "KeyboardType":
                            _keyboardType = (string)args[i, 1];
                            break;
                        case "ServiceEndPoint":
                            _serviceEndPoint = (IServiceEndPoint) args[i, 1];
                            break;
                        case "RequestMsg":
                            _requestMsg = args[i, 1];
                            break;
                    }
                }
            }

            // Custom studies can carry a widget id after "::" in the progId, and they get fixed
            // widget settings with empty arguments and securities. With a count of 2 the split
            // stops at the first separator: "Study::w1" gives progId "Study" and widget id "w1",
            // and "a::b::c" gives "a" and "b::c".
            if(_isCustomStudy) {
                var strParts = _progId.Split(new[] {"::"}, 2, StringSplitOptions.None);
                _progId = strParts[0];

                if(strParts.Length == 2) {
                    _inputProperties.Add("widget id", strParts[1]);
                }

                _inputProperties.Add("application type", "widget");
                _launchMode = "BIG";
                _arguments = "";
                _security1 = "";
                _security2 = "";
            }

            // Trim the end of the progId; if the progId is in a formula it ends with a space
            _progId = _progId.TrimEnd();

            // A progId that is empty or only whitespace after trimming is rejected.
            if(_progId.Trim() == String.Empty)
                throw new ArgumentException("progId is empty","progId");

            // Securities are trimmed at both ends, whereas progId only loses trailing spaces; null
            // or empty securities are left as they are.
            if(!string.IsNullOrEmpty(_security1))
                _security1 = _security1.Trim();
                            
            if(!string.IsNullOrEmpty(_security2))
                _security2 = _security2.Trim();

            // Arguments must be set, either by an Arguments row or by the custom-study branch,
            // which sets them to empty.
            if(_arguments == null)
                throw new ArgumentNullException("arguments");
      
            // Each message row holds a header and a body as ASCII bytes. Only a header that
            // contains both "sc_properties" and "xml" is parsed. This runs after the args table,
            // and ParseInputProperties skips names already present, so values from the table win
            // over the XML.
            for(int i = 0; i < additionalMessages.GetLength(0); ++i)
            {
                byte[] header = (byte[])additionalMessages[i, 0];
                byte[] body = (byte[])additionalMessages[i, 1];

                string headerText = System.Text.Encoding.ASCII.GetString(header);
                string bodyText = System.Text.Encoding.ASCII.GetString(body);

                if(headerText.IndexOf("sc_properties") != -1 && headerText.IndexOf("xml") != -1)
                {
                    _inputProperties = ParseInputProperties(_inputProperties, bodyText);
                }
            }        
        }

        /// <summary>
        /// Adds each &lt;input name='..' value='..'/&gt; element of an XML fragment to input. The
        /// fragment is wrapped in a root element so that several sibling inputs parse as one
        /// document, and DTDs are refused. A name already in the dictionary keeps its value. When
        /// input is null, a Hashtable is created only at the first usable pair, so null with no
        /// pairs stays null. On malformed XML the error is logged and the pairs read before it are
        /// kept.
        /// </summary>
        internal static IDictionary ParseInputProperties(IDictionary input, string xml)
        {
            try
            {
                using (StringReader reader = new StringReader(string.Format("<root>{0}</root>", xml)))
                {
                    XmlTextReader xmlReader = new XmlTextReader(reader);
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;

                    while(xmlReader.Read())
                    {
                        // End tags also report the name "input" but have no attributes, so the
                        // null check below skips them, as it does elements that lack either
                        // attribute.
                        if(xmlReader.Name == "input")
                        {
                            string name = xmlReader.GetAttribute("name");
                            string value = xmlReader.GetAttribute("value");

                            if(name != null && value != null) 
                            {
                                if(input == null)
                                    input = new Hashtable();

                                if(!input.Contains(name))
                                    input.Add(name, value);
                            }
                        }
                    }
                }
            }
            catch(XmlException exception)
            {
                Logger.LogException(exception);
            }

            return input;
        }

        /// <summary>
        /// Gets the ID of the UI thread.
        /// </summary>
        public uint UIThreadID
        {
            get { return _UIThreadID; }
        }

        /// <summary>
        /// Gets the handle of the splash window.
        /// </summary>
        public uint SplashWnd
        {
            get { return _hSplashWnd; }
        }

        /// <summary>
        /// Gets the progId of the app.
        /// </summary>
        public string ProgId
        {
            get { return _progId; }
        }

        /// <summary>
        /// Gets the context info of a blur app.
        /// </summary>
        public string BlurContextId
        {
            get { return _blurContextId; }
        }

        /// <summary>
        /// Gets the launch arguments.
        /// </summary>
        public string Arguments
        {
            get { return _arguments; }
        }

        /// <summary>
        /// Gets the handle of the parent window.
        /// </summary>
        public IntPtr HWndParent
        {
            get { return _hWndParent; }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        public string Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Gets the launch mode.
        /// </summary>
        public string LaunchMode
        {
            get { return _launchMode; }
        }

        /// <summary>
        /// Gets the first security.
        /// </summary>
        public string Security1
        {
            get { return _security1; }
        }

        /// <summary>
        /// Gets the second security.
        /// </summary>
        public string Security2
        {
            get { return _security2; }
        }

        /// <summary>
        /// Gets the keyboard type.
        /// </summary>
        public string KeyboardType
        {
            get { return _keyboardType; }
        }

        /// <summary>
        /// Gets the user time.
        /// </summary>
        public DateTime UserTime
        {
            get { return _userTime; }
        }

        /// <summary>
        /// Gets the color palette.
        /// </summary>
        public uint[] ColorPalette
        {
            get { return _colorPalette; }
        }

        /// <summary>
        /// Gets GUID of the app. A unique GUID is created,
        /// if client doesn't provide it.
        /// </summary>
        public String AppInstanceId
        {
            // An InstanceId input property, as OfficeApp sets, takes precedence over the field.
            // Otherwise a GUID is made on first use. CompareExchange stores it only while the
            // field is still null, so concurrent first readers all return the same value and any
            // losing GUID is discarded.
            get
            {
                if (_inputProperties.Contains("InstanceId"))
                {
                    return _inputProperties["InstanceId"].ToString();
                }

                if (_appInstanceId == null)
                {
                    string value = Guid.NewGuid().ToString();

                    System.Threading.Interlocked.CompareExchange(
                        ref _appInstanceId,
                        value,
                        null);
                }

                return _appInstanceId;
            }
        }

        /// <summary>
        /// Fetches Blur communication port.
        /// </summary>
        public int BlurPort => _blurPort;

        /// <summary>
        /// Fetches Blur communication cookie.
        /// </summary>
        public int BlurCookie => _blurCookie;

        /// <summary> Gets the properties that are used to initialize the Application. </summary>
        /// <remarks>
        /// Input properties are <see langword="IDictionary"/> consisting of key-value pairs.
        /// Valid key names and their default values are listed in table below.
        /// </remarks>
        /// <table>
        ///     <listheader>
        ///         <term>Name</term>
        ///         <description>Default value</description>
        ///         <description>Description</description>
        ///     </listheader>
        ///     <item>
        ///         <term>Mnemonic</term>
        ///         <description></description>
        ///         <description>Contains Mnemonic used to obtain the installed app.</description>
        ///     </item>
        ///     <item>
        ///         <term>InstanceId</term>
        ///         <description>Guid instance of the app. A new one is created when App launches.</description>
        ///         <description><c>InputProperties["InstanceId"]</c> specifies the unique ID for this app instance. You can use this ID to return to the app at a future point in time. Note that if you use a default ID, it is session-specific and will not persist. You must store the InstanceId ID in your own storage and create it yourself.</description>
        ///     </item>
        /// </table>
        public IDictionary InputProperties
        {
            get
            {
                return _inputProperties;
            }
        }

        /// <summary>
        /// Gets allowed versions for the mnemonic
        /// </summary>
        public string AllowedVersions
        {
            get
            {
                // When the entry is absent, the non-generic dictionary indexer yields null, so
                // this returns null; a stored value that is not a string throws on the cast.
                return (string)InputProperties[InstalledVersionNumberKey];
            }
        }

        /// <summary>
        /// Gets value indicating whether this application is a custom study.
        /// </summary>
        public bool IsCustomStudy
        {
            get { return _isCustomStudy; }
        }

        /// <summary>
        /// Gets value indicating whether this application is a blur app.
        /// </summary>
        public bool IsBlurApp
        {
            get { return _isBlurApp; }
        }

        public bool IsSilverlightApp
        {
            get { return _isSilverlightApp; }
            set { _isSilverlightApp = value; }
        }

        /// <summary>
        /// Gets value indicating whether this application is a dual interface app.
        /// </summary>
        public bool IsDualInterfaceApp
        {
            get { return _isDualInterfaceApp; }
        }

        /// <summary>
        /// Gets value indicating whether this application is an Office app.
        /// </summary>
        public bool IsOfficeApp
        {
            get { return _isOfficeApp; }
        }

        /// <summary>
        /// Gets value indicating whether this application is an Office UI-less app.
        /// </summary>
        public bool IsOfficeUiLessApp
        {
            get { return _isOfficeUiLessApp; }
        }

        public bool IsThirdPartyApp
        {
            get { return _isThirdPartyApp; }
            set { _isThirdPartyApp = value; }
        }

        /// <summary>
        /// True for custom studies, for blur apps (which include dual interface apps, since
        /// DualInterfaceApp also sets the blur flag) and for Office apps created without a parent
        /// window.
        /// </summary>
        public bool IsUIless => _isCustomStudy || _isBlurApp || _isOfficeUiLessApp;

        public bool IsBlurCustomStudy { get; set; }

        /// <summary>
        /// Gets the application features associated with the application.
        /// </summary>
        public string AppFeaturesData => _appFeaturesData;

        /// <summary>
        /// The entry must equal the exact string "true"; OfficeApp sets it from the shared domain
        /// flag.
        /// </summary>
        public bool UsesPermanentDomain => _inputProperties.Contains(UsesPermanentDomainKey)
                                           && _inputProperties[UsesPermanentDomainKey].Equals("true");

        /// <summary>
        /// The blob accessors return null when their entry is absent and otherwise return the
        /// stored value's text form.
        /// </summary>
        internal string PublicBlob => GetInputProperty(PublicBlobKey, null, o => o.ToString());

        internal string PrivateBlob => GetInputProperty(PrivateBlobKey, null, o => o.ToString());

        /// <summary>
        /// Whatever was stored goes through Convert.ToInt32, so "42" and 42 both give 42; a missing
        /// entry gives 0.
        /// </summary>
        internal int Luw => GetInputProperty(LuwKey, 0, Convert.ToInt32);

        /// <summary>
        /// Maps back to the 1/0 form: 1 only when the stored text is exactly "true".
        /// </summary>
        internal int IsSharedDomain => GetInputProperty(IsSharedDomainKey, "", o => o.ToString()) == "true" ? 1 : 0;

        internal string InstalledVersionNumber => GetInputProperty(InstalledVersionNumberKey, "", o => o.ToString());

        internal int ChartAcid => GetInputProperty(ChartAcidKey, 0, Convert.ToInt32);

        internal IServiceEndPoint ServiceEndPoint { get { return _serviceEndPoint; } set { _serviceEndPoint = value; } }

        internal object RequestMsg { get { return _requestMsg; } }

        /// <summary>
        /// Tells, from the VersionStartupOptions entry, whether the selected version must be
        /// started differently from this launch. If the version is listed, startupParameters gets
        /// its MODE and SBOX values, either of which may be null. The result is true when MODE
        /// starts with OOP or SBOX starts with a known sandbox colour, ignoring case. Example:
        /// "1.2;MODE=OOP,2.0;MODE=INPROC" gives true for 1.2 and false for 2.0, with parameters set
        /// in both cases.
        /// </summary>
        internal bool NeedRedirect(Version selectedVersion, string arguments, out StartupParameters startupParameters)
        {
            startupParameters = new StartupParameters(null, null);

            if (_inputProperties.Contains("VersionStartupOptions"))
            {
                // if "StartupOptions" is passed, we don't care about the versionStartupOptions
                if (_inputProperties.Contains("StartupOptions") &&
                    string.IsNullOrEmpty(_inputProperties["StartupOptions"] as string) == false)
                {
                    return false;
                }

                string versionStartupOptions = _inputProperties["VersionStartupOptions"] as string;
                try
                {
                    // The lookup uses Version equality, so 1.2 and 1.2.0 are different keys.
                    if (ParseVersionStartupOptions(
                        versionStartupOptions).TryGetValue(selectedVersion, out var versionStarupOptions))
                    {
                        versionStarupOptions.TryGetValue("MODE", out var mode);
                        versionStarupOptions.TryGetValue("SBOX", out var sandBoxLevel);

                        startupParameters = new StartupParameters(mode, sandBoxLevel);

                        // This is a prefix match, so "green" and "GREEN2" both count as sandbox
                        // levels.
                        Func<string, bool> isSandBoxLevel = sboxValue => new[] {"YELLOW", "ORANGE", "GREEN", "RED"}
                            .Any(sboxName => sboxValue.StartsWith(sboxName, StringComparison.OrdinalIgnoreCase));
                        return
                            (mode != null && mode.StartsWith("OOP", StringComparison.OrdinalIgnoreCase)) ||
                            (sandBoxLevel != null && isSandBoxLevel(sandBoxLevel));
                        
                    }
                }
                catch (Exception e)
                {
                    // Any parse failure, such as a malformed or repeated version or a repeated
                    // key, is logged as a warning. The method then returns false and
                    // startupParameters keeps its null mode and sandbox level.
                    Logger.WriteLine(
                        ILoggingLevel.Warning,
                        "Error parsing VersionStartupOptions\n{0}\nVersionStartupOptions={1}",
                        e.ToString(),
                        versionStartupOptions);
                }
            }

            return false;
        }

        /// <summary>
        /// Parses comma-separated "version;key=value;..." entries into a map from each version to
        /// an option map whose keys ignore case. Keys and values are trimmed, and a part without
        /// exactly one '=' is dropped: "1.0;MODE=OOP;junk;A=B=C" gives 1.0 -&gt; {MODE: OOP}.
        /// Version.Parse throws on a malformed version, and Add throws on a repeated version or
        /// key; NeedRedirect catches both.
        /// </summary>
        internal static Dictionary<Version, Dictionary<string, string>> ParseVersionStartupOptions(string versionStartupOptions)
        {
            var result = new Dictionary<Version, Dictionary<string, string>>();
            foreach (string options in versionStartupOptions.Trim().Split(','))
            {
                string[] splittedOptions = options.Split(';');
                if (splittedOptions.Length == 0)
                {
                    continue;
                }
                Version version = Version.Parse(splittedOptions[0]);
                var versionOptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int ind = 1; ind < splittedOptions.Length; ind++)
                {
                    string[] pair = splittedOptions[ind].Split('=');
                    if (pair.Length != 2)
                    {
                        continue;
                    }
                    versionOptions.Add(pair[0].Trim(), pair[1].Trim());
                }

                result.Add(version, versionOptions);
            }

            return result;
        }

        /// <summary>
        /// Returns the whole comma-separated entry, options included, whose text before the first
        /// ';' equals selectedVersion exactly: "1.0;MODE=OOP,2.0" with "1.0" gives "1.0;MODE=OOP".
        /// No trimming is done, and null is returned when nothing matches.
        /// </summary>
        internal static string ExtractSelectedFromAllowedVersions(string allowedVersions, string selectedVersion)
        {
            foreach (string version in allowedVersions.Split(','))
            {
                if (version.Split(';')[0] == selectedVersion)
                {
                    return version;
                }
            }

            return null;
        }

        /// <summary>
        /// Rewrites sc_properties XML for a redirected launch. The allowed versions input is
        /// narrowed to the selected entry, the VersionStartupOptions input is dropped, other nodes
        /// are copied, and a StartupOptions input holding startupParameters' text is appended.
        /// Matching needs the single-quoted form exactly as written in the prefixes. An instance
        /// built from this XML alone has no VersionStartupOptions, so NeedRedirect returns false
        /// for it at its first check.
        /// </summary>
        internal static string GetScPropertiesForRedirect(string originalXml, string selectedVersion, StartupParameters startupParameters)
        {
            var result = new StringBuilder();
            var startInd = 0;
            var endInd = 0;

            // The scan depends on '<' and '/>' positions: a '<' with no later "/>" ends the scan.
            while ((startInd = originalXml.IndexOf("<", endInd, StringComparison.Ordinal)) >= 0)
            {
                if ((endInd = originalXml.IndexOf("/>", startInd, StringComparison.Ordinal)) >= 0)
                {
                    endInd += 2;
                    var nodeLength = endInd - startInd;
                    string node = originalXml.Substring(startInd, nodeLength);
                    // The allowed versions prefix is compared ignoring case, while the
                    // VersionStartupOptions prefix below is compared case-sensitively.
                    if (node.StartsWith("<input name='allowed versions'", StringComparison.OrdinalIgnoreCase))
                    {
                        // Adding 7 skips the text "value='", and the value ends at the closing
                        // "'/>". Example: value='1.0;MODE=OOP,2.0' with "2.0" selected is written
                        // back as value='2.0'. With no matching entry the null result appends
                        // nothing, so the value becomes empty.
                        int valueStartIndex = node.IndexOf("value='", StringComparison.Ordinal) + 7;
                        int valueEndIndex = node.IndexOf("'/>", StringComparison.Ordinal);
                        string allowedVersions = node.Substring(valueStartIndex, valueEndIndex - valueStartIndex);
                        string selectedAllowedVersion = ExtractSelectedFromAllowedVersions(allowedVersions, selectedVersion);
                        result.Append("<input name='allowed versions' value='")
                            .Append(selectedAllowedVersion)
                            .Append("'/>");
                    }
                    else if (node.StartsWith("<input name='VersionStartupOptions'") == false)
                    {
                        result.Append(node);
                    }
                }
                else
                {
                    break;
                }
            }

            result.AppendFormat("<input name='StartupOptions' value='{0}'/>", startupParameters);

            return result.ToString();
        }

        /// <summary>
        /// Does for CreateOutOfPanel XML what GetScPropertiesForRedirect does for sc_properties. It
        /// removes the first VersionStartupOptions element, replaces the text of the first Versions
        /// element with the selected entry, and inserts a StartupOptions element just before the
        /// closing CreateOutOfPanel tag. A missing VersionStartupOptions element is allowed, but a
        /// missing Versions element or a missing closing tag throws ApplicationException.
        /// </summary>
        internal static string GetCreateOutOfPanelXmlForRedirect(string originalXml, string selectedVersion, StartupParameters startupParameters)
        {
            var startIndex = 0;
            var endIndex = 0;

            startIndex = originalXml.IndexOf("<VersionStartupOptions>", 0); // version startup options
            if (startIndex >= 0)
            {
                endIndex = originalXml.IndexOf("</VersionStartupOptions>", startIndex);
                if (endIndex < 0)
                {
                    throw new ApplicationException("xml doesn't include closing 'VersionStartupOptions'");
                }
                endIndex = endIndex + 24; // "</VersionStartupOptions>".Length == 24
                originalXml = originalXml.Remove(startIndex, endIndex - startIndex);
            }

            startIndex = originalXml.IndexOf("<Versions>", 0);
            if (startIndex < 0)
            {
                throw new ApplicationException("'Versions' not found in xml");
            }

            startIndex = startIndex + 10; // "<Versions>".Length = 10
            endIndex = originalXml.IndexOf("</Versions>", startIndex);
            if (endIndex < 0)
            {
                throw new ApplicationException("xml doesn't include closing 'Versions'");
            }
            // With no matching entry the null result adds nothing, which leaves an empty Versions
            // element.
            var allowedVersions = ExtractSelectedFromAllowedVersions(originalXml.Substring(startIndex, endIndex - startIndex), selectedVersion);
            var resultXml = new StringBuilder();
            resultXml.Append(originalXml.Substring(0, startIndex));
            resultXml.Append(allowedVersions);
            resultXml.Append(originalXml.Substring(endIndex, originalXml.Length - endIndex));
            originalXml = resultXml.ToString();

            startIndex = originalXml.IndexOf("</CreateOutOfPanel>");
            if (startIndex < 0)
            {
                throw new ApplicationException("xml mission closing 'CreateOutOfPanel'");
            }

            resultXml = new StringBuilder();
            resultXml.Append(originalXml.Substring(0, startIndex));
            resultXml.AppendFormat("<StartupOptions>{0}</StartupOptions>", startupParameters);
            resultXml.Append(originalXml.Substring(startIndex, originalXml.Length - startIndex));

            return resultXml.ToString();
        }

        /// <summary>
        /// Returns defaultValue when the key is absent; otherwise the stored value goes through
        /// convert, and any exception from convert propagates to the caller.
        /// </summary>
        private T GetInputProperty<T>(string key, T defaultValue, Func<object, T> convert)
            => InputProperties.Contains(key) ? convert(InputProperties[key]) : defaultValue;

        #endregion

        /// <summary>
        /// This does everything that ToString does for most .Net objects.
        /// </summary>
        /// <returns>A useful output for logging</returns>
        public override string ToString()
        {
            // Writes one line per field, then each input property on a tab-indented line in the
            // dictionary's enumeration order.
            StringBuilder ctorDescription = new StringBuilder();
            ctorDescription.Append("CreateAppArgs: \n");
            ctorDescription.Append($"_UIThreadID: {this._UIThreadID}\n");
            ctorDescription.Append($"_progId: {this._progId}\n");
            ctorDescription.Append($"_arguments: {this._arguments}\n");
            ctorDescription.Append($"_hWndParent: {this._hWndParent}\n");
            ctorDescription.Append($"_language: {this._language}\n");
            ctorDescription.Append($"_launchMode: {this._launchMode}\n");
            ctorDescription.Append($"_security1: {this._security1}\n");
            ctorDescription.Append($"_security2: {this._security2}\n");
            ctorDescription.Append($"_keyboardType: {this._keyboardType}\n");
            ctorDescription.Append($"_userTime: {this._userTime}\n");
            ctorDescription.Append($"_isCustomStudy: {this._isCustomStudy}\n");
            ctorDescription.Append($"_isBlurApp: {this._isBlurApp}\n");
            ctorDescription.Append($"_isSilverlightApp: {this._isSilverlightApp}\n");
            ctorDescription.Append($"_isDualInterfaceApp: {this._isDualInterfaceApp}\n");
            ctorDescription.Append($"_appInstanceId: {this._appInstanceId}\n");
            ctorDescription.Append($"_blurPort: {this._blurPort}\n");
            ctorDescription.Append($"_blurCookie: {this._blurCookie}\n");
            ctorDescription.Append($"_isOfficeApp: {this._isOfficeApp}\n");
            ctorDescription.Append($"_isOfficeUiLessApp: {this._isOfficeUiLessApp}\n");
            ctorDescription.Append($"_appFeaturesData: {this._appFeaturesData}\n");
            ctorDescription.AppendLine("_inputProperties: ");
            foreach (var key in this._inputProperties.Keys)
            {
                ctorDescription.Append($"\t{key}: {this._inputProperties[key]}\n");
            }
            ctorDescription.AppendLine("End of _inputProperties");
            return ctorDescription.ToString();
        }
    }

    /// <summary>
    /// Contains the data for an installation canceled event.
    /// </summary>
    [Serializable]
    internal class InstallationCanceledEventArgs 
    {
        /// <summary>
        /// Records whether the cancellation came from the user; it is fixed at construction.
        /// </summary>
        private bool _userCancel;
        internal InstallationCanceledEventArgs(bool userCancel)
        {
            _userCancel = userCancel;
        }
        internal bool UserCancel { get { return _userCancel; } }
    }

}

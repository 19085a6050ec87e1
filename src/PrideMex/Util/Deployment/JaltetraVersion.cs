using System;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// An application version number: major, minor, build and private parts. It converts to
    /// System.Version, whose fourth part is the private part.
    /// </summary>
    [Serializable]
    public sealed class JaltetraVersionNumber : IComparable<JaltetraVersionNumber>
    {
        public JaltetraVersionNumber(int major, int minor, int build, int @private)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Private = @private;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Build { get; private set; }
        public int Private { get; private set; }

        /// <summary>Parses "1.2", "1.2.3" or "1.2.3.4"; missing parts are 0.</summary>
        public static JaltetraVersionNumber Parse(string text)
        {
            Version v = Version.Parse(text);
            return new JaltetraVersionNumber(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        public static implicit operator Version(JaltetraVersionNumber number)
        {
            return number == null ? null : new Version(number.Major, number.Minor, number.Build, number.Private);
        }

        public int CompareTo(JaltetraVersionNumber other)
        {
            return ((Version)this).CompareTo((Version)other);
        }

        public override bool Equals(object obj)
        {
            var other = obj as JaltetraVersionNumber;
            return other != null && CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            return ((Version)this).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Private);
        }
    }

    /// <summary>How far a version is released.</summary>
    public enum ReleaseType
    {
        Production = 0,
        Beta = 1,
        Development = 2
    }

    /// <summary>The kind of user interface an application has.</summary>
    public enum ApplicationType
    {
        WinForms = 0,
        Silverlight = 1,
        Office = 2
    }

    /// <summary>An installed application.</summary>
    [Serializable]
    public sealed class JaltetraApplication
    {
        public string AppId { get; set; }
        public string ProgId { get; set; }
        public string Name { get; set; }
        public ApplicationType AppType { get; set; }
    }

    /// <summary>One version of an application, as its metadata describes it.</summary>
    [Serializable]
    public sealed class JaltetraVersion : IComparable<JaltetraVersion>
    {
        public string Id { get; set; }
        public string AppId { get; set; }
        public JaltetraVersionNumber Version { get; set; }
        public ReleaseType ReleaseType { get; set; }
        public string MainAssembly { get; set; }
        public string MainClass { get; set; }
        public byte TrustLevel { get; set; }
        public bool FullTrustFlag { get; set; }
        public int FormsEntryToken { get; set; }
        public int WpfEntryToken { get; set; }

        /// <summary>Orders versions by their number.</summary>
        public int CompareTo(JaltetraVersion other)
        {
            return Version.CompareTo(other.Version);
        }
    }

    /// <summary>An application with its versions.</summary>
    [Serializable]
    public sealed class JaltetraAppVersions
    {
        public JaltetraApplication Application { get; set; }
        public JaltetraVersion[] Versions { get; set; }
    }

    public enum ApplicationTokenType
    {
        AppId,
        ProgId
    }

    /// <summary>Names an application by its id or by its ProgId.</summary>
    [Serializable]
    public sealed class ApplicationToken
    {
        public string Token { get; set; }
        public ApplicationTokenType Type { get; set; }
    }

    /// <summary>
    /// The version forced for an application: Version is null when none is forced, and then
    /// IsLatestPreferred tells whether the latest version, rather than an installed one, launches.
    /// </summary>
    [Serializable]
    public sealed class ForcedVersion
    {
        public string Version { get; set; }
        public bool IsLatestPreferred { get; set; }
    }

    /// <summary>
    /// The "allowed versions" a launch carries: entries separated by commas, each a version
    /// number followed by its options after semicolons, or one of the words obtain-from-server and
    /// latest-installed.
    /// </summary>
    public static class AllowedVersionStrings
    {
        public const string ObtainFromServer = "obtain-from-server";
        public const string LatestInstalled = "latest-installed";

        /// <summary>The allowed versions that admit exactly the given version.</summary>
        public static string ComposeSpecificVersion(string version)
        {
            return JaltetraVersionNumber.Parse(version).ToString();
        }
    }
}

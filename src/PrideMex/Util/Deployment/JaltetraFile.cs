using System;
using System.Collections.Generic;
using System.Reflection;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// One file of an application version: its path under the version's folder, the full name of
    /// the assembly it holds, if any, and its SHA-1 hash.
    /// </summary>
    [Serializable]
    public sealed class JaltetraFile
    {
        public string AppRelativePath { get; set; }
        public string FullAssemblyName { get; set; }
        /// <summary>Whether the assembly is a presentation-and-calculation assembly of a study.</summary>
        public bool IsPAC { get; set; }
        public byte[] Hash { get; set; }
    }

    /// <summary>The files of an application version.</summary>
    [Serializable]
    public sealed class VersionManifest
    {
        public VersionManifest(JaltetraFile[] files)
        {
            Files = files;
        }

        public JaltetraFile[] Files { get; private set; }
    }

    /// <summary>
    /// The code-access security policy a version ships, with the signature that vouches for it.
    /// </summary>
    [Serializable]
    public sealed class JaltetraSecurityPolicy
    {
        public string HashMethod { get; set; }
        public byte[] Policy { get; set; }
        public byte[] Signature { get; set; }

        public bool ContainsPolicy()
        {
            return Policy != null && Policy.Length > 0;
        }
    }

    /// <summary>
    /// The assemblies loaded into one app domain, by simple name. Applications can share the
    /// domain when none of their assemblies has the simple name of a different loaded one.
    /// </summary>
    public sealed class AssemblyPaths
    {
        private readonly Dictionary<string, string> _byName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public AssemblyPaths(JaltetraFile[] files)
        {
            MergeWith(files);
        }

        public bool IsCompatibleWith(JaltetraFile[] files)
        {
            foreach (JaltetraFile file in files)
            {
                string loaded;
                if (!string.IsNullOrEmpty(file.FullAssemblyName)
                    && _byName.TryGetValue(new AssemblyName(file.FullAssemblyName).Name, out loaded)
                    && !string.Equals(loaded, file.FullAssemblyName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        public void MergeWith(JaltetraFile[] files)
        {
            foreach (JaltetraFile file in files)
            {
                if (!string.IsNullOrEmpty(file.FullAssemblyName))
                {
                    _byName[new AssemblyName(file.FullAssemblyName).Name] = file.FullAssemblyName;
                }
            }
        }
    }
}

/*
 * Holds a sandbox policy object behind ITargetPolicy and fills it from one of three places: an
 * empty default, a caller-supplied object, or an XML file. The file is accepted only if its SHA-1
 * hash matches an expected value, and file-system rule patterns are then expanded for environment
 * variables. The interface setters write straight into the held object, and the Add methods
 * rebuild its arrays with one more entry. CopyTo then maps the result onto a TargetPolicy's schema
 * object, converting enum levels to ints and dropping incomplete DLL and kernel-object entries.
 * The setters for the standard handles and the alternate-desktop getter always throw.
 */
using System;
using Talrotro;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using PrideMex.Util;
using PrideMex.Util.Policy;

namespace PrideMex.Hosting.Sandbox
{
    /// <summary>
    /// Sandbox policy for restricted mode, will allow users to define the policy in a file
    /// </summary>
    /// <seealso cref="ITargetPolicy" />
    public class SandboxPolicy : ITargetPolicy
    {
        /// <summary>
        /// The single policy object that every setter writes, and that CopyTo, XmlString and
        /// ExpanEnvironmentVariables read. It is null only when the wrapping constructor is handed
        /// null.
        /// </summary>
        private PrideMex.Util.Policy.SandboxPolicy _sandboxPolicy;

        /// <summary>
        /// Gets the policy.
        /// </summary>
        /// <value>
        /// The policy.
        /// </value>
        public PrideMex.Util.Policy.SandboxPolicy Policy
        {
            get
            {
                return _sandboxPolicy;
            }
        }

        public SandboxPolicy()
        {
            _sandboxPolicy = new PrideMex.Util.Policy.SandboxPolicy();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SandboxPolicy" /> class.
        /// </summary>
        /// <param name="policyFile">The policy file.</param>
        /// <param name="hash">The hash of the policy file.</param>
        /// <exception cref="System.InvalidOperationException">Sandbox policy file appears to be modified.</exception>
        public SandboxPolicy(
            string policyFile,
            byte[] hash)
        {
            // The file is read once, so the contents that are checked are the ones deserialized.
            var policyContents = File.ReadAllBytes(policyFile);
            // The SHA-1 hash is taken over the same bytes that are deserialized below, so the
            // contents that pass the check are the contents that get parsed.
            var actualHash = FileUtil.ComputeSHA1Hash(policyContents);

            // The comparison is byte by byte, so the expected hash must be the raw digest bytes in
            // the same order and of the same length.
            if (!actualHash.SequenceEqual(hash))
            {
                throw new InvalidOperationException("Sandbox policy file appears to be modified.");
            }

            // Read file contents
            try
            {
                // Parses from a memory stream over the verified bytes rather than reopening the
                // file by path.
                using (var xmlReader = XmlReader.Create(new MemoryStream(policyContents)))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PrideMex.Util.Policy.SandboxPolicy));
                    _sandboxPolicy = (PrideMex.Util.Policy.SandboxPolicy)serializer.Deserialize(xmlReader);
                }
            }
            catch (Exception ex)
            {
                // Any failure to parse or deserialize is logged and then rethrown unchanged, so no
                // half-built instance is returned.
                Logger.LogException(ex);
                throw;
            }

            // Expansion runs only after a successful load, so callers never see a file policy that
            // still holds ordinary %NAME% variables that the environment could resolve.
            ExpanEnvironmentVariables();
        }

        /// <summary>
        /// Rewrites file-system rule patterns in place and then reassigns Rules to a new array with
        /// the same rules in the same order. Rules for other subsystems, and patterns without a
        /// percent sign, pass through unchanged. Throws if no policy is held.
        /// </summary>
        public void ExpanEnvironmentVariables()
        {
            if (_sandboxPolicy == null)
            {
                throw new InvalidOperationException("Sandbox policy is not initialized.");
            }

            List<SandboxPolicyRule> rules = new List<SandboxPolicyRule>();
            // Update the Sandbox policy if the file path uses environment variables
            if (_sandboxPolicy.Rules != null)
            {
                foreach (SandboxPolicyRule rule in _sandboxPolicy.Rules)
                {
                    // Only FileSystem rules are expanded, so a percent sign in a pattern for any
                    // other subsystem keeps its literal meaning.
                    if (rule.SubSystem == SubSystemTypes.FileSystem && rule.Pattern.Contains("%"))
                    {
                        rule.Pattern = Environment.ExpandEnvironmentVariables(rule.Pattern);

                        // A percent sign left after expansion means a variable the environment
                        // does not define, so this branch tries the one special token handled
                        // below.
                        if (rule.Pattern.Contains("%"))
                        {
                            // Only the first %...% pair is looked at. For "%wintrvinstall%\data",
                            // atStart is 0 and atEnd is 14, so the substring of length 14-0+1 = 15
                            // is the whole token. With a lone percent sign, atEnd is -1 and
                            // nothing is replaced.
                            int atStart = rule.Pattern.IndexOf("%");
                            int atEnd = rule.Pattern.IndexOf("%", atStart+1);
                            string unresovedPath = atEnd > atStart ? rule.Pattern.Substring(atStart, (atEnd-atStart+1)) : null;
                            string expandedPath = null;

                            if (!string.IsNullOrEmpty(unresovedPath))
                            {
                                // The match ignores case, so "%WinTrvInstall%" also resolves. Any
                                // other unresolved token is left in the pattern as written.
                                if (unresovedPath.ToLower() == "%wintrvinstall%")
                                {
                                    // Reads the Path value of the App Paths registry entry named
                                    // here. A missing key gives null and a missing value gives the
                                    // empty default, and both leave the pattern unchanged.
                                    expandedPath = (string)Registry.GetValue(
                                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\wintrv.exe", "Path", string.Empty);
                                }
                            }

                            if (!string.IsNullOrEmpty(expandedPath))
                            {
                                // Replace swaps every occurrence of the token, not only the first
                                // one found.
                                rule.Pattern = rule.Pattern.Replace(unresovedPath, expandedPath);
                            }
                        }
                    }

                    rules.Add(rule);
                }

                _sandboxPolicy.Rules = rules.ToArray();
            }
        }

        /// <summary>
        /// Serializes the currently held policy through CodecUtil.XmlEncode and returns the text.
        /// Edits made through the setters are included.
        /// </summary>
        public string XmlString
        {
            get
            {
                using (StringWriter sw = new StringWriter())
                {
                    CodecUtil.XmlEncode(sw, this._sandboxPolicy);
                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// Keeps the given object by reference without expanding variables, so later setters change
        /// the caller's instance too.
        /// </summary>
        public SandboxPolicy(PrideMex.Util.Policy.SandboxPolicy policy)
        {
            _sandboxPolicy = policy;
        }

        /// <summary>
        /// Overwrites the target's fields from the held policy. Each list is replaced with a new
        /// one only when the source array is non-null; if the source array is null, the target
        /// keeps whatever list it already had.
        /// </summary>
        public void CopyTo(TargetPolicy targetPolicy)
        {
            targetPolicy.Policy.AlternateWinstation = _sandboxPolicy.AlternateWinstation;
            targetPolicy.Policy.AppContainer = _sandboxPolicy.AppContainer;
            targetPolicy.Policy.Capability = _sandboxPolicy.Capability;
            targetPolicy.Policy.CreateAlternateDesktop = _sandboxPolicy.CreateAlternateDesktop;
            targetPolicy.Policy.DelayedIntegrityLevel = (int)_sandboxPolicy.DelayedIntegrityLevel;
            targetPolicy.Policy.DelayedProcessMitigations = _sandboxPolicy.DelayedProcessMitigations;
            targetPolicy.Policy.DestroyAlternateDesktop = _sandboxPolicy.DestroyAlternateDesktop;
            
            if (_sandboxPolicy.DllToUnload != null)
            {
                targetPolicy.Policy.DllToUnload = new List<String>();
                foreach (string dll in _sandboxPolicy.DllToUnload)
                {
                    // Null or empty DLL names are skipped, so the target list can be shorter than
                    // the source array.
                    if (!String.IsNullOrEmpty(dll))
                    {
                        targetPolicy.Policy.DllToUnload.Add(dll);                        
                    }
                }
            }
            
            targetPolicy.Policy.InitialTokenLevel = (int)_sandboxPolicy.InitialTokenLevel;
            targetPolicy.Policy.IntegrityLevel = (int)_sandboxPolicy.InitialIntegrityLevel;
            targetPolicy.Policy.JobLevel = (int)_sandboxPolicy.TargetJobLevel;

            if (_sandboxPolicy.KernelObjects != null)
            {
                targetPolicy.Policy.KernelObject = new List<Sandbox.Schemas.KernelObject>();
                foreach (SandboxPolicyKernelObject obj in _sandboxPolicy.KernelObjects)
                {
                    // A kernel object is copied only when both its name and its type are
                    // non-empty.
                    if (!String.IsNullOrEmpty(obj.HandleName) && !String.IsNullOrEmpty(obj.HandleType))
                    {
                        targetPolicy.Policy.KernelObject.Add(
                            new Sandbox.Schemas.KernelObject()
                            {
                                HandleName = obj.HandleName,
                                HandleType = obj.HandleType
                            });
                    }
                }
            }

            targetPolicy.Policy.LockdownTokenLevel = (int)_sandboxPolicy.LockdownTokenLevel;
            targetPolicy.Policy.Mitigations = _sandboxPolicy.Mitigations;

            if (_sandboxPolicy.Rules != null)
            {
                targetPolicy.Policy.Rules = new List<Sandbox.Schemas.Rule>();
                // Rules are copied without filtering, and the semantics and subsystem enums are
                // passed on as their integer values.
                foreach (SandboxPolicyRule rule in _sandboxPolicy.Rules)
                {
                    targetPolicy.Policy.Rules.Add(new Sandbox.Schemas.Rule()
                    {
                        Pattern = rule.Pattern,
                        Semantics = (int)rule.Semantics,
                        SubSystem = (int)rule.SubSystem
                    });
                }
            }

            targetPolicy.Policy.SetStrictInterceptions = _sandboxPolicy.SetStrictInterceptions;
            targetPolicy.Policy.UIExceptions = _sandboxPolicy.UIExceptions;
            // The standard handles are always reset to 0, in line with their setters, which throw.
            targetPolicy.Policy.StderrHandle = 0;
            targetPolicy.Policy.StdinHandle = 0;
            targetPolicy.Policy.StdoutHandle = 0;
        }

        #region ITargetPolicy Members

        public void SetTokenLevel(TokenLevel initial, TokenLevel lockdown)
        {
            _sandboxPolicy.InitialTokenLevel = initial;
            _sandboxPolicy.LockdownTokenLevel = lockdown;
        }

        public void SetJobLevel(JobLevel job_level, uint ui_exceptions)
        {
            _sandboxPolicy.TargetJobLevel = job_level;
            _sandboxPolicy.UIExceptions = ui_exceptions;
        }

        public void SetAlternateDesktop(bool alternate_winstation)
        {
            _sandboxPolicy.AlternateWinstation = alternate_winstation;
        }

        public void GetAlternateDesktop(out string alternate_desktop)
        {
            throw new NotImplementedException("GetAlternateDesktop cannot be called from .net");
        }

        public void CreateAlternateDesktop(bool alternate_winstation)
        {
            _sandboxPolicy.CreateAlternateDesktop = alternate_winstation;
        }

        public void DestroyAlternateDesktop()
        {
            _sandboxPolicy.DestroyAlternateDesktop = true;
        }

        public void SetIntegrityLevel(IntegrityLevel level)
        {
            _sandboxPolicy.InitialIntegrityLevel = level;
        }

        public void SetDelayedIntegrityLevel(IntegrityLevel level)
        {
            _sandboxPolicy.DelayedIntegrityLevel = level;
        }

        public void SetAppContainer(string sid)
        {
            _sandboxPolicy.AppContainer = sid;
        }

        public void SetCapability(string sid)
        {
            _sandboxPolicy.Capability = sid;
        }

        /// <summary>
        /// The unchecked cast keeps the bit pattern, so a flag in the top bit such as
        /// 0x8000000000000000 is stored as long.MinValue and comes back intact from
        /// GetProcessMitigations.
        /// </summary>
        public void SetProcessMitigations(ulong flags)
        {
            _sandboxPolicy.Mitigations = (long)flags;
        }

        public void GetProcessMitigations(out ulong flags)
        {
            flags = (ulong)_sandboxPolicy.Mitigations;
        }

        public void SetDelayedProcessMitigations(ulong flags)
        {
            _sandboxPolicy.DelayedProcessMitigations = (long)flags;
        }

        /// <summary>
        /// Reverses the cast in SetDelayedProcessMitigations, returning the same 64 bits that were
        /// stored.
        /// </summary>
        public void GetDelayedProcessMitigations(out ulong flags)
        {
            flags = (ulong)_sandboxPolicy.DelayedProcessMitigations;
        }

        public void SetStrictInterceptions()
        {
            _sandboxPolicy.SetStrictInterceptions = true;
        }

        /// <summary>
        /// Builds a new array from the existing rules plus the new one, appended last. Duplicates
        /// are not checked, and the pattern is not expanded for environment variables here.
        /// </summary>
        public void AddRule(SubSystem subsystem, Semantics semantics, string pattern)
        {
            List<SandboxPolicyRule> rules = new List<SandboxPolicyRule>();

            if (_sandboxPolicy.Rules != null)
            {
                rules.AddRange(_sandboxPolicy.Rules);
            }
            SandboxPolicyRule newRule = new SandboxPolicyRule();
            newRule.SubSystem = subsystem;
            newRule.Semantics = semantics;
            newRule.Pattern = pattern;
            rules.Add(newRule);
            _sandboxPolicy.Rules = rules.ToArray();
        }

        /// <summary>
        /// Appends to a copy and reassigns, so a null or empty name is stored here but later
        /// dropped by CopyTo.
        /// </summary>
        public void AddDllToUnload(string dll_name)
        {
            List<string> dllToUnload = new List<string>();
            if (_sandboxPolicy.DllToUnload != null)
            {
                dllToUnload.AddRange(_sandboxPolicy.DllToUnload);
            }

            dllToUnload.Add(dll_name);
            _sandboxPolicy.DllToUnload = dllToUnload.ToArray();
        }

        /// <summary>
        /// The new entry goes last. If either argument is null or empty, CopyTo will skip the
        /// entry.
        /// </summary>
        public void AddKernelObjectToClose(string handle_type, string handle_name)
        {
            List<SandboxPolicyKernelObject> kernelObjects = new List<SandboxPolicyKernelObject>();
            if (_sandboxPolicy.KernelObjects != null)
            {
                kernelObjects.AddRange(_sandboxPolicy.KernelObjects);
            }

            SandboxPolicyKernelObject kernelObject = new SandboxPolicyKernelObject();
            kernelObject.HandleType = handle_type;
            kernelObject.HandleName = handle_name;
            kernelObjects.Add(kernelObject);
            _sandboxPolicy.KernelObjects = kernelObjects.ToArray();
        }

        public void SetStdoutHandle(ulong hStdout)
        {
            throw new NotImplementedException("SetStdoutHandle cannot be called from .net");
        }

        public void SetStderrHandle(ulong hStderr)
        {
            throw new NotImplementedException("SetStderrHandle cannot be called from .net");
        }

        public void SetStdinHandle(ulong hStdin)
        {
            throw new NotImplementedException("SetStdinHandle cannot be called from .net");
        }
        #endregion
    }
}

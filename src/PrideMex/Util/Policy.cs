using System.Xml.Serialization;
using PrideMex.Hosting.Sandbox;

namespace PrideMex.Util.Policy
{
    /// <summary>
    /// A sandbox policy as an application's manifest.pol holds it (XML). Rules with file patterns
    /// may name environment variables.
    /// </summary>
    [XmlRoot("SandboxPolicy")]
    public class SandboxPolicy
    {
        public TokenLevel InitialTokenLevel = TokenLevel.USER_LOCKDOWN;
        public TokenLevel LockdownTokenLevel = TokenLevel.USER_LOCKDOWN;
        public JobLevel TargetJobLevel = JobLevel.JOB_LOCKDOWN;
        public uint UIExceptions;
        public IntegrityLevel InitialIntegrityLevel = IntegrityLevel.INTEGRITY_LEVEL_LOW;
        public IntegrityLevel DelayedIntegrityLevel = IntegrityLevel.INTEGRITY_LEVEL_LOW;
        public bool AlternateWinstation;
        public bool CreateAlternateDesktop;
        public bool DestroyAlternateDesktop;
        public string AppContainer;
        public string Capability;
        public long Mitigations;
        public long DelayedProcessMitigations;
        public bool SetStrictInterceptions;
        [XmlArrayItem("Rule")]
        public SandboxPolicyRule[] Rules;
        [XmlArrayItem("Dll")]
        public string[] DllToUnload;
        [XmlArrayItem("KernelObject")]
        public SandboxPolicyKernelObject[] KernelObjects;
    }

    /// <summary>What the target may do in one subsystem with the objects the pattern names.</summary>
    public class SandboxPolicyRule
    {
        public SubSystem SubSystem;
        public Semantics Semantics;
        public string Pattern;
    }

    /// <summary>A handle the target closes once it has started.</summary>
    public class SandboxPolicyKernelObject
    {
        public string HandleType;
        public string HandleName;
    }

    /// <summary>The subsystems a rule may name, by the names the policy code uses.</summary>
    public static class SubSystemTypes
    {
        public const SubSystem FileSystem = SubSystem.SUBSYS_FILES;
        public const SubSystem NamedPipes = SubSystem.SUBSYS_NAMED_PIPES;
        public const SubSystem Process = SubSystem.SUBSYS_PROCESS;
        public const SubSystem Registry = SubSystem.SUBSYS_REGISTRY;
        public const SubSystem Sync = SubSystem.SUBSYS_SYNC;
        public const SubSystem Handles = SubSystem.SUBSYS_HANDLES;
    }
}

using System;
using System.Runtime.InteropServices;

namespace PrideMex.Hosting.Sandbox
{
    /// <summary>How far the job object of a target process restricts it; the broker's numbering.</summary>
    public enum JobLevel
    {
        JOB_LOCKDOWN = 0,
        JOB_RESTRICTED,
        JOB_LIMITED_USER,
        JOB_INTERACTIVE,
        JOB_UNPROTECTED,
        JOB_NONE
    }

    /// <summary>The integrity level of a target process; the broker's numbering.</summary>
    public enum IntegrityLevel
    {
        INTEGRITY_LEVEL_SYSTEM = 0,
        INTEGRITY_LEVEL_HIGH,
        INTEGRITY_LEVEL_MEDIUM,
        INTEGRITY_LEVEL_MEDIUM_LOW,
        INTEGRITY_LEVEL_LOW,
        INTEGRITY_LEVEL_BELOW_LOW,
        INTEGRITY_LEVEL_UNTRUSTED,
        INTEGRITY_LEVEL_LAST
    }

    /// <summary>What a policy rule lets the target do with the objects its pattern names; the broker's numbering.</summary>
    public enum Semantics
    {
        FILES_ALLOW_ANY = 0,
        FILES_ALLOW_READONLY,
        FILES_ALLOW_QUERY,
        FILES_ALLOW_DIR_ANY,
        NAMEDPIPES_ALLOW_ANY,
        PROCESS_MIN_EXEC,
        PROCESS_ALL_EXEC,
        EVENTS_ALLOW_ANY,
        EVENTS_ALLOW_READONLY,
        REG_ALLOW_READONLY,
        REG_ALLOW_ANY
    }

    /// <summary>The process and thread of a spawned target.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESSINFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public UInt32 dwProcessId;
        public UInt32 dwThreadId;
    }

    /// <summary>The policy a target process is spawned under.</summary>
    public interface ITargetPolicy
    {
        void SetTokenLevel(TokenLevel initial, TokenLevel lockdown);
        void SetJobLevel(JobLevel job_level, uint ui_exceptions);
        void SetAlternateDesktop(bool alternate_winstation);
        void GetAlternateDesktop(out string alternate_desktop);
        void CreateAlternateDesktop(bool alternate_winstation);
        void DestroyAlternateDesktop();
        void SetIntegrityLevel(IntegrityLevel level);
        void SetDelayedIntegrityLevel(IntegrityLevel level);
        void SetAppContainer(string sid);
        void SetCapability(string sid);
        void SetProcessMitigations(ulong flags);
        void GetProcessMitigations(out ulong flags);
        void SetDelayedProcessMitigations(ulong flags);
        void GetDelayedProcessMitigations(out ulong flags);
        void SetStrictInterceptions();
        void AddRule(SubSystem subsystem, Semantics semantics, string pattern);
        void AddDllToUnload(string dll_name);
        void AddKernelObjectToClose(string handle_type, string handle_name);
        void SetStdoutHandle(ulong hStdout);
        void SetStderrHandle(ulong hStderr);
        void SetStdinHandle(ulong hStdin);
    }

    /// <summary>The broker's side: spawns target processes under a policy. Each call returns an HRESULT.</summary>
    public interface IBrokerServices
    {
        int InitBroker();
        int CreatePolicy(out ITargetPolicy policy);
        int SpawnTarget(string exe_path, string command_line, ITargetPolicy policy, ref PROCESSINFORMATION target);
        int WaitForAllTargets();
        int AddTargetPeer(IntPtr peer_process);
        int InstallAppContainer(string sid, string name);
        int UninstallAppContainer(string sid);
    }

    /// <summary>The target's side: lowers its own token once it has started. Each call returns an HRESULT.</summary>
    public interface ITargetServices
    {
        int InitTarget();
        int LowerToken();
        int GetState(out IProcessState process_state);
        int DuplicateHandle(IntPtr source_handle, UInt32 target_process_id, out IntPtr target_handle, UInt32 desired_access, Int32 options);
    }

    /// <summary>What a target process has done of its start.</summary>
    public interface IProcessState
    {
        int process_state { get; set; }
        void IsKernel32Loaded(out bool is_loaded);
        void InitCalled(out bool init_called);
        void RevertedToSelf(out bool reverted);
        void SetKernel32Loaded();
        void SetInitCalled();
        void SetRevertedToSelf();
    }
}

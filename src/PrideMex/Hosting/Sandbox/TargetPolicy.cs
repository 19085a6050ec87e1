/*
 * Builds a sandbox target policy by writing settings into a Schemas.TargetPolicy record, which
 * SandboxInterface.SpawnTarget reads through Policy and sends to the native side. Enum arguments
 * are stored as their integer values, and unsigned mitigation flags are stored as Int64 bit
 * patterns. List members grow by copying the current list into a new one and appending, so entries
 * keep call order and duplicates stay. The alternate-desktop getter and the standard-handle
 * setters throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox
{
    public class TargetPolicy : ITargetPolicy
    {
        private Schemas.TargetPolicy _targetPolicy;
        public Schemas.TargetPolicy Policy { get { return _targetPolicy; } }

        public TargetPolicy()
        {
            _targetPolicy = new Schemas.TargetPolicy();
        }

        /// <summary>
        /// Uses the given record directly, so edits made here appear in the caller's record and in
        /// what SpawnTarget sends.
        /// </summary>
        public TargetPolicy(Schemas.TargetPolicy policy)
        {
            _targetPolicy = policy;
        }
        
        /// <summary>
        /// Both token levels are written together; each call replaces both.
        /// </summary>
        public void SetTokenLevel(TokenLevel initial, TokenLevel lockdown)
        {
            _targetPolicy.InitialTokenLevel = (int)initial;
            _targetPolicy.LockdownTokenLevel = (int)lockdown;
        }

        /// <summary>
        /// ui_exceptions is stored unchanged alongside the job level.
        /// </summary>
        public void SetJobLevel(JobLevel job_level, uint ui_exceptions)
        {
            _targetPolicy.JobLevel = (int)job_level;
            _targetPolicy.UIExceptions = ui_exceptions; 
        }

        public void SetAlternateDesktop(bool alternate_winstation)
        {
            _targetPolicy.AlternateWinstation = alternate_winstation;
        }

        public void GetAlternateDesktop(out string alternate_desktop)
        {
            throw new NotImplementedException("GetAlternateDesktop cannot be called from .net");
        }

        public void CreateAlternateDesktop(bool alternate_winstation)
        {
            _targetPolicy.CreateAlternateDesktop = alternate_winstation;
        }

        /// <summary>
        /// Only sets a flag in the policy record; this method does nothing else.
        /// </summary>
        public void DestroyAlternateDesktop()
        {
            _targetPolicy.DestroyAlternateDesktop = true;
        }

        public void SetIntegrityLevel(IntegrityLevel level)
        {
            _targetPolicy.IntegrityLevel = (int)level;
        }

        public void SetDelayedIntegrityLevel(IntegrityLevel level)
        {
            _targetPolicy.DelayedIntegrityLevel = (int)level;
        }

        public void SetAppContainer(string sid)
        {
            _targetPolicy.AppContainer = sid;
        }

        public void SetCapability(string sid)
        {
            _targetPolicy.Capability = sid;
        }

        /// <summary>
        /// Bits survive the signed field unchanged in the default unchecked context. For example,
        /// 0x8000000000000000 is stored as Int64.MinValue, and GetProcessMitigations casts it back
        /// to the same UInt64.
        /// </summary>
        public void SetProcessMitigations(UInt64 flags)
        {
            _targetPolicy.Mitigations = (Int64)flags;
        }

        public void GetProcessMitigations(out UInt64 flags)
        {
            flags = (UInt64)_targetPolicy.Mitigations;
        }

        public void SetDelayedProcessMitigations(UInt64 flags)
        {
            _targetPolicy.DelayedProcessMitigations = (Int64)flags;
        }

        public void GetDelayedProcessMitigations(out UInt64 flags)
        {
            flags = (UInt64)_targetPolicy.DelayedProcessMitigations;
        }

        public void SetStrictInterceptions()
        {
            _targetPolicy.SetStrictInterceptions = true;
        }

        /// <summary>
        /// Builds a new list from the current rules plus the new rule, then replaces the field. A
        /// null Rules field is therefore treated as empty, and a list object obtained earlier from
        /// Rules is not changed.
        /// </summary>
        public void AddRule(SubSystem subsystem, Semantics semantics, string pattern)
        {
            List<Rule> ruleList = new List<Rule>();

            if (_targetPolicy.Rules != null)
            {
                ruleList.AddRange(_targetPolicy.Rules);
            }

            Rule rule = new Rule();
            rule.SubSystem = (int)subsystem;
            rule.Semantics = (int)semantics;
            rule.Pattern = pattern;

            ruleList.Add(rule);
            _targetPolicy.Rules = ruleList;

        }

        /// <summary>
        /// Same copy-and-append pattern as AddRule; names are not checked for null or duplicates.
        /// </summary>
        public void AddDllToUnload(string dll_name)
        {
            List<string> DllList = new List<string>();
            if (_targetPolicy.DllToUnload != null)
            {
                DllList.AddRange(_targetPolicy.DllToUnload);
            }

            DllList.Add(dll_name);

            _targetPolicy.DllToUnload = DllList;
        }

        /// <summary>
        /// Each call appends one type and name pair after copying any existing entries, leaving the
        /// earlier list object untouched.
        /// </summary>
        public void AddKernelObjectToClose(string handle_type, string handle_name)
        {
            List<KernelObject> kernelObjectList = new List<KernelObject>();

            if (_targetPolicy.KernelObject != null)
            {
                kernelObjectList.AddRange(_targetPolicy.KernelObject);
            }

            KernelObject kernel_object = new KernelObject();
            kernel_object.HandleType = handle_type;
            kernel_object.HandleName = handle_name;

            kernelObjectList.Add(kernel_object);
            _targetPolicy.KernelObject = kernelObjectList;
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
    }
}

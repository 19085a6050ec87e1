/*
 * Implements the broker and target service interfaces by turning each call into a single request
 * message for the native sandbox_wrapper.dll. Each method creates a fresh request and response
 * wrapper pair, picks one Request variant with makeSelection, and fills its fields. It then runs
 * the pair through RunWrapperMethod and reads the matching Response variant, whose hresult it
 * returns. Handles cross the boundary as 64-bit integers. Out values are built from the decoded
 * response, for example TargetPolicy and ProcessState wrappers around the decoded records.
 */
using System;
using System.Runtime.InteropServices;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox
{
    internal class SandboxInterface : IBrokerServices, ITargetServices
    {
        [DllImport("sandbox_wrapper.dll")]
        static extern private void Run(IntPtr pInBuffer, uint nInBufferSize, out IntPtr pOutBuffer, out uint pnOutBufferSize);

        [DllImport("sandbox_wrapper.dll")]
        static extern private void FreeBuffer(IntPtr pBuffer);

        /// <summary>
        /// Encodes the request, copies the bytes into unmanaged memory, calls Run, and decodes what
        /// comes back. The input buffer comes from AllocHGlobal and is released with FreeHGlobal,
        /// while the output buffer comes from the native side and goes back through its own
        /// FreeBuffer. The finally block frees both even when Run or Deserialize throws.
        /// </summary>
        private static void RunWrapperMethod(SandboxRequestWrapper request, SandboxResponseWrapper response)
        {
            byte[] buffer = request.Serialize();

            IntPtr pIn = IntPtr.Zero;
            IntPtr pOut = IntPtr.Zero;

            try
            {
                uint responseSize = 0;

                pIn = Marshal.AllocHGlobal(buffer.Length);
                Marshal.Copy(buffer, 0, pIn, buffer.Length);

                // Run sets pOut and responseSize. If it yields a null pointer or a size of zero,
                // Deserialize leaves the response as it was constructed.
                Run(pIn, (uint)buffer.Length, out pOut, out responseSize);
                // Decoding copies the native bytes into a managed array first, which is why
                // freeing pOut afterwards in the finally block loses nothing.
                response.Deserialize(pOut, responseSize);
            }
            finally
            {
                if (pIn != IntPtr.Zero)
                    Marshal.FreeHGlobal(pIn);

                if (pOut != IntPtr.Zero)
                    FreeBuffer(pOut);
            }
        }

        #region interface IBrokerServices

        public int InitBroker()
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.InitBroker);
            // The boolean only marks the chosen variant; no other data is sent with this request.
            request.Request.InitBroker = true;

            RunWrapperMethod(request, response);

            return response.Response.InitBroker.hresult;
        }

        public int CreatePolicy(out ITargetPolicy policy)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.CreatePolicy);
            request.Request.CreatePolicy = true;

            RunWrapperMethod(request, response);

            // Wraps the decoded policy record, so Set calls on the returned TargetPolicy edit that
            // record, and SpawnTarget later sends it back through Policy.
            policy = new TargetPolicy(response.Response.CreatePolicy.policy);

            return response.Response.CreatePolicy.hresult;
        }

        public int SpawnTarget(string exe_path, string command_line, ITargetPolicy policy,
                               ref PROCESSINFORMATION target)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.SpawnTarget);
            request.Request.SpawnTarget.ExePath = exe_path;
            request.Request.SpawnTarget.CommandLine = command_line;
            // A policy that is not this TargetPolicy type yields null and .Policy throws
            // NullReferenceException.
            request.Request.SpawnTarget.policy = (policy as TargetPolicy).Policy;

            RunWrapperMethod(request, response);

            // The 64-bit decoded fields are cast to UInt32 for ids and to IntPtr for handles. Only
            // these four fields of target are written; any other fields keep the caller's values.
            target.dwProcessId = (UInt32)response.Response.SpawnTarget.Processinfo.dwProcessId;
            target.dwThreadId = (UInt32)response.Response.SpawnTarget.Processinfo.dwThreadId;
            target.hProcess = (IntPtr)response.Response.SpawnTarget.Processinfo.hProcess;
            target.hThread = (IntPtr)response.Response.SpawnTarget.Processinfo.hThread;

            return response.Response.SpawnTarget.hresult;
        }

        public int WaitForAllTargets()
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.WaitForAllTargets);
            request.Request.WaitForAllTargets = true;

            RunWrapperMethod(request, response);

            return response.Response.WaitForAllTargets.hresult;
        }

        public int AddTargetPeer(IntPtr peer_process)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.AddTargetPeer);
            // The peer process handle travels as its 64-bit integer value.
            request.Request.AddTargetPeer = (Int64)peer_process;

            RunWrapperMethod(request, response);

            return response.Response.AddTargetPeer.hresult;
        }

        public int InstallAppContainer(string sid, string name)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.InstallAppContainer);
            request.Request.InstallAppContainer.sid = sid;
            request.Request.InstallAppContainer.name = name;

            RunWrapperMethod(request, response);

            return response.Response.InstallAppContainer.hresult;
        }

        public int UninstallAppContainer(string sid)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.UninstallAppContainer);
            request.Request.UninstallAppContainer = sid;

            RunWrapperMethod(request, response);

            return response.Response.UninstallAppContainer.hresult;
        }

        #endregion

        #region interface ITargetServices

        public int InitTarget()
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.InitTarget);
            request.Request.InitTarget = true;

            RunWrapperMethod(request, response);
            
            return response.Response.InitTarget.hresult;

        }

        public int LowerToken()
        {

            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.LowerToken);
            request.Request.LowerToken = true;

            RunWrapperMethod(request, response);
            
            return response.Response.LowerToken.hresult;
        }

        public int GetState(out IProcessState process_state)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.GetState);
            request.Request.GetState = true;

            RunWrapperMethod(request, response);

            // The returned wrapper holds the decoded record itself rather than a copy.
            process_state = new ProcessState(response.Response.GetState.ProcessState);

            return response.Response.GetState.hresult;
        }


        public int DuplicateHandle(IntPtr source_handle, UInt32 target_process_id, out IntPtr target_handle, UInt32 desired_access, Int32 options)
        {
            SandboxRequestWrapper request = new SandboxRequestWrapper();
            SandboxResponseWrapper response = new SandboxResponseWrapper();

            request.Request.makeSelection(Schemas.Request.SelectionId.DuplicateHandle);
            // The handle is widened to Int64, while the process id and access mask are cast to
            // Int32. In the default unchecked context, an access mask of 0x80000000 is therefore
            // sent as -2147483648.
            request.Request.DuplicateHandle.SourceHandle = (Int64)source_handle;
            request.Request.DuplicateHandle.TargetPID = (Int32)target_process_id;
            request.Request.DuplicateHandle.DesiredAccess = (Int32)desired_access;
            request.Request.DuplicateHandle.Options = options;

            RunWrapperMethod(request, response);

            target_handle = (IntPtr)response.Response.DuplicateHandle.TargetHandle; 

            return response.Response.DuplicateHandle.hresult;
        }

        #endregion
    }
}

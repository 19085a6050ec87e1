/*
 * Wraps a Schemas.ProcessState record behind the IProcessState interface. Getters report its three
 * flags through out parameters, the setters can only turn a flag on, and process_state reads and
 * writes the record's integer directly. The parameterless constructor starts from a fresh record,
 * while the other keeps the record it is given.
 */
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox
{
    public class ProcessState : IProcessState
    {
        private Schemas.ProcessState _processState;
        public Schemas.ProcessState State { get { return _processState; } }

        public ProcessState()
        {
            _processState = new Schemas.ProcessState();
        }

        /// <summary>
        /// Stores the given record itself, not a copy, so changes made through this wrapper change
        /// that same object; SandboxInterface.GetState passes its decoded response record here. A
        /// null record makes every member throw NullReferenceException.
        /// </summary>
        public ProcessState(Schemas.ProcessState processState)
        {
            _processState = processState;
        }

        #region IProcessState Members

        public int process_state { get { return _processState.process_state; } set { _processState.process_state = value; } }

        public void IsKernel32Loaded(out bool is_loaded)
        {
            is_loaded = _processState.Kernel32Loaded;
        }

        public void InitCalled(out bool init_called)
        {
            init_called = _processState.InitCalled;
        }

        public void RevertedToSelf(out bool reverted)
        {
            reverted = _processState.RevertedToSelf;
        }

        public void SetKernel32Loaded()
        {
            _processState.Kernel32Loaded = true;
        }

        public void SetInitCalled()
        {
            _processState.InitCalled = true;
        }

        public void SetRevertedToSelf()
        {
            _processState.RevertedToSelf = true;
        }

        #endregion
    }
}

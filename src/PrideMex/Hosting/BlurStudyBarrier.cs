/*
 * Makes a data-layer app and a study meet before either goes on. Each calls Wait with the same
 * monitor, marks its own side ready, merges PAC assembly names from its files if no caller has yet
 * left, wakes the other side, then blocks until both sides are ready. Only the first caller to
 * leave gets true. PacAssemblies returns a snapshot of the merged names.
 */
using System;
using System.Collections.Generic;

using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    class BlurStudyBarrier
    {
        private bool _isDataLayerAppReady = false;
        private bool _isStudyReady = false;
        private int _token = 0;
        /// <summary>
        /// Keys compare without regard to case, so names that differ only in case merge into one
        /// entry; key and value are the same name.
        /// </summary>
        private Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public IList<string> PacAssemblies
        {
            get
            {
                // Copies the keys so that later merges do not alter a list already returned.
                string[] paths = new string[_files.Keys.Count];
                _files.Keys.CopyTo(paths, 0);
                return paths;
            }
        }

        public bool Wait(
            object monitor,
            JaltetraFile[] files,
            bool isDataLayerApp)
        {
            lock (monitor)
            {
                if (isDataLayerApp)
                {
                    _isDataLayerAppReady = true;
                }
                else
                {
                    _isStudyReady = true;
                }

                // _token rises only as callers leave, so both parties merge their files. A call
                // made after both have left merges nothing and returns false.
                if (_token == 0)
                {
                    Merge(files);
                }

                // Wakes a party already blocked on the monitor so it can recheck both flags.
                System.Threading.Monitor.PulseAll(monitor);

                while (!_isStudyReady || !_isDataLayerAppReady)
                {
                    System.Threading.Monitor.Wait(monitor);
                }

                // The first caller to leave sees 1 and gets true; every later caller gets false.
                return ++_token == 1;
            }
        }

        private void Merge(JaltetraFile[] files)
        {
            // use only pac assemblies here because that's all we need
            foreach (JaltetraFile file in files)
            {
                if (file.IsPAC && !String.IsNullOrEmpty(file.FullAssemblyName))
                {
                    _files[file.FullAssemblyName] = file.FullAssemblyName;
                }
            }
        }
    }
}

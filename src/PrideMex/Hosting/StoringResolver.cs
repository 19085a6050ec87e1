/*
 * Resolves an assembly file by fetching it through the repository and loading it from the local
 * path, after first caching any satellite assembly of that file. When the file names a full
 * assembly identity, an assembly already loaded under that name is returned instead of loading a
 * second copy.
 */
namespace PrideMex.Hosting
{
    using System;
    using System.Reflection;
    using PrideMex.Util.Deployment;
    using PrideMex.Util;

    #region StoringResolver
    /// <summary>
    /// Resolver that stores resolved assemblies.
    /// </summary>
    internal class StoringResolver : AssemblyResolver
    {
        protected override System.Reflection.Assembly Resolve(JaltetraFile file)
        {
            // The satellite's local path is discarded; only the download matters.
            JaltetraFile satelliteJaltetraFile = GetSatelliteAssembly(file);
            if (satelliteJaltetraFile is not null)
            {
                // cache satellite assembly
                DownloadAndGetLocalPath(satelliteJaltetraFile);
            }

            string localFilePath = this.DownloadAndGetLocalPath(file);
            if (localFilePath is null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(file.FullAssemblyName))
            {
                // The lookup and the load run under a lock named by the full assembly name, and
                // names are compared ignoring case.
                using (NameLock.Aquire(file.FullAssemblyName))
                {
                    foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (string.Compare(loadedAssembly.FullName, file.FullAssemblyName, ignoreCase:true) == 0)
                        {
                            return loadedAssembly;
                        }
                    }

                    return Assembly.LoadFrom(localFilePath);
                }
            }

            return Assembly.LoadFrom(localFilePath);
        }

        /// <summary>
        /// Asks the repository for the file's local path, passing true as the last argument while
        /// the application is not yet ready.
        /// </summary>
        private string DownloadAndGetLocalPath(JaltetraFile file)
        {
            return Repository.DemandFilePath(
                Description,
                file,
                this.ApplicationReady == false);
        }
    }
    #endregion StoringResolver
}

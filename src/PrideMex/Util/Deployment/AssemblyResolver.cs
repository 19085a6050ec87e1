using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PrideMex.Hosting;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// Loads the assemblies of one application version in the calling app domain: the main one on
    /// request, the others as the domain asks for them. A file is looked up on the background
    /// invoker given at creation.
    /// </summary>
    public abstract class AssemblyResolver : IDisposable
    {
        private BackgroundInvoker _invoker;

        protected IApplicationRepository Repository { get; private set; }
        protected ApplicationDescription Description { get; private set; }
        protected bool ApplicationReady { get; private set; }

        public static AssemblyResolver Create(IApplicationRepository repository, ApplicationDescription description, BackgroundInvoker invoker)
        {
            AssemblyResolver resolver = new StoringResolver();
            resolver.Repository = repository;
            resolver.Description = description;
            resolver._invoker = invoker;
            AppDomain.CurrentDomain.AssemblyResolve += resolver.OnAssemblyResolve;
            return resolver;
        }

        public void SetApplicationReady()
        {
            ApplicationReady = true;
        }

        public Assembly LoadMainAssembly()
        {
            JaltetraFile main = Description.VersionManifest.Files.FirstOrDefault(
                f => string.Equals(f.AppRelativePath, Description.MainAssembly, StringComparison.OrdinalIgnoreCase));
            if (main == null)
            {
                throw new FileNotFoundException("The main assembly is not in the version manifest", Description.MainAssembly);
            }
            return Resolve(main);
        }

        /// <summary>The version's assembly the domain asks for, or null when it has none.</summary>
        public Assembly Resolve(ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            JaltetraFile file = Description.VersionManifest.Files.FirstOrDefault(
                f => !string.IsNullOrEmpty(f.FullAssemblyName)
                     && string.Equals(new AssemblyName(f.FullAssemblyName).Name, name, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return null;
            }
            bool canceled;
            return _invoker.Invoke<JaltetraFile, Assembly>(Resolve, file, out canceled);
        }

        protected abstract Assembly Resolve(JaltetraFile file);

        /// <summary>
        /// The resource assembly of the file for the current UI culture, when the version has one.
        /// </summary>
        protected JaltetraFile GetSatelliteAssembly(JaltetraFile file)
        {
            string culture = Thread.CurrentThread.CurrentUICulture.Name;
            if (string.IsNullOrEmpty(culture) || string.IsNullOrEmpty(file.FullAssemblyName))
            {
                return null;
            }
            // Manifest paths use backslashes, as FileProvider expects them.
            string satellite = culture + "\\" + new AssemblyName(file.FullAssemblyName).Name + ".resources.dll";
            return Description.VersionManifest.Files.FirstOrDefault(
                f => string.Equals(f.AppRelativePath, satellite, StringComparison.OrdinalIgnoreCase));
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                return Resolve(args);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return null;
            }
        }
    }

    /// <summary>Times a step of a launch and logs how long it took.</summary>
    public sealed class JaltetraStopwatch
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        private JaltetraStopwatch()
        {
        }

        public static JaltetraStopwatch StartNew()
        {
            return new JaltetraStopwatch();
        }

        public void Stop(string step)
        {
            _stopwatch.Stop();
            Logger.WriteLine(ILoggingLevel.Verbose, "{0}: {1} ms", step, _stopwatch.ElapsedMilliseconds);
        }
    }
}

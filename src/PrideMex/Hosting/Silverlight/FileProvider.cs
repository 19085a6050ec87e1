using System;

using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// Provides to the new file loading routines the logic needed
  /// to download and return the requested file.
  /// </summary>
  public abstract class FileProvider
  {
    /// <summary>
    /// Gets the provided _description of the application whose files the provider should
    /// retrieval.
    /// </summary>
    /// <seealso cref="ApplicationDescription"/>
    protected readonly ApplicationDescription _description;

    /// <summary>
    /// Construct a new instance of <see cref="FileProvider"/>.
    /// </summary>
    /// <param name="description">The application whose files the provider should retrieval.</param>
    /// <seealso cref="ApplicationDescription"/>
    protected FileProvider (ApplicationDescription description)
    {
      _description = description;
    }

    /// <summary>
    /// Finds the <see cref="JaltetraFile"/> identified by the given <paramref name="appRelativePath"/>
    /// and passes it to <see cref="Retrieve(JaltetraFile)"/>.  The relative path can be transformed
    /// before the version manifest is checked.
    /// </summary>
    public byte[] Retrieve (string appRelativePath)
    {
      try
      {
        // Paths are compared in backslash form. The manifest paths are assumed to be stored that
        // way, so "a/b.xap" matches "a\\b.xap".
        appRelativePath = appRelativePath.Replace('/', '\\');

        // The first entry that matches wins, compared ordinally and ignoring case. If the manifest
        // lists a path twice, the later entry is never served.
        foreach (JaltetraFile blpFile in _description.VersionManifest.Files)
        {
          if (string.Compare(blpFile.AppRelativePath, appRelativePath, StringComparison.OrdinalIgnoreCase) == 0)
          {
            return Retrieve(blpFile);
          }
        }
        // A file missing from the manifest lands in the catch below with every other failure.
        // Callers get null, never an exception.
        throw new Exception("Could not find file \"" + appRelativePath + "\" in version manifest");
      }
      catch (Exception e)
      {
        Logger.LogException(e);
        return null;
      }
    }

    /// <summary>
    /// Must be overridden by concrete implementations to provide the actual
    /// mechanism for retrieving the given file and returns a byte array containing
    /// the contents of that file.
    /// </summary>
    /// <param name="file">The file to retrieve.</param>
    /// <returns>
    /// A <see cref="byte"/>[].  If the file returns successfully,
    /// the array will be the contents of the requested file.
    /// </returns>
    protected abstract byte[] Retrieve (JaltetraFile file);

    /// <summary>
    /// Starts true and only ever drops to false. Derived providers can read it to stop any
    /// keep-alive work once the app has started.
    /// </summary>
    protected bool _keepAlive = true;
    public void NotifyAppStarted ()
    {
      _keepAlive = false;
    }
  }
}

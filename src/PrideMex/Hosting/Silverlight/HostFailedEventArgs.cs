using System;

using PrideMex.Util;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// Provides information about an failure from the silverlight host control.
  /// <para/>
  /// This <see cref="EventArgs"/> object carries information about the 
  /// application failure and the status code at the time of the failure.
  ///
  /// </summary>

  public class HostFailedEventArgs : EventArgs
  {
    /// <summary>
    /// Both fields are fixed at construction, so handlers all see the same codes.
    /// </summary>
    private readonly SlExitCode _exitCode;
    private readonly SlExitCode _statusCode;

    /// <summary>
    /// Construct a new instance of <see cref="HostFailedEventArgs"/>.
    /// </summary>
    /// <param name="exitCode">Query <see cref="ExitCode"/>.</param>
    /// <param name="statusCode">Query <see cref="StatusCode"/>.</param>
    public HostFailedEventArgs(SlExitCode exitCode, SlExitCode statusCode)
    {
      // The two codes are kept separately because the exit code and the status code can differ at
      // the moment of failure.
      _exitCode = exitCode;
      _statusCode = statusCode;
    }

    /// <summary>
    /// Gets the exit code.
    /// </summary>
    /// <seealso cref="SilverApplicationHost.ExitCode"/>.
    public SlExitCode ExitCode
    {
      get { return _exitCode; }
    }

    /// <summary>
    /// Gets the status code.
    /// </summary>
    /// <seealso cref="SilverApplicationHost.StatusCode"/>.
    public SlExitCode StatusCode
    {
      get { return _statusCode; }
    }
  }

}

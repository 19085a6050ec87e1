using System.Runtime.InteropServices;

using PrideMex.Util;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// This type is exposed to COM with a dual interface so the plugin host can call back into .NET.
  /// It reaches the ProcessSCMessageWrapper of the host's domain by reference.
  /// </summary>
  [ComVisible( true )]
  [ClassInterface( ClassInterfaceType.AutoDual )]
  public sealed class ScMessageIn : MarshalByRefObjectNoLifetime, IProcessSCMessage
  {
    private readonly SilverApplicationHost _host;

    public ScMessageIn( SilverApplicationHost host )
    {
      _host = host;
    }

    public void ProcessSCMessage( byte[] header, byte[] body )
    {
      // Incoming plugin messages are passed straight to the host without being copied or checked.
      _host.SendScMessage( header, body );
    }

    public void ProcessImageById( uint imageId, uint correlationId,
                                  [MarshalAs( UnmanagedType.BStr )] string imagePath,
                                  [MarshalAs( UnmanagedType.BStr )] string errorMessage )
    {
      _host.ImageSource.ProcessImageById( imageId, correlationId, imagePath, errorMessage );
    }
  }
}

/*
 * A COM-visible service provider for the plugin host. GetService returns the single ScMessageIn,
 * which wraps the host, when the name matches "IProcessSCMessage" exactly and case-sensitively,
 * and returns null for any other name.
 */
using System.Runtime.InteropServices;

using PrideMex.Util;

namespace PrideMex.Hosting.Silverlight
{
  [ComVisible( true )]
  [ClassInterface( ClassInterfaceType.AutoDual )]
  public sealed class ScServiceProvider : MarshalByRefObjectNoLifetime, ISCServiceProvider
  {
    private readonly ScMessageIn _messageIn;

    public ScServiceProvider( SilverApplicationHost host )
    {
      _messageIn = new ScMessageIn( host );
    }

    public ScMessageIn ProcessSCMessage
    {
      get { return _messageIn; }
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public object GetService( string serviceName )
    {
      if( serviceName == "IProcessSCMessage" )
      {
        return _messageIn;
      }
      return null;
    }
  }
}

/*
 * An exception carrying an integer ErrorCode and a UseFailedCode flag. Only the message-only
 * constructor sets UseFailedCode, and the other constructors leave it false. Constructors without
 * an errorCode argument leave ErrorCode at 0.
 */
using System;

using PrideMex.Util;

namespace PrideMex.Hosting.Silverlight
{
  class SilverLightApplicationException : Exception
  {
    public SilverLightApplicationException () { }

    public SilverLightApplicationException (String message)
      : base (message)
    {
      UseFailedCode = true;
    }

    public SilverLightApplicationException (int errorCode)
    {
      ErrorCode = errorCode;
    }

    public SilverLightApplicationException (int errorCode, String message)
      : base (message)
    {
      ErrorCode = errorCode;
    }
    public SilverLightApplicationException (int errorCode, String message, Exception innerException)
      : base (message, innerException)
    {
      ErrorCode = errorCode;
    }

    public int ErrorCode { get; private set; }
    public bool UseFailedCode { get; private set; }
  }
}

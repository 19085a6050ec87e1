using System;
using System.IO;
using System.Text;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// Message received in Silverlight
  /// </summary>
  public class InputMessage : BinaryReader
  {
    /// <summary>
    /// This is the outgoing message this reply answers. MsgId is taken from it, so a null orig
    /// makes MsgId throw.
    /// </summary>
    private readonly OutputMessage _orig;
    private object _state;

    /// <summary>
    /// Protected constructor for initializing base binary reader stream
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="orig"></param>
    protected internal InputMessage (Stream stream, OutputMessage orig)
      : base (stream)
    {
      _orig = orig;
    }

    /// <summary>
    /// Gets the message id
    /// </summary>
    public uint MsgId
    {
      get { return Orig.MsgId; }
    }

    /// <summary>
    /// Gets or sets any additional state for the message type
    /// </summary>
    public object State
    {
      get { return _state; }
      set { _state = value;}
    }

    /// <summary>
    /// Gets the output message that caused this return message
    /// </summary>
    public OutputMessage Orig
    {
      get { return _orig; }
    } 

    /// <summary>
    /// Extracts the length from the stream and then returns the string.
    /// </summary>
    /// <returns>UTF-8 string from the stream</returns>
    public virtual string ReadUTF8String ()
    {
      // A zero or negative length returns an empty string and consumes no bytes. This mirrors
      // WriteUTF8String, which writes 0 for both null and empty.
      int length = ReadInt32 ();
      if (length <= 0)
        return String.Empty;

      // ReadBytes returns fewer bytes at the end of the stream, so decoding with length will then
      // throw instead of returning a short string.
      byte[] bytes = ReadBytes (length);
      return Encoding.UTF8.GetString (bytes, 0, length);
    }

    /// <summary>
    /// Extracts the length(using 7-bit compressed integer format) from the stream and then returns the string.
    /// </summary>
    /// <returns>UTF-8 string from the stream</returns>
    public virtual string ReadUTF8CompLengthString ()
    {
      // The length is in the 7-bit variable-length form, one byte per 7 bits. For example, 300
      // takes two bytes, 0xAC 0x02.
      int length = Read7BitEncodedInt ();
      if (length <= 0)
        return String.Empty;

      byte[] bytes = ReadBytes (length);
      return Encoding.UTF8.GetString (bytes, 0, length);
    }

    /// <summary>
    /// Extracts compressed integer from the stream.
    /// </summary>
    /// <returns>Compressed integer.</returns>
    public virtual int ReadCompInt ()
    {
      return Read7BitEncodedInt ();
    }       
  }
}

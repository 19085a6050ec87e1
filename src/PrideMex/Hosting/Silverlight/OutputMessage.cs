using System.IO;
using System.Text;
using System.Threading;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// A message sent to Silverlight
  /// </summary>
  public class OutputMessage : BinaryWriter
  {
    /// <summary>
    /// The counter is shared across all messages and is incremented atomically. The value 0 is kept
    /// for messages without an id.
    /// </summary>
    private static long _nextId;
    private readonly uint _msgId;
    private object _state;

    /// <summary>
    /// Gets a message without an id
    /// </summary>
    public OutputMessage ()
      : this (0)
    {
    }

    /// <summary>
    /// Initializes an output message
    /// </summary>
    /// <param name="msgId">Gets the message id</param>
    public OutputMessage (uint msgId) : base (new MemoryStream ())
    {
      _msgId = msgId;
    }

    /// <summary>
    /// Gets the message id
    /// </summary>
    public uint MsgId
    {
      get { return _msgId; }
    }

    /// <summary>
    /// Gets or sets any additional state for the message type
    /// </summary>
    public object State
    {
      get { return _state; }
      set { _state = value; }
    }

    /// <summary>
    /// Writes a UTF8 string to the buffer.
    /// </summary>
    /// <param name="s">Input string</param>
    /// <remarks>
    /// Fixed length length is stored first (4 byte integer)
    /// and then the string.
    /// </remarks>
    public virtual void WriteUTF8String (string s)
    {
      if (string.IsNullOrEmpty (s))
      {
        // Null and empty strings both become a 4-byte zero length, so the reader cannot tell them
        // apart.
        Write (0);
        return;
      }

      byte[] bytes = Encoding.UTF8.GetBytes (s);
      // The length is a byte count, not a character count. For example, "é" writes a length of 2
      // and then two bytes.
      Write (bytes.Length);
      Write (bytes);
    }

    /// <summary>
    /// Writes a UTF8 string to the buffer.
    /// </summary>
    /// <param name="s">Input string</param>
    /// <remarks>
    /// Variable length length is stored first (using 7-bit compressed integer format)
    /// and then the string.
    /// </remarks>
    public virtual void WriteUTF8CompLengthString (string s)
    {
      if (string.IsNullOrEmpty (s))
      {
        // This writes a single zero byte. The reader returns an empty string for both null and
        // empty.
        Write7BitEncodedInt (0);
        return;
      }

      byte[] bytes = Encoding.UTF8.GetBytes (s);
      Write7BitEncodedInt (bytes.Length);
      Write (bytes);
    }

    /// <summary>
    /// Writes a compressed int to the stream.
    /// </summary>
    /// <param name="value">Value to write.</param>
    public virtual void WriteCompInt (int value)
    {
      Write7BitEncodedInt (value);
    }

    /// <summary>
    /// Gets the next message id.
    /// </summary>
    /// <returns>Unique id to assign to a message</returns>
    public static uint GetNextId ()
    {
      long nextId = Interlocked.Increment (ref _nextId);
      // When the counter passes uint.MaxValue it wraps back to 1, so 0 is never handed out. The
      // reset is not atomic, so two threads racing at the wrap can receive the same id.
      if (nextId > uint.MaxValue)
      {
        _nextId = 0;
        nextId = Interlocked.Increment (ref _nextId);
      }
      return (uint) nextId;
    }
  }
}

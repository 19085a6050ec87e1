/*
 * Holds topic-opening options as a data contract nested inside Subscribe: a close-end flag, a
 * participant count, owner and no-echo flags, and an open mode. The open mode is kept in an int
 * field and reaches JSON only as its enum name, through OpenModeString.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class OpenTopicParams
  {
    private bool d_IsCloseEnd;
    private int d_NumOfParticipants;
    private bool d_IsOwner;
    private bool d_NoEcho;
    private int d_OpenMode;
  
    public OpenTopicParams() {
      init();
    }
  
    [DataMember]
    public bool IsCloseEnd
    {
      get {
        return d_IsCloseEnd;
      }
      set {
        d_IsCloseEnd = value;
      }
    }
    
    [DataMember]
    public int NumOfParticipants
    {
      get {
        return d_NumOfParticipants;
      }
      set {
        d_NumOfParticipants = value;
      }
    }
    
    [DataMember]
    public bool IsOwner
    {
      get {
        return d_IsOwner;
      }
      set {
        d_IsOwner = value;
      }
    }
    
    [DataMember]
    public bool NoEcho
    {
      get {
        return d_NoEcho;
      }
      set {
        d_NoEcho = value;
      }
    }
    

    // User type will not participate in Serialization/Deserialization.
    public OpenTopicMode OpenMode
    {
      get {
        return (OpenTopicMode)d_OpenMode;
      }
      set {
        d_OpenMode = (int)value;
      }
    }
    
    /// <summary>
    /// Serialized under the member name OpenMode. Reading formats the enum, which gives the member
    /// name, or the digits for an int with no named member. Writing uses Enum.Parse, which accepts
    /// either form and throws on null or an unknown name.
    /// </summary>
    [DataMember(Name = "OpenMode")]
    public string OpenModeString
    {
      get {
        return String.Format("{0}", OpenMode);
      }
      set {
        OpenMode = (OpenTopicMode) Enum.Parse(typeof(OpenTopicMode), value);
      }
    }

    public override bool Equals(object o)
    {
      OpenTopicParams other = o as OpenTopicParams;
      if (other == null) return false;

      // All five fields are value types, so every one is compared and the result does not depend
      // on which side calls.
      if (d_IsCloseEnd != other.d_IsCloseEnd) return false;
      if (d_NumOfParticipants != other.d_NumOfParticipants) return false;
      if (d_IsOwner != other.d_IsOwner) return false;
      if (d_NoEcho != other.d_NoEcho) return false;
      if (d_OpenMode != other.d_OpenMode) return false;
      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_IsCloseEnd = false;
      d_NumOfParticipants = 0;
      d_IsOwner = false;
      d_NoEcho = false;
      d_OpenMode = 0;
    }
  }
}

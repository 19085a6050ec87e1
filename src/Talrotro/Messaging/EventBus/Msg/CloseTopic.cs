/*
 * Data contract naming a session id and topic, carried as the CloseTopic choice of Request; both
 * strings start empty when constructed.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class CloseTopic
  {
    private string d_SessionId;
    private string d_Topic;
  
    public CloseTopic() {
      init();
    }
  
    [DataMember]
    public string SessionId
    {
      get {
        return d_SessionId;
      }
      set {
        d_SessionId = value;
      }
    }
    
    [DataMember]
    public string Topic
    {
      get {
        return d_Topic;
      }
      set {
        d_Topic = value;
      }
    }

    public override bool Equals(object o)
    {
      CloseTopic other = o as CloseTopic;
      if (other == null) return false;

      // Only fields that are non-null on this instance are compared with the other's, using
      // ordinal string equality.
      if (d_SessionId != null && !d_SessionId.Equals(other.d_SessionId)) return false;
      if (d_Topic != null && !d_Topic.Equals(other.d_Topic)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_SessionId = "";
      d_Topic = "";
    }
  }
}

/*
 * Data contract for an unsubscribe message, carried as the Unsubscribe choice of Request, holding
 * a session id, a topic and an id. All three start empty when constructed but stay null when
 * missing from deserialized JSON.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class Unsubscribe
  {
    private string d_SessionId;
    private string d_Topic;
    private string d_Id;
  
    public Unsubscribe() {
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
    
    [DataMember]
    public string Id
    {
      get {
        return d_Id;
      }
      set {
        d_Id = value;
      }
    }

    public override bool Equals(object o)
    {
      Unsubscribe other = o as Unsubscribe;
      if (other == null) return false;

      // Each field is compared only when it is non-null on this instance, using ordinal string
      // equality.
      if (d_SessionId != null && !d_SessionId.Equals(other.d_SessionId)) return false;
      if (d_Topic != null && !d_Topic.Equals(other.d_Topic)) return false;
      if (d_Id != null && !d_Id.Equals(other.d_Id)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_SessionId = "";
      d_Topic = "";
      d_Id = "";
    }
  }
}

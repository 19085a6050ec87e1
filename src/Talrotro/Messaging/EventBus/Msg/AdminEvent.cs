/*
 * Holds an administrative event message: an event type, session id, topic and a list of name/value
 * Property items. It is a data contract, so Request and Response can carry it as JSON. The
 * constructor sets every string to empty and the list to an empty List. DataContractJsonSerializer
 * does not run constructors when reading, so members absent from the JSON stay null.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class AdminEvent
  {
    private string d_EventType;
    private string d_SessionId;
    private string d_Topic;
    private IList<Property> d_Properties;
  
    public AdminEvent() {
      init();
    }
  
    [DataMember]
    public string EventType
    {
      get {
        return d_EventType;
      }
      set {
        d_EventType = value;
      }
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
    public IList<Property> Properties
    {
      get {
        return d_Properties;
      }
      set {
        d_Properties = value;
      }
    }

    public override bool Equals(object o)
    {
      AdminEvent other = o as AdminEvent;
      if (other == null) return false;

      // A field that is null on this instance is not compared. Properties match when both lists
      // are null, or when both are non-null with the same Count; the items themselves are not
      // compared.
      if (d_EventType != null && !d_EventType.Equals(other.d_EventType)) return false;
      if (d_SessionId != null && !d_SessionId.Equals(other.d_SessionId)) return false;
      if (d_Topic != null && !d_Topic.Equals(other.d_Topic)) return false;
      if ((d_Properties != null || other.d_Properties != null) &&
          ((d_Properties == null || other.d_Properties == null) ||
          (d_Properties.Count != other.d_Properties.Count))) return false;

      return true;
    }

    /// <summary>
    /// Uses the reference-based hash from object, not the field values.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_EventType = "";
      d_SessionId = "";
      d_Topic = "";
      d_Properties = new List<Property>();
    }
  }
}

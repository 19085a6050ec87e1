/*
 * Data contract for a publish message, carried as the Publish choice of Request. It holds a
 * session id, a topic, publisher and target ids, and the content as a single string. The
 * constructor sets all five strings to empty; deserialized instances keep null for members the
 * JSON leaves out.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class Publish
  {
    private string d_SessionId;
    private string d_Topic;
    private string d_PublisherId;
    private string d_TargetId;
    private string d_Content;
  
    public Publish() {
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
    public string PublisherId
    {
      get {
        return d_PublisherId;
      }
      set {
        d_PublisherId = value;
      }
    }
    
    [DataMember]
    public string TargetId
    {
      get {
        return d_TargetId;
      }
      set {
        d_TargetId = value;
      }
    }
    
    [DataMember]
    public string Content
    {
      get {
        return d_Content;
      }
      set {
        d_Content = value;
      }
    }

    public override bool Equals(object o)
    {
      Publish other = o as Publish;
      if (other == null) return false;

      // Each field is compared only when it is non-null here, so an instance whose fields are all
      // null equals any other Publish.
      if (d_SessionId != null && !d_SessionId.Equals(other.d_SessionId)) return false;
      if (d_Topic != null && !d_Topic.Equals(other.d_Topic)) return false;
      if (d_PublisherId != null && !d_PublisherId.Equals(other.d_PublisherId)) return false;
      if (d_TargetId != null && !d_TargetId.Equals(other.d_TargetId)) return false;
      if (d_Content != null && !d_Content.Equals(other.d_Content)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Called only from the constructor; DataContractJsonSerializer skips constructors, so it does
    /// not run for deserialized messages.
    /// </summary>
    private void init() {
      d_SessionId = "";
      d_Topic = "";
      d_PublisherId = "";
      d_TargetId = "";
      d_Content = "";
    }
  }
}

/*
 * Data contract for a subscribe message, carried as the Subscribe choice of Request. It holds a
 * session id, a topic, an id, and optional OpenTopicParams nested as a JSON object.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class Subscribe
  {
    private string d_SessionId;
    private string d_Topic;
    private string d_Id;
    /// <summary>
    /// Starts null and stays null unless it is set or present in received JSON.
    /// </summary>
    private OpenTopicParams d_OpenTopicParams;
  
    public Subscribe() {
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
    
    [DataMember]
    public OpenTopicParams OpenTopicParams
    {
      get {
        return d_OpenTopicParams;
      }
      set {
        d_OpenTopicParams = value;
      }
    }

    public override bool Equals(object o)
    {
      Subscribe other = o as Subscribe;
      if (other == null) return false;

      if (d_SessionId != null && !d_SessionId.Equals(other.d_SessionId)) return false;
      if (d_Topic != null && !d_Topic.Equals(other.d_Topic)) return false;
      if (d_Id != null && !d_Id.Equals(other.d_Id)) return false;
      // OpenTopicParams is compared by value through its own Equals. When it is null here it is
      // skipped like the string fields, so any other value matches.
      if (d_OpenTopicParams != null && !d_OpenTopicParams.Equals(other.d_OpenTopicParams)) return false;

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
      d_OpenTopicParams = null;
    }
  }
}

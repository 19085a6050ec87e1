/*
 * Models a client request as a tagged union over six message types: SelectionId names the active
 * type and d_selection holds the instance. A choice is made by makeSelection, which creates a
 * fresh default instance, or by a typed property setter, which stores a given one. The typed
 * getters check the tag before casting. ToJson and FromJson convert to and from a one-key JSON
 * object such as {"Publish":{...}}, writing the key by hand and the value with
 * DataContractJsonSerializer.
 */
using System;
using System.Text;
using System.IO;

#pragma warning disable 1591

namespace Talrotro.Messaging.EventBus.Msg
{
  public class Request
  {
    public Request()
    {
      reset();
    }

    /// <summary>
    /// Shallow copy: the new Request shares the same selected message object, so changing its
    /// fields shows in both.
    /// </summary>
    public object Clone()
    {
      Request typeInstanceCopy = new Request();

      typeInstanceCopy.d_selectionId = this.d_selectionId;
      typeInstanceCopy.d_selection   = this.d_selection;

      return typeInstanceCopy;
    }

    /// <summary>
    /// These values are the ints that makeSelection(int) accepts and selectionId() returns;
    /// Undefined (-1) means no choice has been made.
    /// </summary>
    public enum SelectionId
    {
      Undefined = -1,
      Connect = 0,
      Publish = 1,
      Subscribe = 2,
      Unsubscribe = 3,
      CloseTopic = 4,
      AdminEvent = 5,
    }

    /// <summary>
    /// d_selectionId and d_selection are always assigned together, though d_selection can still be
    /// null after a typed setter is given null.
    /// </summary>
    private SelectionId d_selectionId;
    private Object d_selection;

    public void reset()
    {
      d_selectionId = SelectionId.Undefined;
      d_selection = null;
    }

    public int selectionId()
    {
      return (int)d_selectionId;
    }

    public SelectionId GetSelectionId()
    {
      return d_selectionId;
    }

    /// <summary>
    /// Returns 0 after replacing the selection with a new default instance. Returns -1, leaving the
    /// current state untouched, when the number names no type: for example 2 selects a new
    /// Subscribe, while -1 or 6 return -1.
    /// </summary>
    public int makeSelection(int selectionId)
    {
      switch ((SelectionId)selectionId) {
      case SelectionId.Connect: {
        d_selectionId = SelectionId.Connect;
        d_selection = new Connect();
        break;
      }
      case SelectionId.Publish: {
        d_selectionId = SelectionId.Publish;
        d_selection = new Publish();
        break;
      }
      case SelectionId.Subscribe: {
        d_selectionId = SelectionId.Subscribe;
        d_selection = new Subscribe();
        break;
      }
      case SelectionId.Unsubscribe: {
        d_selectionId = SelectionId.Unsubscribe;
        d_selection = new Unsubscribe();
        break;
      }
      case SelectionId.CloseTopic: {
        d_selectionId = SelectionId.CloseTopic;
        d_selection = new CloseTopic();
        break;
      }
      case SelectionId.AdminEvent: {
        d_selectionId = SelectionId.AdminEvent;
        d_selection = new AdminEvent();
        break;
      }
      default:
        return -1;
      }

      return 0;
    }

    /// <summary>
    /// Wraps the int form and turns its -1 result into an ArgumentException, which is what passing
    /// Undefined gives.
    /// </summary>
    public void makeSelection(SelectionId selectionId)
    {
      if (makeSelection((int)selectionId) < 0) {
        throw new ArgumentException("Invalid selectionId");
      }
    }

    public Object Selection {
      get {
        return d_selection;
      }
    }

    /// <summary>
    /// The getter throws SystemException unless Connect is the active choice; the setter switches
    /// the choice to Connect whatever was there before. The other five typed properties follow the
    /// same pattern.
    /// </summary>
    public Connect Connect
    {
      get {
        if (d_selectionId == SelectionId.Connect) {
          return (Connect)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.Connect;
        d_selection = value;
      }
    }

    public Publish Publish
    {
      get {
        if (d_selectionId == SelectionId.Publish) {
          return (Publish)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.Publish;
        d_selection = value;
      }
    }

    public Subscribe Subscribe
    {
      get {
        if (d_selectionId == SelectionId.Subscribe) {
          return (Subscribe)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.Subscribe;
        d_selection = value;
      }
    }

    public Unsubscribe Unsubscribe
    {
      get {
        if (d_selectionId == SelectionId.Unsubscribe) {
          return (Unsubscribe)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.Unsubscribe;
        d_selection = value;
      }
    }

    public CloseTopic CloseTopic
    {
      get {
        if (d_selectionId == SelectionId.CloseTopic) {
          return (CloseTopic)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.CloseTopic;
        d_selection = value;
      }
    }

    public AdminEvent AdminEvent
    {
      get {
        if (d_selectionId == SelectionId.AdminEvent) {
          return (AdminEvent)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.AdminEvent;
        d_selection = value;
      }
    }

    /// <summary>
    /// Two Requests are equal only when their tags match and the selected objects are equal by
    /// their own Equals, or both selections are null. A Request never equals an object of another
    /// type.
    /// </summary>
    public override Boolean Equals(object o)
    {
      if (!(o is Request)) {
        return false;
      }
      Request rhs = (Request)o;
      if (d_selectionId != rhs.d_selectionId) {
        return false;
      }
      if (d_selection != null) {
        return d_selection.Equals(rhs.d_selection);
      }
      else {
        return rhs.d_selection == null;
      }
    }

    /// <summary>
    /// Reference-based hash from object, not derived from the tag or the selection.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Builds {"Name":&lt;object&gt;} in one MemoryStream: the StreamWriter writes the brace and
    /// key, then the serializer writes the object straight into the same stream.
    /// </summary>
    public string ToJson()
    {
      using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        using (System.IO.StreamWriter sw = new StreamWriter(ms))
        {
          sw.Write("{");
          switch(this.GetSelectionId()){
            case SelectionId.Connect:
              sw.Write("\"Connect\":");
              // Flushing moves the buffered key bytes into the stream before the serializer
              // appends; otherwise the object JSON would land before the key.
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnect = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Connect));
              serializerConnect.WriteObject(ms, this.Connect);
              
              break;
            case SelectionId.Subscribe:
              sw.Write("\"Subscribe\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerSubscribe = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Subscribe));
              serializerSubscribe.WriteObject(ms, this.Subscribe);
              
              break;
            case SelectionId.Unsubscribe:
              sw.Write("\"Unsubscribe\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerUnsubscribe = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Unsubscribe));
              serializerUnsubscribe.WriteObject(ms, this.Unsubscribe);
              
              break;
            case SelectionId.Publish:
              sw.Write("\"Publish\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerPublish = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Publish));
              serializerPublish.WriteObject(ms, this.Publish);
              
              break;
            case SelectionId.CloseTopic:
              sw.Write("\"CloseTopic\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerCloseTopic = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.CloseTopic));
              serializerCloseTopic.WriteObject(ms, this.CloseTopic);
              
              break;
            case SelectionId.AdminEvent:
              sw.Write("\"AdminEvent\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.AdminEvent));
              serializerAdminEvent.WriteObject(ms, this.AdminEvent);
              
              break;
            // Undefined, or any tag value without a case, ends here with NotSupportedException.
            default:
              throw new NotSupportedException(String.Format("Msg type not supported - {0}",d_selectionId));
          }
          sw.Write("}");
        }
        // Disposing the writer flushed the closing brace and closed the stream; ToArray still
        // returns the bytes of a closed MemoryStream.
        byte[] json = ms.ToArray();

        return System.Text.Encoding.UTF8.GetString(json);     
      }
    }
    
    /// <summary>
    /// Reverses ToJson by position. The text between the first '{' and the next ':' is the type
    /// name, and the text between that ':' and the last '}' is handed to the serializer. Example:
    /// {"Publish":{"Topic":"t"}} gives start 1, separator 10, name Publish and body {"Topic":"t"}.
    /// </summary>
    public void FromJson(string jsonString)
    {
      jsonString = jsonString.Trim();

      if (!jsonString.StartsWith("{"))
        throw new InvalidDataException();

      //Get Message Type
      int start = jsonString.IndexOf('{');
      start++;
      int separator = jsonString.IndexOf(':',start);
      // If no ':' follows the brace, separator is -1 and Substring throws
      // ArgumentOutOfRangeException; surrounding spaces and quotes are trimmed from the name.
      string typeOfMsg = jsonString.Substring(start,separator-start).Trim().Trim(new char[]{'\"'});

      //Remove Extra informations
      separator++;
      int end = jsonString.LastIndexOf("}");
      string jsonStringClean = jsonString.Substring(separator, end-separator);
      MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonStringClean));
      // Each case assigns through the typed setter, which also sets the tag. An unknown name
      // throws NotSupportedException before any state changes, and a body the serializer rejects
      // throws from ReadObject.
      switch(typeOfMsg){
        case "Connect": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Connect));
          this.Connect = serializer.ReadObject(ms) as Msg.Connect;
          break;
        }
        case "Subscribe": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Subscribe));
          this.Subscribe = serializer.ReadObject(ms) as Msg.Subscribe;
          break;
        }
        case "Unsubscribe": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Unsubscribe));
          this.Unsubscribe = serializer.ReadObject(ms) as Msg.Unsubscribe;
          break;
        }
        case "Publish": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.Publish));
          this.Publish = serializer.ReadObject(ms) as Msg.Publish;
          break;
        }
        case "CloseTopic": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.CloseTopic));
          this.CloseTopic = serializer.ReadObject(ms) as Msg.CloseTopic;
          break;
        }
        case "AdminEvent": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.AdminEvent));
          this.AdminEvent = serializer.ReadObject(ms) as Msg.AdminEvent;
          break;
        }
        default:
          throw new NotSupportedException(String.Format("Msg type not supported - {0}",typeOfMsg));
      }
    }
  }
}

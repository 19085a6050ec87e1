/*
 * Defines the reply side of the protocol: two plain result types and a union over them.
 * GenericResponse carries a code and description, ConnectResponse an id and broker id, and
 * Response chooses one of these or an AdminEvent. Response works like Request: makeSelection or a
 * typed setter picks the choice, typed getters check the tag, and ToJson and FromJson map it to a
 * one-key JSON object such as {"ConnectResponse":{...}}.
 */
using System;
using System.Text;
using System.IO;

#pragma warning disable 1591

namespace Talrotro.Messaging.EventBus.Msg
{
  /// <summary>
  /// Has no DataContract attribute, so DataContractJsonSerializer treats it as a plain type and
  /// serializes its public read/write properties, Code and Description.
  /// </summary>
  public class GenericResponse
  {
    private int d_Code;
    private string d_Description;
  
    public GenericResponse() {
      init();
    }
  
    public int Code
    {
      get {
        return d_Code;
      }
      set {
        d_Code = value;
      }
    }
    
    public string Description
    {
      get {
        return d_Description;
      }
      set {
        d_Description = value;
      }
    }

    /// <summary>
    /// Code is always compared; Description only when it is non-null on this instance.
    /// </summary>
    public override bool Equals(object o)
    {
      GenericResponse other = o as GenericResponse;
      if (other == null) return false;

      if (d_Code != other.d_Code) return false;
      if (d_Description != null && !d_Description.Equals(other.d_Description)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_Code = 0;
      d_Description = "";
    }
  }
  /// <summary>
  /// Also serialized as a plain type through its two public read/write properties; both start empty
  /// when constructed.
  /// </summary>
  public class ConnectResponse
  {
    private string d_Id;
    private string d_BrokerId;
  
    public ConnectResponse() {
      init();
    }
  
    public string Id
    {
      get {
        return d_Id;
      }
      set {
        d_Id = value;
      }
    }
    
    public string BrokerId
    {
      get {
        return d_BrokerId;
      }
      set {
        d_BrokerId = value;
      }
    }

    public override bool Equals(object o)
    {
      ConnectResponse other = o as ConnectResponse;
      if (other == null) return false;

      // Null fields on this instance are skipped, so a ConnectResponse with a null Id matches any
      // Id.
      if (d_Id != null && !d_Id.Equals(other.d_Id)) return false;
      if (d_BrokerId != null && !d_BrokerId.Equals(other.d_BrokerId)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_Id = "";
      d_BrokerId = "";
    }
  }
  
  public class Response
  {
    public Response()
    {
      reset();
    }

    /// <summary>
    /// Shallow copy; the clone and the original refer to the same selected object.
    /// </summary>
    public object Clone()
    {
      Response typeInstanceCopy = new Response();

      typeInstanceCopy.d_selectionId = this.d_selectionId;
      typeInstanceCopy.d_selection   = this.d_selection;

      return typeInstanceCopy;
    }

    /// <summary>
    /// An int from one union selects a different type in the other: 2 is AdminEvent here but
    /// Subscribe in Request.SelectionId.
    /// </summary>
    public enum SelectionId
    {
      Undefined = -1,
      GenericResponse = 0,
      ConnectResponse = 1,
      AdminEvent = 2,
    }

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
    /// Returns 0 after installing a fresh default instance, or -1 with the state unchanged for any
    /// int outside 0 to 2, such as 3.
    /// </summary>
    public int makeSelection(int selectionId)
    {
      switch ((SelectionId)selectionId) {
      case SelectionId.GenericResponse: {
        d_selectionId = SelectionId.GenericResponse;
        d_selection = new GenericResponse();
        break;
      }
      case SelectionId.ConnectResponse: {
        d_selectionId = SelectionId.ConnectResponse;
        d_selection = new ConnectResponse();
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
    /// Throws ArgumentException where the int form returns -1, as it does for Undefined.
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
    /// The getter throws SystemException unless GenericResponse is active; the setter switches the
    /// tag even for a null value. ConnectResponse and AdminEvent work the same way.
    /// </summary>
    public GenericResponse GenericResponse
    {
      get {
        if (d_selectionId == SelectionId.GenericResponse) {
          return (GenericResponse)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.GenericResponse;
        d_selection = value;
      }
    }

    public ConnectResponse ConnectResponse
    {
      get {
        if (d_selectionId == SelectionId.ConnectResponse) {
          return (ConnectResponse)d_selection;
        }
        throw new System.SystemException("Invalid Selection");
      }
      set {
        d_selectionId = SelectionId.ConnectResponse;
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
    /// The tags must match; then the selections are compared with their own Equals, or must both be
    /// null.
    /// </summary>
    public override Boolean Equals(object o)
    {
      if (!(o is Response)) {
        return false;
      }
      Response rhs = (Response)o;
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

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Writes the brace and key with the StreamWriter, flushes, lets the serializer append the
    /// object to the same MemoryStream, then writes the closing brace. Disposing the writer flushes
    /// that brace and closes the stream, and ToArray still returns its bytes.
    /// </summary>
    public string ToJson()
    {
      using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // UTF8Encoding(false) writes no byte order mark, so the first decoded character is the '{'
        // that FromJson checks for.
        using (System.IO.StreamWriter sw = new StreamWriter(ms, new System.Text.UTF8Encoding(false)))
        {
          sw.Write("{");
          switch(this.GetSelectionId()){
            case SelectionId.GenericResponse:
              sw.Write("\"GenericResponse\":");
              // Without this flush the key would still sit in the writer's buffer when the
              // serializer writes, and the object would come before it.
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerGenericResponse = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.GenericResponse));
              serializerGenericResponse.WriteObject(ms, this.GenericResponse);
              
              break;
            case SelectionId.ConnectResponse:
              sw.Write("\"ConnectResponse\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnectResponse = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.ConnectResponse));
              serializerConnectResponse.WriteObject(ms, this.ConnectResponse);
              
              break;
            case SelectionId.AdminEvent:
              sw.Write("\"AdminEvent\":");
              sw.Flush();
              System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.AdminEvent));
              serializerAdminEvent.WriteObject(ms, this.AdminEvent);
              
              break;
            // Undefined, or any tag without a case, throws NotSupportedException.
            default:
              throw new NotSupportedException(String.Format("Msg type not supported - {0}",d_selectionId));
          }
          sw.Write("}");
        }
        byte[] json = ms.ToArray();

        return System.Text.Encoding.UTF8.GetString(json);     
      }
    }
    
    /// <summary>
    /// Splits the envelope by position: the name lies between the first '{' and the next ':', and
    /// the body between that ':' and the last '}'. Example: {"AdminEvent":{"Topic":"t"}} gives
    /// start 1, separator 13, name AdminEvent and body {"Topic":"t"}.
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
      // With no ':' after the brace, separator is -1 and Substring throws
      // ArgumentOutOfRangeException.
      string typeOfMsg = jsonString.Substring(start,separator-start).Trim().Trim(new char[]{'\"'});

      //Remove Extra informations
      separator++;
      int end = jsonString.LastIndexOf("}");
      string jsonStringClean = jsonString.Substring(separator, end-separator);
      MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonStringClean));
      // Each case sets the result through the typed setter, so the tag follows; an unknown name
      // throws NotSupportedException with the state untouched.
      switch(typeOfMsg){
        case "GenericResponse": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.GenericResponse));
          this.GenericResponse = serializer.ReadObject(ms) as Msg.GenericResponse;
          break;
        }
        case "ConnectResponse": {
          System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Msg.ConnectResponse));
          this.ConnectResponse = serializer.ReadObject(ms) as Msg.ConnectResponse;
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

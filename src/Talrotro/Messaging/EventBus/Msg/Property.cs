/*
 * A name/value string pair, used as the items of AdminEvent.Properties; both strings start empty
 * when constructed but stay null if absent from deserialized JSON.
 */
using System;
using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
  [DataContract]
  public class Property
  {
    private string d_Name;
    private string d_Value;
  
    public Property() {
      init();
    }
  
    [DataMember]
    public string Name
    {
      get {
        return d_Name;
      }
      set {
        d_Name = value;
      }
    }
    
    [DataMember]
    public string Value
    {
      get {
        return d_Value;
      }
      set {
        d_Value = value;
      }
    }

    public override bool Equals(object o)
    {
      Property other = o as Property;
      if (other == null) return false;

      // Fields that are null on this instance are skipped, so a Property with a null Name matches
      // any Name on the other.
      if (d_Name != null && !d_Name.Equals(other.d_Name)) return false;
      if (d_Value != null && !d_Value.Equals(other.d_Value)) return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private void init() {
      d_Name = "";
      d_Value = "";
    }
  }
}

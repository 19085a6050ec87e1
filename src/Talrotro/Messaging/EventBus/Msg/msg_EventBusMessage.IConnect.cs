/*
 * Data contract for the Connect request body, carrying one serializable Id that starts as an empty
 * string.
 */
using System;
using System.Runtime.Serialization; 
 
namespace Talrotro.Messaging.EventBus.Msg
{
    [DataContractAttribute]
    public class Connect
    {
        private String d_Id;

        #region Public Interface
        public Connect() {
            init();
        }

        [DataMember]
        public String Id
        {
            get {
                return d_Id;
            }

            set {
                d_Id = value;
            }
        }
        #endregion

        #region System.Object overrides

        /// <summary>
        /// Equality looks only at Id. When this Id is null, any other Connect counts as equal;
        /// otherwise the ids must match by string.Equals. The hash code comes from
        /// Object.GetHashCode, not from Id.
        /// </summary>
        public override bool Equals(object o) {
            if (o is Connect) {
                Connect other = (Connect)o;
                if (null != d_Id && !d_Id.Equals(other.d_Id)) {
                    return false;
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        #endregion

        #region Private Methods

        private void init() {
                d_Id = "";
        }

        #endregion
    } // class Connect
} // namespace Talrotro.Messaging.EventBus.Msg

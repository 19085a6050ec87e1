/*
 * Holds a choice type with at most one active selection. The only defined selection,
 * ShellExecution, carries a string, and Undefined (-1) marks that nothing is chosen. The active
 * selection id and its value live in two fields that are always set together by makeSelection, the
 * ShellExecution setter and reset. accessSelection and manipulateSelection switch on the stored id
 * and return -1 when nothing is selected. A new instance starts Undefined with a null value.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    public class SandboxRequest :
                                  Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableChoice {
        public SandboxRequest() {
            // Starts Undefined with no value, so the ShellExecution getter throws until something
            // is selected.
            reset();
        }
        public Object Clone () {
            SandboxRequest result = new SandboxRequest();
            // Copies the id and the value reference together, so the copy has the same selection.
            result.d_selectionId = d_selectionId;
            result.d_selection = d_selection;
            return result;
        }
        public enum SelectionId {
            Undefined = -1
            , ShellExecution = 0
        };

        public const String CLASS_NAME = "SandboxRequest";

        public const int NUM_SELECTIONS = 1;

        private SelectionId d_selectionId;
        private Object d_selection;


        /// <summary>
        /// Indexed by selection id; entry 0 goes with ShellExecution.
        /// </summary>
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = {
            new AttributeInfo(
                0,
                4,
                "ShellExecution",
                false
            )
        };

        public void reset() {
            d_selectionId = SelectionId.Undefined;
            d_selection = null;
        }

        public int selectionId() {
            // Returns -1 while nothing is selected.
            return (int) d_selectionId;
        }

        public SelectionId GetSelectionId() {
            return d_selectionId;
        }

        public AttributeInfo lookupSelectionInfo(int id) {
            // Accepts only 0 through NUM_SELECTIONS - 1; for example, -1 (Undefined) and 1 both
            // return null.
            if(id < 0 || id >= NUM_SELECTIONS) {
                return null;
            }
            return SELECTION_INFO_ARRAY[id];
        }

        public int makeSelection(int selectionId) {
            switch(selectionId) {
            case (int)SelectionId.ShellExecution:
                d_selectionId = SelectionId.ShellExecution;
                // Selecting ShellExecution resets its value to an empty string, dropping any
                // earlier value.
                d_selection = "";
                break;
            default:
                // An unknown id returns -1 and leaves the current selection unchanged.
                return -1;
            }
            return 0;
        }

        public void makeSelection(SelectionId selectionId) {
            // Turns the -1 result into an exception; passing Undefined therefore throws
            // ArgumentException.
            if (makeSelection((int)selectionId) < 0) {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        public int manipulateSelection(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip) {
            switch ((int)d_selectionId) {
            case (int)SelectionId.ShellExecution:
                // The stored value is cast to string before it goes to the manipulator, and the
                // return value becomes the new selection.
                d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            default:
                // With no selection the manipulator is not called and -1 is returned.
                return -1;
            }
            return 0;
        }

        public int accessSelection(AttributeVisitor visitor) {
            switch((int)d_selectionId) {
            case (int)SelectionId.ShellExecution:
                // Only the active selection is visited, and Undefined returns -1 without a visit.
                visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            default:
                return -1;
            }
            return 0;
        }

        [System.Xml.Serialization.XmlIgnore]
        public Object Selection {
            get {
                return d_selection;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string ShellExecution {
            set {
                // Assigning selects ShellExecution as well as storing the value, so the setter
                // works whatever was selected before.
                d_selectionId = SelectionId.ShellExecution;
                d_selection = value;
            }
            get {
                // Reading while another selection or Undefined is active throws SystemException.
                if (d_selectionId != SelectionId.ShellExecution) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (string)d_selection;
            }
        }

        public override Boolean Equals(Object o) {
            if (!(o is SandboxRequest)) {
                return false;
            }
            SandboxRequest rhs = (SandboxRequest) o;
            // Instances with different selection ids are unequal, whatever their values.
            if (d_selectionId != rhs.d_selectionId) {
                return false;
            }

            // Matching ids then compare values; two instances with no value, such as two reset
            // ones, are equal.
            if (d_selection != null) {
                return d_selection.Equals(rhs.d_selection);
            }
            else {
                return null == rhs.d_selection;
            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds one sandbox target's policy as twenty typed fields and exposes them to a generic codec
 * through a fixed attribute table. Each attribute has a number from 0 to 19 that serves as both
 * its index and its id. ATTRIBUTE_INFO_ARRAY maps that number to metadata, and
 * LookupAttributeInfo, AccessAttribute(s) and ManipulateAttribute(s) all dispatch on the same
 * numbers, so a visitor or manipulator meets the fields in table order. The constructor and reset
 * both run init, which sets the defaults. Clone, Equals and the properties read and write the same
 * private fields, so the constants, the table, every switch and the field list must change
 * together when an attribute is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    /// <summary>
    /// Covers attributes and policy rules for TargetPolicy.
    /// </summary>
    public class TargetPolicy : EncodeableSequence, System.ICloneable
    {
        /// <summary>
        /// Runs init so a new policy starts with zeroed numbers, false flags, empty strings and
        /// three empty lists rather than null references.
        /// </summary>
        public TargetPolicy()
        {
            init();
        }
        /// <summary>
        /// Builds a copy through MemberwiseClone, which already copies every scalar and string
        /// field. Only the three list fields then need replacing, because they are reference types.
        /// </summary>
        public object Clone()
        {
            // After this line the copy still shares the same list instances as this object.
            TargetPolicy copy = (TargetPolicy)this.MemberwiseClone();
            // Each non-null list is replaced with a new List holding the same elements, so adding
            // to or removing from the copy's Rules does not change this object's Rules. The Rule
            // objects themselves are the same instances in both lists. A null list stays null in
            // the copy rather than becoming empty.
            copy.d_Rules = d_Rules == null ? null : new List<Rule>(d_Rules);
            copy.d_DllToUnload = d_DllToUnload == null ? null : new List<string>(d_DllToUnload);
            // KernelObject entries are handled the same way as Rules: the copy gets its own list
            // object, but each element is the same KernelObject instance in both policies.
            copy.d_KernelObject = d_KernelObject == null ? null : new List<KernelObject>(d_KernelObject);
            return copy;
        }
        /// <summary>
        /// Returns every field to the constructor's defaults by rerunning init. A list that a
        /// caller got earlier from Rules, DllToUnload or KernelObject keeps its old contents and is
        /// no longer attached to this policy, because init assigns fresh lists.
        /// </summary>
        public void reset()
        {
            init();
        }
        /// <summary>
        /// Count of entries in ATTRIBUTE_INFO_ARRAY and of cases in each dispatch switch. Valid
        /// indexes run from 0 to NUM_ATTRIBUTES - 1, that is 0 to 19.
        /// </summary>
        public const int NUM_ATTRIBUTES = 20;

        /// <summary>
        /// Index constants are consecutive from 0, so each one is the position of its attribute's
        /// entry in ATTRIBUTE_INFO_ARRAY. ATTRIBUTE_INDEX_ATTRIBUTE1 is slot 0 and
        /// ATTRIBUTE_INDEX_ATTRIBUTE20 is slot 19.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 6;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE8 = 7;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE9 = 8;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE10 = 9;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE11 = 10;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE12 = 11;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE13 = 12;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE14 = 13;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE15 = 14;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE16 = 15;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE17 = 16;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE18 = 17;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE19 = 18;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE20 = 19;

        /// <summary>
        /// Metadata table in attribute order. Each entry pairs an index with the name the codec
        /// uses for the field, for example slot 9 is "AppContainer" and slot 14 is "Rules". The
        /// three list attributes, Rules, DllToUnload and KernelObject, take an extra argument of
        /// their element type: a new Rule, an empty string and a new KernelObject. The order here
        /// must match the index constants, because every dispatch method reads this array by index.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] { new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE1, 1, "InitialTokenLevel", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE2, 1, "LockdownTokenLevel", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE3, 1, "JobLevel", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE4, 0, "UIExceptions", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE5, 0, "AlternateWinstation", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE6, 0, "CreateAlternateDesktop", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE7, 0, "DestroyAlternateDesktop", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE8, 1, "IntegrityLevel", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE9, 1, "DelayedIntegrityLevel", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE10, 4, "AppContainer", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE11, 4, "Capability", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE12, 0, "Mitigations", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE13, 0, "DelayedProcessMitigations", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE14, 0, "SetStrictInterceptions", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE15, 0, "Rules", false, new Rule()), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE16, 4, "DllToUnload", false, ""), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE17, 0, "KernelObject", false, new KernelObject()), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE18, 0, "StdoutHandle", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE19, 0, "StderrHandle", false), new AttributeInfo(ATTRIBUTE_INDEX_ATTRIBUTE20, 0, "StdinHandle", false) };

        /// <summary>
        /// Each id is defined as the matching index, so ids run from 0 to 19. A caller may pass
        /// either constant, and the switches below resolve to the same array slot.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = ATTRIBUTE_INDEX_ATTRIBUTE1;

        public const int ATTRIBUTE_ID_ATTRIBUTE2 = ATTRIBUTE_INDEX_ATTRIBUTE2;

        public const int ATTRIBUTE_ID_ATTRIBUTE3 = ATTRIBUTE_INDEX_ATTRIBUTE3;

        public const int ATTRIBUTE_ID_ATTRIBUTE4 = ATTRIBUTE_INDEX_ATTRIBUTE4;

        public const int ATTRIBUTE_ID_ATTRIBUTE5 = ATTRIBUTE_INDEX_ATTRIBUTE5;

        public const int ATTRIBUTE_ID_ATTRIBUTE6 = ATTRIBUTE_INDEX_ATTRIBUTE6;

        public const int ATTRIBUTE_ID_ATTRIBUTE7 = ATTRIBUTE_INDEX_ATTRIBUTE7;

        public const int ATTRIBUTE_ID_ATTRIBUTE8 = ATTRIBUTE_INDEX_ATTRIBUTE8;

        public const int ATTRIBUTE_ID_ATTRIBUTE9 = ATTRIBUTE_INDEX_ATTRIBUTE9;

        public const int ATTRIBUTE_ID_ATTRIBUTE10 = ATTRIBUTE_INDEX_ATTRIBUTE10;

        public const int ATTRIBUTE_ID_ATTRIBUTE11 = ATTRIBUTE_INDEX_ATTRIBUTE11;

        public const int ATTRIBUTE_ID_ATTRIBUTE12 = ATTRIBUTE_INDEX_ATTRIBUTE12;

        public const int ATTRIBUTE_ID_ATTRIBUTE13 = ATTRIBUTE_INDEX_ATTRIBUTE13;

        public const int ATTRIBUTE_ID_ATTRIBUTE14 = ATTRIBUTE_INDEX_ATTRIBUTE14;

        public const int ATTRIBUTE_ID_ATTRIBUTE15 = ATTRIBUTE_INDEX_ATTRIBUTE15;

        public const int ATTRIBUTE_ID_ATTRIBUTE16 = ATTRIBUTE_INDEX_ATTRIBUTE16;

        public const int ATTRIBUTE_ID_ATTRIBUTE17 = ATTRIBUTE_INDEX_ATTRIBUTE17;

        public const int ATTRIBUTE_ID_ATTRIBUTE18 = ATTRIBUTE_INDEX_ATTRIBUTE18;

        public const int ATTRIBUTE_ID_ATTRIBUTE19 = ATTRIBUTE_INDEX_ATTRIBUTE19;

        public const int ATTRIBUTE_ID_ATTRIBUTE20 = ATTRIBUTE_INDEX_ATTRIBUTE20;

        /// <summary>
        /// Type name kept as a constant for code that needs the class name as a string.
        /// </summary>
        public const string CLASS_NAME = "TargetPolicy";

        /// <summary>
        /// Lookup attribute metadata for attribute with the specified id.
        /// Return null if the attribute with id is not known, based on index 
        /// defined in constants.
        /// </summary>
        /// <returns>AttributeInfo for the attribute .</returns>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            // Maps an id to its table entry. For example, id 9 matches ATTRIBUTE_ID_ATTRIBUTE10,
            // which returns ATTRIBUTE_INFO_ARRAY[9], the "AppContainer" entry.
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                case ATTRIBUTE_ID_ATTRIBUTE3: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
                case ATTRIBUTE_ID_ATTRIBUTE4: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
                case ATTRIBUTE_ID_ATTRIBUTE5: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
                case ATTRIBUTE_ID_ATTRIBUTE6: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
                case ATTRIBUTE_ID_ATTRIBUTE7: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7];
                case ATTRIBUTE_ID_ATTRIBUTE8: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8];
                case ATTRIBUTE_ID_ATTRIBUTE9: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9];
                case ATTRIBUTE_ID_ATTRIBUTE10: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10];
                case ATTRIBUTE_ID_ATTRIBUTE11: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11];
                case ATTRIBUTE_ID_ATTRIBUTE12: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12];
                case ATTRIBUTE_ID_ATTRIBUTE13: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13];
                case ATTRIBUTE_ID_ATTRIBUTE14: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE14];
                case ATTRIBUTE_ID_ATTRIBUTE15: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE15];
                case ATTRIBUTE_ID_ATTRIBUTE16: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE16];
                case ATTRIBUTE_ID_ATTRIBUTE17: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE17];
                case ATTRIBUTE_ID_ATTRIBUTE18: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE18];
                case ATTRIBUTE_ID_ATTRIBUTE19: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE19];
                case ATTRIBUTE_ID_ATTRIBUTE20: return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE20];
            }
            // Any id outside 0 to 19, such as 20 or -1, falls through every case and yields null
            // rather than an exception. AccessAttribute and ManipulateAttribute throw for the same
            // ids instead.
            return null;
        }

        /// <summary>
        /// Invoke the  specified visitor, 'visitor', for each attribute in this object,  
        /// passing the attribute value and its attribute info.
        /// Return the value 0.
        /// </summary>
        /// <returns>Always 0.</returns>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            // Visits the fields in table order, from InitialTokenLevel at index 0 to StdinHandle
            // at index 19. Each call passes the field's current value together with the array
            // entry at that attribute's index.
            visitor.visitAttribute(this.d_InitialTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(this.d_LockdownTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(this.d_JobLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(this.d_UIExceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(this.d_AlternateWinstation, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            visitor.visitAttribute(this.d_CreateAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            visitor.visitAttribute(this.d_DestroyAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            visitor.visitAttribute(this.d_IntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            visitor.visitAttribute(this.d_DelayedIntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            visitor.visitAttribute(this.d_AppContainer, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            visitor.visitAttribute(this.d_Capability, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
            visitor.visitAttribute(this.d_Mitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
            visitor.visitAttribute(this.d_DelayedProcessMitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
            visitor.visitAttribute(this.d_SetStrictInterceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE14]);
            // The three list attributes use the generic overload with their element type, Rule,
            // string or KernelObject. The visitor receives the live list, not a copy.
            visitor.visitAttribute<Rule>(this.d_Rules, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE15]);
            visitor.visitAttribute<string>(this.d_DllToUnload, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE16]);
            visitor.visitAttribute<KernelObject>(this.d_KernelObject, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE17]);
            visitor.visitAttribute(this.d_StdoutHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE18]);
            visitor.visitAttribute(this.d_StderrHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE19]);
            visitor.visitAttribute(this.d_StdinHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE20]);
            // The result is 0 whether or not the visitor did anything.
            return 0;
        }

        /// <summary>
        /// Invoke the  specified visitor, 'visitor',  passing in it
        /// the value and info of the specified 'attributeId'.  Return 0.
        /// </summary>
        /// <returns>Always 0.</returns>
        /// <throws>  ArgumentException if the specified attributeId does not correspond to any attribute id. </throws>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            // Same value and metadata pairs as AccessAttributes, but only for the one attribute
            // whose id matches.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(this.d_InitialTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(this.d_LockdownTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(this.d_JobLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    visitor.visitAttribute(this.d_UIExceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    visitor.visitAttribute(this.d_AlternateWinstation, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    visitor.visitAttribute(this.d_CreateAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE7:
                    visitor.visitAttribute(this.d_DestroyAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE8:
                    visitor.visitAttribute(this.d_IntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE9:
                    visitor.visitAttribute(this.d_DelayedIntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE10:
                    visitor.visitAttribute(this.d_AppContainer, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE11:
                    visitor.visitAttribute(this.d_Capability, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE12:
                    visitor.visitAttribute(this.d_Mitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE13:
                    visitor.visitAttribute(this.d_DelayedProcessMitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE14:
                    visitor.visitAttribute(this.d_SetStrictInterceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE14]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE15:
                    visitor.visitAttribute<Rule>(this.d_Rules, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE15]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE16:
                    visitor.visitAttribute<string>(this.d_DllToUnload, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE16]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE17:
                    visitor.visitAttribute<KernelObject>(this.d_KernelObject, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE17]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE18:
                    visitor.visitAttribute(this.d_StdoutHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE18]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE19:
                    visitor.visitAttribute(this.d_StderrHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE19]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE20:
                    visitor.visitAttribute(this.d_StdinHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE20]);
                    break;
                default:
                    // Unknown ids end here with an ArgumentException whose message includes the
                    // id. For example, id 20 gives "Invalid attributeid: 20", and the visitor is
                    // not called.
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Invoke the
        /// operation on this object using the specified
        /// 'manipulator', passing in to it each modifiable
        /// attribute in this object along with its corresponding
        /// 'AttributeInfo' object.  Return 0.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // Each scalar or string field is replaced by whatever the manipulator returns for it.
            // A manipulator that only reads must therefore return the value it was given, or the
            // field changes.
            this.d_InitialTokenLevel = manip.manipulateAttribute(this.d_InitialTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            this.d_LockdownTokenLevel = manip.manipulateAttribute(this.d_LockdownTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            this.d_JobLevel = manip.manipulateAttribute(this.d_JobLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            this.d_UIExceptions = manip.manipulateAttribute(this.d_UIExceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            this.d_AlternateWinstation = manip.manipulateAttribute(this.d_AlternateWinstation, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            this.d_CreateAlternateDesktop = manip.manipulateAttribute(this.d_CreateAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            this.d_DestroyAlternateDesktop = manip.manipulateAttribute(this.d_DestroyAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            this.d_IntegrityLevel = manip.manipulateAttribute(this.d_IntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            this.d_DelayedIntegrityLevel = manip.manipulateAttribute(this.d_DelayedIntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            this.d_AppContainer = manip.manipulateAttribute(this.d_AppContainer, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            this.d_Capability = manip.manipulateAttribute(this.d_Capability, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
            this.d_Mitigations = manip.manipulateAttribute(this.d_Mitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
            this.d_DelayedProcessMitigations = manip.manipulateAttribute(this.d_DelayedProcessMitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
            this.d_SetStrictInterceptions = manip.manipulateAttribute(this.d_SetStrictInterceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE14]);
            // For the list attributes the manipulator receives the list object and nothing is
            // assigned back. Its effect on this policy comes only through changes it makes to that
            // same list instance.
            manip.manipulateAttribute<Rule>(this.d_Rules, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE15]);
            manip.manipulateAttribute<string>(this.d_DllToUnload, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE16]);
            manip.manipulateAttribute<KernelObject>(this.d_KernelObject, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE17]);
            this.d_StdoutHandle = manip.manipulateAttribute(this.d_StdoutHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE18]);
            this.d_StderrHandle = manip.manipulateAttribute(this.d_StderrHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE19]);
            this.d_StdinHandle = manip.manipulateAttribute(this.d_StdinHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE20]);
            // Returns 0 after all twenty attributes have been passed to the manipulator in table
            // order.
            return 0;
        }

        /// <summary>
        /// Invoke the
        /// operation on the specified 'attribute' of this
        /// object, supplying 'manipulator' with the corresponding attribute
        /// information structure.  Return 0 if 'attribute' is found in this
        /// object, otherwise throw ArgumentException.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            // Dispatches one id to the matching field, with the same assign-back rule for scalar
            // and string fields and the same in-place rule for lists as ManipulateAttributes.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    this.d_InitialTokenLevel = manip.manipulateAttribute(this.d_InitialTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    this.d_LockdownTokenLevel = manip.manipulateAttribute(this.d_LockdownTokenLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    this.d_JobLevel = manip.manipulateAttribute(this.d_JobLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    this.d_UIExceptions = manip.manipulateAttribute(this.d_UIExceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    this.d_AlternateWinstation = manip.manipulateAttribute(this.d_AlternateWinstation, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    this.d_CreateAlternateDesktop = manip.manipulateAttribute(this.d_CreateAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE7:
                    this.d_DestroyAlternateDesktop = manip.manipulateAttribute(this.d_DestroyAlternateDesktop, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE8:
                    this.d_IntegrityLevel = manip.manipulateAttribute(this.d_IntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE9:
                    this.d_DelayedIntegrityLevel = manip.manipulateAttribute(this.d_DelayedIntegrityLevel, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE10:
                    this.d_AppContainer = manip.manipulateAttribute(this.d_AppContainer, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE11:
                    this.d_Capability = manip.manipulateAttribute(this.d_Capability, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE12:
                    this.d_Mitigations = manip.manipulateAttribute(this.d_Mitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE13:
                    this.d_DelayedProcessMitigations = manip.manipulateAttribute(this.d_DelayedProcessMitigations, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE14:
                    this.d_SetStrictInterceptions = manip.manipulateAttribute(this.d_SetStrictInterceptions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE14]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE15:
                    manip.manipulateAttribute<Rule>(this.d_Rules, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE15]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE16:
                    manip.manipulateAttribute<string>(this.d_DllToUnload, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE16]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE17:
                    manip.manipulateAttribute<KernelObject>(this.d_KernelObject, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE17]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE18:
                    this.d_StdoutHandle = manip.manipulateAttribute(this.d_StdoutHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE18]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE19:
                    this.d_StderrHandle = manip.manipulateAttribute(this.d_StderrHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE19]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE20:
                    this.d_StdinHandle = manip.manipulateAttribute(this.d_StdinHandle, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE20]);
                    break;
                default:
                    // As in AccessAttribute, an id outside 0 to 19 throws before the manipulator
                    // is called, so no field is changed.
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Every property below is a plain accessor on its private field. The setters do no range
        /// or null checking, so any int, long, bool or string value is stored as given.
        /// </summary>
        public int InitialTokenLevel
        {
            get
            {
                return d_InitialTokenLevel;
            }

            set
            {
                this.d_InitialTokenLevel = value;
            }

        }
        public int LockdownTokenLevel
        {
            get
            {
                return d_LockdownTokenLevel;
            }

            set
            {
                this.d_LockdownTokenLevel = value;
            }

        }
        public int JobLevel
        {
            get
            {
                return d_JobLevel;
            }

            set
            {
                this.d_JobLevel = value;
            }

        }
        /// <summary>
        /// UIExceptions is a long. Like Mitigations, DelayedProcessMitigations and the three handle
        /// properties, its default from init is 0.
        /// </summary>
        public long UIExceptions
        {
            get
            {
                return d_UIExceptions;
            }

            set
            {
                this.d_UIExceptions = value;
            }

        }
        /// <summary>
        /// The three boolean flags, AlternateWinstation, CreateAlternateDesktop and
        /// DestroyAlternateDesktop, default to false in init and are compared individually in
        /// Equals.
        /// </summary>
        public bool AlternateWinstation
        {
            get
            {
                return d_AlternateWinstation;
            }

            set
            {
                this.d_AlternateWinstation = value;
            }

        }
        public bool CreateAlternateDesktop
        {
            get
            {
                return d_CreateAlternateDesktop;
            }

            set
            {
                this.d_CreateAlternateDesktop = value;
            }

        }
        public bool DestroyAlternateDesktop
        {
            get
            {
                return d_DestroyAlternateDesktop;
            }

            set
            {
                this.d_DestroyAlternateDesktop = value;
            }

        }
        public int IntegrityLevel
        {
            get
            {
                return d_IntegrityLevel;
            }

            set
            {
                this.d_IntegrityLevel = value;
            }

        }
        public int DelayedIntegrityLevel
        {
            get
            {
                return d_DelayedIntegrityLevel;
            }

            set
            {
                this.d_DelayedIntegrityLevel = value;
            }

        }
        /// <summary>
        /// The setter accepts null. After construction or reset the value is the empty string, not
        /// null.
        /// </summary>
        public string AppContainer
        {
            get
            {
                return d_AppContainer;
            }

            set
            {
                this.d_AppContainer = value;
            }

        }
        public string Capability
        {
            get
            {
                return d_Capability;
            }

            set
            {
                this.d_Capability = value;
            }

        }
        /// <summary>
        /// The setter stores the 64-bit value unchanged. The class does not interpret individual
        /// bits.
        /// </summary>
        public long Mitigations
        {
            get
            {
                return d_Mitigations;
            }

            set
            {
                this.d_Mitigations = value;
            }

        }
        public long DelayedProcessMitigations
        {
            get
            {
                return d_DelayedProcessMitigations;
            }

            set
            {
                this.d_DelayedProcessMitigations = value;
            }

        }
        public bool SetStrictInterceptions
        {
            get
            {
                return d_SetStrictInterceptions;
            }

            set
            {
                this.d_SetStrictInterceptions = value;
            }
        }
        /// <summary>
        /// The getter returns the stored list itself, so Add or Remove on the result changes this
        /// policy directly.
        /// </summary>
        public IList<Rule> Rules
        {
            get
            {
                return d_Rules;
            }

            // Stores the caller's list reference without copying it, so later changes the caller
            // makes to that list also change this policy. Null is accepted.
            set
            {
                this.d_Rules = value;
            }

        }
        /// <summary>
        /// The getter and setter follow the same sharing rules as Rules: the getter returns the
        /// live list and the setter stores the given reference, null included.
        /// </summary>
        public IList<string> DllToUnload
        {
            get
            {
                return d_DllToUnload;
            }

            set
            {
                this.d_DllToUnload = value;
            }

        }
        /// <summary>
        /// The property has the same name as its element type, KernelObject. Inside this class, a
        /// bare KernelObject in a type position still refers to the type, as the constructor call
        /// in ATTRIBUTE_INFO_ARRAY shows.
        /// </summary>
        public IList<KernelObject> KernelObject
        {
            get
            {
                return d_KernelObject;
            }

            set
            {
                this.d_KernelObject = value;
            }

        }
        /// <summary>
        /// The three handle values are stored as longs, default to 0 in init, and are copied into
        /// clones by MemberwiseClone.
        /// </summary>
        public long StdoutHandle
        {
            get
            {
                return d_StdoutHandle;
            }

            set
            {
                this.d_StdoutHandle = value;
            }

        }
        public long StderrHandle
        {
            get
            {
                return d_StderrHandle;
            }

            set
            {
                this.d_StderrHandle = value;
            }

        }
        public long StdinHandle
        {
            get
            {
                return d_StdinHandle;
            }

            set
            {
                this.d_StdinHandle = value;
            }

        }
        /// <summary>
        /// Compares field by field in declaration order and returns false at the first difference
        /// found. Any object that is not a TargetPolicy, null included, yields false.
        /// </summary>
        public override bool Equals(Object o)
        {
            // The is test also accepts instances of subclasses, and the cast that follows then
            // succeeds.
            if (o is TargetPolicy)
            {
                TargetPolicy rhs = (TargetPolicy)o;
                // Scalar fields are compared by value with !=. For example, two policies that
                // differ only in JobLevel, 2 against 3, return false here at the third check.
                if (this.d_InitialTokenLevel != rhs.d_InitialTokenLevel)
                {
                    return false;
                }
                if (this.d_LockdownTokenLevel != rhs.d_LockdownTokenLevel)
                {
                    return false;
                }
                if (this.d_JobLevel != rhs.d_JobLevel)
                {
                    return false;
                }
                if (this.d_UIExceptions != rhs.d_UIExceptions)
                {
                    return false;
                }
                if (this.d_AlternateWinstation != rhs.d_AlternateWinstation)
                {
                    return false;
                }
                if (this.d_CreateAlternateDesktop != rhs.d_CreateAlternateDesktop)
                {
                    return false;
                }
                if (this.d_DestroyAlternateDesktop != rhs.d_DestroyAlternateDesktop)
                {
                    return false;
                }
                if (this.d_IntegrityLevel != rhs.d_IntegrityLevel)
                {
                    return false;
                }
                if (this.d_DelayedIntegrityLevel != rhs.d_DelayedIntegrityLevel)
                {
                    return false;
                }
                // Strings use String.Equals, which is ordinal and case-sensitive, so "Abc" and
                // "abc" are treated as different.
                if (d_AppContainer != null && !this.d_AppContainer.Equals(rhs.d_AppContainer))
                {
                    return false;
                }
                if (d_Capability != null && !this.d_Capability.Equals(rhs.d_Capability))
                {
                    return false;
                }
                if (this.d_Mitigations != rhs.d_Mitigations)
                {
                    return false;
                }
                if (this.d_DelayedProcessMitigations != rhs.d_DelayedProcessMitigations)
                {
                    return false;
                }
                if (this.d_SetStrictInterceptions != rhs.d_SetStrictInterceptions)
                {
                    return false;
                }
                // Lists are compared with ListEquals, which checks count, order and each element's
                // Equals. Two lists that hold the same Rule objects in a different order are
                // therefore not equal.
                if (d_Rules != null && !ListEquals(this.d_Rules, rhs.d_Rules))
                {
                    return false;
                }
                if (d_DllToUnload != null && !ListEquals(this.d_DllToUnload, rhs.d_DllToUnload))
                {
                    return false;
                }
                if (d_KernelObject != null && !ListEquals(this.d_KernelObject, rhs.d_KernelObject))
                {
                    return false;
                }
                if (this.d_StdoutHandle != rhs.d_StdoutHandle)
                {
                    return false;
                }
                if (this.d_StderrHandle != rhs.d_StderrHandle)
                {
                    return false;
                }
                if (this.d_StdinHandle != rhs.d_StdinHandle)
                {
                    return false;
                }
                // Reached only when all twenty checks pass.
                return true;
            }
            // Reached when o is not a TargetPolicy.
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Compares two lists by position. The first argument must be non-null, because its Count
        /// is read without a check. Equals calls this only after testing its own list for null.
        /// </summary>
        private static bool ListEquals<T>(IList<T> a, IList<T> b)
        {
            // A null second list, or a different length, fails at once. For example, counts of 2
            // and 3 return false without looking at any element.
            if (b == null || a.Count != b.Count)
            {
                return false;
            }
            // Walks both lists by the same index, so equality depends on order as well as content.
            for (int i = 0; i < a.Count; i++)
            {
                // Object.Equals returns true when both elements are null, false when exactly one
                // is null, and otherwise defers to the element's own Equals.
                if (!Object.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Shared by the constructor and reset. It assigns every field, so reset leaves no value
        /// from earlier use behind.
        /// </summary>
        private void init()
        {
            d_InitialTokenLevel = 0;
            d_LockdownTokenLevel = 0;
            d_JobLevel = 0;
            d_UIExceptions = 0;
            d_AlternateWinstation = false;
            d_CreateAlternateDesktop = false;
            d_DestroyAlternateDesktop = false;
            d_IntegrityLevel = 0;
            d_DelayedIntegrityLevel = 0;
            // Both string fields start as the empty string rather than null.
            d_AppContainer = "";
            d_Capability = "";
            d_Mitigations = 0;
            d_DelayedProcessMitigations = 0;
            d_SetStrictInterceptions = false;
            // Each call creates new empty lists, so two policies never start out sharing a list.
            // The constructor gives each instance its own lists, and reset gives the same instance
            // new ones.
            d_Rules = new List<Rule>();
            d_DllToUnload = new List<string>();
            d_KernelObject = new List<KernelObject>();
            d_StdoutHandle = 0;
            d_StderrHandle = 0;
            d_StdinHandle = 0;
        }
        /// <summary>
        /// Backing fields in the same order as the attribute table. Only the properties, the
        /// dispatch methods, Clone, Equals and init write to them.
        /// </summary>
        private int d_InitialTokenLevel;
        private int d_LockdownTokenLevel;
        private int d_JobLevel;
        /// <summary>
        /// UIExceptions, Mitigations and DelayedProcessMitigations are 64-bit fields. The class
        /// never interprets their bits.
        /// </summary>
        private long d_UIExceptions;
        private bool d_AlternateWinstation;
        private bool d_CreateAlternateDesktop;
        private bool d_DestroyAlternateDesktop;
        private int d_IntegrityLevel;
        private int d_DelayedIntegrityLevel;
        /// <summary>
        /// String fields that may be null if a caller sets them so, although init gives them empty
        /// strings.
        /// </summary>
        private string d_AppContainer;
        private string d_Capability;
        private long d_Mitigations;
        private long d_DelayedProcessMitigations;
        private bool d_SetStrictInterceptions;
        /// <summary>
        /// These list fields are declared as IList, so a setter may install any IList
        /// implementation. Clone always replaces them with List instances.
        /// </summary>
        private IList<Rule> d_Rules;
        private IList<string> d_DllToUnload;
        private IList<KernelObject> d_KernelObject;
        /// <summary>
        /// Handle values held as 64-bit integers, set to 0 by init.
        /// </summary>
        private long d_StdoutHandle;
        private long d_StderrHandle;
        private long d_StdinHandle;
    }
}

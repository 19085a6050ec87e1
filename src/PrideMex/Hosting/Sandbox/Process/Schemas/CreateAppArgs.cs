using System;
using System.Collections.Generic;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas {

    /// <summary>
    /// Arguments supplied when creating a hosted application.
    /// </summary>
    public class CreateAppArgs : EncodeableSequence, Encodeable, ICloneable {
        /// <summary>
        /// The id in each trailing note matches both the ATTRIBUTE_ID constant and this field's
        /// position in ATTRIBUTE_INFO_ARRAY, and every switch and visit call below depends on that
        /// match. A field added, removed or reordered has to be changed in all of those places
        /// together.
        /// </summary>
        private String d_appInstanceId;                   // type=string id=0
        private int d_uiThreadId;                         // type=int id=1
        private int d_splashWnd;                          // type=int id=2
        private String d_progId;                          // type=string id=3
        private String d_blurContextId;                   // type=string id=4
        private String d_arguments;                       // type=string id=5
        private int d_hWndParent;                         // type=int id=6
        private String d_language;                        // type=string id=7
        private String d_launchMode;                      // type=string id=8
        private String d_security1;                       // type=string id=9
        private String d_security2;                       // type=string id=10
        private long d_userTime;                          // type=long id=11
        private String d_keyboardType;                    // type=string id=12
        /// <summary>
        /// Repeated value. Unlike the scalar fields, the codec methods below never replace this
        /// list; they only pass it on, so the instance held here is the one that is read or filled.
        /// </summary>
        private IList<int> d_colorPalette;                // type=int id=13
        private int d_blurPort;                           // type=int id=14
        private int d_blurCookie;                         // type=int id=15
        private bool d_isCustomStudy;                     // type=bool id=16
        private bool d_isBlurApp;                         // type=bool id=17
        private bool d_isSilverlightApp;                  // type=bool id=18
        private bool d_isDualInterfaceApp;                // type=bool id=19
        private bool d_isOfficeApp;                       // type=bool id=20
        private bool d_isOfficeUiLessApp;                 // type=bool id=21
        private bool d_IsBlurCustomStudy;                 // type=bool id=22
        /// <summary>
        /// Repeated sequence of InputProperty. Like colorPalette, the codec methods pass this list
        /// on but never assign a new one to the field.
        /// </summary>
        private IList<InputProperty> d_inputProperties;   // type=sequence id=23

        /// <summary>
        /// The number of attributes in this definition
        /// </summary>
        public const Int32 NUM_ATTRIBUTES = 24;

        /// <summary>
        /// The index of the ATTRIBUTE1 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE1 = (Int32)0;

        /// <summary>
        /// The index of the ATTRIBUTE2 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE2 = (Int32)1;

        /// <summary>
        /// The index of the ATTRIBUTE3 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE3 = (Int32)2;

        /// <summary>
        /// The index of the ATTRIBUTE4 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE4 = (Int32)3;

        /// <summary>
        /// The index of the ATTRIBUTE5 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE5 = (Int32)4;

        /// <summary>
        /// The index of the ATTRIBUTE6 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE6 = (Int32)5;

        /// <summary>
        /// The index of the ATTRIBUTE7 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE7 = (Int32)6;

        /// <summary>
        /// The index of the ATTRIBUTE8 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE8 = (Int32)7;

        /// <summary>
        /// The index of the ATTRIBUTE9 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE9 = (Int32)8;

        /// <summary>
        /// The index of the ATTRIBUTE10 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE10 = (Int32)9;

        /// <summary>
        /// The index of the ATTRIBUTE11 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE11 = (Int32)10;

        /// <summary>
        /// The index of the ATTRIBUTE12 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE12 = (Int32)11;

        /// <summary>
        /// The index of the ATTRIBUTE13 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE13 = (Int32)12;

        /// <summary>
        /// The index of the ATTRIBUTE14 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE14 = (Int32)13;

        /// <summary>
        /// The index of the ATTRIBUTE15 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE15 = (Int32)14;

        /// <summary>
        /// The index of the ATTRIBUTE16 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE16 = (Int32)15;

        /// <summary>
        /// The index of the ATTRIBUTE17 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE17 = (Int32)16;

        /// <summary>
        /// The index of the ATTRIBUTE18 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE18 = (Int32)17;

        /// <summary>
        /// The index of the ATTRIBUTE19 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE19 = (Int32)18;

        /// <summary>
        /// The index of the ATTRIBUTE20 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE20 = (Int32)19;

        /// <summary>
        /// The index of the ATTRIBUTE21 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE21 = (Int32)20;

        /// <summary>
        /// The index of the ATTRIBUTE22 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE22 = (Int32)21;

        /// <summary>
        /// The index of the ATTRIBUTE23 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE23 = (Int32)22;

        /// <summary>
        /// The index of the ATTRIBUTE24 attribute info 
        /// </summary>
        public const Int32 ATTRIBUTE_INDEX_ATTRIBUTE24 = (Int32)23;

        /// <summary>
        /// The attribute id of Attribute1
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

        /// <summary>
        /// The attribute id of Attribute2
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        /// <summary>
        /// The attribute id of Attribute3
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

        /// <summary>
        /// The attribute id of Attribute4
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;

        /// <summary>
        /// The attribute id of Attribute5
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;

        /// <summary>
        /// The attribute id of Attribute6
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;

        /// <summary>
        /// The attribute id of Attribute7
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE7 = 6;

        /// <summary>
        /// The attribute id of Attribute8
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE8 = 7;

        /// <summary>
        /// The attribute id of Attribute9
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE9 = 8;

        /// <summary>
        /// The attribute id of Attribute10
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE10 = 9;

        /// <summary>
        /// The attribute id of Attribute11
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE11 = 10;

        /// <summary>
        /// The attribute id of Attribute12
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE12 = 11;

        /// <summary>
        /// The attribute id of Attribute13
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE13 = 12;

        /// <summary>
        /// The attribute id of Attribute14
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE14 = 13;

        /// <summary>
        /// The attribute id of Attribute15
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE15 = 14;

        /// <summary>
        /// The attribute id of Attribute16
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE16 = 15;

        /// <summary>
        /// The attribute id of Attribute17
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE17 = 16;

        /// <summary>
        /// The attribute id of Attribute18
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE18 = 17;

        /// <summary>
        /// The attribute id of Attribute19
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE19 = 18;

        /// <summary>
        /// The attribute id of Attribute20
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE20 = 19;

        /// <summary>
        /// The attribute id of Attribute21
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE21 = 20;

        /// <summary>
        /// The attribute id of Attribute22
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE22 = 21;

        /// <summary>
        /// The attribute id of Attribute23
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE23 = 22;

        /// <summary>
        /// The attribute id of Attribute24
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE24 = 23;

        /// <summary>
        /// The constant defining class name for logging.
        /// </summary>
        public const String CLASS_NAME = "CreateAppArgs";

        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateAppArgs() {
            // Every field starts at a defined value: strings empty rather than null, numbers zero,
            // flags false, and both lists empty but not null. The null-guarded comparisons in
            // Equals and the list handling in the codec methods rely on this starting state.
            this.init();
        }

        /// <summary>
        /// Returns a new object of this type in its default state.
        /// </summary>
        /// <returns></returns>
        public Object Clone() {
            return new CreateAppArgs();
        }

        /// <summary>
        /// Resets itself to the default state
        /// </summary>
        public void reset() {
            // This puts new empty lists in place rather than clearing the old ones. A caller still
            // holding a list taken from colorPalette or inputProperties keeps the old contents,
            // and that list is no longer part of this object.
            init();
        }

        /// <summary>
        /// Looks up the attribute identified by <paramref name="id"/>
        /// </summary>
        /// <param name="id">attribute Id to look up.</param>
        /// <returns>
        /// Returns the attribute identified by <paramref name="id"/> or null if <paramref name="id"/> is not 
        /// valid.
        /// </returns>
        public AttributeInfo LookupAttributeInfo(int id) {
            // Each case returns the array entry whose position equals the id, so this lookup stays
            // correct only while ATTRIBUTE_INFO_ARRAY is kept in id order.
            switch (id) {
                case ATTRIBUTE_ID_ATTRIBUTE1: return ATTRIBUTE_INFO_ARRAY[0];
                case ATTRIBUTE_ID_ATTRIBUTE2: return ATTRIBUTE_INFO_ARRAY[1];
                case ATTRIBUTE_ID_ATTRIBUTE3: return ATTRIBUTE_INFO_ARRAY[2];
                case ATTRIBUTE_ID_ATTRIBUTE4: return ATTRIBUTE_INFO_ARRAY[3];
                case ATTRIBUTE_ID_ATTRIBUTE5: return ATTRIBUTE_INFO_ARRAY[4];
                case ATTRIBUTE_ID_ATTRIBUTE6: return ATTRIBUTE_INFO_ARRAY[5];
                case ATTRIBUTE_ID_ATTRIBUTE7: return ATTRIBUTE_INFO_ARRAY[6];
                case ATTRIBUTE_ID_ATTRIBUTE8: return ATTRIBUTE_INFO_ARRAY[7];
                case ATTRIBUTE_ID_ATTRIBUTE9: return ATTRIBUTE_INFO_ARRAY[8];
                case ATTRIBUTE_ID_ATTRIBUTE10: return ATTRIBUTE_INFO_ARRAY[9];
                case ATTRIBUTE_ID_ATTRIBUTE11: return ATTRIBUTE_INFO_ARRAY[10];
                case ATTRIBUTE_ID_ATTRIBUTE12: return ATTRIBUTE_INFO_ARRAY[11];
                case ATTRIBUTE_ID_ATTRIBUTE13: return ATTRIBUTE_INFO_ARRAY[12];
                case ATTRIBUTE_ID_ATTRIBUTE14: return ATTRIBUTE_INFO_ARRAY[13];
                case ATTRIBUTE_ID_ATTRIBUTE15: return ATTRIBUTE_INFO_ARRAY[14];
                case ATTRIBUTE_ID_ATTRIBUTE16: return ATTRIBUTE_INFO_ARRAY[15];
                case ATTRIBUTE_ID_ATTRIBUTE17: return ATTRIBUTE_INFO_ARRAY[16];
                case ATTRIBUTE_ID_ATTRIBUTE18: return ATTRIBUTE_INFO_ARRAY[17];
                case ATTRIBUTE_ID_ATTRIBUTE19: return ATTRIBUTE_INFO_ARRAY[18];
                case ATTRIBUTE_ID_ATTRIBUTE20: return ATTRIBUTE_INFO_ARRAY[19];
                case ATTRIBUTE_ID_ATTRIBUTE21: return ATTRIBUTE_INFO_ARRAY[20];
                case ATTRIBUTE_ID_ATTRIBUTE22: return ATTRIBUTE_INFO_ARRAY[21];
                case ATTRIBUTE_ID_ATTRIBUTE23: return ATTRIBUTE_INFO_ARRAY[22];
                case ATTRIBUTE_ID_ATTRIBUTE24: return ATTRIBUTE_INFO_ARRAY[23];
            }

            // Unknown ids, whether negative or 24 and above, give null here instead of throwing.
            // This differs from AccessAttribute and ManipulateAttribute, which throw
            // ArgumentException for the same input.
            return null;

        }


        /// <summary>
        /// Calls the corresponding method on <paramref name="visitor"/> for all attributes of 
        /// this object.  
        /// </summary>
        /// <param name="visitor">Visitor to call for each attribute</param>
        /// <returns>Always 0.</returns>
        public int AccessAttributes(AttributeVisitor visitor) {
            // Attributes are visited in ascending id order, 0 to 23. A visitor that writes output
            // in sequence produces fields in this order, so changing the order of these calls
            // changes the order of that output.
            visitor.visitAttribute(d_appInstanceId, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[1]);
            visitor.visitAttribute(d_splashWnd, ATTRIBUTE_INFO_ARRAY[2]);
            visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[3]);
            visitor.visitAttribute(d_blurContextId, ATTRIBUTE_INFO_ARRAY[4]);
            visitor.visitAttribute(d_arguments, ATTRIBUTE_INFO_ARRAY[5]);
            visitor.visitAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[6]);
            visitor.visitAttribute(d_language, ATTRIBUTE_INFO_ARRAY[7]);
            visitor.visitAttribute(d_launchMode, ATTRIBUTE_INFO_ARRAY[8]);
            visitor.visitAttribute(d_security1, ATTRIBUTE_INFO_ARRAY[9]);
            visitor.visitAttribute(d_security2, ATTRIBUTE_INFO_ARRAY[10]);
            visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[11]);
            visitor.visitAttribute(d_keyboardType, ATTRIBUTE_INFO_ARRAY[12]);
            // The explicit type argument sends the list to the generic overload for repeated
            // values instead of a scalar overload.
            visitor.visitAttribute<int>(d_colorPalette, ATTRIBUTE_INFO_ARRAY[13]);
            visitor.visitAttribute(d_blurPort, ATTRIBUTE_INFO_ARRAY[14]);
            visitor.visitAttribute(d_blurCookie, ATTRIBUTE_INFO_ARRAY[15]);
            visitor.visitAttribute(d_isCustomStudy, ATTRIBUTE_INFO_ARRAY[16]);
            visitor.visitAttribute(d_isBlurApp, ATTRIBUTE_INFO_ARRAY[17]);
            visitor.visitAttribute(d_isSilverlightApp, ATTRIBUTE_INFO_ARRAY[18]);
            visitor.visitAttribute(d_isDualInterfaceApp, ATTRIBUTE_INFO_ARRAY[19]);
            visitor.visitAttribute(d_isOfficeApp, ATTRIBUTE_INFO_ARRAY[20]);
            visitor.visitAttribute(d_isOfficeUiLessApp, ATTRIBUTE_INFO_ARRAY[21]);
            visitor.visitAttribute(d_IsBlurCustomStudy, ATTRIBUTE_INFO_ARRAY[22]);
            // The type argument selects the generic overload for a repeated sequence. The element
            // type is InputProperty, the same type as the prototype in the last entry of
            // ATTRIBUTE_INFO_ARRAY.
            visitor.visitAttribute<InputProperty>(d_inputProperties, ATTRIBUTE_INFO_ARRAY[23]);
            return 0;
        }

        /// <summary>
        /// Calls the corresponding method on <paramref name="visitor"/> for the 
        /// specified attribute of this object.  
        /// </summary>
        /// <param name="visitor">Visitor to call for the attribute</param>
        /// <param name="attributeId">attribute Id to visit.</param>
        /// <returns>Always 0.</returns>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
            // One visit for one id. The case labels and array positions must follow the same order
            // as ATTRIBUTE_INFO_ARRAY.
            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1: {
                    visitor.visitAttribute(d_appInstanceId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE2: {
                    visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE3: {
                    visitor.visitAttribute(d_splashWnd, ATTRIBUTE_INFO_ARRAY[2]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE4: {
                    visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[3]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE5: {
                    visitor.visitAttribute(d_blurContextId, ATTRIBUTE_INFO_ARRAY[4]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE6: {
                    visitor.visitAttribute(d_arguments, ATTRIBUTE_INFO_ARRAY[5]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE7: {
                    visitor.visitAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[6]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE8: {
                    visitor.visitAttribute(d_language, ATTRIBUTE_INFO_ARRAY[7]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE9: {
                    visitor.visitAttribute(d_launchMode, ATTRIBUTE_INFO_ARRAY[8]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE10: {
                    visitor.visitAttribute(d_security1, ATTRIBUTE_INFO_ARRAY[9]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE11: {
                    visitor.visitAttribute(d_security2, ATTRIBUTE_INFO_ARRAY[10]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE12: {
                    visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[11]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE13: {
                    visitor.visitAttribute(d_keyboardType, ATTRIBUTE_INFO_ARRAY[12]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE14: {
                    visitor.visitAttribute<int>(d_colorPalette, ATTRIBUTE_INFO_ARRAY[13]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE15: {
                    visitor.visitAttribute(d_blurPort, ATTRIBUTE_INFO_ARRAY[14]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE16: {
                    visitor.visitAttribute(d_blurCookie, ATTRIBUTE_INFO_ARRAY[15]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE17: {
                    visitor.visitAttribute(d_isCustomStudy, ATTRIBUTE_INFO_ARRAY[16]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE18: {
                    visitor.visitAttribute(d_isBlurApp, ATTRIBUTE_INFO_ARRAY[17]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE19: {
                    visitor.visitAttribute(d_isSilverlightApp, ATTRIBUTE_INFO_ARRAY[18]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE20: {
                    visitor.visitAttribute(d_isDualInterfaceApp, ATTRIBUTE_INFO_ARRAY[19]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE21: {
                    visitor.visitAttribute(d_isOfficeApp, ATTRIBUTE_INFO_ARRAY[20]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE22: {
                    visitor.visitAttribute(d_isOfficeUiLessApp, ATTRIBUTE_INFO_ARRAY[21]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE23: {
                    visitor.visitAttribute(d_IsBlurCustomStudy, ATTRIBUTE_INFO_ARRAY[22]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE24: {
                    visitor.visitAttribute<InputProperty>(d_inputProperties, ATTRIBUTE_INFO_ARRAY[23]);
                    break;
                }
                // Any id outside 0 to 23 ends here. The visitor is not called and nothing about
                // the object changes before the exception is thrown.
                default:
                throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Calls the corresponding method on <paramref name="manip"/> for all attributes of 
        /// this object.  After the invocation, the value returned from the manipulator is
        /// assigned to the corresponding scalar attribute of this object. 
        /// </summary>
        /// <param name="manip">Manipulator to call for each attribute</param>
        /// <returns>Always 0.</returns>
        public int ManipulateAttributes(AttributeManipulator manip) {
            // Each scalar field is replaced by whatever the manipulator returns, so a manipulator
            // that only reads must return the value it was given. Otherwise the field is
            // overwritten.
            d_appInstanceId = manip.manipulateAttribute(d_appInstanceId, ATTRIBUTE_INFO_ARRAY[0]);
            d_uiThreadId = manip.manipulateAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[1]);
            d_splashWnd = manip.manipulateAttribute(d_splashWnd, ATTRIBUTE_INFO_ARRAY[2]);
            d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[3]);
            d_blurContextId = manip.manipulateAttribute(d_blurContextId, ATTRIBUTE_INFO_ARRAY[4]);
            d_arguments = manip.manipulateAttribute(d_arguments, ATTRIBUTE_INFO_ARRAY[5]);
            d_hWndParent = manip.manipulateAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[6]);
            d_language = manip.manipulateAttribute(d_language, ATTRIBUTE_INFO_ARRAY[7]);
            d_launchMode = manip.manipulateAttribute(d_launchMode, ATTRIBUTE_INFO_ARRAY[8]);
            d_security1 = manip.manipulateAttribute(d_security1, ATTRIBUTE_INFO_ARRAY[9]);
            d_security2 = manip.manipulateAttribute(d_security2, ATTRIBUTE_INFO_ARRAY[10]);
            d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[11]);
            d_keyboardType = manip.manipulateAttribute(d_keyboardType, ATTRIBUTE_INFO_ARRAY[12]);
            // The return value is not assigned here, so the field keeps the same list instance.
            // Any change the manipulator makes has to be made to this list object itself.
            manip.manipulateAttribute<int>(d_colorPalette, ATTRIBUTE_INFO_ARRAY[13]);
            d_blurPort = manip.manipulateAttribute(d_blurPort, ATTRIBUTE_INFO_ARRAY[14]);
            d_blurCookie = manip.manipulateAttribute(d_blurCookie, ATTRIBUTE_INFO_ARRAY[15]);
            d_isCustomStudy = manip.manipulateAttribute(d_isCustomStudy, ATTRIBUTE_INFO_ARRAY[16]);
            d_isBlurApp = manip.manipulateAttribute(d_isBlurApp, ATTRIBUTE_INFO_ARRAY[17]);
            d_isSilverlightApp = manip.manipulateAttribute(d_isSilverlightApp, ATTRIBUTE_INFO_ARRAY[18]);
            d_isDualInterfaceApp = manip.manipulateAttribute(d_isDualInterfaceApp, ATTRIBUTE_INFO_ARRAY[19]);
            d_isOfficeApp = manip.manipulateAttribute(d_isOfficeApp, ATTRIBUTE_INFO_ARRAY[20]);
            d_isOfficeUiLessApp = manip.manipulateAttribute(d_isOfficeUiLessApp, ATTRIBUTE_INFO_ARRAY[21]);
            d_IsBlurCustomStudy = manip.manipulateAttribute(d_IsBlurCustomStudy, ATTRIBUTE_INFO_ARRAY[22]);
            // As with colorPalette, the list instance is kept. Decoded elements have to be added
            // to the list that this object already holds.
            manip.manipulateAttribute<InputProperty>(d_inputProperties, ATTRIBUTE_INFO_ARRAY[23]);
            return 0;
    }

        /// <summary>
        /// Calls the corresponding method on <paramref name="manip"/> for the 
        /// specified attribute of this object.  After the invocation, the value returned 
        /// from the manipulator is assigned to the specified scalar attribute of this object. 
        /// </summary>
        /// <param name="manip">Manipulator to call for the attribute</param>
        /// <param name="attributeId">attribute Id to visit.</param>
        /// <returns>Always 0.</returns>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId) {
            // Manipulates a single attribute selected by its id. The assignment rules are the same
            // as in ManipulateAttributes: scalars are overwritten with the returned value, and
            // lists are changed in place.
            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1: {
                    d_appInstanceId = manip.manipulateAttribute(d_appInstanceId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE2: {
                    d_uiThreadId = manip.manipulateAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE3: {
                    d_splashWnd = manip.manipulateAttribute(d_splashWnd, ATTRIBUTE_INFO_ARRAY[2]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE4: {
                    d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[3]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE5: {
                    d_blurContextId = manip.manipulateAttribute(d_blurContextId, ATTRIBUTE_INFO_ARRAY[4]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE6: {
                    d_arguments = manip.manipulateAttribute(d_arguments, ATTRIBUTE_INFO_ARRAY[5]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE7: {
                    d_hWndParent = manip.manipulateAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[6]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE8: {
                    d_language = manip.manipulateAttribute(d_language, ATTRIBUTE_INFO_ARRAY[7]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE9: {
                    d_launchMode = manip.manipulateAttribute(d_launchMode, ATTRIBUTE_INFO_ARRAY[8]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE10: {
                    d_security1 = manip.manipulateAttribute(d_security1, ATTRIBUTE_INFO_ARRAY[9]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE11: {
                    d_security2 = manip.manipulateAttribute(d_security2, ATTRIBUTE_INFO_ARRAY[10]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE12: {
                    d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[11]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE13: {
                    d_keyboardType = manip.manipulateAttribute(d_keyboardType, ATTRIBUTE_INFO_ARRAY[12]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE14: {
                    // The list is passed by reference and the field is not reassigned.
                    manip.manipulateAttribute<int>(d_colorPalette, ATTRIBUTE_INFO_ARRAY[13]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE15: {
                    d_blurPort = manip.manipulateAttribute(d_blurPort, ATTRIBUTE_INFO_ARRAY[14]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE16: {
                    d_blurCookie = manip.manipulateAttribute(d_blurCookie, ATTRIBUTE_INFO_ARRAY[15]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE17: {
                    d_isCustomStudy = manip.manipulateAttribute(d_isCustomStudy, ATTRIBUTE_INFO_ARRAY[16]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE18: {
                    d_isBlurApp = manip.manipulateAttribute(d_isBlurApp, ATTRIBUTE_INFO_ARRAY[17]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE19: {
                    d_isSilverlightApp = manip.manipulateAttribute(d_isSilverlightApp, ATTRIBUTE_INFO_ARRAY[18]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE20: {
                    d_isDualInterfaceApp = manip.manipulateAttribute(d_isDualInterfaceApp, ATTRIBUTE_INFO_ARRAY[19]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE21: {
                    d_isOfficeApp = manip.manipulateAttribute(d_isOfficeApp, ATTRIBUTE_INFO_ARRAY[20]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE22: {
                    d_isOfficeUiLessApp = manip.manipulateAttribute(d_isOfficeUiLessApp, ATTRIBUTE_INFO_ARRAY[21]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE23: {
                    d_IsBlurCustomStudy = manip.manipulateAttribute(d_IsBlurCustomStudy, ATTRIBUTE_INFO_ARRAY[22]);
                    break;
                }
                case ATTRIBUTE_ID_ATTRIBUTE24: {
                    // The sequence list is passed by reference and the field is not reassigned.
                    manip.manipulateAttribute<InputProperty>(d_inputProperties, ATTRIBUTE_INFO_ARRAY[23]);
                    break;
                }
                default:
                    // An unknown id throws before any field is touched, so the object stays
                    // unchanged.
                    throw new ArgumentException("Invalid attributeid: " + attributeId);                  
            }

            return 0;
        }

        /// <summary>
        /// Gets a reference to the value of Attribute1
        /// </summary>
        public String appInstanceId {
            // Returns the stored reference. It is an empty string after construction or reset.
            get {
                return d_appInstanceId;
            }

            // Accepts null. Equals then skips the comparison for this field when this object is
            // the left-hand side.
            set {
                d_appInstanceId = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute2
        /// </summary>
        public int uiThreadId {
            get {
                return d_uiThreadId;
            }

            set {
                d_uiThreadId = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute3
        /// </summary>
        public int splashWnd {
            get {
                return d_splashWnd;
            }

            set {
                d_splashWnd = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute4
        /// </summary>
        public String progId {
            get {
                return d_progId;
            }

            set {
                d_progId = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute5
        /// </summary>
        public String blurContextId {
            get {
                return d_blurContextId;
            }

            set {
                d_blurContextId = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute6
        /// </summary>
        public String arguments {
            get {
                return d_arguments;
            }

            set {
                d_arguments = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute7
        /// </summary>
        public int hWndParent {
            get {
                return d_hWndParent;
            }

            set {
                d_hWndParent = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute8
        /// </summary>
        public String language {
            get {
                return d_language;
            }

            set {
                d_language = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute9
        /// </summary>
        public String launchMode {
            get {
                return d_launchMode;
            }

            set {
                d_launchMode = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute10
        /// </summary>
        public String security1 {
            get {
                return d_security1;
            }

            // Stored as given, with no check or transformation. An empty string is the default
            // value.
            set {
                d_security1 = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute11
        /// </summary>
        public String security2 {
            get {
                return d_security2;
            }

            set {
                d_security2 = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute12
        /// </summary>
        public long userTime {
            get {
                return d_userTime;
            }

            set {
                d_userTime = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute13
        /// </summary>
        public String keyboardType {
            get {
                return d_keyboardType;
            }

            set {
                d_keyboardType = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute14
        /// </summary>
        public IList<int> colorPalette {
            // Returns the live list, not a copy. Adding to it changes this object directly.
            get {
                return d_colorPalette;
            }

            // Stores the caller's list instance itself. After this, the caller and this object
            // share one list.
            set {
                d_colorPalette = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute15
        /// </summary>
        public int blurPort {
            get {
                return d_blurPort;
            }

            set {
                d_blurPort = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute16
        /// </summary>
        public int blurCookie {
            get {
                return d_blurCookie;
            }

            set {
                d_blurCookie = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute17
        /// </summary>
        public bool isCustomStudy {
            get {
                return d_isCustomStudy;
            }

            set {
                d_isCustomStudy = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute18
        /// </summary>
        public bool isBlurApp {
            get {
                return d_isBlurApp;
            }

            set {
                d_isBlurApp = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute19
        /// </summary>
        public bool isSilverlightApp {
            get {
                return d_isSilverlightApp;
            }

            set {
                d_isSilverlightApp = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute20
        /// </summary>
        public bool isDualInterfaceApp {
            get {
                return d_isDualInterfaceApp;
            }

            set {
                d_isDualInterfaceApp = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute21
        /// </summary>
        public bool isOfficeApp {
            get {
                return d_isOfficeApp;
            }

            set {
                d_isOfficeApp = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute22
        /// </summary>
        public bool isOfficeUiLessApp {
            get {
                return d_isOfficeUiLessApp;
            }

            set {
                d_isOfficeUiLessApp = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute23
        /// </summary>
        public bool IsBlurCustomStudy {
            get {
                return d_IsBlurCustomStudy;
            }

            set {
                d_IsBlurCustomStudy = value;
            }
        }

        /// <summary>
        /// Gets a reference to the value of Attribute24
        /// </summary>
        public IList<InputProperty> inputProperties {
            // Returns the live list, not a copy. Elements added through it become part of this
            // object.
            get {
                return d_inputProperties;
            }

            // Stores the caller's list instance itself, so the caller and this object share it
            // from then on.
            set {
                d_inputProperties = value;
            }
        }

        /// <summary>
        /// Checks if <paramref name="o"/> is equal to this object.
        /// </summary>
        /// <param name="o">object to compare with.</param>
        /// <returns>
        /// true if <paramref name="o"/> is a CreateAppArgs and has the same attribute
        /// values as this object.  Returns false in all other cases.
        /// </returns>
        public override bool Equals(Object o) {
            // Any object that is not a CreateAppArgs, including null, falls through to false.
            if (o is CreateAppArgs) {
                CreateAppArgs x = (CreateAppArgs)o;
                // The string comparisons here are ordinal and case-sensitive, because they use
                // String.Equals with no comparison argument.
                if (null != d_appInstanceId && !d_appInstanceId.Equals(x.d_appInstanceId)) {
                    return false;
                }
                if (d_uiThreadId != x.d_uiThreadId) {
                    return false;
                }
                if (d_splashWnd != x.d_splashWnd) {
                    return false;
                }
                if (null != d_progId && !d_progId.Equals(x.d_progId)) {
                    return false;
                }
                if (null != d_blurContextId && !d_blurContextId.Equals(x.d_blurContextId)) {
                    return false;
                }
                if (null != d_arguments && !d_arguments.Equals(x.d_arguments)) {
                    return false;
                }
                if (d_hWndParent != x.d_hWndParent) {
                    return false;
                }
                if (null != d_language && !d_language.Equals(x.d_language)) {
                    return false;
                }
                if (null != d_launchMode && !d_launchMode.Equals(x.d_launchMode)) {
                    return false;
                }
                if (null != d_security1 && !d_security1.Equals(x.d_security1)) {
                    return false;
                }
                if (null != d_security2 && !d_security2.Equals(x.d_security2)) {
                    return false;
                }
                // Compared as a 64-bit value. userTime is the only long field in the message.
                if (d_userTime != x.d_userTime) {
                    return false;
                }
                if (null != d_keyboardType && !d_keyboardType.Equals(x.d_keyboardType)) {
                    return false;
                }
                if (sameItems(d_colorPalette, x.d_colorPalette) == false) {
                    return false;
                }
                if (d_blurPort != x.d_blurPort) {
                    return false;
                }
                if (d_blurCookie != x.d_blurCookie) {
                    return false;
                }
                if (d_isCustomStudy != x.d_isCustomStudy) {
                    return false;
                }
                if (d_isBlurApp != x.d_isBlurApp) {
                    return false;
                }
                if (d_isSilverlightApp != x.d_isSilverlightApp) {
                    return false;
                }
                if (d_isDualInterfaceApp != x.d_isDualInterfaceApp) {
                    return false;
                }
                if (d_isOfficeApp != x.d_isOfficeApp) {
                    return false;
                }
                if (d_isOfficeUiLessApp != x.d_isOfficeUiLessApp) {
                    return false;
                }
                if (d_IsBlurCustomStudy != x.d_IsBlurCustomStudy) {
                    return false;
                }
                if (null != (object)d_inputProperties && !sameItems(d_inputProperties, x.d_inputProperties)) {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the hash of this object. 
        /// </summary>
        /// <returns>Returns the hash of this object.</returns>        
        public override int GetHashCode() {
            // Uses the hash provided by the base type and none of the fields.
            return base.GetHashCode();
        }

        // PRIVATE METHODS

        /// <summary>
        /// init initializes the fields of this object to their default values.
        /// </summary>
        private void init() {
            // Strings start empty rather than null, so the default object has a defined value for
            // every string.
            d_appInstanceId = "";
            d_uiThreadId = 0;
            d_splashWnd = 0;
            d_progId = "";
            d_blurContextId = "";
            d_arguments = "";
            d_hWndParent = 0;
            d_language = "";
            d_launchMode = "";
            d_security1 = "";
            d_security2 = "";
            // Zero is the default time value. The L suffix matches the long type of the field.
            d_userTime = 0L;
            d_keyboardType = "";
            // A new list is created on each call, so two instances never share a default list.
            d_colorPalette = new List<int>();
            d_blurPort = 0;
            d_blurCookie = 0;
            d_isCustomStudy = false;
            d_isBlurApp = false;
            d_isSilverlightApp = false;
            d_isDualInterfaceApp = false;
            d_isOfficeApp = false;
            d_isOfficeUiLessApp = false;
            d_IsBlurCustomStudy = false;
            // A fresh empty sequence list, so the default message carries no input properties and
            // is never null.
            d_inputProperties = new List<InputProperty>();
        }

        /// <summary>
        /// Compares two lists element by element, in order.
        /// </summary>
        private static bool sameItems<T>(IList<T> a, IList<T> b) {
            if (ReferenceEquals(a, b)) {
                return true;
            }
            if (a == null || b == null || a.Count != b.Count) {
                return false;
            }
            for (int i = 0; i < a.Count; i++) {
                if (!Object.Equals(a[i], b[i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The attribute metadata array. 
        /// </summary>
        public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 
                              4, 
                              "appInstanceId", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 
                              1, 
                              "uiThreadId", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 
                              1, 
                              "splashWnd", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 
                              4, 
                              "progId", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 
                              4, 
                              "blurContextId", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE6, 
                              4, 
                              "arguments", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE7, 
                              1, 
                              "hWndParent", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE8, 
                              4, 
                              "language", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE9, 
                              4, 
                              "launchMode", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE10, 
                              4, 
                              "security1", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE11, 
                              4, 
                              "security2", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE12, 
                              0, 
                              "userTime", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE13, 
                              4, 
                              "keyboardType", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE14, 
                              1, 
                              "colorPalette", 
                              false,
                              (object)0),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE15, 
                              1, 
                              "blurPort", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE16, 
                              1, 
                              "blurCookie", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE17, 
                              0, 
                              "isCustomStudy", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE18, 
                              0, 
                              "isBlurApp", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE19, 
                              0, 
                              "isSilverlightApp", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE20, 
                              0, 
                              "isDualInterfaceApp", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE21, 
                              0, 
                              "isOfficeApp", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE22, 
                              0, 
                              "isOfficeUiLessApp", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE23, 
                              0, 
                              "IsBlurCustomStudy", 
                              false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE24, 
                              0, 
                              "inputProperties", 
                              false,
                              (object)new InputProperty())
        };
    }
}

/*
 * Renders encodeable objects as human-readable text by pairing two visitors that share one
 * StreamWriter. PlainTextEncoderUtil_UniversalVisitor picks a rendering by runtime type: null
 * becomes "nil", sequences and choices are expanded attribute by attribute, and anything else uses
 * ToString. The expansion goes through PlainTextEncoderUtil_Visitor, which writes "name = value"
 * pairs separated by single spaces. Nested Encodeable and list attributes call back into a new
 * universal visitor on the same writer, so the rendering recurses to any depth. A status of 0
 * means success, and a nonzero status travels back up as the return value and as an "<ERROR_n>"
 * marker in the text.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Talrotrolp.Bravelor.impl.infr.io;
using Talrotrolp.Bravelor.impl.infr.util;

namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {
    /// <summary>
    /// Dispatches one object to the matching PlainTextEncoderUtil_Imp.encode overload and returns
    /// that overload's status; it holds no state except the target writer.
    /// </summary>
    internal sealed class PlainTextEncoderUtil_UniversalVisitor : ObjectAttributeVisitor {
        StreamWriter d_outputStream;

        public PlainTextEncoderUtil_UniversalVisitor(StreamWriter os) {
            d_outputStream = os;
        }

        #region Talrotrolp.Bravelor.impl.infr.codec.encodeable.ObjectAttributeVisitor Members

        public int visit(Object obj) {
            if (null == obj)
            {
                // Null is checked first, so the ToString fallback below never receives null.
                return PlainTextEncoderUtil_Imp.encode(d_outputStream);
            }
            // Sequence is tested before choice, so an object that is both is rendered as a
            // sequence.
            if (obj is EncodeableSequence)
            {
                return PlainTextEncoderUtil_Imp.encode(d_outputStream, (EncodeableSequence)obj);
            }
            if (obj is EncodeableChoice)
            {
                return PlainTextEncoderUtil_Imp.encode(d_outputStream, (EncodeableChoice)obj);
            }

            return PlainTextEncoderUtil_Imp.encode(d_outputStream, obj);
        }

        #endregion

    } // class UniversalVisitor


    internal sealed class PlainTextEncoderUtil_Imp {
        public static int encode(StreamWriter outputStream) {
            outputStream.Write("nil");
            return 0;
        }

        /// <summary>
        /// Callers must pass non-null d; visit guarantees this through its earlier null check.
        /// </summary>
        public static int encode(StreamWriter outputStream, Object d) {
            outputStream.Write(d.ToString());
            return 0;
        }

        public static int encode(StreamWriter outputStream,
                                 EncodeableSequence sequence) {
            // A fresh attribute visitor on a private buffer starts its call count at zero, so the
            // first attribute gets no leading space; for attributes a=1 and s="x" the output is
            // "[a = 1 s = 'x']".
            using (MemoryStream memStream = new MemoryStream()) {
                StreamWriter sequenceWriter = new StreamWriter(memStream);
                PlainTextEncoderUtil_Visitor visitor =
                        new PlainTextEncoderUtil_Visitor(sequenceWriter);
                int status = sequence.AccessAttributes(visitor);
                // The flush must come before the rewind and read, otherwise text still held in the
                // StreamWriter's buffer would be missing from memStream.
                sequenceWriter.Flush();
                outputStream.Write('[');
                memStream.Seek(0, SeekOrigin.Begin);

                StreamReader reader = new StreamReader(memStream);
                string str = reader.ReadToEnd();
                // On failure the partial text is dropped, so a status of 3 yields "[<ERROR_3>]"
                // and the status is still returned to the caller.
                outputStream.Write(status == 0 ? str :
                                ("<ERROR_" + Convert.ToString(status) + ">"));
                outputStream.Write(']');
                return status;
            }
        }

        public static int encode(StreamWriter outputStream,
                                 EncodeableChoice choice) {
            using (MemoryStream memStream = new MemoryStream()) {
                StreamWriter choiceWriter = new StreamWriter(memStream);
                PlainTextEncoderUtil_Visitor visitor =
                        new PlainTextEncoderUtil_Visitor(choiceWriter);
                int status = 0;

                int selectionId = choice.selectionId();
                outputStream.Write('[');
                // With no valid selection the result is "[SELECTION UNDEFINED]" and the status
                // stays 0, so an unset choice is not reported as an error.
                if (selectionId != EncodeableChoice_Fields.INVALID_SELECTIONID) {
                    status = choice.accessSelection(visitor);
                    choiceWriter.Flush();
                    memStream.Seek(0, SeekOrigin.Begin);

                    StreamReader reader = new StreamReader(memStream);
                    string str = reader.ReadToEnd();
                    outputStream.Write(status == 0 ? str :
                                ("<ERROR_" + Convert.ToString(status) + ">"));
                }
                else {
                    outputStream.Write("SELECTION UNDEFINED");
                }

                outputStream.Write(']');
                return status;
            }
        }
    } // class PlainTextEncoderUtil_Imp


    /// <summary>
    /// Implementation of <see cref="AttributeVisitor"/> to format
    /// the encodeable attributes for human readable format.
    /// </summary>
    /// <exclude/>
    /// Thread-safety: Not thread safe.
    internal sealed class PlainTextEncoderUtil_Visitor : AttributeVisitor {
        private StreamWriter d_outputStream;
	    /// <summary>
	    /// Counts the attribute visits that write output; any value above zero means a separating
	    /// space is needed before the next attribute.
	    /// </summary>
	    private int d_callCount;

        public PlainTextEncoderUtil_Visitor(StreamWriter stream)
        {
            d_outputStream = stream;
	    }
        public int visitAttribute(bool? b, AttributeInfo ainfo)
        {
            // The post-increment makes the first call write no separator and every later call
            // write one space before its pair.
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            // A null nullable is shown as nil; a set bool shows through ToString, for example
            // "flag = True".
            string str = b == null ? "nil" : b.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(byte? b, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            string str = b == null ? "nil" : b.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(short? s, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            string str = s == null ? "nil" : s.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(int? i, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            string str = i == null ? "nil" : i.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(long? l, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            string str = l == null ? "nil" : l.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(float? f, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            // Formatting comes from ToString, so the digits and decimal separator depend on the
            // current culture.
            string str = f == null ? "nil" : f.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(double? d, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            string  str = d == null ? "nil" : d.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
        }

        public int visitAttribute(bool b, AttributeInfo ainfo)
        {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + b.ToString());
            return 0;
        }

        public int visitAttribute(byte b, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + b.ToString());
            return 0;
        }

        public int visitAttribute(byte[] ba, AttributeInfo ainfo) {
            return 0;
        }

        public int visitAttribute(short s, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + s.ToString());
            return 0;
        }

        public int visitAttribute(int i, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + i.ToString());
            return 0;
        }

        public int visitAttribute(long l, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + l.ToString());
            return 0;
        }

        public int visitAttribute(float f, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + f.ToString());
            return 0;
        }

        public int visitAttribute(double d, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = " + d.ToString());
            return 0;
        }

	    public int visitAttribute(string s, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            // Non-null strings are wrapped in single quotes, which keeps an empty string ("name =
            // ''") apart from a null one ("name = nil").
            string str = s == null ? "nil" 
                                   : ('\'' + s + '\'');

            d_outputStream.Write(ainfo.name() + " = " + str);
            return 0;
	    }

        public int visitAttribute(Encodeable obj, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            int encodingStatus = 0;
            // The object gets its own brackets here, and a sequence or choice adds another pair
            // inside the universal visitor, so a sequence with a=1 renders as "[[a = 1]]".
            if (null != obj) {
                d_outputStream.Write("[");
                PlainTextEncoderUtil_UniversalVisitor visitor 
                        = new PlainTextEncoderUtil_UniversalVisitor(d_outputStream);
  	            encodingStatus = visitor.visit(obj);               
                d_outputStream.Write("]");
            } else {
                d_outputStream.Write("nil");
            }
            return encodingStatus;
        }

        /// <summary>
        /// Elements are joined with ", " and null elements print as nil, so an ArrayList of 1, null
        /// and 3 renders as "name = [1, nil, 3]".
        /// </summary>
        public int visitAttribute(ArrayList array, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = ");

            int encodingStatus = 0;
            if (array != null) {
                d_outputStream.Write("[");
                PlainTextEncoderUtil_UniversalVisitor visitor 
                        = new PlainTextEncoderUtil_UniversalVisitor(d_outputStream);
                int itemsInArray = array.Count;
                for (int index = 0; index < itemsInArray; index++) {
                    if (index != 0) {
                        d_outputStream.Write(", ");
                    }
                    Object obj = array[index];
                    if (null == obj) {
                        d_outputStream.Write("nil");
                    } else {
  	                    // Each element visit overwrites encodingStatus, so only the status of the
  	                    // last non-null element is returned; an earlier failure followed by a
  	                    // success returns 0.
  	                    encodingStatus = visitor.visit(obj);               
                    }
                }
                d_outputStream.Write("]");
            } else {
                d_outputStream.Write("nil");
            }
            return encodingStatus;
        }

        /// <summary>
        /// Same layout and status rule as the ArrayList overload; each element is boxed to Object
        /// and goes through the same type dispatch.
        /// </summary>
        public int visitAttribute<T>(IList<T> array, AttributeInfo ainfo) {
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = ");

            int encodingStatus = 0;
            if (array != null) {
                d_outputStream.Write("[");
                PlainTextEncoderUtil_UniversalVisitor visitor 
                        = new PlainTextEncoderUtil_UniversalVisitor(d_outputStream);
                int itemsInArray = array.Count;
                for (int index = 0; index < itemsInArray; index++) {
                    if (index != 0) {
                        d_outputStream.Write(", ");
                    }
                    Object obj = array[index];
                    if (null == obj) {
                        d_outputStream.Write("nil");
                    } else {
  	                    encodingStatus = visitor.visit(obj);               
                    }
                }
                d_outputStream.Write("]");
            } else {
                d_outputStream.Write("nil");
            }
            return encodingStatus;
        }

        public int visitAttribute(Datetime dateTime, AttributeInfo ainfo)
		{
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            // A null Datetime prints as nil; otherwise its ToString text is written without
            // quotes.
            string  str = dateTime == null ? "nil" : dateTime.ToString();

            d_outputStream.Write(ainfo.name() + " = " + str);
			return 0;
		}

		/// <summary>
		/// A null buffer is written as nil.
		/// </summary>
		public int visitAttribute(Talrotrolp.Bravelor.impl.infr.io.ByteBuffer buffer, AttributeInfo ainfo)
		{
            if (d_callCount++ != 0) {
                d_outputStream.Write(' ');
            }

            d_outputStream.Write(ainfo.name() + " = ");

			if (buffer == null) {
				d_outputStream.Write("nil");
				return 0;
			}

			// Bytes are read through the duplicate rather than through the buffer passed in.
			ByteBuffer buf = buffer.duplicate();

			// The count is taken once before the loop because each get() advances the read
			// position, which would shrink remaining() during iteration.
			int endIndex = buf.remaining();
            d_outputStream.Write("[ ");
            for (int index = 0; index < endIndex; index++) {
                if (index > 0) {
                    d_outputStream.Write(", ");
                }
                // Masking with 0xff gives each byte a value from 0 to 255, printed in lowercase
                // hex with no padding, so bytes 0x0A and 0xFF give "name = [ 0xa, 0xff ]" and an
                // empty buffer gives "name = [  ]".
                d_outputStream.Write("0x" + (buf.get() & 0xff).ToString("x"));
            }
            d_outputStream.Write(" ]");
			return 0;
		}

    } // class Visitor

} // namespace

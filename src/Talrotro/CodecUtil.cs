using System;
using System.IO;
using System.Collections.Generic;
using r = Talrotrolp.Bravelor.impl.infr.io;
using e = Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using x = System.Xml;
using System.Xml.Serialization;

namespace Talrotro
{
    /// <summary>	Provides functionality which may be useful to code generators. </summary>
    public class CodecUtil
    {
        /// <summary>	BER-decodes the given byte[] into an object.  </summary>
        /// <remarks>
        /// Uses Talrotrolp.Bravelor.impl.infr.codec.encodeable.BerDecoderUtil to decode into an object.
        /// </remarks>
        /// <param name="obj"> Object to be constructed. </param>
        /// <param name="data"> Encoded data. </param>
        public static void BerDecode(e.Encodeable obj, byte[] data)
        {
            // The array is wrapped rather than copied, so data must not be changed while decoding
            // runs.
            e.BerDecoderUtil.decode(new r.ByteBufferInputStream(r.ByteBuffer.wrap(data)), obj);
        }

        /// <summary>	BER-encodes the given object into a list of byte segments.  </summary>
        /// <remarks>
        /// Uses Talrotrolp.Bravelor.impl.infr.codec.encodeable.BerEncoderUtil.
        /// </remarks>
        /// <param name="obj">    Object to be encoded. </param>
        /// <param name="output"> [out] Where the encoded data be written to. </param>
        /// <seealso cref="BerEncode(System.IO.Stream, Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)">
        /// </seealso>
        public static void BerEncode(e.Encodeable obj, out IList<ArraySegment<byte>> output)
        {
            r.ByteBufferOutputStream bbos = new r.ByteBufferOutputStream();
            e.BerEncoderUtil.encode(bbos, obj);
            // reset hands back the filled buffers. Each one is read from its array offset up to
            // its limit.
            r.ByteBuffer[] bbArray = bbos.reset();
            output = new List<ArraySegment<byte>>(bbArray.Length);
            foreach (r.ByteBuffer bb in bbArray)
            {
                // These segments share storage with the stream's buffers and are not copies.
                // Callers must finish using them before the buffers are reused.
                ArraySegment<byte> element = new ArraySegment<byte>(bb.array(), bb.arrayOffset(), bb.Limit);
                output.Add(element);
            }
        }

        /// <summary>	BER-encodes the given object into the given stream.  </summary>
        /// <remarks>
        /// Uses Talrotrolp.Bravelor.impl.infr.codec.encodeable.BerEncoderUtil.
        /// </remarks>
        /// <param name="stream"> Stream to be written to. </param>
        /// <param name="obj"> Object to be encoded. </param>
        public static void BerEncode(Stream stream, e.Encodeable obj)
        {
            r.ByteBufferOutputStream bbos = new r.ByteBufferOutputStream();
            e.BerEncoderUtil.encode(bbos, obj);
            foreach (r.ByteBuffer bb in bbos.reset())
            {
                // Buffers are written in order, so the stream receives the encoding as one
                // contiguous sequence.
                stream.Write(bb.array(), bb.arrayOffset(), bb.Limit);
            }
        }

        /// <summary>	XML-decodes the given byte[] into an object.  </summary>
        /// <typeparam name="T"> Type to be deserialized. </typeparam>
        /// <param name="data"> Encoded data. </param>
        /// <returns> Deserialized object. </returns>
        public static T XmlDecode<T>(byte[] data)
        {
            // Building a serializer for each call costs time, since XmlSerializer with only a type
            // caches the generated assembly after the first use.
            XmlSerializer ser = new XmlSerializer(typeof(T));
            // The memory stream is disposed here, but caller-supplied streams and readers in the
            // other overloads are left open.
            using (MemoryStream ms = new MemoryStream(data))
            {
                return (T)ser.Deserialize(ms);
            }
        }

        /// <summary>	XML-decodes the contents of the given stream into an object.  </summary>
        /// <typeparam name="T"> Type to be deserialized. </typeparam>
        /// <param name="stream"> Stream containing the encoded data. </param>
        /// <returns> Deserialized object. </returns>
        public static T XmlDecode<T>(Stream stream)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            return (T)ser.Deserialize(stream);
        }

        /// <summary>	XML-decodes the contents of the given 
        ///             System.Xml.XmlReader into an object.
        ///              </summary>
        /// <typeparam name="T"> Type to be deserialized. </typeparam>
        /// <param name="xmlReader"> XML reader. </param>
        /// <returns> Deserialized object. </returns>
        public static T XmlDecode<T>(x.XmlReader xmlReader)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            return (T)ser.Deserialize(xmlReader);
        }


        /// <summary>	XML-decodes the contents of the given text reader into an object.  </summary>
        /// <typeparam name="T"> Type to be deserialized. </typeparam>
        /// <param name="textReader"> Text reader. </param>
        /// <returns> Deserialized object. </returns>
        public static T XmlDecode<T>(TextReader textReader)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            return (T)ser.Deserialize(textReader);
        }

        /// <summary>	Serializes the given object and writes the XML to the given stream.  </summary>
        /// <typeparam name="T"> Type to be serialized. </typeparam>
        /// <param name="stream"> Stream to be written to. </param>
        /// <param name="o"> Object to be serialized. </param>
        public static void XmlEncode<T>(Stream stream, T o)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            // The caller's stream stays open and is not flushed beyond what the serializer writes.
            ser.Serialize(stream, o);
        }

        /// <summary>	Serializes the given object and writes the XML to the given 
        ///             System.Xml.XmlWriter.
        ///              </summary>
        /// <typeparam name="T"> Type to be serialized. </typeparam>
        /// <param name="writer"> XML writer. </param>
        /// <param name="o"> Object to be serialized. </param>
        public static void XmlEncode<T>(x.XmlWriter writer, T o)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            ser.Serialize(writer, o);
        }

        /// <summary>	Serializes the given object as XML and writes it to the given text writer.  </summary>
        /// <typeparam name="T"> Type to be serialized. </typeparam>
        /// <param name="writer"> Text writer. </param>
        /// <param name="o"> Object to be serialized. </param>
        public static void XmlEncode<T>(TextWriter writer, T o)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            ser.Serialize(writer, o);
        }
    }
}

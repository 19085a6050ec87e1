/*
 * Converts sandbox requests and responses to and from BER-encoded bytes for the native call made
 * in SandboxInterface. The request wrapper encodes its Request into a byte array with
 * CodecUtil.BerEncode. The response wrapper copies size bytes from a native pointer into a managed
 * array and decodes them into its Response with CodecUtil.BerDecode. Both payload properties are
 * marked XmlIgnore.
 */
using System;
using Talrotro;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using PrideMex.Hosting.Sandbox.Schemas;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox
{
    class SandboxRequestWrapper
    {
        public SandboxRequestWrapper()
        {
            Request = new Request();
        }

        [XmlIgnore()]
        public Request Request { get; private set; }

        public byte[] Serialize()
        {
            byte[] buffer;
            using (MemoryStream m = new MemoryStream())
            {
                // ToArray returns the whole stream content regardless of the position, so the
                // returned buffer holds every encoded byte.
                CodecUtil.BerEncode(m, this.Request);
                m.Seek(0, SeekOrigin.Begin);
                buffer = m.ToArray();
                byte[] target = new byte[m.Length];
                Array.Copy(buffer, target, buffer.Length);
            }

            return buffer;
        }

    }

    class SandboxResponseWrapper
    {
        public SandboxResponseWrapper()
        {
            Response = new Response();
        }

        [XmlIgnore()]
        public Response Response { get; private set; }

        public void Deserialize(IntPtr pOutBuffer, uint size)
        {
            // With a null pointer or zero size, Response keeps its freshly constructed state and
            // no variant is decoded.
            if (pOutBuffer == IntPtr.Zero || size == 0)
                return;

            byte[] data = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(pOutBuffer, data, 0, (int)size);

            CodecUtil.BerDecode(Response, data);
        }

    }
}

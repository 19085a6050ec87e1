/*
 * Writes an Encodeable as plain text through a universal visitor bound to a StreamWriter;
 * encodeToString runs this into a memory stream and reads the text back.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System.IO;

    public sealed class PlainTextEncoderUtil
    {
        public static void encode(StreamWriter outputStream, Encodeable encodeableObj)
        {
            PlainTextEncoderUtil_UniversalVisitor visitor = new PlainTextEncoderUtil_UniversalVisitor(outputStream);
            visitor.visit(encodeableObj);
        }

        public static string encodeToString(Encodeable encodeableObj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                StreamWriter outputStream = new StreamWriter(stream);
                encode(outputStream, encodeableObj);
                // Flush pushes the writer's buffered text into the stream, and the seek rewinds it
                // so ReadToEnd starts at the beginning.
                outputStream.Flush();
                stream.Seek(0L, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}

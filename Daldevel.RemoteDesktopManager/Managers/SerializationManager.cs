/*
 * Converts objects to and from XML bytes with XmlSerializer; OptionManager stores OptionExtension
 * this way and the example serializes a Connection array.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SerializationManager
    {
        public static byte[] SaveObjectToBytes(object value)
        {
            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) leaves out the byte-order mark, so the bytes start with the
                // XML declaration.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    // value must not be null, since its runtime type picks the serializer.
                    new XmlSerializer(value.GetType()).Serialize(writer, value);
                }

                // ToArray runs after the writer's using block, so everything the writer buffered
                // has been flushed into the stream.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Null when the bytes don't hold that type.
        /// </summary>
        public static object LoadObjectFromBytes(byte[] data, Type type)
        {
            if (data == null)
            {
                return null;
            }

            try
            {
                var serializer = new XmlSerializer(type);
                using (var reader = XmlReader.Create(new MemoryStream(data)))
                {
                    // CanDeserialize checks that the root element matches the type; a different
                    // root gives null rather than an exception.
                    return serializer.CanDeserialize(reader) ? serializer.Deserialize(reader) : null;
                }
            }
            catch (Exception ex) when (ex is XmlException || ex is InvalidOperationException)
            {
                // Malformed XML or a failed deserialization also yields null; other exceptions
                // still propagate.
                return null;
            }
        }
    }
}

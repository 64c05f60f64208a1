/*
 * XmlSerializer helpers converting between objects, UTF-8 bytes and strings. The serialize and
 * deserialize methods catch all exceptions and return an empty result or default(T), so a failure
 * looks like empty data to callers.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System;

namespace Framework.Utils.Serialization
{
    public class XMLSerializator
    {
        /// <summary>
        /// Failures inside XMLSerializeToBytes come back as an empty array, so this returns an
        /// empty string rather than null in that case.
        /// </summary>
        public static string XMLSerializeToString<T>(T pObject)
        {
            try
            {
                return UTF8ByteArrayToString(XMLSerializeToBytes(pObject));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static byte[] XMLSerializeToBytes<T>(T pObject)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                // XmlSerializer needs a public T with a public parameterless constructor;
                // otherwise it throws here and an empty array is returned.
                XmlSerializer xs = new XmlSerializer(typeof(T));
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                return memoryStream.ToArray();
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        public static T XMLDeserializeString<T>(string pXmlizedString)
        {
            try
            {
                byte[] bytes = StringToUTF8ByteArray(pXmlizedString);
                return XMLDeserializeFromBytes<T>(bytes);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static T XMLDeserializeFromBytes<T>(byte[] bytes)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                MemoryStream memoryStream = new MemoryStream(bytes);
                return (T)xs.Deserialize(memoryStream);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static string UTF8ByteArrayToString(byte[] characters)
        {

            // A null array gives an empty string, which then deserializes to default(T).
            if (characters == null) return "";
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }

        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(pXmlString);
        }
    }
}

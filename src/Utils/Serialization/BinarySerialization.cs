/*
 * Round-trips objects through BinaryFormatter into and out of in-memory byte arrays; Serialize
 * throws for types not marked serializable. Also encodes a string as ASCII bytes.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Framework.Utils.Serialization
{
    public class BinarySerialization
    {
        public static byte[] SerializeObject(object o)
        {
            byte[] bytes;
            BinaryFormatter formatter = new BinaryFormatter();
            using (var ms = new System.IO.MemoryStream())
            {
                formatter.Serialize(ms, o);
                bytes = ms.ToArray();
            }
            return bytes;
        }

        public static object DeserializeObject(byte[] bytes)
        {
            object o = null;
            using (var ms = new System.IO.MemoryStream(bytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                o = formatter.Deserialize(ms);
            }
            return o;
        }

        public static byte[] StrToByteArray(String text)
        {
            // Characters outside ASCII become '?' bytes.
            return Encoding.ASCII.GetBytes(text);
        }
    }
}

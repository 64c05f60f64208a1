/*
 * Thin facade: string packing goes through XML serialization and byte packing through
 * BinaryFormatter, with the same failure behaviour as those helpers.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Framework.Utils.Serialization
{
    public class Packer
    {
        public static string PackStr<T>(T param)
        {
            return XMLSerializator.XMLSerializeToString(param);
        }

        public static T UnpackStr<T>(string param)
        {
            return XMLSerializator.XMLDeserializeString<T>(param);
        }

        public static byte[] Pack(object obj)
        {
            return BinarySerialization.SerializeObject(obj);
        }

        public static T Unpack<T>(byte[] bytes)
        {
            // The cast throws InvalidCastException if the bytes hold another type.
            return (T)BinarySerialization.DeserializeObject(bytes);
        }
    }
}

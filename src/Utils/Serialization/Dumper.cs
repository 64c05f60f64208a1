/*
 * File helpers for text lines, raw bytes, and XML files built on XMLSerializator with UTF-8. The
 * line and byte readers and writers catch all exceptions and report failure as null or false, so
 * callers must check results.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Framework.Utils.Serialization
{
	public enum SerializationType : int
	{
		Unknown = 0,
		XML,
		Binary,
		ProtoBuf
	}

	public class Dumper
	{
		/// <summary>
		/// Returns false without touching the file when serialization fails, since XMLSerializator
		/// then yields an empty string or null.
		/// </summary>
		public static bool SaveObjectToXML<T>(T obj, string filePath)
		{
			string tmp = XMLSerializator.XMLSerializeToString(obj);
			if (string.IsNullOrEmpty(tmp)) return false;
			byte[] text = XMLSerializator.StringToUTF8ByteArray(tmp);
			return WriteByteArray(text, filePath);
		}

		/// <summary>
		/// A missing, unreadable or empty file gives null bytes, which become an empty string and
		/// then default(T).
		/// </summary>
		public static T LoadObjectFromXML<T>(string filePath)
		{
			byte[] text = ReadByteArray(filePath);
			string tmp = XMLSerializator.UTF8ByteArrayToString(text);
			return XMLSerializator.XMLDeserializeString<T>(tmp);
		}

		public static List<string> ReadToStringList(string filePath)
		{
			List<string> list = new List<string> ();
			string s;
			bool error = false;
			StreamReader sr = null;

			try
			{
				sr = new StreamReader(filePath);
				while ((s = sr.ReadLine())!=null)
				{
					list.Add(s);
				}
			}
			catch(Exception e)
			{
				error = true;
			}
			finally
			{
				if(sr!=null) sr.Close();
			}

			// Any failure discards the lines read so far, so a partial list is never returned.
			if(!error) 
			{                                                     
				return list;
			}
			else return null;
		}

		public static bool WriteStringList(List<string> list, string filePath)
		{
			bool error = false;
			TextWriter sw = null;

			try
			{
				// StreamWriter overwrites an existing file; a failure midway can leave it partly
				// written while false is returned.
				sw = new StreamWriter(filePath);
				foreach(string s in list)
				{
					sw.WriteLine(s);
				}
			}
			catch(Exception e)
			{
				error = true;
			}
			finally
			{
				if(sw!=null) sw.Close();
			}

			if(!error) 
			{
				return true;
			}
			else return false;
		}

		public static byte[] ReadByteArray(string filePath)
		{
			bool error = false;
			byte[] bytes = null;
			BinaryReader sr = null;

			try
			{
				sr = new BinaryReader(File.OpenRead(filePath));
				byte[] buffer = new byte[3];
				// Reads one byte only to test for an empty file; an empty file returns null with
				// no error, the same as a failed read.
				int count = sr.Read(buffer,0,1);
	            if (count != 0)
	            {
	                // Rewinds so the whole file, including the probed byte, is read.
	                sr.BaseStream.Seek(0, SeekOrigin.Begin);
	                bytes = sr.ReadBytes((int)sr.BaseStream.Length);
	            }

			}
			catch(Exception e)
			{
				error = true;
			}
			finally
			{
				if(sr!=null) sr.Close();
			}

			if(!error) 
			{
				return bytes;
			}
			else return null;
		}

		public static bool WriteByteArray(byte[] bytes, string filePath)
		{
			bool error = false;
			FileStream fs = null;
            BinaryWriter writer = null;

			try
			{
				// FileMode.Create truncates any existing file.
				fs = new FileStream(filePath,FileMode.Create,FileAccess.Write);
                writer = new BinaryWriter(fs);

                for (int i = 0; i < bytes.Length; i++)
				{
					writer.Write(bytes[i]);
				}
			}
			catch
			{
				error = true;
			}
			finally
			{
                if (writer != null) writer.Close();
                if (fs != null) fs.Close();
            }
			if(!error) 
			{
				return true;
			}
			else return false;
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

/// <summary>
/// Named files kept as XML (DataContractSerializer) in Application.persistentDataPath/NAME.xml. A
/// file's type is its root element's name. Saved files hold the values as they are in memory
/// (scrambled); the default shipped in Resources holds them plain and is scrambled by its
/// encryptData after reading.
/// </summary>
public class DCFileManager
{
	static Dictionary<string, DCFileData> cache = new Dictionary<string, DCFileData>();
	
	public static string getFilePath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".xml");
	}
	
	public static DCFileData getFileData(string name)
	{
		DCFileData data;
		if(!cache.TryGetValue(name, out data))
		{
			data = new DCFileData(null);
			cache[name] = data;
		}
		return data;
	}
	
	/// <summary>
	/// The cached body, else the saved file, else the default from Resources; null when there is
	/// none.
	/// </summary>
	public static object readFileBody(string name)
	{
		DCFileData data = getFileData(name);
		if(data.FileBody != null)
		{
			return data.FileBody;
		}
		string path = getFilePath(name);
		if(File.Exists(path))
		{
			try
			{
				data.FileBody = readXml(XmlReader.Create(new MemoryStream(File.ReadAllBytes(path))));
			}
			catch(Exception e)
			{
				Debug.LogWarning("DCFileManager: cannot read " + path + ", using the default: " + e.Message);
			}
		}
		if(data.FileBody == null)
		{
			TextAsset asset = Resources.Load<TextAsset>(name);
			if(asset != null)
			{
				object body = readXml(XmlReader.Create(new StringReader(asset.text.TrimStart('\uFEFF'))));
				UserData ud = body as UserData;
				if(ud != null)
				{
					ud.encryptData();
				}
				data.FileBody = body;
			}
		}
		return data.FileBody;
	}
	
	public static void writeCacheFile(string name)
	{
		DCFileData data = getFileData(name);
		if(data.FileBody == null)
		{
			return;
		}
		string path = getFilePath(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, writeXml(data.FileBody.GetType(), data.FileBody));
	}
	
	/// <summary>
	/// Forgets every cached body, so the next read goes to the files again.
	/// </summary>
	public static void clearCache()
	{
		cache.Clear();
	}
	
	public static byte[] ToByteArray<T>(T obj)
	{
		return writeXml(typeof(T), obj);
	}
	
	public static T ByteArrayToObject<T>(byte[] bytes)
	{
		using(XmlReader reader = XmlReader.Create(new MemoryStream(bytes)))
		{
			return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
		}
	}
	
	static byte[] writeXml(Type type, object obj)
	{
		MemoryStream stream = new MemoryStream();
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.IndentChars = "\t";
		using(XmlWriter writer = XmlWriter.Create(stream, settings))
		{
			new DataContractSerializer(type).WriteObject(writer, obj);
		}
		return stream.ToArray();
	}
	
	static object readXml(XmlReader reader)
	{
		using(reader)
		{
			reader.MoveToContent();
			Type type = Type.GetType(reader.LocalName);
			if(type == null)
			{
				throw new SerializationException("unknown file type " + reader.LocalName);
			}
			return new DataContractSerializer(type).ReadObject(reader);
		}
	}
}

/*
 * Turns XML text, files and byte arrays into objects of a given type with XmlSerializer, and back
 * into text or files. The string overload tells text from a path by whether its first non-blank
 * character is <. The TextAsset overload passes its text on. Null or empty input gives default(T)
 * instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML配置读写: 按配置类上的[Xml*]特性序列化/反序列化
/// </summary>
public class MyXML
{
	/// <summary>
	/// 从资源包中的TextAsset读取
	/// </summary>
	public static T LoadXml<T>(TextAsset _text_asset)
	{
		if (_text_asset == null)
			return default(T);
		return LoadData<T>(_text_asset.text);
	}

	/// <summary>
	/// 读取xml: 参数为xml文本, 或xml文件路径
	/// </summary>
	public static T LoadXml<T>(string _path_or_text)
	{
		if (string.IsNullOrEmpty(_path_or_text))
			return default(T);
		// Example: text starting with "  <Language>" is parsed directly, while a plain file name
		// is read from disk as bytes.
		if (_path_or_text.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith("<"))
			return LoadData<T>(_path_or_text);
		return LoadXml<T>(File.ReadAllBytes(_path_or_text));
	}

	/// <summary>
	/// 从字节流读取(编码按xml声明或BOM)
	/// </summary>
	public static T LoadXml<T>(byte[] _bytes)
	{
		if (_bytes == null || _bytes.Length == 0)
			return default(T);
		// Reading from a stream lets the serializer take the encoding from the BOM or the XML
		// declaration.
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (MemoryStream stream = new MemoryStream(_bytes))
		{
			return (T)serializer.Deserialize(stream);
		}
	}

	/// <summary>
	/// 从xml文本反序列化
	/// </summary>
	public static T LoadData<T>(string _xml)
	{
		if (string.IsNullOrEmpty(_xml))
			return default(T);
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		// A leading U+FEFF character is stripped from the text before it is parsed.
		using (StringReader reader = new StringReader(_xml.TrimStart('\uFEFF')))
		{
			return (T)serializer.Deserialize(reader);
		}
	}

	/// <summary>
	/// 序列化为xml文本
	/// </summary>
	public static string GetData<T>(T _data)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, _data);
			return writer.ToString();
		}
	}

	/// <summary>
	/// 保存为xml文件(UTF-8)
	/// </summary>
	public static void SaveXml<T>(T _data, string _path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		XmlWriterSettings settings = new XmlWriterSettings();
		// UTF8Encoding(false) writes no byte order mark, and Indent puts each element on its own
		// line.
		settings.Encoding = new UTF8Encoding(false);
		settings.Indent = true;
		// XmlWriter.Create replaces any file already at _path.
		using (XmlWriter writer = XmlWriter.Create(_path, settings))
		{
			serializer.Serialize(writer, _data);
		}
	}
}

/*
 * Extension helpers for joining string arrays, getting or adding Unity components, and converting
 * between UTF-8 strings, bytes, streams and XML-serialized objects, plus saving and loading those
 * as files. The conversions chain into each other. String2Object goes from string to bytes to a
 * MemoryStream to XmlSerializer, and Object2String and Object2File both serialize through
 * Object2Stream. A failed deserialization does not throw; it yields default(T), and so does
 * loading a missing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public static class GSCore 
{
	#region Extension Methods
	public static string MergeStringList(this List<string> strList)
	{
		return MergeStringList(strList.ToArray());
	}

	/// <summary>
	/// Appends each item followed by a semicolon, then a count suffix; for example {"a","b"} gives
	/// "a;b; Count:2;" and an empty array gives " Count:0;".
	/// </summary>
	public static string MergeStringList(this string[] strList)
	{
		StringBuilder strBuilder = new StringBuilder();
		foreach (var item in strList)
		{
			strBuilder.Append(item).Append(";");
		}
		strBuilder.Append(string.Format(" Count:{0};", strList.Length));
		return strBuilder.ToString();
	}

	#region Unity

	/// <summary>  
	/// 获得组件c 身上的T组件，如果没有，则添加一个
	/// </summary>  
	/// <typeparam name="T"></typeparam>  
	/// <param name="c"></param>  
	/// <returns></returns>  
	public static T GetOrAddC<T>(this Component c) where T : Component
	{
		return GetOrAddC<T>(c.gameObject);
	}

	/// <summary>  
	/// 获得组件go 身上的T组件，如果没有，则添加一个
	/// </summary>  
	/// <typeparam name="T"></typeparam>  
	/// <param name="go"></param>  
	/// <returns></returns>  
	public static T GetOrAddC<T>(this GameObject go) where T : Component
	{
		// Reuses the T already on the GameObject and adds one only when GetComponent finds none.
		T t = go.GetComponent<T>();
		if (t == null)
		{
			t = go.AddComponent<T>();
		}
		return t;
	}

	/// <summary>
	/// 设置GameObject 激活和非激活
	/// </summary>
	/// <param name="c"></param>
	/// <param name="active"></param>
	public static void SetActive(this Component c, bool active)
	{
		c.gameObject.SetActive(active);
	}
	#endregion
	#endregion

	#region Save and Load
	public static byte[] String2Bytes(this string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}

	public static string Bytes2String(this byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	public static Stream String2Stream(this string str)
	{
		return new MemoryStream(str.String2Bytes());
	}

	/// <summary>
	/// Closing the reader also closes the stream it wraps, so the caller's stream cannot be read
	/// again afterwards.
	/// </summary>
	public static string Stream2String(this Stream stream)
	{
		StreamReader streamReader = new StreamReader(stream);
		string str = streamReader.ReadToEnd();
		streamReader.Close();
		return str;
	}

	public static T String2Object<T>(this string str)
	{
		T t = default(T);

		using (Stream stream = str.String2Stream())
		{
			t = stream.Stream2Object<T>();
		}
		return t;
	}

	public static string Object2String<T>(this T t)
	{
		string str = string.Empty;

		using (Stream stream = t.Object2Stream<T>())
		{
			// Serializing leaves the position at the end of the XML; without rewinding, ReadToEnd
			// would return an empty string.
			stream.Seek(0, SeekOrigin.Begin);
			str = stream.Stream2String();
		}
		return str;
	}

	/// <summary>
	/// Reads from the stream's current position. Any exception, from malformed XML or from a type
	/// XmlSerializer cannot handle, is discarded and default(T) is returned, so reference-type
	/// callers see null rather than an error.
	/// </summary>
	public static T Stream2Object<T>(this Stream stream)
	{
		T t = default(T);
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			t = (T)serializer.Deserialize(stream);
		}
		catch (Exception)
		{
		}
		return t;
	}

	public static Stream Object2Stream<T>(this T t)
	{
		return t.Object2Stream<T>(new MemoryStream());
	}

	/// <summary>
	/// Writes at the stream's current position and leaves the stream open, positioned after the
	/// XML; the caller owns it and must dispose it.
	/// </summary>
	public static Stream Object2Stream<T>(this T t, Stream stream)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		serializer.Serialize(stream, t);
		return stream;
	}
	#endregion

	#region File

	/// <summary>
	/// Builds a path under Application.persistentDataPath; for example "save.xml" becomes
	/// "&lt;persistentDataPath&gt;/save.xml".
	/// </summary>
	public static string String2FileName(this string name)
	{
		return string.Format("{0}/{1}", Application.persistentDataPath, name);
	}

	public static string String2FileUrl(this string fileName)
	{
		return string.Format("file:///{0}", fileName);
	}

	/// <summary>
	/// 文件是否存在
	/// </summary>
	public static bool String2FileExits(this string fileName)
	{
		return File.Exists(fileName);
	}

	/// <summary>
	/// 保存一个对象到本地
	/// </summary>
	public static void Object2File<T>(this T t, string fileName)
	{
		// An existing file is removed before File.Create, so afterwards the file holds only this
		// object's XML.
		if (fileName.String2FileExits())
		{
			File.Delete(fileName);
		}
		using (Stream stream = File.Create(fileName))
		{
			t.Object2Stream<T>(stream);
		}
	}

	/// <summary>
	/// 加载本地文件
	/// </summary>
	public static T File2Object<T>(this string fileName)
	{
		T t = default(T);
		// A missing file returns default(T) here, so the OpenOrCreate below opens an existing file
		// rather than creating an empty one.
		if (!fileName.String2FileExits())
		{
			return t;
		}

		using (Stream stream = File.Open(fileName, FileMode.OpenOrCreate))
		{
			t = stream.Stream2Object<T>();
		}

		return t;
	}

	public static void Bytes2File(this byte[] bytes, string fileName)
	{
		if (fileName.String2FileExits())
		{
			File.Delete(fileName);
		}
		File.WriteAllBytes(fileName, bytes);
	}

	/// <summary>
	/// Returns null, not an empty array, when the file does not exist.
	/// </summary>
	public static byte[] File2Bytes(this string fileName)
	{
		if (fileName.String2FileExits())
		{
			return File.ReadAllBytes(fileName);
		}
		return null;
	}

	#endregion
}

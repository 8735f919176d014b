/*
 * XmlSerializer-backed saving and loading of objects is handled here, both to the save and data
 * directories and from Unity Resources. The static encryption flag, copied from CibaXmlFile once
 * when the class initializes, picks the file extension (.d or .xml) and whether bytes pass through
 * a reversible byte shift. The path helpers build "<root>/<name><ext>" and delegate to
 * SaveData/LoadData. File loads swallow every exception and return a new or default object,
 * whereas loads from in-memory bytes let exceptions propagate.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Collections;

/// <summary>
/// 处理data、preference
/// </summary>
public class DataUtils
{
	public delegate void LoadAction<T> (T data);

	static bool encryption = CibaXmlFile.encryption;
	/// <summary>
	/// While false, encrypted builds write and delete only the .d file. When true, a plain .xml
	/// copy is also written, and it is deleted alongside the .d file.
	/// </summary>
	static bool saveClearTextWhenUseEncryption = false;

	/// <summary>
	/// 将一个Object序列化，存储为xml的编码的byte[]数据
	/// </summary>
	/// <param name="data">Data.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void SaveData<T>(T data, string fullFileName, bool encryption)
	{
		if (!encryption) {
			// Append is false, so an existing file is overwritten.
			StreamWriter fileWriter = new StreamWriter (fullFileName, false, System.Text.Encoding.GetEncoding ("utf-8"));
			XmlSerializer serializer = new XmlSerializer (typeof(T));
			//去掉加入的xmlns:xsd和xmlns:xsi命名空间
			XmlSerializerNamespaces n = new XmlSerializerNamespaces ();
			// The empty prefix/namespace pair makes the serializer omit the xmlns:xsi and
			// xmlns:xsd declarations on the root element.
			n.Add ("", "");
			serializer.Serialize (fileWriter, data, n);
			fileWriter.Close ();
		} else {
			using (MemoryStream ms = new MemoryStream()) {
				StreamWriter fileWriter = new StreamWriter (ms, System.Text.Encoding.GetEncoding ("utf-8"));
				XmlSerializer serializer = new XmlSerializer (typeof(T));
				//去掉加入的xmlns:xsd和xmlns:xsi命名空间
				XmlSerializerNamespaces n = new XmlSerializerNamespaces ();
				n.Add ("", "");
				serializer.Serialize (fileWriter, data, n);

				byte[] output = ms.GetBuffer ();

				// Even-indexed bytes are increased by 1 and odd-indexed bytes by 15, wrapping
				// modulo 256 (for example, 0xF5 + 15 becomes 0x04). LoadData applies the exact
				// inverse.
				for (int i = 0; i < output.Length; ++i) {
					if (i % 2 == 0) {
						output [i]++;
					} else {
						output [i] += 15;
					}
				}
				ms.Seek (0, SeekOrigin.Begin);
				using (FileStream streamw = new FileStream (fullFileName, FileMode.Create)) {
					ms.WriteTo (streamw);
					streamw.Flush ();
					streamw.Close ();
				}
				fileWriter.Close ();
			}
		}
	}

	/// <summary>
	/// 从文件读取并反序列化数据
	/// </summary>
	/// <returns>数据对象.</returns>
	/// <param name="fullFileName">文件完整路径.</param>
	/// <typeparam name="T">回传类型.</typeparam>
	public static T LoadData<T>(string fullFileName, bool encryption, bool createNewIfNoExist) where T : new()
	{
		if (!encryption) {
			try {
				string path = fullFileName;
				StreamReader reader = new StreamReader (path, System.Text.Encoding.GetEncoding ("utf-8"));
				XmlSerializer serializer = new XmlSerializer (typeof(T));
				T data = (T)serializer.Deserialize (reader);
				reader.Close ();
				return data;
			} catch (System.Exception) {
				// Any failure, such as a missing file, unreadable XML or a type mismatch, lands
				// here. The caller gets a fresh T when createNewIfNoExist is set, or default(T)
				// otherwise (null for reference types).
				if (createNewIfNoExist) {
					return new T ();
				}
				return default(T);
			}
		} else {
			try {
				byte[] buffer;
				using (FileStream streamr = new FileStream (fullFileName, FileMode.Open)) {
					int length = (int)streamr.Length;
					buffer = new byte[length];
					streamr.Position = 0;
					streamr.Read (buffer, 0, length);
					streamr.Close ();

					// Reverses SaveData's shift: subtract 1 at even indices and 15 at odd ones,
					// with the same modulo-256 wrap.
					for (int i = 0; i < length; ++i) {
						if (i % 2 == 0) {
							buffer [i]--;
						} else {
							buffer [i] -= 15;
						}
					}
				}
				using (MemoryStream ms = new MemoryStream(buffer)) {
					StreamReader reader = new StreamReader (ms, System.Text.Encoding.GetEncoding ("utf-8"));
					XmlSerializer serializer = new XmlSerializer (typeof(T));
					T data = (T)serializer.Deserialize (reader);
					reader.Close (); 
					return data;
				}
			} catch (System.Exception) {
				if (createNewIfNoExist) {
					return new T ();
				}
				return default(T);
			}
		}
	}

	/// <summary>
	/// There is no try/catch here, so malformed bytes throw to the caller. LoadDataFromAsset and
	/// LoadAllDataFromAsset inherit this.
	/// </summary>
	public static T LoadData<T>(byte[] memory) where T : new()
	{
		using (MemoryStream ms = new MemoryStream(memory)) {
			XmlSerializer serializer = new XmlSerializer (typeof(T));
			T data = (T)serializer.Deserialize (ms);
			ms.Close (); 
			return data;
		}
	}

	/// <summary>
	/// Exists the file in path.
	/// </summary>
	/// <returns><c>true</c>, if in path was existsed, <c>false</c> otherwise.</returns>
	/// <param name="fileName">File name.</param>
	public static bool ExistsFileInSave(string fileName)
	{
		// The file name is given without extension; the extension follows the current encryption
		// flag.
		string path = Common.GetSavePath () + "/" + fileName + (encryption ? ".d" : ".xml");
		return File.Exists (path);
	}

	/// <summary>
	/// Exists the directory in path.
	/// </summary>
	/// <returns><c>true</c>, if in path was existsed, <c>false</c> otherwise.</returns>
	/// <param name="fileName">File name.</param>
	public static bool ExistsDirInSave(string fileName)
	{
		string path = Common.GetSavePath() + "/" + fileName;
		return Directory.Exists (path);
	}

	public static bool ExistsFileInData(string fileName)
	{
		string path = Common.GetDataPath () + "/" + fileName  + (encryption ? ".d" : ".xml");
		return File.Exists (path);
	}

	public static bool ExistsDirInData(string fileName)
	{
		string path = Common.GetDataPath() + "/" + fileName;
		return Directory.Exists (path);
	}

	/// <summary>
	/// Deletes the file in save path.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public static void DeleteFileInSave(string fileName)
	{
		string path = Common.GetSavePath () + "/" + fileName  + (encryption ? ".d" : ".xml");
		// File.Delete does nothing when the file does not exist, so deleting a file that was never
		// saved is harmless.
		File.Delete (path);
		
		if (encryption && saveClearTextWhenUseEncryption) {
			path = Common.GetSavePath () + "/" + fileName + ".xml";
			File.Delete(path);
		}
	}

	public static void DeleteFileInData(string fileName)
	{
		string path = Common.GetDataPath () + "/" + fileName + (encryption ? ".d" : ".xml");
		File.Delete (path);
		
		if (encryption && saveClearTextWhenUseEncryption) {
			path = Common.GetDataPath () + "/" + fileName + ".xml";
			File.Delete(path);
		}
	}

	public static void SaveDataToSave<T>(T data, string fileName)
	{
		if (!encryption || saveClearTextWhenUseEncryption) {
			SaveData (data, Common.GetSavePath () + "/" + fileName + ".xml", false);
		}
		if (encryption) {
			SaveData (data, Common.GetSavePath () + "/" + fileName + ".d", true);
		}
	}

	public static void SaveDataToFile<T>(T data, string fileName)
	{
		if (!encryption || saveClearTextWhenUseEncryption) {
			SaveData (data, Common.GetDataPath () + "/" + fileName +  ".xml", false);		
		}
		if (encryption) {
			SaveData (data, Common.GetDataPath () + "/" + fileName + ".d", true);		
		}
	}

	/// <summary>
	/// 从存档目录读取数据并反序列化
	/// </summary>
	/// <returns>The data from file.</returns>
	/// <param name="fileName">File name.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T LoadDataFromSave<T>(string fileName,  bool createNewIfNoExist = true) where T : new()
	{
		if (!encryption) {
			return LoadData<T> (Common.GetSavePath () + "/" + fileName + ".xml", false, createNewIfNoExist);
		} else {		
			return LoadData<T> (Common.GetSavePath () + "/" + fileName + ".d", true, createNewIfNoExist);
		}
	}

	public static T LoadDataFromFile<T>(string fileName,  bool createNewIfNoExist = true) where T : new()
	{
		if (!encryption) {
			return LoadData<T> (Common.GetDataPath () + "/" + fileName + ".xml", false, createNewIfNoExist);
		} else {		
			return LoadData<T> (Common.GetDataPath () + "/" + fileName + ".d", true, createNewIfNoExist);
		}
	}

	static IEnumerator _LoadWWW(WWW www)
	{
		yield return www;
	}

	public static T LoadDataFromAsset<T>(string path, bool createNewIfNoExist = true) where T : new()
	{
		// Only a missing asset falls back to createNewIfNoExist. An asset that exists but fails to
		// deserialize throws.
		TextAsset asset = Resources.Load<TextAsset> (path);
		if (asset == null) {
			if (createNewIfNoExist) {
				return new T ();
			} else {
				return default(T);
			}
		}

		return LoadData<T> (asset.bytes);
	}



	public static void LoadAllDataFromAsset<T>(string dirPath, LoadAction<T> action) where T : new()
	{
		TextAsset[] assets = Resources.LoadAll<TextAsset> (dirPath);
		foreach (TextAsset asset in assets) {
			action (LoadData<T> (asset.bytes));
		}			
	}

	public static void LoadAllDataFromSave<T>(string dirPath, LoadAction<T> action) where T : new()
	{
		// DirectoryInfo.GetFiles throws if the directory does not exist.
		DirectoryInfo di = new DirectoryInfo ( Common.GetSavePath() + "/" + dirPath);
		FileInfo[] files = di.GetFiles ();
		foreach (FileInfo f in files) {
			string fileExt = encryption ? ".d" : ".xml";
			if (f.Name.EndsWith(fileExt)) {
				// Only files with the active extension are read. createNewIfNoExist is false, so a
				// file that fails to load reaches the action as default(T).
				action(LoadData<T> (f.FullName, encryption, false));
			}
		}
	}

	public static void LoadAllDataFromData<T>(string dirPath, LoadAction<T> action) where T : new()
	{
		DirectoryInfo di = new DirectoryInfo ( Common.GetDataPath() + "/" + dirPath);
		FileInfo[] files = di.GetFiles ();
		foreach (FileInfo f in files) {
			string fileExt = encryption ? ".d" : ".xml";
			if (f.Name.EndsWith(fileExt)) {
				action(LoadData<T> (f.FullName, encryption, false));
			}
		}
	}
}

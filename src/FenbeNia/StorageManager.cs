/*
 * Stores player data for a Unity game in two places: PlayerPrefs entries whose keys end in userID,
 * and a binary file under the persistent data path. When Save gets an object graph, it serializes
 * that graph with BinaryFormatter; when the graph is null, a coroutine collects the static
 * properties of PDataBase or PData into a name/value table and saves that instead. Values go into
 * PlayerPrefs as Base64 text, and can also be TripleDES-encrypted under a hashed key. Load reads
 * both prefs entries and then the file, and either only deserializes or writes the values back
 * into static properties. The encrpytion flag must be the same at save and load, because it
 * changes both the stored format and the prefs key.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

namespace FenbeNia
{
public class StorageManager : PrinoToSingletonGameObject<StorageManager>
{	
	#region Field define

	private const string inputString = "YOUR_SECRET_PASSPHRASE";

	/// <summary>
	/// Selects which prefs entry Save writes; All writes both, base first.
	/// </summary>
	public enum SaveData { All, PDataBase, PData };

	public const string keyNameBase = "SaveData_PlayerBase";
	public const string keyName = "SaveData_Player";

	/// <summary>
	/// Every prefs key and the file name end in this number, so each ID has its own slot; for
	/// example, userID 3 gives "SaveData_Player3" and "/SaveData_Player3.dat".
	/// </summary>
	public int userID;

	public bool encrpytion, deleteFile;

	/// <summary>
	/// Save and Load only check this flag when Util.IsDebugBuild(true) is true; in other builds
	/// they run whatever its value.
	/// </summary>
	public bool saving = true;
	public bool savePlayerPrefs = true;
	public bool saveBackupFile = true;

	private string saveDataPlayerBaseKeyName { get { return keyNameBase + userID; } }
	private string saveDataPlayerKeyName { get { return keyName + userID; } }
	/// <summary>
	/// Starts with a slash because it is appended directly to persistentDataPath.
	/// </summary>
	private string saveDataPlayerFileName { get { return "/SaveData_Player" + userID + ".dat"; } }
	#endregion
	
	#region Unity

	protected override void Awake()
	{
		if (Util.IsDebugBuild(true)) {

			// Clears both player entries, the itemData entry and the files, then resets the flag
			// so the wipe runs only once each time it is set.
			if (deleteFile)
			{
				PlayerPrefs.DeleteKey(saveDataPlayerKeyName);
				PlayerPrefs.DeleteKey(saveDataPlayerBaseKeyName);
				PlayerPrefs.DeleteKey(PData.itemData.ToString());
				PlayerPrefs.Save();
				
				File.Delete(getDataPath() + saveDataPlayerFileName);
				File.Delete(getDataPath() + saveDataPlayerBaseKeyName);
				deleteFile = false;
				Debug.LogWarning( "[ PrinoTo F/W Log ] File deleted." );
			}
		} else {

			// Builds that are not debug builds ignore any userID set in the inspector and use slot
			// 0.
			userID = 0;
		}
	}

	private void Start()
	{
	}
	#endregion

	#region Custom functions
	public void Save(SaveData sd = SaveData.All, object graph = null)
	{
		if (Util.IsDebugBuild(true) && saving == false) return;
		
		if (savePlayerPrefs) {
						
			switch (sd) 
			{
			case SaveData.All:
				SavePlayerPrefs<PDataBase>(graph, saveDataPlayerBaseKeyName);
				SavePlayerPrefs<PData>(graph, saveDataPlayerKeyName);
				break;
			case SaveData.PDataBase:
				SavePlayerPrefs<PDataBase>(graph, saveDataPlayerBaseKeyName);
				break;
			case SaveData.PData:
				SavePlayerPrefs<PData>(graph, saveDataPlayerKeyName);
				break;
			default: break;
			}

			// Inside the prefs branch, PData.itemData is also written, unencrypted, under the key
			// given by its own ToString, whatever sd is.
			SetSerializePData(PData.itemData);
		}

		if (saveBackupFile) {

			// Receives the same graph; when graph is null, SaveFile writes nothing and the file
			// keeps its old contents.
			SaveFile(graph);
		}
	}

	public bool Load(bool isSingleton = false)
	{
		if (Util.IsDebugBuild(true) && saving == false ) return false;

		if (savePlayerPrefs) {

			LoadPlayerPrefs<PDataBase>(isSingleton, saveDataPlayerBaseKeyName);
			LoadPlayerPrefs<PData>(isSingleton, saveDataPlayerKeyName);
		}

		// Only the file result reaches the caller; the prefs results are discarded, so with the
		// backup off Load returns true even if both prefs reads failed.
		return (saveBackupFile ? LoadFile(isSingleton) : true);
	}

	private void SavePlayerPrefs<T>(object graph, string key)
	{
		try 
		{

			if (graph != null)
			{

				MemoryStream serializationStream = SerializePlayerData(graph);

				if (serializationStream == null) {
					Debug.LogError("stream is null.");
					return;
				}
				
				if (encrpytion) {
					
					// SetString calls PlayerPrefs.Save itself, which is why this branch has no
					// Save call.
					SetString(key, Convert.ToBase64String(serializationStream.GetBuffer()), GetSecret());
				
				} else {
					
					PlayerPrefs.SetString(key, Convert.ToBase64String(serializationStream.GetBuffer()));
					PlayerPrefs.Save();
				}

				serializationStream.Dispose();

			} else {
					
				// A null graph starts a coroutine, so the entry is written a few frames later, not
				// before Save returns.
				StartCoroutine(GetPlayerProperty<T>(key));
			}

		}
		catch (Exception e) { Debug.LogError("데이터 저장 실패 : " + e); }
	}
	
	private bool LoadPlayerPrefs<T>(bool isSingleton, string key)
	{
		try
		{
			string data;

			if (encrpytion) {

				data = GetString(key, GetSecret());

			} else {

				data = PlayerPrefs.GetString(key);
			}

			// A key that was never saved gives an empty string and therefore an empty stream;
			// deserializing it fails, is caught, and returns false.
			MemoryStream serializationStream = new MemoryStream(Convert.FromBase64String(data));

			bool isLoaded = false;
			// With isSingleton the graph is only deserialized and the result is dropped; otherwise
			// its values are copied into the static properties of T.
			if (isSingleton) isLoaded = DeserializePlayerData(serializationStream);
			else 			 isLoaded = SetPlayerProperty<T>(serializationStream);

			serializationStream.Dispose();

			return isLoaded;		

		}
		catch (Exception e)
		{
			Debug.LogError(e);
			// This is the message an empty value gives when decrypted, meaning a key never saved
			// with encryption; that case logs only the first error.
			if (e.Message != "Bad PKCS7 padding. Invalid length 0.") Debug.LogError("데이터 불러오기 실패 : " + e);
			return false;
		}
	}


	//파일 저장
	public bool SaveFile(object graph)
	{
		string filePath = getDataPath() + saveDataPlayerFileName;

		try
		{ 
			// Without a graph, or when serializing fails, the file keeps what it holds.
			MemoryStream serializationStream = (graph != null) ? SerializePlayerData(graph) : null;
			if (serializationStream == null) return false;

			// FileMode.Create empties an existing file before the new bytes are written.
			FileStream file = File.Open(filePath, FileMode.Create);
			
			serializationStream.WriteTo(file);
			
			file.Close();

			return true;

		}
		catch (Exception e)
		{ 
			Debug.LogError( "데이터파일 저장 실패 : " + e );
			return false;
		}

	}


	//파일 로드
	public bool LoadFile(bool isSingleton)
	{		
		string filePath = getDataPath() + saveDataPlayerFileName;

		if (!File.Exists(filePath)) {
			Debug.LogError("[ PrinoTo F/W Log ] LoadFile() : PlayerFile not found.");
			return false;
		}

		try
		{ 
			Stream file = File.Open(filePath, FileMode.Open);

			bool isLoaded = false;
			if (isSingleton){ isLoaded = DeserializePlayerData(file); } 
			else { 
				
				SetPlayerProperty<PDataBase>(file);
				// The file holds one graph, as both keys do in the player prefs: read it again.
				file.Position = 0;
				isLoaded = SetPlayerProperty<PData>(file);
			}

			file.Close();

			return isLoaded;
		}
		catch (Exception e)
		{ 
			Debug.LogError("데이터파일 불러오기 실패 : " + e );
			return false;
		}
	}


	/// <summary>
	/// Returns the stream positioned at its end, or null if serializing throws; every caller in the
	/// class except SetSerializePData checks for null.
	/// </summary>
	public static MemoryStream SerializePlayerData(object graph)
	{
		BinaryFormatter formatter = new BinaryFormatter();

		MemoryStream serializationStream = new MemoryStream();
		
		try
		{ 
			formatter.Serialize(serializationStream, graph);
		}
		catch (Exception e)
		{ 
			Debug.LogError( "데이터 저장 실패 : " + e );
			return null;
		}

		Debug.LogWarning( "[ PrinoTo F/W Log ] saved " + graph);

		return serializationStream;
	}

	private static bool DeserializePlayerData(Stream serializationStream)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		
		try
		{ 
			formatter.Deserialize(serializationStream);
		}
		catch (Exception e)
		{ 
			Debug.LogError( "데이터 불러오기 실패 : " + e );
			return false;
		}

		Debug.LogWarning( "[ PrinoTo F/W Log ] loaded." );

		return true;

	}

	/// <summary>
	/// The key is graph.ToString(), and GetSerializePData reads back under the same key; unlike the
	/// player entries, this value is never encrypted.
	/// </summary>
	public static void SetSerializePData(object graph) {

		MemoryStream serializationStream = SerializePlayerData(graph);

		PlayerPrefs.SetString(graph.ToString(), Convert.ToBase64String(serializationStream.GetBuffer()));
	}

	/// <summary>
	/// The argument only supplies the key; it is replaced by the deserialized object, and null is
	/// returned when reading fails.
	/// </summary>
	public static object GetSerializePData(object graph) {

		string data = PlayerPrefs.GetString(graph.ToString());

		BinaryFormatter formatter = new BinaryFormatter();

		try
		{ 
			graph = formatter.Deserialize(new MemoryStream(Convert.FromBase64String(data)));
			Debug.LogWarning( "[ PrinoTo F/W Log ] loaded " + graph);
			
		} catch (Exception e) { 
			Debug.LogError( "데이터 불러오기 실패 : " + e );
			return null;
		}

		return graph;
	}
	
	
	/// <summary>
	/// Yields once for each property, which spreads the reflection over several frames; the timer
	/// logs how long this took. Row i holds the name and the current value of the i-th static
	/// property.
	/// </summary>
	IEnumerator GetPlayerProperty<T>(string key)
	{
		float timer = Time.time;
		BinaryFormatter formatter = new BinaryFormatter();
		
		PropertyInfo[] savePropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		object[,] graph = new object[savePropertyInfo.Length, 2];
		
		for (int i = 0; i < savePropertyInfo.Length; i++)
		{			
			graph[i, 0] = savePropertyInfo[i].Name;
			graph[i, 1] = savePropertyInfo[i].GetValue(null, null);
			
			yield return null;
		}
		
		Debug.LogWarning("[ PrinoTo F/W Log ] GetPlayerProperty<" + typeof(T) + ">() save time : " + (Time.time - timer) + "sec.");

		// Saving
		MemoryStream serializationStream = new MemoryStream();
		
		try
		{ 
			formatter.Serialize(serializationStream, graph);
		}
		catch (Exception e)
		{ 
			Debug.LogError( "데이터 저장 실패 : " + e );
			yield break;
		}
		
		if (serializationStream == null) {
			Debug.LogError("stream is null.");
			yield break;
		}

		if (encrpytion) {

			SetString(key, Convert.ToBase64String(serializationStream.GetBuffer()), GetSecret ());

		} else {

			PlayerPrefs.SetString(key, Convert.ToBase64String(serializationStream.GetBuffer()));
			PlayerPrefs.Save();
		}
		
		serializationStream.Dispose();
		
		Debug.LogWarning( "[ PrinoTo F/W Log ] saved " + typeof(T));
	}
	
	/// <summary>
	/// Rows are matched by position: the table must have as many rows as T has static properties,
	/// or the whole load fails. A row whose name does not match the property at that index is
	/// skipped without any message.
	/// </summary>
	static bool SetPlayerProperty<T>(Stream serializationStream) {
		
		BinaryFormatter formatter = new BinaryFormatter();
		
		PropertyInfo[] savePropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		object[,] graph;	
		
		// Loading
		try
		{ 
			graph = formatter.Deserialize(serializationStream) as object[,];
			
			if (graph.GetLength(0) != savePropertyInfo.Length) {
				
				Debug.LogError( "데이터 불러오기 실패 : length error.");
				return false;
			}
			
			int index = 0;
			foreach (PropertyInfo info in savePropertyInfo)
			{
				// GetSetMethod() returns only a public setter, so properties with a private setter
				// are never restored.
				if (info.Name == graph[index, 0] as string && info.GetSetMethod() != null)
				{
					info.SetValue(null, graph[index, 1], null);
				}
				index++;
			}
		}
		catch (Exception e)
		{ 
			Debug.LogError( "데이터 불러오기 실패 : " + e );
			return false;
		}
		
		Debug.LogWarning( "[ PrinoTo F/W Log ] loaded " + typeof(T));
		
		return true;;
		
	}

	/// <summary>
	/// MD5 yields a 16-byte hash, a key length that TripleDES accepts, so the passphrase can be
	/// used as the key directly.
	/// </summary>
	private static byte[] GetSecret()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		return md5.ComputeHash(Encoding.UTF8.GetBytes(inputString));
	}
	
	/// <summary>
	/// The prefs key is the MD5 of the key name turned into a string, so the plain name never
	/// appears in PlayerPrefs. ECB mode uses no IV, so GetString needs only the ciphertext and the
	/// secret to decrypt.
	/// </summary>
	private static void SetString(string _key, string _value, byte[] _secret)
	{
		MD5 md5 = MD5.Create();
		byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
		string hashKey = System.Text.Encoding.UTF8.GetString(hash);
		
		byte[] data = Encoding.UTF8.GetBytes (_value);
		TripleDES des = new TripleDESCryptoServiceProvider();
		
		des.Key = _secret;
		des.Mode = CipherMode.ECB;
		
		ICryptoTransform desEncrypt = des.CreateEncryptor();
		byte[] encrypted = desEncrypt.TransformFinalBlock (data, 0, data.Length);

		string encryptedData = Convert.ToBase64String (encrypted);

		PlayerPrefs.SetString(hashKey, encryptedData);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Hashes the key and decrypts with the same settings as SetString; a missing entry decrypts an
	/// empty array and throws, and LoadPlayerPrefs catches that.
	/// </summary>
	private static string GetString(string _key, byte[] _secret)
	{
		MD5 md5 = MD5.Create();
		byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
		string hashKey = System.Text.Encoding.UTF8.GetString(hash);
		string data = PlayerPrefs.GetString(hashKey);
		
		byte[] encrypted = Convert.FromBase64String(data);
		
		TripleDES des = new TripleDESCryptoServiceProvider();
		
		des.Key = _secret;
		des.Mode = CipherMode.ECB;
		
		ICryptoTransform desDecrypt = des.CreateDecryptor();
		byte[] decrypted = desDecrypt.TransformFinalBlock (encrypted, 0, encrypted.Length);
		
		string result = System.Text.Encoding.UTF8.GetString(decrypted);
			
		Debug.Log ("GetString hashKey: " + hashKey + " GetData: " + data + " Decrypted Data: " + result);
		
		return result;
	}
	
	


	/// <summary>
	/// Every file path in the class is built from this base folder.
	/// </summary>
	private static string getDataPath()
	{
		return Application.persistentDataPath;
	}
	#endregion
}
}

/*
 * Keeps one shared player save and the game's fixed flower tables, and talks to the Android side.
 * The constructor reads the save file, decrypts it and deserializes it into player, or builds a
 * fresh PlayerModel if any step fails. It then sets the UI language and fills the flower id
 * tables. Last, it contacts the current Android activity. SaveStorage runs the same pipeline in
 * reverse: it serializes player to XML, encrypts it, Base64-encodes it and overwrites the file.
 * Other code reaches all of this through Instance.
 */
using System;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Created once during type initialization, so the constructor's load, bonus and Android calls
	/// happen on first access to Instance.
	/// </summary>
	private static readonly GameManager instance = new GameManager();

	//正式表
	public PlayerModel player;
	public string flowerLevel0;
	public string flowerLevel1;
	public string flowerLevel2;
	/// <summary>
	/// The first index picks a group and the second a variant row; each row holds seven ids. For
	/// example, arrayFrameFlower[2][1][2] is "3.2.1". Every row begins with its group's two X.0.n
	/// ids. The groups hold 1, 1, 2, 5, 6, 7, 6, 7 and 6 rows.
	/// </summary>
	public string[][][] arrayFrameFlower;

	/// <summary>
	/// Holds the current Unity activity. It is assigned at the end of the constructor and stays
	/// null until then.
	/// </summary>
	public AndroidJavaObject jo;

	private GameManager() {
		string savePath = Application.persistentDataPath + "/" + "GardenData";
		try {
			// Any exception from here to the end of the try block falls to the catch. That covers
			// a missing file, bad Base64, a failed decryption, bad XML, or a null cast result
			// dereferenced in the next check.
			string str = LoadTextFile (savePath, true);
			player = (DeserializeObject(str, typeof(PlayerModel)) as PlayerModel);
			// A save with haveGotoApp set pays 500 gold once. The flag is cleared and saved at
			// once so the bonus is not paid again.
			if(player.haveGotoApp)
			{
				player.haveGotoApp = false;
				player.totalGoldCount += 500;
				SaveStorage();
			}
		} catch {
			// The fresh model is not written here; the file appears only when SaveStorage is next
			// called.
			player = new PlayerModel ();
			player.InitModel ();
		}

		Localization.language = GetSystemLanguage ();

		// This overwrites whatever level was loaded from the save on every start.
		player.level = 1;

		flowerLevel0 = "0.0.0";

		flowerLevel1 = "0.0.1";

		flowerLevel2 = "0.0.2";

		arrayFrameFlower = new string[][][] {
			new string[][]{new string[]{"1.0.1", "1.0.2", "1.1.1", "1.1.2", "1.1.3", "1.1.4", "1.1.5"}},
			new string[][]{new string[]{"2.0.1", "2.0.2", "2.1.1", "2.1.2", "2.1.3", "2.1.4", "2.1.5"}},
			new string[][]{new string[]{"3.0.1", "3.0.2", "3.1.1", "3.1.2", "3.1.3", "3.1.4", "3.1.5"},new string[]{"3.0.1", "3.0.2", "3.2.1", "3.2.2", "3.2.3", "3.2.4", "3.2.5"}},
			new string[][]{new string[]{"4.0.1", "4.0.2", "4.1.1", "4.1.2", "4.1.3", "4.1.4", "4.1.5"},new string[]{"4.0.1", "4.0.2", "4.2.1", "4.2.2", "4.2.3", "4.2.4", "4.2.5"},new string[]{"4.0.1", "4.0.2", "4.3.1", "4.3.2", "4.3.3", "4.3.4", "4.3.5"},new string[]{"4.0.1", "4.0.2", "4.a.1", "4.a.2", "4.a.3", "4.a.4", "4.a.5"},new string[]{"4.0.1", "4.0.2", "4.b.1", "4.b.2", "4.b.3", "4.b.4", "4.b.5"}},
			new string[][]{new string[]{"5.0.1", "5.0.2", "5.1.1", "5.1.2", "5.1.3", "5.1.4", "5.1.5"},new string[]{"5.0.1", "5.0.2", "5.2.1", "5.2.2", "5.2.3", "5.2.4", "5.2.5"},new string[]{"5.0.1", "5.0.2", "5.3.1", "5.3.2", "5.3.3", "5.3.4", "5.3.5"},new string[]{"5.0.1", "5.0.2", "5.4.1", "5.4.2", "5.4.3", "5.4.4", "5.4.5"},new string[]{"5.0.1", "5.0.2", "5.a.1", "5.a.2", "5.a.3", "5.a.4", "5.a.5"},new string[]{"5.0.1", "5.0.2", "5.b.1", "5.b.2", "5.b.3", "5.b.4", "5.b.5"}},
			new string[][]{new string[]{"6.0.1", "6.0.2", "6.1.1", "6.1.2", "6.1.3", "6.1.4", "6.1.5"},new string[]{"6.0.1", "6.0.2", "6.2.1", "6.2.2", "6.2.3", "6.2.4", "6.2.5"},new string[]{"6.0.1", "6.0.2", "6.3.1", "6.3.2", "6.3.3", "6.3.4", "6.3.5"},new string[]{"6.0.1", "6.0.2", "6.4.1", "6.4.2", "6.4.3", "6.4.4", "6.4.5"},new string[]{"6.0.1", "6.0.2", "6.5.1", "6.5.2", "6.5.3", "6.5.4", "6.5.5"},new string[]{"6.0.1", "6.0.2", "6.a.1", "6.a.2", "6.a.3", "6.a.4", "6.a.5"},new string[]{"6.0.1", "6.0.2", "6.b.1", "6.b.2", "6.b.3", "6.b.4", "6.b.5"}},
			new string[][]{new string[]{"7.0.1", "7.0.2", "7.1.1", "7.1.2", "7.1.3", "7.1.4", "7.1.5"},new string[]{"7.0.1", "7.0.2", "7.2.1", "7.2.2", "7.2.3", "7.2.4", "7.2.5"},new string[]{"7.0.1", "7.0.2", "7.3.1", "7.3.2", "7.3.3", "7.3.4", "7.3.5"},new string[]{"7.0.1", "7.0.2", "7.4.1", "7.4.2", "7.4.3", "7.4.4", "7.4.5"},new string[]{"7.0.1", "7.0.2", "7.a.1", "7.a.2", "7.a.3", "7.a.4", "7.a.5"},new string[]{"7.0.1", "7.0.2", "7.b.1", "7.b.2", "7.b.3", "7.b.4", "7.b.5"}},
			new string[][]{new string[]{"8.0.1", "8.0.2", "8.2.1", "8.2.2", "8.2.3", "8.2.4", "8.2.5"},new string[]{"8.0.1", "8.0.2", "8.3.1", "8.3.2", "8.3.3", "8.3.4", "8.3.5"},new string[]{"8.0.1", "8.0.2", "8.4.1", "8.4.2", "8.4.3", "8.4.4", "8.4.5"},new string[]{"8.0.1", "8.0.2", "8.5.1", "8.5.2", "8.5.3", "8.5.4", "8.5.5"},new string[]{"8.0.1", "8.0.2", "8.6.1", "8.6.2", "8.6.3", "8.6.4", "8.6.5"},new string[]{"8.0.1", "8.0.2", "8.a.1", "8.a.2", "8.a.3", "8.a.4", "8.a.5"},new string[]{"8.0.1", "8.0.2", "8.b.1", "8.b.2", "8.b.3", "8.b.4", "8.b.5"}},
			new string[][]{new string[]{"9.0.1", "9.0.2", "9.1.1", "9.1.2", "9.1.3", "9.1.4", "9.1.5"},new string[]{"9.0.1", "9.0.2", "9.2.1", "9.2.2", "9.2.3", "9.2.4", "9.2.5"},new string[]{"9.0.1", "9.0.2", "9.3.1", "9.3.2", "9.3.3", "9.3.4", "9.3.5"},new string[]{"9.0.1", "9.0.2", "9.4.1", "9.4.2", "9.4.3", "9.4.4", "9.4.5"},new string[]{"9.0.1", "9.0.2", "9.a.1", "9.a.2", "9.a.3", "9.a.4", "9.a.5"},new string[]{"9.0.1", "9.0.2", "9.b.1", "9.b.2", "9.b.3", "9.b.4", "9.b.5"}}};

		// These run after player and the tables are set, so ConnectGameCenter is reached only once
		// construction is otherwise complete.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("ConnectGameCenter");
	}

	public static GameManager Instance {
		get {
			return instance;
		}
	}

	/*
	 * save
	 */
	public void SaveStorage(){
		// This must match the path the constructor loads from, or saves and loads will touch
		// different files.
		string savePath = Application.persistentDataPath + "/" + "GardenData";
		string str = SerializeObject(player, typeof(PlayerModel));
		CreateTextFile(savePath, str, true);
	}

	/// <summary>
	/// Writes the XML into an in-memory buffer as UTF-8, then turns those bytes back into a string
	/// for encryption.
	/// </summary>
	public String SerializeObject(object pObject,System.Type ty) {
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(ty);
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		return UTF8ByteArrayToString(memoryStream.ToArray());
	}

	public object DeserializeObject( String pXmlizedString,System.Type ty) {
		XmlSerializer xs = new XmlSerializer(ty);
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
		// With no resolver set, external resources referenced from the save's XML are not fetched
		// while reading.
		xmlTextReader.XmlResolver = null;
		return xs.Deserialize(xmlTextReader);
	}
	
	public String UTF8ByteArrayToString(Byte[] characters) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString(characters);
	}
	
	public Byte[] StringToUTF8ByteArray(String pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}
	
	/// <summary>
	/// File.CreateText creates the file or truncates an existing one, so each call replaces the
	/// whole save.
	/// </summary>
	public void CreateTextFile(string fileName,string strFileData, bool isEncryption) {
		string data;
		if (isEncryption) 
			data = Encrypt (strFileData);
		else
			data  = strFileData;
		StreamWriter sw = File.CreateText(fileName);
		sw.Write(data);
		sw.Close();
	}
	
	public string LoadTextFile(string fileName, bool isEncryption) {
		// This throws if the file does not exist; the constructor relies on that to fall back to a
		// new model.
		StreamReader streamReader = File.OpenText(fileName);
		string data = streamReader.ReadToEnd();
		streamReader.Close();
		if (isEncryption) 
			return Decrypt (data);
		else
			return data;
	}
	
	/// <summary>
	/// Encrypts UTF-8 text with Rijndael in ECB mode, which needs no IV. The key comes from the
	/// same fixed string as in Decrypt, so the two must change together. PKCS7 pads to 16-byte
	/// blocks: a 20-byte input becomes 32 bytes, which Base64 turns into 44 characters.
	/// </summary>
	public string Encrypt(string toEncrypt)
	{
		byte[] keyArray  = System.Text.Encoding.UTF8.GetBytes("12348578902223367877723456789012");
		var rijndael = new RijndaelManaged();
		rijndael.Key = keyArray;
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rijndael.CreateEncryptor ();
		byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
		byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	/// <summary>
	/// Reverses Encrypt: Base64 decode, decrypt, strip padding, read UTF-8. A wrong key, truncated
	/// text or non-Base64 input throws instead of returning a value.
	/// </summary>
	public string Decrypt(string toDecrypt)
	{
		byte[] keyArray  = System.Text.Encoding.UTF8.GetBytes("12348578902223367877723456789012");
		var rijndael = new RijndaelManaged();
		rijndael.Key = keyArray;
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rijndael.CreateDecryptor ();
		byte[] toDecryptArray = System.Convert.FromBase64String(toDecrypt);
		byte[] resultArray = cTransform.TransformFinalBlock (toDecryptArray, 0, toDecryptArray.Length);
		return  System.Text.Encoding.UTF8.GetString(resultArray);
	}

	/// <summary>
	/// On Android this asks for the default locale's language name written in English, because
	/// Locale.US is passed. Elsewhere it uses the name of Unity's SystemLanguage value. Only
	/// "Chinese" and "English" pass through; any other name, for example "French", becomes
	/// "English".
	/// </summary>
	public string GetSystemLanguage()
	{
		string names;
		//判断安卓平台
		if (Application.platform == RuntimePlatform.Android)
		{
			//AndroidJavaClass设置为java的java.util.Locale
			AndroidJavaClass androidLocale = new AndroidJavaClass("java/util/Locale");
			//使用Locale的CallStatic方法获取default区域对象（也就是获取手机设置的区域和语言）
			AndroidJavaObject androidLocaleDefault = androidLocale.CallStatic<AndroidJavaObject>("getDefault");
			//使用AndroidJavaClass读取java.util.Locale的变量US
			AndroidJavaObject androidLocaleUS = androidLocale.GetStatic<AndroidJavaObject>("US");
			//使用AndroidJavaObject获取android的手机默认对象的名字
			names = androidLocaleDefault.Call<string>("getDisplayLanguage", androidLocaleUS);
		}
		else
		{ 
			//Unity获取手机语言设置
			names = Application.systemLanguage.ToString();
		}
		
		Debug.Log(names);
		if (names == "Chinese") {
			return names;
		} else if (names == "English") {
			return names;
		} else {
			return "English";
		}
	}
}

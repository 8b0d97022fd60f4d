/*
 * Loads the game's XML data tables from language-specific Resources folders into public arrays,
 * then restores saved player data. Start runs Init, which fills each table with Load and asks
 * StorageManager for a save. When a save exists, Init restores item data and credits items
 * regenerated since the stored time. Load and LoadAsync deserialize
 * localization/<language>/xml/<name> as an array of T. When that asset is absent they call Create,
 * which writes a two-element template file, and Load returns null. Tables follow whatever
 * Localization.language holds when Start runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace FenbeNia
{
    public class XMLTableManager : PrinoToSingletonGameObject<XMLTableManager>
	{

    /// <summary>
    /// The namespace scanned in Init. Its length plus one for the dot is also cut from type names
    /// to form file names, so XMLTable.ItemTable becomes ItemTable.
    /// </summary>
    public const string tableNamespace = "XMLTable"; 
		
		public XMLTable.DialogTable[] dialogTable;
        public XMLTable.ItemTable[] itemTable;
        public XMLTable.HairTable[] hairTable;
        public XMLTable.FaceTable[] faceTable;
		public XMLTable.StyleTable[] styleTable;
        public XMLTable.HairCardTable[] hairCardTable;
        public XMLTable.FaceCardTable[] faceCardTable;
		public XMLTable.StyleCardTable[] styleCardTable;
        public XMLTable.LvTable[] lvTable;
        public XMLTable.EndingTable[] endingTable;
		public XMLTable.AdjustCodeTable[] adjustCodeTable;
		
		public XMLTableManager() {
		}

		protected override void Awake() {
			base.Awake();
		}
		
		void Start() {
			Init();
		}
		
		void Init() 
		{
			System.Type[] types = GetTypesInNamespace(Assembly.GetExecutingAssembly(), tableNamespace);
            
            // The found types are only counted for this log message; the tables are still loaded
            // one by one below.
            if (types.Length <= 0) UnityEngine.Debug.Log("no data class in 'XMLTable' NameSpace.");

            // A missing table comes back null after a template is written, so readers of these
            // arrays must allow null.
            itemTable = Load<XMLTable.ItemTable>();
            hairTable = Load<XMLTable.HairTable>();
            faceTable = Load<XMLTable.FaceTable>();
			styleTable = Load<XMLTable.StyleTable>();
            hairCardTable = Load<XMLTable.HairCardTable>();
            faceCardTable = Load<XMLTable.FaceCardTable>();
			styleCardTable = Load<XMLTable.StyleCardTable>();
            lvTable = Load<XMLTable.LvTable>();
            endingTable = Load<XMLTable.EndingTable>();
			adjustCodeTable = Load<XMLTable.AdjustCodeTable>();

            // Load reports whether a save file was found. Without one, a new PData is constructed
            // and none of the restore steps run.
            bool isFile = StorageManager.Instance.Load();

            if(!isFile) {
                new PData();
            }
            else {
                // The current itemData is passed in, and a non-null result replaces it.
                object obj = StorageManager.GetSerializePData(PData.itemData);
                if (obj != null) PData.itemData = (GameData.ItemData[])obj;

                // PlayerPrefs.GetInt yields 0 when the key was never written.
                PData.appleTimer = UnityEngine.PlayerPrefs.GetInt("appleTimer");

                print(UnityEngine.PlayerPrefs.GetInt("appleTimer"));
                if(UnityEngine.PlayerPrefs.GetString("itemRegenTime") != string.Empty) {
                    // DateTime.Parse uses the current culture, so the stored string must be in
                    // that culture's format.
                    System.DateTime regenDateTime = System.DateTime.Parse(UnityEngine.PlayerPrefs.GetString("itemRegenTime"));
                    print(regenDateTime);
                    System.TimeSpan gapTimeSpan = System.DateTime.Now - regenDateTime;
                    print(gapTimeSpan.TotalSeconds);
                    // Elapsed seconds are divided by the regen-level interval, read as
                    // milliseconds and turned into seconds, then truncated. For example, a value
                    // of 60000 gives 60 s, and 150 s elapsed gives 2.5, so 2 items.
                    int regenCount = (int)(gapTimeSpan.TotalSeconds / (float.Parse(Constants.itemRegenTable[PData.ItemRegenLv][0]) / 1000f));
                    print(regenCount);

                    for(int i = 0; i < PData.itemData.Length; i++) {
                        // Each item gains regenCount but stops at ItemMaxCnt: a count of 4 plus 2
                        // with a cap of 5 gives 5.
                        PData.itemData[i].Count = System.Math.Min(PData.itemData[i].Count + regenCount, Constants.ItemMaxCnt);
                    }
                }
            }
		}
		
		private static System.Type[] GetTypesInNamespace(Assembly assembly, string nameSpace) {
			return assembly.GetTypes().Where(t => string.Equals(t.Namespace, nameSpace, System.StringComparison.Ordinal)).ToArray();
		}

		/// <summary>
		/// Writes two default-constructed instances as an XML array, giving a template to fill in.
		/// The path is relative to the process working directory.
		/// </summary>
		public static void Create<T>(string fileName = null) where T : new() {
			string path = "./Assets/Resources/localization/"+Localization.language+"/xml/";
			// Strips "XMLTable." from the type name; a given name replaces it, as in Load.
			string typeName = (fileName == null) ? typeof(T).ToString().Remove(0, tableNamespace.Length + 1) : fileName;
			System.Xml.Serialization.XmlSerializer serializer = null;  
            System.IO.FileStream fs = null;
			
			T[] arrData = { new T(), new T() };

            // 디렉토리가 없을시 생성
            DirectoryInfo di = new DirectoryInfo(path);
            // Missing directories are created first so FileMode.Create can open the file. An
            // existing file of that name is overwritten.
            if(!di.Exists) {
                di.Create();
            }
			
			try {
				serializer = new System.Xml.Serialization.XmlSerializer(typeof(T[])); // 타입의 지정
                fs = new System.IO.FileStream(path + typeName + ".xml", System.IO.FileMode.Create, System.IO.FileAccess.Write); // 파일 open
				serializer.Serialize(fs, arrData);
				UnityEngine.Debug.Log("XMLTableManager : " + fs.Name + " was created.");
			}
			finally {
				// The stream is closed even when serialization throws; the exception still
				// propagates.
				if(fs != null) fs.Close();
			}
		}

		public static T[] Load<T>(string fileName = null) where T : new() {
			// A given name replaces the type name.
			string typeName = (fileName == null) ? typeof(T).ToString().Remove(0, tableNamespace.Length + 1) : fileName;
            XmlSerializer serializer = null;
            // Resources paths omit the extension, so ItemTable.xml is found as ItemTable.
            UnityEngine.TextAsset ta = UnityEngine.Resources.Load("localization/" + Localization.language + "/xml/" + typeName) as UnityEngine.TextAsset;

            // The cast to object makes this a plain reference test instead of Unity's overloaded
            // null comparison.
            if((object)ta == null) {
                Create<T>(fileName);
                return null;
            }

            System.IO.MemoryStream ms = new System.IO.MemoryStream(ta.bytes);
			serializer = new System.Xml.Serialization.XmlSerializer(typeof(T[]));
			T[] data = (T[])serializer.Deserialize(ms);

			UnityEngine.Debug.Log("[ PrinoTo F/W Log ] " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " : " + typeName + ".xml");

			return data;
		}

		/// <summary>
		/// Unlike Load, this uses fileName as-is with no type-name default, so a name must be
		/// given.
		/// </summary>
		public void LoadAsync<T>(T[] table, string fileName = null) where T : new() {
			StartCoroutine(this._LoadAsync<T>(table, fileName));
		}
		System.Collections.IEnumerator _LoadAsync<T>(T[] table, string fileName) where T : new() {
			UnityEngine.ResourceRequest rr = UnityEngine.Resources.LoadAsync<UnityEngine.TextAsset>("localization/" + Localization.language + "/xml/" + fileName);
			UnityEngine.Debug.Log(rr.progress);
			yield return rr;

			UnityEngine.TextAsset ta = rr.asset as UnityEngine.TextAsset;

            if((object)ta == null) {
                Create<T>(fileName);
                yield break;
            }

			System.IO.MemoryStream ms = new System.IO.MemoryStream(ta.bytes);
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T[]));
			T[] data = (T[])serializer.Deserialize(ms);

			UnityEngine.Debug.Log("[ PrinoTo F/W Log ] " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " : " + fileName + ".xml");

			// The parameter is a copy of the caller's reference: fill this manager's table of that type.
			foreach (FieldInfo field in GetType().GetFields())
				if (field.FieldType == typeof(T[])) field.SetValue(this, data);
		}
	}
}

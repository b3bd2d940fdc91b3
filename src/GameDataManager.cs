/*
 * Loads two XML documents of game data and level data from persistent storage and keeps them in
 * static fields that the rest of the game reads and writes through this class. On first run it
 * seeds them from bundled resources. At startup, once per install as tracked by a PlayerPrefs
 * flag, it opens a SQLite database in the persistent data path if that file exists. It then copies
 * the database's character, game, mode and power tables into the XML documents and PlayerPrefs.
 * Each setter edits the in-memory XML and then writes the whole document back to disk.
 * Init_GameData pushes stored values into GameController and GamePlayController after parsing, and
 * again after the database import.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;
using Mono.Data.Sqlite;
using System.Data;

public class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// Shared connection used by ExecuteDataQuery and ExecuteNonDataQuery; it stays null unless the
	/// database file exists and the one-time import runs, so queries issued before that have no
	/// open connection.
	/// </summary>
	public static SqliteConnection DB_CON;
	/// <summary>
	/// In-memory level document holding one "mode" element per id; setlevelDataField overloads
	/// change it and save it to "LevelData.dat".
	/// </summary>
	public static XDocument xdoc_levelData;
	/// <summary>
	/// In-memory game document holding root fields with a "value" attribute plus Character, Weapon,
	/// Health and Power elements keyed by an "id" attribute.
	/// </summary>
	public static XDocument xdoc_gameData;
	[HideInInspector]
	public string level_XML_Name = "LevelData.dat";
	[HideInInspector]
	public string DATA_XML_Name = "GameData.dat";
	/// <summary>
	/// Filled only by Set_LB_DummyScore.
	/// </summary>
	public List<LB_LevelScore> lbLevelScore;

	/// <summary>
	/// Singleton reference that the static table readers use to reach the instance setters.
	/// </summary>
	public static GameDataManager instance;

	/// <summary>
	/// XML parsing runs before the database import because the import writes its rows into the
	/// parsed documents.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		}
		else {
			Destroy(this.gameObject);
		}

		Parse_DataFiles ();

		// The flag is set before the import is attempted, so the import runs at most once, even
		// when the database file is absent.
		if ( PlayerPrefs.GetInt ("dbDataRead", 0) == 0 ) {
			PlayerPrefs.SetInt ("dbDataRead", 1);
			AttachDatabase ();		//Read data from SQLite Database
		}
	}

	void AttachDatabase() {
		//Attach database
		if ( File.Exists ( Application.persistentDataPath + "/GameData.db" ) ) {
			DBCreateConnection ();
		}
	}

	void DBCreateConnection() {
		// The connection is created only once and reused; a closed existing connection is reopened
		// instead of replaced.
		if (DB_CON == null) {
			//If conditon is true then connection doesnt exists		then create connection
			DB_CON = new SqliteConnection("URI=file:" + Application.persistentDataPath + "/GameData.db");

			DB_CON.Open(); //Open connection to the database.
		}
		else if (DB_CON.State != ConnectionState.Open){
			DB_CON.Open();
		}

		// The import runs as a coroutine, so it starts only after the connection above is open.
		StartCoroutine (get_init_Details ());
	}

	/// <summary>
	/// For each document, an existing persistent copy wins. Otherwise the bundled resource is
	/// parsed, saved to persistent storage and parsed again from there, so later reads and saves
	/// use the same file.
	/// </summary>
	void Parse_DataFiles() {
		#region PARSING DATAFILE XMLS
		if (XMLParser.fileExists (level_XML_Name, XMLParser.FileLocation.PersistantResource)) {
			xdoc_levelData = XMLParser.ParseXML (level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
		} else {
			
			xdoc_levelData = XMLParser.ParseXML ("Xmls/Data_xml/LevelData", XMLParser.FileLocation.ApplicationResource, false);
			XMLParser.SaveXML (xdoc_levelData, level_XML_Name, true);
			xdoc_levelData = XMLParser.ParseXML (level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
		}
		if( XMLParser.fileExists( DATA_XML_Name, XMLParser.FileLocation.PersistantResource) )
		{
			xdoc_gameData = XMLParser.ParseXML( DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true );
		}
		else
		{
			xdoc_gameData = XMLParser.ParseXML( "Xmls/Data_xml/GameData", XMLParser.FileLocation.ApplicationResource, false );
			XMLParser.SaveXML( xdoc_gameData, DATA_XML_Name, true );
			xdoc_gameData = XMLParser.ParseXML( DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true );
		}
		#endregion

		// Invoke calls by method name, so renaming Init_GameData breaks this call without a
		// compile error.
		Invoke ("Init_GameData", 0.1f);

	}

	/// <summary>
	/// The 0.5 s wait places the import after the 0.1 s Init_GameData scheduled by Parse_DataFiles.
	/// The tables are then copied into XML, PlayerPrefs keys are filled in, and Init_GameData runs
	/// again so the controllers see the imported values.
	/// </summary>
	IEnumerator get_init_Details() {
		yield return new WaitForSeconds (0.5f);


		getField_character_manager ("character_manager");
		getField_game_data ("game_data");
		getField_mode_manager ("mode_manager");
		getField_power_manager ("power_manager");

		// Writing back GetInt with a default of 0 stores 0 for a key that did not exist yet, and
		// leaves an existing value unchanged.
		PlayerPrefs.SetInt ("current_helmet", PlayerPrefs.GetInt ("current_helmet", 0));
		PlayerPrefs.SetInt ("current_health", PlayerPrefs.GetInt ("current_health", 0));

		PlayerPrefs.SetInt ("AnyInAppDone", PlayerPrefs.GetInt ("AnyInAppDone", 0));
		// RemoveAds in both PlayerPrefs and GameController is taken from the AnyInAppDone key.
		PlayerPrefs.SetInt ("RemoveAds", PlayerPrefs.GetInt ("AnyInAppDone", 0));
		GameController.RemoveAds = PlayerPrefs.GetInt ("AnyInAppDone", 0);

		// These lines copy values stored under one key name into the key names read elsewhere,
		// defaulting to 0.
		PlayerPrefs.SetInt ("RateUsDone", PlayerPrefs.GetInt ("rateus_done", 0));

		PlayerPrefs.SetInt ("isTwitterPost", PlayerPrefs.GetInt ("Twitter_Tweet_mode", 0));
		PlayerPrefs.SetInt ("isTwitterFollowUs", PlayerPrefs.GetInt ("Twitter_Twitter_Follow_mode", 0));

		PlayerPrefs.SetInt ("classicBestScore", PlayerPrefs.GetInt ("classicBestScore", 0));
		PlayerPrefs.SetInt ("SawBestScore", PlayerPrefs.GetInt ("SawBestScore", 0));
		PlayerPrefs.SetInt ("SurvivalBestScore", PlayerPrefs.GetInt ("SurvivalBestScore", 0));
		PlayerPrefs.SetInt ("RapidForceBestScore", PlayerPrefs.GetInt ("SurvivalBestScore", 0));
		PlayerPrefs.SetInt ("TransformerBestScore", PlayerPrefs.GetInt ("SurvivalBestScore", 0));
		PlayerPrefs.SetInt ("BeaKillerBestScore", PlayerPrefs.GetInt ("SurvivalBestScore", 0));
		PlayerPrefs.SetInt ("WrecklessBestScore", PlayerPrefs.GetInt ("WrecklessBestScore", 0));
		Invoke ("Init_GameData", 0.1f);

	}
	public static void getField_character_manager(string Table_name) {
		// The table name is quoted as an SQL identifier with embedded double quotes doubled, so
		// my"t becomes "my""t".
		string sqlQuery = "select * From \"" + Table_name.Replace ("\"", "\"\"") + "\"";
		SqliteDataReader reader = ExecuteDataQuery (sqlQuery);
		int id = 0, status = 0;

		// Column 0 is the character id and column 4 its status, written onto the Character element
		// with that id.
		while ( reader.Read() ) {
			id = reader.GetInt32 (0);
			status = reader.GetInt32 (4);
			instance.setPowerCount ("Character", id, status);
		}
		reader.Close ();
		reader = null;
	}

	public static void getField_game_data(string Table_name) {
		string sqlQuery = "select * From \"" + Table_name.Replace ("\"", "\"\"") + "\"";
		SqliteDataReader reader = ExecuteDataQuery (sqlQuery);

		int id = 0, totalcoin = 0, currentCharter = 0, removeads = 0;

		// Each row adds its column 1 coin total to GameController.Coins rather than replacing it,
		// so two rows of 100 and 50 add 150.
		while ( reader.Read() ) {

			id = reader.GetInt32 (0);
			totalcoin = reader.GetInt32 (1);
			currentCharter = reader.GetInt32 (2);
			// The remove-ads value comes from PlayerPrefs, not from the database row.
			removeads = PlayerPrefs.GetInt ("AnyInAppDone", 0);

			GameController.RemoveAds = removeads;

			GameController.Coins += totalcoin;
			GameController.instance.UpdateGameCurrencyFromConstans (0);

			instance.setGameDataField ("currentCharecter", currentCharter.ToString ());
			instance.setGameDataField ("RemoveAds", removeads.ToString ());
		}
		reader.Close ();
		reader = null;
	}

	public static void getField_mode_manager(string Table_name) {
		string sqlQuery = "select * From \"" + Table_name.Replace ("\"", "\"\"") + "\"";
		SqliteDataReader reader = ExecuteDataQuery (sqlQuery);

		int id = 0, status = 0, bestScore = 0, totalAtt = 0, successAtt = 0;
		float bestTime = 0f;

		// Columns 3 to 7 map to bestScore, BestTime, totalAtempt, successAtempt and status on the
		// mode element with the column 0 id. Each call saves the whole level file, so one row
		// writes it five times.
		while ( reader.Read() ) {
			id = reader.GetInt32 (0);
			bestScore = reader.GetInt32 (3);
			bestTime = reader.GetFloat (4);
			totalAtt = reader.GetInt32 (5);
			successAtt = reader.GetInt32 (6);
			status = reader.GetInt32 (7);

			instance.setlevelDataField ("bestScore", id, bestScore);
			instance.setlevelDataField ("BestTime", id, bestTime);
			instance.setlevelDataField ("totalAtempt", id, totalAtt);
			instance.setlevelDataField ("successAtempt", id, successAtt);
			instance.setlevelDataField ("status", id, status);

			Debug.LogError ("id : " + id + " : " + MainMenu.instance);
			// Mode id 3 also updates the main menu, but only when a MainMenu instance exists at
			// import time.
			if ( id == 3 && MainMenu.instance ) {
				MainMenu.instance.FunLock.SetActive (false);
				MainMenu.instance.FunModeStatus = 1;
			}

			// A database null in column 8 turns into an empty string here, so only non-empty
			// unlock types are copied.
			if ( reader [8].ToString ().Length > 0 ) {
				string unlocktype = (string)reader [8];
				instance.setlevelDataField ("unlockType", id, unlocktype);
			}
		}
		reader.Close ();
		reader = null;
	}

	public static void getField_power_manager(string Table_name) {
		string sqlQuery = "select * From \"" + Table_name.Replace ("\"", "\"\"") + "\"";
		SqliteDataReader reader = ExecuteDataQuery (sqlQuery);

		int id = 0, count = 0, status = 0, usedCount = 0;

		while ( reader.Read() ) {
			id = reader.GetInt32 (0);
			count = reader.GetInt32 (1);
			status = reader.GetInt32 (4);
			usedCount = reader.GetInt32 (5);

			// Rows with ids above 4 update the Health element whose id equals the row's count
			// column; rows with id 4 or lower update the Weapon element with that id.
			if ( id > 4 ) {
				//Defence
				instance.setPowerCount ("Health", count, "status", status);
				instance.setPowerCount ("Health", count, "usedCount", usedCount);
			} else {
				//Weapon
				instance.setPowerCount ("Weapon", id, "status", status);
				instance.setPowerCount ("Weapon", id, "usedCount", usedCount);
			}

		}
		reader.Close ();
		reader = null;
	}

	/// <summary>
	/// Executes the non data query.
	/// </summary>
	/// <returns>The non data query.</returns>
	/// <param name="DataQuery">Data query.</param>
	public static int ExecuteNonDataQuery(string DataQuery) {
		//Getting data from the Local DataBase
		SqliteCommand dbcmd;
		//Creating a New Command.
		dbcmd = new SqliteCommand(DataQuery, DB_CON);
		//It will return the numbers of new Affected rows after Query run
		return dbcmd.ExecuteNonQuery ();
	}
	/// <summary>
	/// Executes the data query.
	/// </summary>
	/// <returns>The data query.</returns>
	/// <param name="DataQuery">Data query.</param>
	public static SqliteDataReader ExecuteDataQuery(string DataQuery) {
		// The caller owns the returned reader and must close it, as the table readers above do.
		SqliteCommand SqliteCommandAction;
		SqliteCommandAction = new SqliteCommand(DataQuery, DB_CON);		//Setting Query
		//Sending Query To Sqlite and storing result on a SqliteDataReader(here:DataReader)
		return SqliteCommandAction.ExecuteReader ();
	}

	/// <summary>
	/// int.Parse throws if a stored value is not numeric, and the stored character health is raised
	/// by one before it is handed to gameplay.
	/// </summary>
	void Init_GameData() {
		GameController.Coins = int.Parse (instance.GetGameDataField ("Coin"));
		GameController.RemoveAds = int.Parse (instance.GetGameDataField ("RemoveAds"));
		GameController.Score2x = int.Parse (instance.GetGameDataField ("Score2x"));
		GamePlayController.instance.current_health_power = PlayerPrefs.GetInt ("current_health", 0);
		GamePlayController.instance.current_helmet_weapon = PlayerPrefs.GetInt ("current_helmet", 0);
		GamePlayController.instance.currentcharacter = int.Parse (instance.GetGameDataField ("currentCharecter"));
		// GetGameDataField returns -1 for a non-numeric health, which makes the gameplay health 0.
		int characterHealth = this.GetGameDataField ("Character", GamePlayController.instance.currentcharacter, "health");

		GamePlayController.instance.currenrCharacterHealth = characterHealth + 1;
	}

	#region READING XML
	/// <summary>
	/// Reads the "value" attribute of a direct child of the root; a missing element or attribute
	/// throws a NullReferenceException.
	/// </summary>
	public string GetGameDataField(string Field) {
		return xdoc_gameData.Root.Element (Field).Attribute ("value").Value;
	}

	/// <summary>
	/// Returns -1 when the attribute text is not an integer. When no element has that id,
	/// FirstOrDefault yields null and reading Value throws.
	/// </summary>
	public int GetGameDataField(string Field, int id, string AttributeName) {
		string val = xdoc_gameData.Descendants (Field)
			.Where (x => int.Parse (x.Attribute ("id").Value) == id)
			.Attributes (AttributeName).FirstOrDefault ().Value;
		int num;
		if ( int.TryParse (val, out num) )
			return int.Parse (val);
		else
			return -1;
	}

	/// <summary>
	/// Returns the raw attribute text of the mode with this id, leaving parsing to the caller.
	/// </summary>
	public string getlevelDataField(int id, string field) {
		return xdoc_levelData.Descendants ("mode")
			.Where (x => int.Parse (x.Attribute ("id").Value) == id)
			.Attributes (field).FirstOrDefault ().Value;
	}
	#endregion

	#region SAVING XML
		/// <summary>
		/// Besides setting status, mode id 2 also reports an achievement unlock.
		/// </summary>
		public void setlevelDataField(int id, int status) {
			if ( id == 2 )
				PlayGameServices.unlockAchievement ("ACHIEVEMENT_ID_PLACEHOLDER", true);
			XElement results = xdoc_levelData.Descendants ("mode").Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute ("status").SetValue (status);
			XMLParser.SaveXML (xdoc_levelData, "LevelData.dat", true);
		}
		public void setlevelDataField(string Field, int id, int value) {
			XElement results = xdoc_levelData.Descendants ("mode").Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute (Field).SetValue (value);
			XMLParser.SaveXML (xdoc_levelData, "LevelData.dat", true);
		}
		public void setlevelDataField(string Field, int id, float value) {
			XElement results = xdoc_levelData.Descendants ("mode").Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute(Field).SetValue (value);
			XMLParser.SaveXML (xdoc_levelData, "LevelData.dat", true);
		}
		public void setlevelDataField(string Field, int id, string value) {
			XElement results = xdoc_levelData.Descendants ("mode").Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute (Field).SetValue (value);
			XMLParser.SaveXML (xdoc_levelData, "LevelData.dat", true);
		}

		/// <summary>
		/// Unlike the other setters, this one does nothing when the game document has not been
		/// loaded.
		/// </summary>
		public void setGameDataField(string Field, string value) {
			if ( xdoc_gameData != null ) {
				xdoc_gameData.Root.Element (Field).Attribute ("value").SetValue (value);
				XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
			}
		}
		/// <summary>
		/// Adds one to usedCount on the matching element, so usedCount 3 becomes 4, and then saves.
		/// </summary>
		public void setPowerCount(string Field, int id) {
			XElement results = xdoc_gameData.Descendants (Field).Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			int count = 0;
			count = int.Parse (results.Attribute ("usedCount").Value);
			count++;	//Incrementing count
			results.Attribute ("usedCount").SetValue (count);
			XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
		}
		public void setPowerCount(string Field, int id, int status) {
			XElement results = xdoc_gameData.Descendants (Field).Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute ("status").SetValue (status);
			XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
		}
		public void setPowerCount(string Field, int id, string Attribute, int Value) {
			XElement results = xdoc_gameData.Descendants (Field).Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			results.Attribute (Attribute).SetValue (Value);
			XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
		}

		/// <summary>
		/// usedCount is incremented only when count is exactly 1; any other count changes status
		/// only.
		/// </summary>
		public void setPowerCount(string Field, int id, int count, int status) {
			XElement results = xdoc_gameData.Descendants (Field).Where (x => int.Parse (x.Attribute ("id").Value) == id).FirstOrDefault ();
			if ( count == 1 ) {
				int currCount = 0;
				currCount = int.Parse (results.Attribute ("usedCount").Value);
				currCount++;	//Incrementing count
				results.Attribute ("usedCount").SetValue (currCount);
			}
			results.Attribute ("status").SetValue (status);
			XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
		}

		/// <summary>
		/// Reads from Power elements, and throws if the id is missing or the text is not an
		/// integer.
		/// </summary>
		public int getPowerCount(int id) {
			string val = xdoc_gameData.Descendants ("Power")
				.Where (x => int.Parse (x.Attribute ("id").Value) == id)
				.Attributes ("count").FirstOrDefault ().Value;
			return int.Parse (val);
		}

		public int getPowerStatus(int id) {
			string val = xdoc_gameData.Descendants ("Power")
				.Where (x => int.Parse (x.Attribute ("id").Value) == id)
				.Attributes ("status").FirstOrDefault ().Value;
			return int.Parse (val);
		}
	#endregion

	/// <summary>
	/// Ids are matched by string comparison here, so an attribute written as "03" does not match 3,
	/// while the setters, which parse the id, would match it.
	/// </summary>
	public CharacterData GetCharacterInfo(int CharacterID) {
		XElement appdata = xdoc_gameData.Descendants ("Character")
			.Where (chardata => chardata.Attribute ("id").Value == CharacterID.ToString ()).FirstOrDefault ();
		return new CharacterData (int.Parse (appdata.Attribute ("id").Value),
			
			int.Parse (appdata.Attribute ("status").Value),
			appdata.Attribute ("name").Value,
			int.Parse (appdata.Attribute ("health").Value),
			int.Parse (appdata.Attribute ("unlockValue").Value));
	}
	public HealthData GetHealthData(int id) {
		XElement appdata = xdoc_gameData.Descendants ("Health")
			.Where (healthdata => healthdata.Attribute ("id").Value == id.ToString ()).FirstOrDefault ();
		return new HealthData (int.Parse (appdata.Attribute ("id").Value),
			int.Parse (appdata.Attribute ("count").Value),
			int.Parse (appdata.Attribute ("status").Value),
			int.Parse (appdata.Attribute ("usedCount").Value),
			int.Parse (appdata.Attribute ("unlockValue").Value),
			int.Parse (appdata.Attribute ("health").Value));
	}
	public WeaponData GetWeaponData(int id) {
		XElement appdata = xdoc_gameData.Descendants ("Weapon")
			.Where (weapondata => weapondata.Attribute ("id").Value == id.ToString ()).FirstOrDefault ();
		return new WeaponData (int.Parse (appdata.Attribute ("id").Value),
			int.Parse (appdata.Attribute ("count").Value),
			int.Parse (appdata.Attribute ("status").Value),
			int.Parse (appdata.Attribute ("usedCount").Value),
			int.Parse (appdata.Attribute ("unlockValue").Value),
			int.Parse (appdata.Attribute ("health").Value));
	}

	//Not In Use
	public XElement getlevelNode(int id) {
		return (null);
	}

	//Not In Use
	public XElement CreateNode(int id, int status) {
		return (null);
	}

	#region SAVING XML WHEN PAUSE AND QUIT
	/// <summary>
	/// Game data is saved on quit and on pause; level data is saved only by its setters.
	/// </summary>
	void OnApplicationQuit() {
		XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
	}
	void OnApplicationPause(bool pause) {
		if (pause) {
			XMLParser.SaveXML (xdoc_gameData, "GameData.dat", true);
		} else {

		}
	}
	#endregion

	/// <summary>
	/// Builds 50 entries, each from four random scores in [2550, 60400) sorted ascending and passed
	/// highest first, so Score_1 &gt;= Score_2 &gt;= Score_3 &gt;= Score_4.
	/// </summary>
	public void Set_LB_DummyScore() {
		lbLevelScore = new List<LB_LevelScore> ();
		List<int> lstScores = new List<int> ();
		for ( int i = 0; i < 50; i++ ) {
			for ( int j = 0; j < 4; j++ ) {
				lstScores.Add (UnityEngine.Random.Range (2550, 60400));
			}
			lstScores.Sort ();
			lbLevelScore.Add (new LB_LevelScore (lstScores [3], lstScores [2], lstScores [1], lstScores [0]));
			lstScores.Clear ();
		}
		lstScores = null;
	}

	#region GETTING MARKETPLACE_ID FROM LEADERBOARD_ID
	/// <summary>
	/// The bundled leaderboard XML is loaded and parsed on each call, and the "idgoogle" attribute
	/// of the entry with the given numeric id is returned. First throws when no entry matches.
	/// </summary>
	public static string GetLeaderboard_MarketPlaceId(int LeaderboardId) {
		string ret = string.Empty;
		string Ids = "id";

		Ids = "idgoogle";

		XDocument doc = XDocument.Parse (Resources.Load ("Xmls/Data_xml/leaderBoardManager").ToString ());
		ret = doc.Descendants ("leaderboard").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == LeaderboardId).First ().Attribute (Ids).Value;
		doc = null;

		return ret;
	}
	#endregion
	#region GETTING LEADERBOARD ID FROM MARKETPLACE_ID
	/// <summary>
	/// Reverse of GetLeaderboard_MarketPlaceId: finds the entry whose "idgoogle" equals the given
	/// text and parses its numeric id. First throws when nothing matches.
	/// </summary>
	public static int GetLeaderBoard(string MarketPlaceID) {
		string ret = string.Empty;
		string IDS = "id";

		IDS = "idgoogle";

		XDocument doc = XDocument.Parse (Resources.Load ("Xmls/Data_xml/leaderBoardManager").ToString ());
		ret = doc.Descendants ("leaderboard").Where (levelIndex => levelIndex.Attribute (IDS).Value.ToString () == MarketPlaceID).First ().Attribute ("id").Value;
		int retValue = 0;
		if ( ret != null ) {
			retValue = int.Parse (ret);
		}
		doc = null;

		return retValue;
	}
	#endregion

	/// <summary>
	/// Returns a new empty list on each call.
	/// </summary>
	public static List<Achievements_Class> GetAchievement_List() {
		return new List<Achievements_Class> ();
	}

	#region UPDATE ACHIEVEMENT STATUS
	public static void Update_Achievements_Status(int Achievements_Id) {
	}
	#endregion

	#region UPDATE ACHIEVEMENT TOTALCOUNT
	public static void Update_Achievements_TotalCount(int Achievements_Id, int status, int totalCount) {
	}
	#endregion
}

/// <summary>
/// Four leaderboard scores for one level, filled in descending order by Set_LB_DummyScore.
/// </summary>
public class LB_LevelScore
{
	public LB_LevelScore ( int _score1, int _score2, int _score3, int _score4 )
	{
		Score_1 = _score1;
		Score_2 = _score2;
		Score_3 = _score3;
		Score_4 = _score4;
	}

	public int Score_1 { get; set; }
	public int Score_2 { get; set; }
	public int Score_3 { get; set; }
	public int Score_4 { get; set; }
}

/// <summary>
/// Snapshot of one Character element built by GetCharacterInfo; changing it does not change the
/// XML.
/// </summary>
public class CharacterData
{
	public CharacterData ( int _id, int _status, string _name, int _health, int _unlockValue )
	{
		id = _id;
		status = _status;
		name = _name;
		health = _health;
		unlockValue = _unlockValue;
	}
	public int id { get; set; }
	public int status { get; set; }
	public string name { get; set; }
	public int health { get; set; }
	public int unlockValue { get; set; }
}

/// <summary>
/// Snapshot of one Weapon element built by GetWeaponData, with the same six fields as HealthData.
/// </summary>
public class WeaponData
{
	public WeaponData( int _id, int _count, int _status, int _usedCount, int _unlockValue, int _health )
	{
		id = _id;
		count = _count;
		status = _status;
		usedCount = _usedCount;
		unlockValue = _unlockValue;
		health = _health;
	}
	public int id { get; set; }
	public int count { get; set; }
	public int status { get; set; }
	public int usedCount { get; set; }
	public int unlockValue { get; set; }
	public int health { get; set; }
}

/// <summary>
/// Snapshot of one Health element built by GetHealthData; like the other data classes, it is not
/// written back to the XML.
/// </summary>
public class HealthData
{
	public HealthData ( int _id, int _count, int _status, int _usedCount, int _unlockValue, int _health ) {
		id = _id;
		count = _count;
		status = _status;
		usedCount = _usedCount;
		unlockValue = _unlockValue;
		health = _health;
	}
	public int id { get; set; }
	public int count { get; set; }
	public int status { get; set; }
	public int usedCount { get; set; }
	public int unlockValue { get; set; }
	public int health { get; set; }
}

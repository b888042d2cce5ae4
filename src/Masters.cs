/*
 * Keeps the game's tables, save data and per-stage flags in static fields, so every controller
 * shares one copy without holding a reference to this component. Each wake replaces Settings and
 * area_A, either wholesale from the JSON save or from Defaults.
 */
using UnityEngine;
using System.IO;
using LitJson;

/// <summary>
/// The game's tables, its save and the state the controllers share. The title scene's "master"
/// object wakes it: it loads the tables from Resources and reads the save, or makes the defaults.
/// </summary>
public class Masters : MonoBehaviour
{
	//ステージ・ボール・大砲の表（Resourcesのテキストから読む）
	public static string[,] Stage_text = new string[100, 10];
	/// <summary>
	/// LoadTable indexes these arrays by the row number in each line's first cell. A row or column
	/// past these sizes is dropped or throws.
	/// </summary>
	public static string[,] Bullets_text = new string[9, 5];
	public static string[,] Cannons_text = new string[7, 4];

	//セーブデータ
	public static SettingData Settings = new SettingData ();
	public static AreaData area_A = new AreaData ();
	public static bool fileReadOnce;

	//ステージ中の共有状態
	public static int Stage_Number;
	public static int isScore;
	public static bool isFaul;
	public static bool StageClear;
	public static bool stop_fire;
	public static bool Menu;
	public static float heighting;
	public static bool BonusStage;
	public static int ItemGet_No;
	public static int Languages;//0 日本語、1 英語

	public class SettingData
	{
		public int SetCannon = 1;
		public int SetBullet = 1;
		public int[] Bullets = new int[9];//0 なし、1 新しく獲得、2 使える、3 選んだことがある
		public int[] Cannons = new int[7];
		public int[] item = new int[4];
		public float BGM;
		public float SE;
		public bool graph;
	}

	public class AreaData
	{
		public int[] play = new int[100];
		public int[] score = new int[100];
		public int[] medal = new int[100];
		public int[] flag = new int[100];
		public int StageProgress;
		public int BonusProgress;
	}

	class SaveData
	{
		public SettingData Settings;
		public AreaData area_A;
	}

	/// <summary>
	/// The path is recomputed on every access, so setting persistentDataPath before any Masters
	/// wakes redirects both reading and writing.
	/// </summary>
	static string SavePath { get { return Path.Combine (Application.persistentDataPath, "save.json"); } }

	/// <summary>
	/// Sums all 100 stage slots, including stages never played, which stay 0.
	/// </summary>
	public static int total_medals {
		get {
			int total = 0;
			foreach (int m in area_A.medal) {
				total += m;
			}
			return total;
		}
	}

	void Awake ()
	{
		Languages = Application.systemLanguage == SystemLanguage.Japanese ? 0 : 1;
		LoadTable ("Stage_text", Stage_text);
		LoadTable ("Bullets_text", Bullets_text);
		LoadTable ("Cannons_text", Cannons_text);
		if (File.Exists (SavePath)) {
			SaveData data = JsonMapper.ToObject<SaveData> (File.ReadAllText (SavePath));
			Settings = data.Settings;
			area_A = data.area_A;
		} else {
			Defaults ();
		}
		fileReadOnce = true;
	}

	//1行目は見出し、各行の先頭は行番号、以降がその行の列
	static void LoadTable (string file, string[,] table)
	{
		// The line "3,a,b" sets table[3,0] = "a" and table[3,1] = "b". Cells beyond the table's
		// width are ignored, and blank or one-cell lines are skipped.
		string[] lines = (Resources.Load (file) as TextAsset).text.Split ('\n');
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines [i].TrimEnd ('\r').Split (',');
			if (cells.Length < 2) {
				continue;
			}
			int row = int.Parse (cells [0]);
			for (int c = 1; c < cells.Length && c <= table.GetLength (1); c++) {
				table [row, c - 1] = cells [c];
			}
		}
	}

	static void Defaults ()
	{
		Settings = new SettingData ();
		// Bullet 1 and cannon 1 start as 2, meaning usable, matching SetBullet and SetCannon,
		// which both default to 1.
		Settings.Bullets [1] = 2;
		Settings.Cannons [1] = 2;
		area_A = new AreaData ();
	}

	public static void allSave ()
	{
		// CreateDirectory does nothing when the folder exists and makes it when it does not, so
		// the write cannot fail for a missing folder.
		Directory.CreateDirectory (Application.persistentDataPath);
		SaveData data = new SaveData ();
		data.Settings = Settings;
		data.area_A = area_A;
		File.WriteAllText (SavePath, JsonMapper.ToJson (data));
	}

	public void ResetData ()
	{
		Defaults ();
		allSave ();
	}
}

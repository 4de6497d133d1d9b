// Stand-in for the Google Play plug-in: local sign-in, kept achievements/scores, unpaid billing, saved games in a folder (plain replacement).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The one component of its type, made on a kept GameObject when none exists.
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public static T instance {
		get {
			if(_instance == null) _instance = (T)FindObjectOfType(typeof(T));
			if(_instance == null){
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	public static T Instance { get { return instance; } }
}

public class GooglePlayResult {
	public string message;
	bool ok;

	public GooglePlayResult(bool ok, string message){
		this.ok = ok;
		this.message = message;
	}

	public bool IsSucceeded { get { return ok; } }
	public bool isSuccess { get { return ok; } }
}

public class GooglePlayConnectionResult {
	public int code;
	public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayerTemplate {
	public string playerId;
	public string name;
}

// Signs in the machine's user.
public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	bool connected;

	public static bool CheckState(){
		return Instance.connected;
	}

	/// <summary>
	/// Unlike a real Google Play sign-in, nothing goes over the network. The player id is the
	/// machine's user and host names joined by @, and the result code is always 0, so sign-in never
	/// fails here.
	/// </summary>
	public void Connect(){
		string user = Environment.UserName;
		GooglePlayManager.Instance.player = new GooglePlayerTemplate { playerId = user + "@" + Environment.MachineName, name = user };
		connected = true;
		ActionConnectionResultReceived(new GooglePlayConnectionResult { code = 0 });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public GooglePlayerTemplate player;
	List<string> achievements = new List<string>();
	Dictionary<string, long> bestScores = new Dictionary<string, long>();
	List<string> boards = new List<string>();

	public void UnlockAchievementById(string id){
		if(!achievements.Contains(id)) achievements.Add(id);
	}

	public void SubmitScore(string leaderboardId, long score){
		long best;
		if(!bestScores.TryGetValue(leaderboardId, out best)) boards.Add(leaderboardId);
		else if(best >= score) return;
		bestScores[leaderboardId] = score;
	}

	/// <summary>
	/// This writes lines to the console instead of opening the Play Games leaderboard screen.
	/// </summary>
	public void ShowLeaderBoardsUI(){
		if(boards.Count == 0) Console.WriteLine("[leaderboard] no score kept yet");
		foreach(string id in boards) Console.WriteLine("[leaderboard] " + id + ": " + bestScores[id]);
	}

	public void ShowAchievementsUI(){
		if(achievements.Count == 0) Console.WriteLine("[achievement] none unlocked yet");
		foreach(string id in achievements) Console.WriteLine("[achievement] " + id + " unlocked");
	}
}

public class BillingResult {
	public int Response;
	public string Message;

	public BillingResult(int response, string message){
		Response = response;
		Message = message;
	}

	public bool IsSuccess { get { return Response == 0; } }
}

// No payment is ever taken: a purchase answers "user canceled" unless a test marked that sku paid.
public class AndroidInAppPurchaseManager {
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	static readonly AndroidInAppPurchaseManager client = new AndroidInAppPurchaseManager();
	static readonly HashSet<string> paid = new HashSet<string>();

	public static AndroidInAppPurchaseManager Client { get { return client; } }

	// Test only: the next purchase of sku succeeds.
	public static void MarkPaidForTest(string sku){
		lock(paid) paid.Add(sku);
	}

	/// <summary>
	/// Billing setup always reports success at once here, with no store connection made.
	/// </summary>
	public void Connect(){
		ActionBillingSetupFinished(new BillingResult(0, "Setup successful."));
	}

	public void Purchase(string sku){
		bool ok;
		lock(paid) ok = paid.Remove(sku);
		ActionProductPurchased(ok ? new BillingResult(0, "Purchased " + sku) : new BillingResult(1, "User canceled: " + sku + " unpaid"));
	}
}

public class GP_SnapshotMeta {
	public string Title;
	public string Description;
}

public class GP_Snapshot {
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public byte[] bytes;
}

public class GP_SpanshotLoadResult : GooglePlayResult {
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool ok, string message, GP_Snapshot snapshot) : base(ok, message){
		Snapshot = snapshot;
	}
}

// One device writes the folder, so the stand-in never meets a conflict itself.
public class GP_SnapshotConflict {
	public GP_Snapshot ConflictingSnapshot;

	public void Resolve(GP_Snapshot snapshot){
		GooglePlaySavedGamesManager.instance.Resolved(snapshot);
	}
}

// Snapshots are files <persistentDataPath>/snapshots/<name>.bytes with <name>.txt holding the description.
public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };

	static string PathOf(string name){
		foreach(char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
		return Path.Combine(Application.persistentDataPath, "snapshots", name);
	}

	static string Write(GP_Snapshot s){
		try {
			string p = PathOf(s.meta.Title);
			Directory.CreateDirectory(Path.GetDirectoryName(p));
			File.WriteAllBytes(p + ".bytes", s.bytes ?? new byte[0]);
			File.WriteAllText(p + ".txt", s.meta.Description ?? "");
			return null;
		} catch(Exception e){
			return e.Message;
		}
	}

	/// <summary>
	/// cover and playedTime are ignored here, though Google Play snapshots keep both. Only the
	/// title, description and bytes reach the files.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D cover, byte[] data, long playedTime){
		GP_Snapshot s = new GP_Snapshot { bytes = data };
		s.meta.Title = name;
		s.meta.Description = description;
		string error = Write(s);
		ActionGameSaveResult(new GP_SpanshotLoadResult(error == null, error ?? "Snapshot " + name + " saved", error == null ? s : null));
	}

	public void LoadSpanshotByName(string name){
		string p = PathOf(name);
		GP_Snapshot s = null;
		string error = null;
		try {
			if(File.Exists(p + ".bytes")){
				s = new GP_Snapshot { bytes = File.ReadAllBytes(p + ".bytes") };
				s.meta.Title = name;
				s.meta.Description = File.Exists(p + ".txt") ? File.ReadAllText(p + ".txt") : "";
			} else error = "No snapshot named " + name;
		} catch(Exception e){
			s = null;
			error = e.Message;
		}
		ActionGameSaveLoaded(new GP_SpanshotLoadResult(s != null, error ?? "Snapshot " + name + " loaded", s));
	}

	internal void Resolved(GP_Snapshot s){
		string error = Write(s);
		ActionAvailableGameSavesLoaded(new GooglePlayResult(error == null, error ?? "Saved games loaded"));
	}
}

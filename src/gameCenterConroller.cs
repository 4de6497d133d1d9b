/*
 * Wraps Unity's Social API for sign-in, achievements and leaderboards as a single scene object.
 * Instance finds an existing component or creates a new GameObject to hold one, and Awake
 * registers the first instance. Start authenticates the local user, and on success the static
 * userID and userName are overwritten, otherwise they keep their defaults. Reports and the
 * built-in UIs go ahead only while the local user is authenticated, so calls made before sign-in
 * completes are dropped without notice.
 */
using UnityEngine;

public class gameCenterConroller : MonoBehaviour {

	static gameCenterConroller _instance;
	public static string userID ="001";
	public static string userName ="Player"; 

	public static gameCenterConroller Instance{
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(gameCenterConroller)) as gameCenterConroller;
				if (_instance == null) {
					_instance = new GameObject("gameCenterConroller").AddComponent<gameCenterConroller>();
				}
			}
			return _instance;
		}
	}
	void Awake() {
		if(_instance == null){
			_instance = gameObject.GetComponent<gameCenterConroller>();
		} 
	}


	// Use this for initialization
	void Start () {
		Authenticate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	// Authenticate
	void Authenticate()
	{
		// The callback runs when authentication completes, which can be after Start has returned.
		Social.localUser.Authenticate((bool success) => {
			
			if (success) {
				Debug.Log ("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log (userInfo);
				userID = Social.localUser.id;
				userName = Social.localUser.userName;
			}
			
			else {
				Debug.Log ("Authentication failed");
			}
		});
	}
	//Achievements
	public void AchievementsInterval(string achievementId)
	{
		// Always reports the achievement as fully complete.
		ReportProgress(achievementId, 100.0); 	// at 100%
	}
	void ReportProgress(string achievementId, double progress)
	{
		if (Social.localUser.authenticated) {	// make sure we are authenticated
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}
	
	void HandleProgressReported(bool success)
	{
		Debug.Log("*** HandleAchieveProgressReported: success? = " + success);
	}
	
	public void ShowAchievements()
	{
		if(Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}		
	}

	// Leaderboard
	public void ReportScore(string leaderboardId, long score)
	{
		if (Social.localUser.authenticated) {	// make sure we are authenticated
			Social.ReportScore(score, leaderboardId, HandleScoreReported);
		}
	}

	void HandleScoreReported (bool success)
	{
		Debug.Log("*** HandleScoreReported: success = " + success);
	}

	public void ShowLeaderboard()
	{
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
	}	
}

/*
 * Fetches the cloud save snapshot from Google Play saved games when the panel is enabled, and lets
 * the player replace local user data with it. OnEnable subscribes to the load and conflict events
 * before it requests the snapshot, and OnDisable unsubscribes. The loaded bytes are deserialized
 * into ud and summarised on the label. ButtonAct_Load writes ud into the "userData" file entry and
 * saves it.
 */
using UnityEngine;

public class CloudLoadManager : DCAnimSimpleObject {

	public UILabel stateLabel;

	private bool isLoading;
	private UserData ud;

	private string dataTatle = "SaveData";

	void OnEnable(){
		stateLabel.text = "Loading...";
		ud = null;
		// Stays true until the load callback runs, so both buttons do nothing until then.
		isLoading = true;
		//Subscribe to events
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
		
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName (dataTatle);
	}

	void OnDisable(){
		//Unsubscribe from events
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
	}

	void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {
		isLoading = false;
		Debug.Log("ActionGameSaveLoadedResult: " + result.IsSucceeded + " , " + result.message);
		
		if(result.isSuccess) {
			Debug.Log("Title : " + result.Snapshot.meta.Title);
			Debug.Log("Description : " + result.Snapshot.meta.Description);
			ud = DCFileManager.ByteArrayToObject<UserData>(result.Snapshot.bytes);
			stateLabel.text = string.Format("{0} \n COIN : {1} \n BUCK : {2}", ud.SaveDescription, ud.CoinNum, ud.BucksNum);
		} else {
			Debug.Log ("loadCloudDataForKeyFailedEvent");
			ud = null;
			stateLabel.text = "Loading failed!";
		}
	}

	void ActionConflict(GP_SnapshotConflict result) {
		// A conflict is settled by taking the conflicting snapshot as it is.
		GP_Snapshot localSnapshot = result.ConflictingSnapshot;
		UserData cloudData = DCFileManager.ByteArrayToObject<UserData>(localSnapshot.bytes);

		Debug.Log(string.Format("save[0] => SaveIndex {0} / Description : {1}", cloudData.SaveIndex, cloudData.SaveDescription));

		result.Resolve (localSnapshot);
	}

	public void ButtonAct_Load(){
		if(isLoading) return;
		if(ud == null) return;
		bool isCompleteSave = true;
		// An exception while swapping in the data shows a failure message, and the save and menu
		// close are skipped.
		try{
			DCFileData fileStatus = DCFileManager.getFileData("userData");	
			fileStatus.FileBody = ud;
			GameControl.Instance.userData = fileStatus.FileBody as UserData;
		}catch{
			isCompleteSave = false;
		}
		if(isCompleteSave){
			GameControl.Instance.saveUserData();
			UIMenuControl.outMenu();
		} else {
			stateLabel.text = "Data save failed!";
		}
	}

	public void ButtonAct_Close(){
		if(isLoading) return;
		UIMenuControl.outMenu();
	}
}

/*
 * Loading screen that fetches a server version number first. If that number is above
 * currentVersion, it shows the update object and stops; a download error or an unreadable reply is
 * treated as current. It then connects to Google Play, except in the Windows editor, and loads the
 * mainGlass scene with a progress label, whether the connection succeeded or not.
 */
using UnityEngine;
using System;
using System.Collections;

public class LoadingPageControl : MonoBehaviour
{
	public GameObject loginFailedObject;
	public GameObject updateObject;
	public UILabel percentLabel;
	private bool isLoadGame = false;
	private int currentVersion = 6;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine("versionCheck");
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	public IEnumerator StartLoad(string strSceneName)
	{
		// isLoadGame lets the load start only once. A progress of 0.42 shows as "Loading : 42%".
		if(!isLoadGame)
		{
			isLoadGame = true;
			AsyncOperation async = Application.LoadLevelAsync(strSceneName);
			while(!async.isDone){ // 끝날때까지 계속 반복
				float p = async.progress * 100;
				int pRounded = Mathf.RoundToInt(p);
				percentLabel.text = string.Format("Loading : {0}%", pRounded); 
				
				yield return true;
			}
		}
	}
	public void retryCheck()
	{
		StartCoroutine("versionCheck");
	}
	IEnumerator versionCheck() {
		WWW www = new WWW ("http://version-check.example/game/GSV.php");
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Error downloading: " + www.error);
			loginStart();
		}
		else
		{ 
			try {
				int versionNum = Convert.ToInt32(www.text);
				if(versionNum > currentVersion){
					updateObject.SetActive(true);
				}else{
					loginStart();
				}
			}catch (Exception e) {
				Debug.Log(e.ToString());
				loginStart();
			}
		}
	}
	public void loginStart()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor){
			StartCoroutine("StartLoad", "mainGlass");
		}else{
			percentLabel.text = "Login...";
			Debug.Log("loginStart");
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			GooglePlayConnection.Instance.Connect();
		}
	}
	
	//--------------------------------------
	// EVENTS
	//--------------------------------------
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		// The handler unsubscribes first, so a later connection result cannot start a second load.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if(result.IsSuccess) {
			Debug.Log("Connected!");
			
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
		StartCoroutine("StartLoad", "mainGlass");
	}	
}

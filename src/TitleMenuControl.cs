/*
 * Runs the title menu: on startup it adds the credit display and shows the model and localized
 * name of the gun equipped in group "GN". Start goes through the loading object: nextStep is
 * subscribed to its OnActionImpact. When that fires, nextStep unsubscribes, closes loading,
 * advances to tournament selection and quits this menu. Other buttons open the shop, cloud save,
 * options, stats, Google Play leaderboards and achievements, or market store links.
 */
using UnityEngine;
using System.Collections;

public class TitleMenuControl : DCAnimSimpleObject 
{
	public UILabel rankLabel;

	public GameObject gunAnchor;
	public UILabel gunNameLabel;
	public GameObject creditPos;
	
	public override void startup ()
	{
		base.startup ();
		DCObjectType objType = DCObjectType.credit;
		Hashtable argumentTable = new Hashtable();
		argumentTable.Add("pos",creditPos.transform.position);
		UIMenuControl.appendMenu(objType,argumentTable);
		
		gunUpdate();
	}
	
	public override void quit ()
	{
		base.quit ();
	}
	
	/// <summary>
	/// Destroys earlier models under gunAnchor, then instantiates the equipped gun's prefab there
	/// with an identity local transform, so it takes the anchor's placement. The equipped id must
	/// resolve to item data.
	/// </summary>
	public void gunUpdate()
	{
		string id = GameControl.Instance.userData.getGroupedEquipedItem("GN");
		ItemData itemData = GameControl.Instance.getItemData(id);
		
		foreach(Transform item in gunAnchor.transform)
		{
			GameObject.Destroy(item.gameObject);
		}
		
		GameObject resource = DCResourceManager.getObject(itemData.referencePath);
		GameObject refObj = GameObject.Instantiate(resource)  as GameObject;
		refObj.transform.parent = gunAnchor.transform;
		
		refObj.transform.localScale = Vector3.one;
		refObj.transform.localPosition = Vector3.zero;
		refObj.transform.localRotation = Quaternion.identity;
		
		gunNameLabel.text = Localization.Get(  itemData.itemName    );
	}
	
	// OBSERVER : LoadingControl
	public void nextStep()
	{
		DCObject loading = DCObjectProvider.Instance.getObject(
			DCObjectType.loading);
		
		// Unsubscribing first keeps this handler from running on later uses of the shared loading
		// object.
		loading.OnActionImpact -= nextStep;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		
		GameControl.Instance.nextStep(DCGameStep.selectTournament);
		quit ();
	}
	
	#region BUTTON NAVIGATION
	
	public void buttonAct_GlobalRank()
	{		
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI ();
	}
	
	public void buttonAct_achievement()
	{
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI ();
	}
	
	public void buttonAct_Start()
	{
		DCObject loading = DCObjectProvider.Instance.getObject(
			DCObjectType.loading);
		
		// Removing the handler before adding it keeps repeated presses from stacking handlers.
		loading.OnActionImpact -= nextStep;
		loading.OnActionImpact += nextStep;
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	
	public void buttonAct_Shop()
	{
		UIMenuControl.popMenu(DCObjectType.shop, null);
	}
	
	public void buttonAct_Save()
	{
		UIMenuControl.popMenu(DCObjectType.cloudSave, null);
	}
	
	public void buttonAct_option()
	{
		UIMenuControl.popMenu(DCObjectType.optionMenu, null);
	}
	
	/// <summary>
	/// Preselects the equipped gun so the shop's gun page starts at it, then opens the shop on the
	/// gun tab.
	/// </summary>
	public void buttonAct_replaceGun()
	{
		ShopControl shop = DCObjectProvider.Instance.getObject(DCObjectType.shop) as ShopControl;
		shop.selectGunItem(GameControl.Instance.userData.getGroupedEquipedItem("GN"));
		UIMenuControl.popMenu(DCObjectType.shop,ShopControl.ItemCategory.gun);
	}
	
	/// <summary>
	/// Brings up the background and stats screen, removes the credit display and closes this menu
	/// directly rather than pushing a menu.
	/// </summary>
	public void buttonAct_gameStat()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.background, true);
		DCObjectProvider.Instance.startupObject(DCObjectType.gameStat);
		DCObjectProvider.Instance.quitObject(DCObjectType.credit);
		
		
		quit();
	}
	
	public void buttonAct_basketball()
	{		
		// Each store button opens a market: link through Application.OpenURL.
		Application.OpenURL("market://details?id=com.lorrivel.basketChampion");
	}
	
	public void buttonAct_archer()
	{		
		Application.OpenURL("market://details?id=kr.co.valtalix.archer");
	}
	
	public void buttonAct_gunshot2()
	{		
		Application.OpenURL("market://details?id=kr.co.lanvomex.gunshot2");
	}
	
	public void buttonAct_helltower()
	{
		Application.OpenURL("market://details?id=kr.co.lanvomex.helltowerLite");
	}
	
	public void buttonAct_archery()
	{
		Application.OpenURL("market://details?id=kr.co.lanvomex.archery3d");
	}
	
	public void buttonAct_ahockey()
	{
		Application.OpenURL("market://details?id=com.lorrivel.airhockey");
	}

	public void buttonAct_sleighChamp()
	{
		Application.OpenURL("market://details?id=kr.co.lanvomex.sleighchamp");
	}
	
	#endregion
}

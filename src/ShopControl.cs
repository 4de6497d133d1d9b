/*
 * Drives the shop menu, where three tabs (bucks, coin, gun) each show a page of item ids through a
 * fixed set of slots. Setting CurrentItemTab or opening the menu calls updateItemTable, which
 * picks the slots, title and page offset for the active tab. The prev and next buttons move that
 * offset by one page and wrap around. Buy and upgrade buttons check credit and open either a
 * confirm dialog or a switch dialog. A "yes" on the switch dialog comes back through message and
 * changes to the tab for the missing currency. Opening sets AppControl's stateFlag to "shop" and
 * quitting clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopControl : DCAnimSimpleObject
{
	
	/// <summary>
	/// startup(object) casts its int argument to these values, so gun is 2.
	/// </summary>
	public enum ItemCategory
	{
		bucks = 0,
		coin = 1,
		gun,		
	}
	
	/// <summary>
	/// Writing this field directly skips the refresh that the property setter performs.
	/// </summary>
	public ItemCategory currentItemTab;
	
	public GameObject animAnchor;
	public GameObject creditPos;
	
	public GameObject[] itemTab;
	public UILabel shopTitleLabel;
	
	/// <summary>
	/// The bucks and coin tabs share these slots; only the gun tab uses gunItemSlot.
	/// </summary>
	public ItemControl[] cashItemSlot;
	public GunItemControl[] gunItemSlot;
	public GameObject saleBanner;
	
	public List<string> bucksItemTable;
	public List<string> coinItemTable;
	public List<string> gunItemTable;


	

	/// <summary>
	/// Each value is the index, in the matching item table, of the first item shown. Each tab keeps
	/// its own offset.
	/// </summary>
	public int showWindowBucks;
	public int showWindowCoin;
	public int showWindowGun;
	

	
	public ItemCategory CurrentItemTab
	{
		get
		{
			return currentItemTab;
		}
		set
		{
			currentItemTab = value;
			
			updateItemTable();
		}
	}
	
	/// <summary>
	/// Adds the credit display at creditPos and refreshes the table. During a sale it shifts the
	/// tournament info UI if that tournament has started; quit undoes the shift under the same
	/// condition.
	/// </summary>
	public override void startup ()
	{
		AppControl.Instance.stateFlag = "shop";
		
		base.startup();
		
		DCObjectType objType = DCObjectType.credit;
		Hashtable argumentTable = new Hashtable();
		argumentTable.Add("pos",creditPos.transform.position);
		UIMenuControl.appendMenu(objType,argumentTable);
		
		
		updateItemTable();
		
		TournamentSimpleInfoControl t=DCObjectProvider.Instance.getObject(DCObjectType.tournamentSimpleInfo) as TournamentSimpleInfoControl;
		if (t.isStarted && GameControl.Instance.isSale()) {
			t.shiftUI(true);
			}
	}


	public override void quit()
	{
		AppControl.Instance.stateFlag = string.Empty;

		TournamentSimpleInfoControl t=DCObjectProvider.Instance.getObject(DCObjectType.tournamentSimpleInfo) as TournamentSimpleInfoControl;
		if (t.isStarted && GameControl.Instance.isSale()) {
			t.shiftUI(false);
		}


		
		base.quit ();
	}
	
	/// <summary>
	/// Works like startup but leaves the tournament info UI alone.
	/// </summary>
	public override void startupForced ()
	{
		AppControl.Instance.stateFlag = "shop";
		base.startupForced ();
		
		DCObjectType objType = DCObjectType.credit;
		Hashtable argumentTable = new Hashtable();
		argumentTable.Add("pos",creditPos.transform.position);
		UIMenuControl.appendMenu(objType,argumentTable);
				
		updateItemTable();
	}
	
	// OBSERVER : 
	public override void startup (object arg)
	{
		// The argument must be a boxed int or a boxed ItemCategory; unboxing an enum to its
		// underlying int is allowed. The tab is set before startup so the table is drawn for it.
		// Values outside the enum match no case and keep the current tab.
		ItemCategory itemTab = (ItemCategory)((int)arg);
		switch(itemTab)
		{
			case ItemCategory.bucks:
			this.tabAct_bucks();
			break;
			
			case ItemCategory.coin:
			this.tabAct_coins();
			break;
			
			case ItemCategory.gun:
			this.tabAct_gun();
			break;
		}
		
		startup ();
	}


	/// <summary>
	/// Sets the gun offset to the index of id, so that gun fills the first slot. For example, index
	/// 5 shows items 5 onward. If id is not in the list, the offset is unchanged.
	/// </summary>
	public void selectGunItem(string id){
		int i=0;
		foreach(string itemId in gunItemTable){
			if(itemId==id){
				showWindowGun = i;
				break;
			}
			i+=1;
		}
	}

	// OBSERVER : 
	public override void startupForced (object arg)
	{
		ItemCategory itemTab = (ItemCategory)((int)arg);
		switch(itemTab)
		{
			case ItemCategory.bucks:
			this.tabAct_bucks();
			break;
			
			case ItemCategory.coin:
			this.tabAct_coins();
			break;
			
			case ItemCategory.gun:
			this.tabAct_gun();
			break;
		}
		
		startupForced();
	}
	
	/// <summary>
	/// Toggles the sale banner and highlights a tab button (index 0 for both currency tabs, 1 for
	/// guns). It then sets the localized title and fills the slots from the active tab's offset.
	/// </summary>
	public void updateItemTable()
	{
		if(GameControl.Instance.isSale())
		{
			saleBanner.SetActive(true);
		}
		else
		{
			saleBanner.SetActive(false);
		}
		
		switch(currentItemTab)
		{
		case ItemCategory.bucks:
			
			DCObject.tabSelect(itemTab, 0);
			
			shopTitleLabel.text  = Localization.Get("getBucks"); 
			updateItemTable(cashItemSlot, bucksItemTable, showWindowBucks);
			
			break;
		case ItemCategory.coin:
			
			DCObject.tabSelect(itemTab, 0);
			
			shopTitleLabel.text  = Localization.Get("getCoins"); 
			updateItemTable(cashItemSlot, coinItemTable, showWindowCoin);
			break;
			
		case ItemCategory.gun:
			
			DCObject.tabSelect(itemTab, 1);	
			
			shopTitleLabel.text  = Localization.Get("getGuns"); 
			updateItemTable(gunItemSlot, gunItemTable, showWindowGun);	
			break;
		}
	}
	
	/// <summary>
	/// Slot i shows itemTable[i + showWindow], and slots past the end are hidden. For example, with
	/// 4 slots, 6 items and offset 4, slots 0–1 show items 4–5 and slots 2–3 are hidden.
	/// gunItemSlot reaches this method through array covariance.
	/// </summary>
	public void updateItemTable(ItemControl[] itemSlot, List<string> itemTable, int showWindow)
	{
		int maxLen = itemSlot.Length;

		for(int i = 0; i < maxLen; i++)
		{		
			if (i + showWindow > itemTable.Count - 1)
			{
				itemSlot[i].gameObject.SetActive(false);
			}
			else
			{
				itemSlot[i].gameObject.SetActive(true);
				itemSlot[i].updateItem(itemTable[i + showWindow]);
			}
		}
	}

	
	/// <summary>
	/// An unpurchased gun gets a message dialog. Otherwise any typeStr other than "reloadSpeed" is
	/// treated as bullet power. The cost arrays are indexed by the current step, and step 10 ends
	/// upgrading. An affordable cost opens the upgrade confirmation with id and typeStr; otherwise
	/// the switch dialog opens for that cost's currency.
	/// </summary>
	public void itemUpgrade(string id, string typeStr)
	{
		if(!GameControl.Instance.userData.isPurchasedItem(id))
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			
			table.Add("message", Localization.Get("buyGun"));
			table.Add("info", "yes");
			
			DCObjectProvider.Instance.startupObject(
				DCObjectType.confirmMessageDlg, 
			    table);
			
			return;
		}
		

	
		GunProperty gunProperty = GameControl.Instance.getGunProperty(id);
		GunUpgradeData gunUpgradeData = GameControl.Instance.userData.getGunUpgradeData(id);
		if(gunProperty == null)return;
		
		if(typeStr == "reloadSpeed")
		{
			if(gunUpgradeData.UpgradeStepReloadSpeed >= 10)
			{
				return;
			}
			
			if(GameControl.Instance.userData.isExistCredit(gunProperty.reloadCost[gunUpgradeData.UpgradeStepReloadSpeed]))
			{
				Dictionary<string, string> table = new Dictionary<string, string>();
				table.Add("id", id);
				table.Add("upgrade", typeStr);
				
				DCObjectProvider.Instance.startupObject(
					DCObjectType.upgradeConfirme, 
					table
					);
			}
			else
			{
				popSwitchDlg(gunProperty.reloadCost[gunUpgradeData.UpgradeStepReloadSpeed].costType);
			}
		}
		else
		{
			if(gunUpgradeData.UpgradeStepBulletPower >= 10)
			{
				return;
			}
			
			if(GameControl.Instance.userData.isExistCredit(gunProperty.bulletCost[gunUpgradeData.UpgradeStepBulletPower]))
			{
				Dictionary<string, string> table = new Dictionary<string, string>();
				table.Add("id", id);
				table.Add("upgrade", typeStr);
				
				DCObjectProvider.Instance.startupObject(
					DCObjectType.upgradeConfirme, 
					table
					);
			}
			else
			{
				popSwitchDlg(gunProperty.bulletCost[gunUpgradeData.UpgradeStepBulletPower].costType);
			}
		}	
	}
	
	/// <summary>
	/// Opens the purchase confirmation when the item can be bought. Otherwise it offers a switch to
	/// the item's currency, and does nothing for an unknown id.
	/// </summary>
	public void itemBuy(string id)
	{
		if(GameControl.Instance.itemIsPurchaseAvailable(id))
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.shopConfirmDlg, id);
		}
		else
		{
			ItemData itemData = GameControl.Instance.getItemData(id);
			if(itemData == null)return;
			
			popSwitchDlg(itemData.itemCost.costType);
		}
	}
	
	/// <summary>
	/// Reuses the single switchDlg object with this shop as its parent. The ids set here are the
	/// ones switchMsgControl matches, and any cost type other than bucks is treated as coins.
	/// </summary>
	public void popSwitchDlg(DCCostType costType)
	{	
		DCObject switchDlg = 
			DCObjectProvider.Instance.getObject(DCObjectType.switchDlg);	
		
		
		switchDlg.parentObject = this;
		if(costType == DCCostType.bucks)
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			table.Add("id", "bucksRequire");
			table.Add("message", Localization.Get("switchMsg2"));
			switchDlg.startup(table);
		}
		else
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			table.Add("id", "coinRequire");
			table.Add("message", Localization.Get("switchMsg3"));
			
			switchDlg.startup(table);
		}
	}
	
	public void itemEquip(string groupID, string id)
	{
		GameControl.Instance.userData.equipItem(groupID, id);
	}
	
	/// <summary>
	/// Saves user data before leaving, so purchases and equips made in the shop are written out.
	/// </summary>
	public void buttonAct_close()
	{
		GameControl.Instance.saveUserData();
		UIMenuControl.outMenu();
	}
	
	/// <summary>
	/// Steps back one page; from the first page it wraps to the last full page. For example, with 4
	/// slots, 10 items and offset 0, 0 − 4 &lt; 0, so the offset becomes max(0, 10 − 4) = 6 and
	/// items 6–9 are shown.
	/// </summary>
	public void buttonAct_prevItem()
	{
		switch(CurrentItemTab)
		{
			case ItemCategory.bucks:
			
			if(showWindowBucks - cashItemSlot.Length < 0)
			{
				showWindowBucks = Mathf.Max(0, bucksItemTable.Count  - cashItemSlot.Length);
			}
			else
			{
				showWindowBucks -= cashItemSlot.Length;
			}
			updateItemTable();
			
			break;
			
			case ItemCategory.coin:
	
			if(showWindowCoin - cashItemSlot.Length < 0)
			{
				showWindowCoin = Mathf.Max(0, coinItemTable.Count  - cashItemSlot.Length);
			}
			else
			{
				showWindowCoin -= cashItemSlot.Length;
			}
			updateItemTable();
			break;
			
			case ItemCategory.gun:
			
			if(showWindowGun - gunItemSlot.Length < 0)
			{
				showWindowGun = Mathf.Max(0, gunItemTable.Count  - gunItemSlot.Length);
			}
			else
			{
				showWindowGun -= gunItemSlot.Length;
			}
			updateItemTable();
			break;
		}
		
		// Starts the left slide animation right away.
		animAnchor.animation.PlayQueued("ui-shop-left",QueueMode.PlayNow);
		
	}
	
	/// <summary>
	/// Steps forward one page and wraps to 0 when the next page would start at or past the end. For
	/// example, with 4 slots and 10 items the offset goes 0, 4, 8, and then 8 + 4 ≥ 10 gives 0.
	/// </summary>
	public void buttonAct_nextItem()
	{
		switch(CurrentItemTab)
		{
			case ItemCategory.bucks:
			
			if(showWindowBucks + cashItemSlot.Length >= bucksItemTable.Count)
			{
				showWindowBucks = 0;
			}
			else
			{
				showWindowBucks += cashItemSlot.Length;
			}
			updateItemTable();
			
			break;
			
			case ItemCategory.coin:
	
			if(showWindowCoin + cashItemSlot.Length >= coinItemTable.Count)
			{
				showWindowCoin = 0;
			}
			else
			{
				showWindowCoin += cashItemSlot.Length;
			}
			updateItemTable();
			break;
			
			case ItemCategory.gun:
			
			if(showWindowGun + gunItemSlot.Length >= gunItemTable.Count)
			{
				showWindowGun = 0;
			}
			else
			{
				showWindowGun += gunItemSlot.Length;
			}
			updateItemTable();
			break;
		}
		
		animAnchor.animation.PlayQueued("ui-shop-right",QueueMode.PlayNow);
	}
	
	public void tabAct_bucks()
	{
		// Setting the property rather than the field refreshes the table.
		CurrentItemTab = ItemCategory.bucks;
	}
	
	public void tabAct_coins()
	{
		CurrentItemTab = ItemCategory.coin;
	}
	
	public void tabAct_gun()
	{
		CurrentItemTab = ItemCategory.gun;
	}
	
	// OBSERVER :
	public void switchMsgControl(string id, string msg)
	{
		switch(id)
		{
		case "bucksRequire":
			if(msg == "yes")
			{
				tabAct_bucks();
			}
			break;
			
		case "coinRequire":
			if(msg == "yes")
			{
				tabAct_coins();
			}
			break;
		}
	}
	
	#region OBSERVER CONTROL
	
	/// <summary>
	/// Only switchMessage is handled, and its argument must be a string dictionary with "id" and
	/// "msg" keys.
	/// </summary>
	public override void message (DCMsgType msg, object arg)
	{	
		switch(msg)
		{
		case DCMsgType.switchMessage:
			
			Dictionary<string, string> data = arg as Dictionary<string, string>;
			switchMsgControl(data["id"], data["msg"]);
			
			break;
		}
	}
	
	#endregion
	
}

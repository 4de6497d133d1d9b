/*
 * Shows a purchase confirmation for the item id passed to startup, filling in its icon, name and
 * normal or sale price. It closes at once when the id is missing or unknown. In the editor, buying
 * applies the item directly. On a device, bucks-increase items go through Android in-app billing
 * and are applied only from OnProductPurchased on success, while other items are applied directly.
 * itemOK charges the cost through GameControl, applies the effect, saves user data, force-reopens
 * the shop and quits.
 */
using UnityEngine;

public class ShopConfirmControl : DCAnimSimpleObject
{
	public UILabel itemNameLabel;
	public UILabel itemCostLabel;
	public UILabel cautionLabel;
	public GameObject iconAnchor;
	
	public GameObject saleMark;
	
	ItemData itemData;
	string id;
	
	public override void startup (object arg)
	{
		base.startup ();
		
		cautionLabel.text = Localization.Get("cautionDesc");
		
		// A null or non-string arg becomes null and, like an empty id, closes the dialog.
		id = arg as string;
		
		if(string.IsNullOrEmpty(id))
		{
			quit();
			return;
		}
		
		itemData = GameControl.Instance.getItemData(id);
		if(itemData == null)
		{
			quit();
			return;
		}
		
		updateItemTable();
	}
	
	public void updateItemTable()
	{
		//clear
		foreach(Transform t in iconAnchor.transform)
			Destroy(t.gameObject);
		
		// Old icons are destroyed at the end of the frame. The new copy is parented under the
		// anchor, and its local scale and position are reset so it sits at the anchor's origin.
		var prefab = DCResourceManager.getObject(itemData.referencePath);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = iconAnchor.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		
		//Sale
		
		if(itemData.isSale && GameControl.Instance.isSale())
		{
			// The sale price is used only when both the item and the game-wide sale flag are on.
			saleMark.SetActive(true);
			itemCostLabel.text = itemData.itemCost.getSaledCostString(30.0f, true);
		}
		else
		{
			saleMark.SetActive(false);
			itemCostLabel.text = itemData.itemCost.getCostString();
		}
		
		itemNameLabel.text = Localization.Get(itemData.itemName);
	}
	
	private void itemOK()
	{
		// A failed charge leaves user data untouched and keeps the dialog open.
		if(!GameControl.Instance.consumeCostOfItem(itemData))
			return;
		
		switch(itemData.effectType)
		{
		case ItemData.EffectType.bucksIncrease:
			
			GameControl.Instance.userData.BucksNum += itemData.EffectMagnitude;
		
			break;
		case ItemData.EffectType.coinIncrease:
			
			GameControl.Instance.userData.CoinNum += itemData.EffectMagnitude;
			break;
		case ItemData.EffectType.itemGet:
			
			
			// The item is recorded as purchased and then equipped under the key
			// getPreFixOfNumberdString returns for its id.
			GameControl.Instance.userData.enterPurchasedItem(id);
			GameControl.Instance.userData.equipItem(
				DCUtility.getPreFixOfNumberdString(id), 
				id);
			
			break;
		}
		
		GameControl.Instance.saveUserData();
		
		DCObjectProvider.Instance.startupObjectForced(DCObjectType.shop);
		quit();
	}
	
	private void OnProductPurchased(BillingResult result)
    {
		// The handler is removed first so one billing result runs itemOK at most once. A failed
		// result only logs.
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        if(result.IsSuccess)
        {
			itemOK();
        }
        Debug.Log("Purchased Responce: "+result.Response.ToString()+" "+result.Message);
        
    }
	
	//item OK
	public void buttonAct_buy()
	{
		if(Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsEditor)
		{
			itemOK();
		}
		else
		{
			// Only BK01 to BK04 start a billing purchase, each with its lowercase product code.
			// Any other bucks id does nothing on a device.
			if(itemData.effectType == ItemData.EffectType.bucksIncrease)
			{
				//productCode
				switch(id)
				{
				case "BK01":
				
					AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
					AndroidInAppPurchaseManager.Client.Purchase("bk01");
				break;
				case "BK02":
				
					AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
					AndroidInAppPurchaseManager.Client.Purchase("bk02");
					
				break;
				case "BK03":
					
					AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
					AndroidInAppPurchaseManager.Client.Purchase("bk03");
					
				break;
				case "BK04":
					
					AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
					AndroidInAppPurchaseManager.Client.Purchase("bk04");
					
				break;
				}
			}
			else
			{
				itemOK();
			}
		}
		
	}
	
	public void buttonAct_cancel()
	{
		quit();
	}
}

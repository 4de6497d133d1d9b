/*
 * Base shop entry. updateItem looks up the item, then fills the name, description, price and icon.
 * Subclasses override updatePurchaseButton and updateItemIcon, and buttonAct_buy passes the id to
 * the parent ShopControl.
 */
using UnityEngine;

public class ItemControl : DCObject
{
	public string id;
	public GameObject iconAnchor;
	public UILabel itemName;
	public UILabel itemCost;
	public UILabel itemDesc;
	
	protected ItemData itemData;

	public virtual void updateItem(string itemID)
	{
		// On an unknown id, itemData becomes null and id keeps its old value. id is set before
		// updatePurchaseButton because overrides read it.
		itemData = GameControl.Instance.getItemData(itemID);
		if(itemData == null){ 
			Debug.Log("not exist item, go to shop Object & look at itemtable");
			return;
		}
		id = itemID;
		updatePurchaseButton();
		if(itemName != null) itemName.text = Localization.Get(itemData.itemName);
		if(itemDesc != null) itemDesc.text = Localization.Get(itemData.itemDesc);
		updateItemIcon();
	}
	public virtual void updatePurchaseButton()
	{
		if(itemCost == null || itemData == null) return;

		if(itemData.isSale && GameControl.Instance.isSale()) itemCost.text = itemData.itemCost.getSaledCostString(30f);
		else itemCost.text = itemData.itemCost.getCostString();
	}
	public virtual void updateItemIcon()
	{
		// Old icons are removed first; Unity destroys objects at the end of the frame, so children
		// can be destroyed while they are being enumerated.
		foreach(Transform tf in iconAnchor.transform)
		{
			Destroy(tf.gameObject);
		}

		GameObject resource = DCResourceManager.getObject(itemData.referencePath);
		GameObject instance = Instantiate(resource) as GameObject;
		instance.transform.parent = iconAnchor.transform;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = Vector3.zero;
	}
	
	public void buttonAct_buy(){
		(parentObject as ShopControl).itemBuy(id);
	}

}

/*
 * Shop entry for a gun. On top of the base item display, it shows a sale mark, the reload-speed
 * and bullet-power upgrade levels with their costs, and a purchase button with buy, equip and
 * equipped states. updatePurchaseButton records the current state in purchaseCond. buttonAct_buy
 * reads that state to choose between ShopControl.itemBuy and itemEquip, and the upgrade buttons
 * forward to ShopControl.itemUpgrade.
 */
using UnityEngine;

public class GunItemControl : ItemControl
{
	public enum PurchaseCondition
	{
		notBuy = 0,
		purchased,
		equipped
	}
	protected PurchaseCondition purchaseCond;
	public GameObject equipMarkObject;
	public GameObject saleMark;
	public GameObject[] costOfReloadSpeed;
	public GameObject[] costOfBulletPower;
	public UISprite upgradeReloadSpeedSlider;
	public UISprite upgradeBulletPowerSlider;
	public UILabel upgradeReloadSpeedCostLabel;
	public UILabel upgradeBulletPowerCostLabel;
	public UILabel upgradeReloadSpeedMagnitude;
	public UILabel upgradeBulletPowerMagnitude;
	public UILabel upgradeReloadSpeedNameLabel;
	public UILabel upgradeBulletPowerNameLabel;

	public UILabel purchaseIndicatorLabel;

	private GunProperty gProp;
	private GunUpgradeData gData;
	public override void updateItem(string itemID)
	{
		// The base call loads itemData, sets id and already runs this class's
		// updatePurchaseButton. For an unknown item it leaves itemData null, and the method
		// returns here.
		base.updateItem(itemID);

		if(itemData == null)
			return;

		ItemData data = GameControl.Instance.getItemData(itemID);
		// The sale mark shows only for a sale item the player has not bought while a sale is
		// running.
		if(data.isSale && !GameControl.Instance.userData.isPurchasedItem(itemID) && GameControl.Instance.isSale()){
			saleMark.SetActive(true);
		}else{
			saleMark.SetActive(false);
		}
		updateUpgradeInfo();
	}
	/// <summary>
	/// Upgrade steps come from userData and must be valid indices into both cost arrays of the
	/// gun's property.
	/// </summary>
	public void updateUpgradeInfo()
	{
		int reloadSpeedIdx = GameControl.Instance.userData.getUpgradeStepReloadSpeed(id);
		int bulletPowerIdx = GameControl.Instance.userData.getUpgradeStepBulletPower(id);
		gProp = GameControl.Instance.getGunProperty(id);
		gData = GameControl.Instance.userData.getGunUpgradeData(id);
		// Reload time is the basic speed divided by the upgrade magnitude. The slider maps 4 to
		// empty and 1 to full: basic 3 at magnitude 1.5 gives 2, and (4 - 2) / 3 gives a fill of
		// about 0.67. Bullet power fills against 150, so 1.2 × 50 = 60 gives 0.4.
		float reloadTime = gProp.reloadBasicSpeed / gProp.reloadCost[reloadSpeedIdx].magnitude;
		float bulletPower = gProp.bulletCost[bulletPowerIdx].magnitude * gProp.bulletBasicPower;
		upgradeReloadSpeedSlider.fillAmount = (4f - reloadTime) / (3f);
		upgradeBulletPowerSlider.fillAmount = bulletPower  / (150f);
		if(gProp == null) return;
		// Tab 1 is shown when the cost string is "Max", tab 0 otherwise.
		DCObject.tabSelect(costOfReloadSpeed, gProp.reloadCost[reloadSpeedIdx].getCostString() == "Max" ? 1 : 0);
		DCObject.tabSelect(costOfBulletPower, gProp.bulletCost[bulletPowerIdx].getCostString() == "Max" ? 1 : 0);
		upgradeReloadSpeedCostLabel.text = gProp.reloadCost[reloadSpeedIdx].getCostString();
		upgradeBulletPowerCostLabel.text = gProp.bulletCost[bulletPowerIdx].getCostString();
		// The magnitude is shown with one decimal inside NGUI [rrggbb]...[-] colour markup.
		upgradeReloadSpeedNameLabel.text = Localization.Get("reloadSpeed") + string.Format(" [ffee55]x{0}[-]", gProp.reloadCost[reloadSpeedIdx].magnitude.ToString("0.0"));
		upgradeBulletPowerNameLabel.text = Localization.Get("bulletPower") + string.Format(" [ffee55]x{0}[-]", gProp.bulletCost[bulletPowerIdx].magnitude.ToString("0.0"));
	}
	public override void updatePurchaseButton()
	{
		// When the item is bought, the price text is cleared and the label shows "equiped" or
		// "equip". Otherwise it shows the buy prompt left-aligned with the normal or sale price.
		// Every case sets purchaseCond for buttonAct_buy.
		if(itemCost == null || itemData == null) return;
		
		if(GameControl.Instance.userData.isPurchasedItem (id))
		{
			itemCost.text = string.Empty;
			if(GameControl.Instance.userData.isEquipItem(id))
			{
				equipMarkObject.SetActive(true);
				purchaseIndicatorLabel.text = "[ffdd55]" + Localization.Get("equiped") + "[-]";
				purchaseIndicatorLabel.alignment = NGUIText.Alignment.Center;
				purchaseCond = PurchaseCondition.equipped;
			}
			else
			{
				equipMarkObject.SetActive(false);
				purchaseIndicatorLabel.text = "" + Localization.Get("equip");
				purchaseIndicatorLabel.alignment = NGUIText.Alignment.Center;
				purchaseCond = PurchaseCondition.purchased;
			}
		}
		else
		{
			equipMarkObject.SetActive(false);
			purchaseIndicatorLabel.text = "" + Localization.Get("buy");
			purchaseIndicatorLabel.alignment = NGUIText.Alignment.Left;
			if(itemData.isSale && GameControl.Instance.isSale()) itemCost.text = itemData.itemCost.getSaledCostString(30f);
			else itemCost.text = itemData.itemCost.getCostString();
			purchaseCond = PurchaseCondition.notBuy;
		}
	}
	
	/// <summary>
	/// This hides ItemControl.buttonAct_buy. It acts on the state from the last refresh: buy when
	/// not owned, equip under "GN" when owned, nothing when equipped; the button is then refreshed
	/// in every case.
	/// </summary>
	public void buttonAct_buy(){
		switch(purchaseCond)
		{
		case PurchaseCondition.notBuy:
			(parentObject as ShopControl).itemBuy(id);
			break;
		case PurchaseCondition.purchased:
			(parentObject as ShopControl).itemEquip("GN", id);
			break;
			
		}
		updatePurchaseButton();
	}
	/// <summary>
	/// The upgrade display is not refreshed here.
	/// </summary>
	public void buttonAct_upgradeReloadSpeed(){
		(parentObject as ShopControl).itemUpgrade(id, "reloadSpeed");
	}
	public void buttonAct_upgradeBulletPower(){
		(parentObject as ShopControl).itemUpgrade(id, "bulletPower");
	}
}

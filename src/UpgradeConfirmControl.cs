/*
 * Confirmation dialog for one gun upgrade step. startup reads a gun id and a stat from a string
 * dictionary; the stat is "reloadSpeed" or anything else, which counts as bullet power.
 * updateItemTable shows the gun model, the current step's cost, the next step's multiplier and two
 * gauge values. Update blinks the second gauge between the current and upgraded fill. Confirming
 * spends the cost, raises the step, saves, reopens the shop forced and closes.
 */
using UnityEngine;
using System.Collections.Generic;


public class UpgradeConfirmControl : DCAnimSimpleObject 
{
	public UILabel upgradeCostLabel;
	public UILabel upgradeMagnitudeLabel;
	
	public UILabel cautionLabel;
	
	public GameObject[] upgradeTab;
	public UISprite upgradeSlider;
	public UISprite upgradeSlider2;
	
	
	
	private ItemData itemData;
	private string id;
	private string upgrade;
	
	/// <summary>
	/// Costs are read at upStep and upStep + 1, so each cost array needs an entry one past the
	/// highest step that opens this dialog. The shop opens it only below step 10, so that means
	/// index 10.
	/// </summary>
	private int upStep;
	private UpgradeCost upCost;
	
	/// <summary>
	/// blinkTime is how long the gauge shows the current value; activeTime is how long it shows the
	/// upgraded value.
	/// </summary>
	public float blinkTime = 0.1f;
	public float activeTime = 0.2f;
	
	private float sliderAmt;
	private float sliderAmtUpgrade;
	
	public GameObject iconAnchor;
	
	public Color[] gaugeColor;
	public Color[] gaugeUpgradeColor;
	private bool isBlink;
	private float timer;
	
	public override void startup(object arg)
	{
		base.startup();
		
		cautionLabel.text = Localization.Get("cautionDesc");
		
		Dictionary<string, string> item = arg as Dictionary<string, string>;
		
		// If either key is missing, the dialog stays open and keeps the earlier id and stat.
		if(!item.ContainsKey("id") || !item.ContainsKey("upgrade"))
		{
			return;
		}
		
		id = item["id"];
		upgrade = item["upgrade"];
		
		if(upgrade == "reloadSpeed")
		{
			DCObject.tabSelect(upgradeTab, 0);
		}
		else
		{
			DCObject.tabSelect(upgradeTab, 1);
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
		foreach(Transform item in iconAnchor.transform)
		{
			GameObject.Destroy(item.gameObject);
		}
		
		GameObject resource = DCResourceManager.getObject(itemData.referencePath);
		GameObject refObj = GameObject.Instantiate(resource)  as GameObject;
		refObj.transform.parent = iconAnchor.transform;
		
		refObj.transform.localScale = Vector3.one;
		refObj.transform.localPosition = Vector3.zero;
		refObj.transform.localRotation = Quaternion.identity;
		
		if(upgrade == "reloadSpeed")
		{	
			upgradeSlider.color = gaugeColor[0];
			upgradeSlider2.color = gaugeUpgradeColor[0];
			
			upStep = GameControl.Instance.userData.getUpgradeStepReloadSpeed(id);
			upCost = GameControl.Instance.getGunProperty(id).reloadCost[upStep];
			
			upgradeMagnitudeLabel.text = string.Format("{0}x", GameControl.Instance.getGunProperty(id).reloadCost[upStep + 1].magnitude.ToString());
	
			upgradeCostLabel.text = GameControl.Instance.getGunProperty(id).reloadCost[upStep].getCostString();
			
			
			float reloadSecond =  GameControl.Instance.getGunProperty(id).reloadBasicSpeed / GameControl.Instance.getGunProperty(id).reloadCost[upStep].magnitude;

			// Maps reload time to a fill where 4 s is empty and 1 s is full. For example, basic
			// speed 3 at magnitude 1.5 gives 2 s and a fill of (4 − 2) / 3 ≈ 0.67.
			sliderAmt = ( 4.0f - reloadSecond) / 3.0f ;

			reloadSecond =  GameControl.Instance.getGunProperty(id).reloadBasicSpeed / GameControl.Instance.getGunProperty(id).reloadCost[upStep + 1].magnitude;

			sliderAmtUpgrade = ( 4.0f - reloadSecond) / 3.0f ;
	
			
		}
		else
		{
			upgradeSlider.color = gaugeColor[1];
			upgradeSlider2.color = gaugeUpgradeColor[1];
			
			upStep = GameControl.Instance.userData.getUpgradeStepBulletPower(id);
			upCost = GameControl.Instance.getGunProperty(id).bulletCost[upStep];
			
			upgradeMagnitudeLabel.text = string.Format("{0}x", GameControl.Instance.getGunProperty(id).bulletCost[upStep + 1].magnitude.ToString());

			upgradeCostLabel.text = GameControl.Instance.getGunProperty(id).bulletCost[upStep].getCostString();
			
			float power = GameControl.Instance.getGunProperty(id).bulletBasicPower * GameControl.Instance.getGunProperty(id).bulletCost[upStep].magnitude;

			// Power fills the gauge linearly, with 150 as full. For example, basic power 50 at
			// magnitude 1.2 gives 60 and a fill of 0.4.
			sliderAmt = power / 150.0f; 		
			
			power = GameControl.Instance.getGunProperty(id).bulletBasicPower * GameControl.Instance.getGunProperty(id).bulletCost[upStep + 1].magnitude;
	
			sliderAmtUpgrade = power / 150.0f; 
	
		}
		
		upgradeSlider.fillAmount = sliderAmt;
		// The second gauge starts empty; Update's first toggle sets it to sliderAmt.
		upgradeSlider2.fillAmount = 0;
	
		upgradeCostLabel.text = upCost.getCostString();
	}
	
	/// <summary>
	/// Returns if credit is short. Credit is spent only for "reloadSpeed" and "bulletPower", but
	/// saving, reopening the shop and quitting happen for any stat name.
	/// </summary>
	public void buttonAct_upgrade()
	{
		// 해당하는 돈이 있음.
		
		if(!GameControl.Instance.userData.isExistCredit(upCost))
		{
			return;
		}
		
		switch(upgrade)
		{
		case "reloadSpeed":
			if(GameControl.Instance.userData.consumeCredit(upCost))
			{
				GameControl.Instance.userData.upgradeReloadSpeed(id);
			}
			break;
			
		case "bulletPower":
			if(GameControl.Instance.userData.consumeCredit(upCost))
			{
				GameControl.Instance.userData.upgradeBulletPower(id);
			}
			break;
		}
		
		
		
		GameControl.Instance.saveUserData();
		
		DCObjectProvider.Instance.startupObjectForced(DCObjectType.shop);
	
		quit();
	}
	
	public void buttonAct_cancel()
	{
		quit();
	}
	
	

	
	/// <summary>
	/// In the condition, &amp;&amp; binds tighter than ||, so each state is paired with its own
	/// duration before isBlink flips.
	/// </summary>
	void Update()
	{
		timer += Time.deltaTime;
		if(isBlink && timer > blinkTime || !isBlink && timer > activeTime)
		{
			timer = 0.0f;
			isBlink = !isBlink;
			
			if(isBlink) upgradeSlider2.fillAmount = sliderAmt;
			else  upgradeSlider2.fillAmount = sliderAmtUpgrade;
		}
	}
}

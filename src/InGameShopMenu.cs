/*
 * Builds the in-game shop list from prefab rows. Each time the object is enabled, it destroys the
 * existing tagged rows, then lays out fixed item rows and upgrade rows under their parents.
 * AddUpgradeRow fills each row's labels, icons and buy-button settings, then calls the button's
 * Init. The shared rowsCount sets each row's vertical offset and is reset at the start of each
 * section, so items and upgrades each start at the top of their own parent.
 */
using UnityEngine;

[System.Serializable]
public class InGameShopMenu : MonoBehaviour
{

	/// <summary>
	/// Instantiated once per row; it must carry an InGameShopRow component, which AddUpgradeRow
	/// uses directly.
	/// </summary>
	public Transform upgradeShopRowPrefab;
	/// <summary>
	/// Either parent may be left unset, because OnEnable skips the section whose parent is null.
	/// </summary>
	public Transform itemsParent;
	public Transform upgradesParent;
	public Transform boostsParent;
	
	/// <summary>
	/// Index of the next row in the current section; row n sits n times 90 units below row 0.
	/// </summary>
	private int rowsCount;
	
	public virtual void Start ()
	{
	}
	
	public virtual void OnEnable ()
	{
		// Clearing first stops rows piling up when the menu is enabled again, and lets the rebuilt
		// rows show the current saved values.
		ClearMenu();
		
		if(itemsParent) DisplayItems();
		if(upgradesParent) DisplayUpgrades();
		
		Config.UpdateInternetConnection();
	}
	
	public virtual void DisplayItems ()
	{
		rowsCount = 0;
		// Items are single-level purchases with a step of 1 and a fixed price, so the same icon
		// fills all three slots; the rocket pack instead allows 99 levels with a step of 3.
		AddUpgradeRow(itemsParent, SaveManager.KEY_INSTANT_DIET_PILL, "diet pill", "reduces weight instantly", "diet_pill", "diet_pill", "diet_pill", 1, 1, 25, InGameShopBuy.SHOP_TYPE_ITEM);
		AddUpgradeRow(itemsParent, SaveManager.KEY_INSTANT_MEDIKIT, "medikit", "restores health instantly", "first_aid_kit", "first_aid_kit", "first_aid_kit", 1, 1, 50, InGameShopBuy.SHOP_TYPE_ITEM);
		AddUpgradeRow(itemsParent, SaveManager.KEY_INSTANT_SPRING, "spring", "use anytime", "spring_titan", "spring_titan", "spring_titan", 1, 1, 25, InGameShopBuy.SHOP_TYPE_ITEM);
		AddUpgradeRow(itemsParent, SaveManager.KEY_INSTANT_PROPELLER, "propeller", "use anytime", "helmet_i1", "helmet_i1", "helmet_i1", 1, 1, 50, InGameShopBuy.SHOP_TYPE_ITEM);
		AddUpgradeRow(itemsParent, SaveManager.KEY_INSTANT_WINGS, "wings", "auto activate when falling", "wings2", "wings2", "wings2", 1, 1, 100, InGameShopBuy.SHOP_TYPE_ITEM);
		AddUpgradeRow(itemsParent, SaveManager.KEY_ADDITIONAL_ROCKETS, "more rockets !!!", "3 rockets in a pack", "rocket", "rocket", "rocket", 99, 3, 30, InGameShopBuy.SHOP_TYPE_ITEM);
	}
	
	public virtual void DisplayUpgrades ()
	{
		rowsCount = 0;
		// Upgrades pass -1 as constantPrice and MAX_LEVEL as levels; the three icon names differ
		// for spring, propeller and wings and repeat for the others.
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_ROCKETS, "rocket upgrade", "better rocket jumps", "rocket", "rocket", "rocket", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_SPRING, "spring upgrade", "more power", "spring_plant", "spring_plastic", "spring_titan", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_PROPELLER, "propeller upgrade", "more power", "helmet_r1", "helmet_m1", "helmet_i1", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_WINGS, "wings upgrade", "longer duration", "wings0", "wings1", "wings2", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_SHIELD, "shield upgrade", "longer duration", "shield", "shield", "shield", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_CHILI, "chili upgrade", "longer duration", "chili", "chili", "chili", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		AddUpgradeRow(upgradesParent, SaveManager.KEY_UPGRADE_LIFE, "life upgrade", "more life", "life", "life", "life", UpgradeShopBuy.MAX_LEVEL, 1, -1, InGameShopBuy.SHOP_TYPE_UPGRADE);
		
		// The all-upgrades mission is reported with 100 only when a gameplay manager exists and
		// all seven upgrade keys read exactly MAX_LEVEL; a missing key reads as 0 and blocks it.
		if(GameplayManager.instance && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_ROCKETS, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_PROPELLER, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_WINGS, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_SHIELD, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_CHILI, 0) == UpgradeShopBuy.MAX_LEVEL && 
			SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0) == UpgradeShopBuy.MAX_LEVEL)
								GameplayManager.instance.CheckSingleMission("mission_allupgrades", 100);
	}
	
	public virtual void ClearMenu ()
	{
		GameObject row;
		// Searches the whole scene by tag, not just the parents. FindGameObjectsWithTag returns
		// only active objects, and Destroy takes effect at the end of the frame, so old rows still
		// exist while OnEnable builds new ones.
		var tagGameObjectArray = GameObject.FindGameObjectsWithTag("InGameShopItem");
		for (var i = 0; i < tagGameObjectArray.Length; i++)
						{
				row = tagGameObjectArray[i];
				GameObject.Destroy(row);
		}
		rowsCount = 0;
	}
	
	
	
	public virtual void AddUpgradeRow (Transform _parent, string _key, string _title, string _description, string _icon1, string _icon2, string _icon3, int _levels, int _step, int _constantPrice, int _purchaseType)
	{
		int purhaseValue = SaveManager.GetInt(_key, 0);
		
		// Setting the parent below keeps the world position, so the local position is then set
		// explicitly: with rowsCount 2 the row lands at y = -180.
		Transform row = (Transform) Instantiate(upgradeShopRowPrefab, Vector3.zero, Quaternion.identity);
		row.parent = _parent;
		row.localPosition = new Vector3(0, 0-rowsCount*90, 0);
		
		InGameShopRow rowScript = (InGameShopRow) row.GetComponent(typeof(InGameShopRow));
		rowScript.titleLabel.text = _title;
		rowScript.descriptionLabel.text = _description;
		// All buy-button fields are set before Init below, so Init sees this row's key, levels,
		// step, price and type.
		rowScript.buyButton.upgradeKey = _key;
		rowScript.buyButton.upgradeLevels = _levels;
		rowScript.buyButton.upgradeStep = _step;
		rowScript.buyButton.constantPrice = _constantPrice;
		rowScript.buyButton.purchaseType = _purchaseType;
		
		// All three icons take their sprites from icon1's atlas, so every icon name passed in must
		// exist there.
		exAtlas atlas = rowScript.icon1.atlas;
		rowScript.icon1.SetSprite(atlas, atlas.GetIndexByName(_icon1), false);
		rowScript.icon2.SetSprite(atlas, atlas.GetIndexByName(_icon2), false);
		rowScript.icon3.SetSprite(atlas, atlas.GetIndexByName(_icon3), false);
		
		// Only icon1 is left visible when the row is built.
		rowScript.icon2.gameObject.SetActiveRecursively(false);
		rowScript.icon3.gameObject.SetActiveRecursively(false);

		rowScript.buyButton.Init();
		
		// Incremented last, so the first row of a section gets offset 0.
		rowsCount++;
	}
	
	public virtual void Main ()
	{
	}
	
}

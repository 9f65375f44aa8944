/*
 * Keeps the shop's item states, coin balance and bonus flags in PlayerPrefs and mirrors them in
 * the shop UI. Item states are stored under each ShopItems name, and the enum value indexes both
 * ItemsDateArr and _itemsEnabledArr. Start builds a coin icon and price label per item, reapplies
 * every saved state, enables YellowFlag when no flag is active, refreshes bonus labels and pays a
 * rate reward once per bundle version. SetItemState changes an item's state: it keeps flag items
 * exclusive, updates the visuals and saves the state.
 */
using UnityEngine;

/// <summary>
/// One shop entry per item; CoinObj and PriceTextObj are created in Start and hidden once the item
/// is owned.
/// </summary>
[System.Serializable]
public class ItemData{
	public int Price;
	public SpriteRenderer BackSprite;
	public Transform Icon;
	public string EnglishInfo;
	public string PersianInfo;
	[HideInInspector]
	public GameObject CoinObj;
	[HideInInspector]
	public GameObject PriceTextObj;
}

/// <summary>
/// Links a flag item to the bullet colour passed to SetFighterVisual when that flag is enabled.
/// </summary>
[System.Serializable]
public class FlagData{
	public ShopItems Item;
	public Color BulletColor = Color.white;
}

public class ShopManager : MonoBehaviour
{
	//-------------------
	// PUBLIC PARAMETERS
	//-------------------
	public int     VideoCoins;
	public int     RateCoins;
	public int     ScoreCoins;
	public Vector3 CoinPos; 
	public Vector3 CoinTextPos; 
	public Vector3 IconPosInInfoWindow; 
	public Vector3 IconPosInShopMenu;
	//----------
	public TextMesh UserCoinsText;
	public TextMesh EnglishInfo;
	public TextMesh PersianInfo;
	public TextMesh ItemPrice;
	public TextMesh VideoCoinsText;
	public TextMesh RateCoinsText;
	public TextMesh ScoreCoinsEnglishText;
	public TextMesh ScoreCoinsPersianText;
	//----------
	public Transform CoinPrefab;
	public Transform CoinTextPrefab;
	//----------
	public GameObject ItemInfoWindow;
	public GameObject RateBtnObj;
	public GameObject VideoAdBtnObj;
	public GameObject UnlockAllBtnObj;
	public GameObject FreeCoinsX2BtnObj;
    public GameObject PurchaseAreaObj;
    public GameObject RestorePurchasesBtnObj;
	//----------
	public string EnglishScoreCoinsString1;
	public string EnglishScoreCoinsString2;
	public string PersianScoreCoinsString1;
	public string PersianScoreCoinsString2;
	//----------
	public Color[] StateColors;
	//----------
	public ItemData[] ItemsDateArr;
	/// <summary>
	/// Flag items are mutually exclusive: enabling one through SetItemState disables every other
	/// enabled flag.
	/// </summary>
	public FlagData[] FlagItemsArr;
	//-------------------
	private int  _curItemInfo;
	/// <summary>
	/// Records which items are Purchased_Enabled, indexed by ShopItems value; SetItemState fills it
	/// and IsItemEnabled reads it.
	/// </summary>
	private bool[] _itemsEnabledArr;
	//-------------------
	// Properties
	//-------------------
	public int ItemInfoIndex
	{
		get { return _curItemInfo; }
	}
	//-------------------
	private static ShopManager _reference = null;
	public static ShopManager Instance
	{
		get
		{
			return _reference;
		}
	}
	//-------------------
	// NATIVE METHODS
	//-------------------
	void Awake()
	{
		_reference = this;
		// Reading the stored balance and writing it back makes the setter refresh the coins label.
		CoinsCount = CoinsCount; //Load from preferences
		if(PortalManager.MyPortal == PortalNames.Play){
			PurchaseAreaObj.SetActive(false);
		}
        if (PortalManager.MyPortal != PortalNames.Apple)
        {
            RestorePurchasesBtnObj.SetActive(false);
        }
	}
	//-----------------------------
	// Use this for initialization
	void Start()
	{
		for(int i = 0; i < ItemsDateArr.Length; ++i){
			Transform backTr = ItemsDateArr[i].BackSprite.transform;
			Transform tr = Instantiate(CoinPrefab);
			tr.parent = backTr.parent;
			tr.localPosition = CoinPos;
			ItemsDateArr[i].CoinObj = tr.gameObject;
			tr = Instantiate(CoinTextPrefab);
			tr.parent = backTr.parent;
			tr.localPosition = CoinTextPos;
			tr.GetComponent<TextMesh>().text = ItemsDateArr[i].Price.ToString();
			ItemsDateArr[i].PriceTextObj  = tr.gameObject;
			ItemsDateArr[i].Icon.localPosition = IconPosInShopMenu;
		}
		// Every enum value is passed to SetItemState, which indexes ItemsDateArr by it, so
		// ItemsDateArr needs an entry for each ShopItems value.
		_itemsEnabledArr = new bool[System.Enum.GetNames(typeof(ShopItems)).Length];
		for(int i = 0; i < _itemsEnabledArr.Length; ++i){
			SetItemState((ShopItems)i, GetItemState((ShopItems)i));
		}
		bool noFlagEnabled = true;
		for(int i = 0; i < FlagItemsArr.Length; ++i){
			if(GetItemState(FlagItemsArr[i].Item) == ShopItemStates.Purchased_Enabled){
				noFlagEnabled = false;
				// Setting i past the end stops the loop at the first enabled flag.
				i = FlagItemsArr.Length;
			}
		}
		if(noFlagEnabled){
			SetItemState(ShopItems.YellowFlag, ShopItemStates.Purchased_Enabled);
		}
		// Self-assignment runs the setters, which refresh the labels and hide the buttons for
		// bonuses already bought.
		FreeCoinsX2 = FreeCoinsX2; //Load from preferences
		UnlockAll = UnlockAll; //Load from preferences
		if(GameScene.Instance.RateOpend){
			GameScene.Instance.RateOpend = false;
			// Pays once per bundle version: with RateCoins 100 and FreeCoinsX2 on, 200 coins are
			// added and the version is recorded, so a later rating for the same version pays
			// nothing.
			if(GameScene.Instance.LastRatedBundleVersion < PortalManager.Instance.BundleVersionCode){
				AudioManager.Instance.PlaySFX(9, 1.0f);
				CoinsCount += RateCoins * (FreeCoinsX2 ? 2 : 1);
				GameScene.Instance.LastRatedBundleVersion = PortalManager.Instance.BundleVersionCode;
				RateBtnObj.SetActive(false);
			}
		}
		// Ticks count 100-nanosecond steps and 864000000000 of them make one day, so the left side
		// is today's day number since year 1; on Apple the rate button stays hidden before
		// AppleReleaseDay.
		if(GameScene.Instance.LastRatedBundleVersion >= PortalManager.Instance.BundleVersionCode 
		|| (PortalManager.MyPortal == PortalNames.Apple && (int)(System.DateTime.Now.Ticks / 864000000000) < PortalManager.Instance.AppleReleaseDay))
		{
			RateBtnObj.SetActive(false);
		}
		//----------------
		if(PlayerPrefs.GetInt("Unlimited", 0) == 1){
			// Adds 300 coins on every Start while the Unlimited preference is 1.
			CoinsCount += 300;
		}
		//----------------
		if(PortalManager.MyPortal == PortalNames.Bazaar){
			VideoAdBtnObj.SetActive(false);
		}
	}
	//=================
    private void purchaseSuccessful(string itemId)
    {
        // Any successful purchase sets RemoveAds; an unrecognised id grants nothing else.
        RemoveAds = true;
        switch (itemId)
        {
            case "coinx2": FreeCoinsX2 = true; break;
            case "coin1": CoinsCount += 3000; break;
            case "coin2": CoinsCount += 8000; break;
            case "unlockall": UnlockAll = true; break;
        }
    }
    //==================
	// PUBLIC METHODS
	//==================
	public void SetItemState(ShopItems item, ShopItemStates state)
	{
		bool mustCheckFlag = false;
		for(int i = 0; i < FlagItemsArr.Length; ++i){
			if(FlagItemsArr[i].Item == item){
				mustCheckFlag = true;
				i = FlagItemsArr.Length;
			}
		}
		// Only enabling a flag touches other flags. The recursive call passes Purchased_Disabled,
		// which skips this branch, so the recursion goes one level deep. SetFighterVisual gets the
		// flag's index in FlagItemsArr, not its ShopItems value.
		if(mustCheckFlag && state == ShopItemStates.Purchased_Enabled){
			for(int i = 0; i < FlagItemsArr.Length; ++i){
				if(FlagItemsArr[i].Item == item){
					GameScene.Instance.SetFighterVisual(i, FlagItemsArr[i].BulletColor);
				}
				else if(GetItemState(FlagItemsArr[i].Item) == ShopItemStates.Purchased_Enabled){
					SetItemState(FlagItemsArr[i].Item, ShopItemStates.Purchased_Disabled);
				}
			}
		}
		switch(state){
			case ShopItemStates.NotPurchased:{
				_itemsEnabledArr[(int)item] = false;
				break;
			}
			case ShopItemStates.Purchased_Disabled:{
				ItemsDateArr[(int)item].CoinObj.SetActive(false);
				ItemsDateArr[(int)item].PriceTextObj.SetActive(false);
				_itemsEnabledArr[(int)item] = false;
				break;
			}
			case ShopItemStates.Purchased_Enabled:{
				ItemsDateArr[(int)item].CoinObj.SetActive(false);
				ItemsDateArr[(int)item].PriceTextObj.SetActive(false);
				_itemsEnabledArr[(int)item] = true;
				break;
			}
		}
		// StateColors needs one colour per ShopItemStates value; the state is saved under the
		// item's enum name, the same key GetItemState reads.
		ItemsDateArr[(int)item].BackSprite.color = StateColors[(int)state];
		PlayerPrefs.SetInt(item.ToString(), (int)state);
	}
	//------------------------
	public void ShowItemInfo(ShopItems item)
	{
		_curItemInfo = (int)item;
		// Moves the icon into the info window; HideItemInfo moves it back using the same
		// _curItemInfo, so the two calls must pair.
		ItemsDateArr[_curItemInfo].Icon.parent = ItemInfoWindow.transform;
		ItemsDateArr[_curItemInfo].Icon.localPosition = IconPosInInfoWindow;
		EnglishInfo.text = ItemsDateArr[_curItemInfo].EnglishInfo;
		PersianInfo.text = ItemsDateArr[_curItemInfo].PersianInfo;
		ItemPrice.text = ItemsDateArr[_curItemInfo].Price.ToString();
		GameScene.Instance.ShopMenuObj.SetActive(false);
		ItemInfoWindow.SetActive(true);
	}
	//------------------------
	public void HideItemInfo()
	{
		ItemsDateArr[_curItemInfo].Icon.parent = ItemsDateArr[_curItemInfo].BackSprite.transform.parent;
		ItemsDateArr[_curItemInfo].Icon.localPosition = IconPosInShopMenu;
		ItemInfoWindow.SetActive(false);
		GameScene.Instance.ShopMenuObj.SetActive(true);
	}
	//------------------------
	public void BuyCurItem()
	{
		// Charges the price of the item last shown by ShowItemInfo and enables it, which for a
		// flag disables the other flags.
		CoinsCount -= ItemsDateArr[_curItemInfo].Price;
		SetItemState((ShopItems)_curItemInfo, ShopItemStates.Purchased_Enabled);
	}
	//------------------------
	public ShopItemStates GetItemState(ShopItems item)
	{
		return (ShopItemStates)PlayerPrefs.GetInt(item.ToString(), (int)ShopItemStates.NotPurchased);
	}
	//------------------------
	public bool IsItemEnabled(ShopItems item)
	{
		return _itemsEnabledArr[(int)item];
	}
	//------------------------
	public int CoinsCount
	{
		get{ return PlayerPrefs.GetInt("CoinsCount", 0); }
		set{ 
			UserCoinsText.text = value.ToString();
			PlayerPrefs.SetInt("CoinsCount", value);
		}
	}
	//------------------------
	public bool UnlockAll
	{
		get { return PlayerPrefs.GetInt("UnlockAll", 0) == 1; }
		set { 
			// Marks every unowned item as owned but not enabled; setting false only clears the
			// stored flag and leaves items owned.
			if(value){
				for(int i = 0; i < ItemsDateArr.Length; ++i){
					if(GetItemState((ShopItems)i) == ShopItemStates.NotPurchased){
						SetItemState((ShopItems)i, ShopItemStates.Purchased_Disabled);
					}
				}
				UnlockAllBtnObj.SetActive(false);
			}
			PlayerPrefs.SetInt("UnlockAll", value ? 1 : 0); 
		}
	}
	//------------------------
	public bool FreeCoinsX2
	{
		get { return PlayerPrefs.GetInt("FreeCoinsX2", 0) == 1; }
		set { 
			RateCoinsText.text = (RateCoins * (value ? 2 : 1)).ToString();
			VideoCoinsText.text = (VideoCoins * (value ? 2 : 1)).ToString();
			ScoreCoinsEnglishText.text = value ? EnglishScoreCoinsString2 : EnglishScoreCoinsString1;
			ScoreCoinsPersianText.text = value ? PersianScoreCoinsString2 : PersianScoreCoinsString1;
			if(value){
				FreeCoinsX2BtnObj.SetActive(false);
			}
			PlayerPrefs.SetInt("FreeCoinsX2", value ? 1 : 0); 
		}
	}
	//------------------------
	public bool RemoveAds
	{
		get { return PlayerPrefs.GetInt("RemoveAds", 0) == 1; }
		set { PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0); }
	}
}

public enum ShopItems {
    TouchKill,
    SpeedX2,
    FuelX2,
    NoGround,
    NoFuelCrash,
    MultiCrash,
    HouseTreeCrash,
    StartWith4,
    YellowFlag,
}

public enum ShopItemStates {
    NotPurchased,
    Purchased_Disabled,
    Purchased_Enabled,
}

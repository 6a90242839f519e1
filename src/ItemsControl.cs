/*
 * Runs a shop screen with three tabs: upgrading attack and hp levels, buying more of an item, and
 * buying shop bundles of items and currency. Each tab is a wrapping three-card carousel whose
 * centre card is described, priced and bought. Start caches UI objects by child path, and
 * InitialItemNum must fill cardCount before ItemsPlane or UpdatePageType calls InitialItems to
 * build the carousel. ItemsGenerate spawns an incoming card, and UpdateItemsMove slides the cards,
 * renames them "1", "2" and "3", and re-describes the new centre, whose number is kept in
 * buttonId. LevelUP spends through Gold, Crystal and Diamond, changes the current archive on Main,
 * and saves it on some paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class ItemsControl : MonoBehaviour
{
	/// <summary>
	/// Tab identifiers. The int value indexes cardCount, and ToString() gives the folder under
	/// Items/ that card textures load from, so renaming a member also changes that folder name.
	/// </summary>
	public enum PageType
	{
		Trajectory = 0,
		Thunder = 1,
		Coin = 2,
	}
	private const string trajectoryName = "Trajectory";
	private const string thunderName = "Thunder";
	private const string coinName = "Coin";

	/// <summary>
	/// Card sizes in pixels, applied to rectTransform.sizeDelta once a slide finishes. The desel
	/// pair goes to the card that has moved to a side slot, and the sel pair to the card that has
	/// become the centre.
	/// </summary>
	private const int desel_itemWidth = 140;
	private const int desel_itemHeight = 161;
	private const int sel_itemWidth = 230;
	private const int sel_itemHeight = 240;

	/// <summary>
	/// Duration of the SelectedPage slide in UpdatePage; the two unselected tab backgrounds snap
	/// into place without a tween.
	/// </summary>
	public float transformTime;	//the items trasnlation time
	/// <summary>
	/// Duration of the label scale tweens in UpdatePage, shared by the selected label growing to 1
	/// and the other two shrinking to scaleRate.
	/// </summary>
	public float scaleTime;		//the items scale time
	/// <summary>
	/// Target x and y scale for the labels of the two unselected tabs; the selected label always
	/// tweens back to scale 1.
	/// </summary>
	public float scaleRate;		//the items scale rate relative to original scale
	/// <summary>
	/// Amount subtracted from x positions in UpdatePage, and only in the layout used when the Coin
	/// tab is selected.
	/// </summary>
	public float transformSpace;

	private GameObject items;
	/// <summary>
	/// Public, but Start replaces it with the UIController found on the Items object; its joystick
	/// and remote handlers are the ones ItemsEvent attaches and detaches.
	/// </summary>
	public UIController itemUIc;
	private GameObject itemsListBG;
	private GameObject itemsList;
	private GameObject goods;
	private GameObject levelUpSuccess;
	private GameObject tutorialBlank;
	private Text title;
	private Text describe;
	private Text curCount;
	private Text nexCount;
	private Transform levelUpButton_1;
	private Transform levelUpButton_2;
	private Transform selectButton_1;
	private Transform selectButton_2;
	private GameObject levelMax;
	private Text curLevel;
	private Text nexLevel;
	/// <summary>
	/// RawImages inside the Goods panel that UpdateGoods fills with a gift's contents. InitialItems
	/// and UpdateItemsMove declare locals named Item_1 to Item_3 that hide these fields and refer
	/// to the carousel cards instead.
	/// </summary>
	private RawImage Coin_1;
	private RawImage Coin_2;
	private RawImage Item_1;
	private RawImage Item_2;
	private RawImage Item_3;
	//coin box
	private Text gold;
	/// <summary>
	/// Currency count texts in CoinBox; Gold, Crystal and Diamond rewrite them after every change
	/// to the archive balances.
	/// </summary>
	private Text crystal;
	private Text diamond;

	/// <summary>
	/// Price labels. The _1 set sits on the first buy button and the _2 set on the second, and
	/// NeedToPay decides which label of each set is visible.
	/// </summary>
	private Text needGold_1;
	private Text needCrystal_1;
	private Text needDiamond_1;
	private Text needRmb_1;
	private Text needGold_2;
	private Text needCrystal_2;
	private Text needDiamond_2;
	private Text needRmb_2;

	/// <summary>
	/// Outcomes of the currency checks made by LevelUP. Each is assigned only when its currency is
	/// charged, and ResetBool clears the gold, crystal and diamond flags after a successful
	/// purchase.
	/// </summary>
	private bool _enoughGold;
	private bool _enoughCrystal;
	private bool _enoughDiamond;
	private bool _enoughRmb;

	private int id_1;
	private int id_2;
	private int id_3;
	private int id_4;
	private int id_5;
	/// <summary>
	/// Number of the card in the centre slot, starting at 1. InitialItems sets it to 1 and
	/// UpdateItemsMove sets it to the new centre card's ButtonID[0]; LevelUP and UpdateItemDescribe
	/// read it to know which entry is being bought.
	/// </summary>
	private int buttonId;
	/// <summary>
	/// Card count per tab, indexed by (int)PageType and filled by InitialItemNum; CalItemButtonID
	/// wraps card numbers into the range 1 to this count.
	/// </summary>
	private int[] cardCount;
	private GameObject PageTypeAnchor;
	private GameObject LeftGenerator;
	private GameObject RightGenerator;
	private RawImage SelectedPage;
	private RawImage unSelectedPage_1;
	private RawImage unSelectedPage_2;
	private GameObject trajectoryLebel;
	private GameObject thunderLabel;
	private GameObject coinLabel;
	private RawImage leftArrow;
	private RawImage rightArrow;
	/// <summary>
	/// True from the start of ItemsEvent(true) until ItemsEvent(false) runs. ItemsEvent reads it
	/// again after its delay, so a detach requested during the wait cancels the pending attach.
	/// </summary>
	private bool _event;
	/// <summary>
	/// Whether the carousel has been built since the panel was last shown; ItemsPlane uses it so
	/// that showing a panel that is already visible does not rebuild it.
	/// </summary>
	private bool _enable;
	/// <summary>
	/// Scratch lists used only inside RealignWeapons and emptied at its end.
	/// </summary>
	private List<WeaponInfoArchive> list_unlockWeapon = new List<WeaponInfoArchive>();
	private List<WeaponInfoArchive> list_lockWeapon = new List<WeaponInfoArchive>();
	/// <summary>
	/// Scratch lists used only inside RealignItems and emptied at its end.
	/// </summary>
	private List<ItemInfoArchive> list_showingItem = new List<ItemInfoArchive>();
	private List<ItemInfoArchive> list_realignedItem = new List<ItemInfoArchive>();
	private ItemsControl.PageType _pageType;
	private float interval;
	private Text message;

	private void Awake()
	{
		// Awake runs before Start, so the first build shows the Trajectory tab unless
		// UpdatePageType is called before it.
		_pageType = PageType.Trajectory;
	}
	
	private void Start()
	{
		// Each lookup in Start follows a fixed child path under the Items object of UIManager's UI
		// root, so these names must match the scene hierarchy. Start must finish before any other
		// method here uses the cached references.
		items = UIManager._instance.UI.FindChild("Items").gameObject;
		itemUIc = items.GetComponent<UIController>();
		LeftGenerator = items.transform.FindChild("LeftGenerator").gameObject;
		RightGenerator = items.transform.FindChild("RightGenerator").gameObject;
		itemsListBG = items.transform.FindChild("ItemsListBG").gameObject;
		tutorialBlank = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("TutorialBlank").gameObject;
    	goods = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("Goods").gameObject;
    	Coin_1 = goods.transform.FindChild("CoinLabel").FindChild("Coin_1").GetComponent<RawImage>();
		Coin_2 = goods.transform.FindChild("CoinLabel").FindChild("Coin_2").GetComponent<RawImage>();
		Item_1 = goods.transform.FindChild("ItemLabel").FindChild("Item_1").GetComponent<RawImage>();
		Item_2 = goods.transform.FindChild("ItemLabel").FindChild("Item_2").GetComponent<RawImage>();
		Item_3 = goods.transform.FindChild("ItemLabel").FindChild("Item_3").GetComponent<RawImage>();
		itemsList = itemsListBG.transform.FindChild("ItemsList").gameObject;			//3个道具
		// The level-up effect object lives under itemsList next to the three cards named "1", "2"
		// and "3", and the rest of the class finds cards only by those names.
		levelUpSuccess = itemsList.transform.FindChild("shengjichenggong_Ea").gameObject;
		PageTypeAnchor = itemsListBG.transform.FindChild("PageTypeAnchor").gameObject;
		leftArrow = PageTypeAnchor.transform.FindChild("leftArrow").GetComponent<RawImage>();
		rightArrow = PageTypeAnchor.transform.FindChild("rightArrow").GetComponent<RawImage>();
		SelectedPage = PageTypeAnchor.transform.FindChild("SelectedPage").GetComponent<RawImage>();
		unSelectedPage_1 = PageTypeAnchor.transform.FindChild("unSelectedPage_1").GetComponent<RawImage>();
		unSelectedPage_2 = PageTypeAnchor.transform.FindChild("unSelectedPage_2").GetComponent<RawImage>();
		trajectoryLebel = PageTypeAnchor.transform.FindChild("trajectory").gameObject;
		thunderLabel = PageTypeAnchor.transform.FindChild("thunder").gameObject;
		coinLabel = PageTypeAnchor.transform.FindChild("coin").gameObject;
		// BottomMessage text, written by ShowMessage.
		message = items.transform.FindChild("BottomMessage").FindChild("Message").GetComponent<Text>();

		title = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("Title").GetComponent<Text>();
		describe = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("Describe").GetComponent<Text>();
		curCount = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("CurCount").GetComponent<Text>();
		nexCount = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("NexCount").GetComponent<Text>();
		levelUpButton_1 = itemsListBG.transform.FindChild("LevelUpButton_1");
		levelUpButton_2 = itemsListBG.transform.FindChild("LevelUpButton_2");
		// Each buy button holds a SelectButton whose "click" child is blinked by ButtonPress_1 or
		// ButtonPress_2.
		selectButton_1 = levelUpButton_1.FindChild("SelectButton");
		selectButton_2 = levelUpButton_2.FindChild("SelectButton");

		levelMax = itemsListBG.transform.FindChild("ItemDescribeBG").FindChild("LevelMax").gameObject;
		// Level number labels under the description text; only the Trajectory tab shows them.
		curLevel = describe.transform.FindChild("CurLevel").GetComponent<Text>();
		nexLevel = describe.transform.FindChild("NextLevel").GetComponent<Text>();
		//coin
		gold = itemsListBG.transform.FindChild("CoinBox").FindChild("Gold").FindChild("Count").GetComponent<Text>();
		diamond = itemsListBG.transform.FindChild("CoinBox").FindChild("Diamond").FindChild("Count").GetComponent<Text>();
		crystal = itemsListBG.transform.FindChild("CoinBox").FindChild("Crystal").FindChild("Count").GetComponent<Text>();
		//2 choose to buy
		needGold_1 = levelUpButton_1.transform.FindChild("NeedGold").FindChild("Count").GetComponent<Text>();
		needDiamond_1 = levelUpButton_1.transform.FindChild("NeedDiamond").FindChild("Count").GetComponent<Text>();
		needCrystal_1 = levelUpButton_1.transform.FindChild("NeedCrystal").FindChild("Count").GetComponent<Text>();
		needRmb_1 = levelUpButton_1.transform.FindChild("NeedRMB").FindChild("Count").GetComponent<Text>();


		needGold_2 = levelUpButton_2.transform.FindChild("NeedGold").FindChild("Count").GetComponent<Text>();
		needDiamond_2 = levelUpButton_2.transform.FindChild("NeedDiamond").FindChild("Count").GetComponent<Text>();
		needCrystal_2 = levelUpButton_2.transform.FindChild("NeedCrystal").FindChild("Count").GetComponent<Text>();
		needRmb_2 = levelUpButton_2.transform.FindChild("NeedRMB").FindChild("Count").GetComponent<Text>();
	}

	/// <summary>
	/// Shows or hides the blank tutorial overlay inside the description panel; GetTutorialPlane
	/// hands the same object to callers.
	/// </summary>
	public void TutorialPlane(bool _isActive)
	{
		tutorialBlank.SetActive(_isActive);
	}

	public GameObject GetTutorialPlane()
	{
		return tutorialBlank;
	}

	public GameObject GetPageTypeAnchor()
	{
		return PageTypeAnchor;
	}

    /// <summary>
    /// Looks the panel up by path on every call instead of using a cached field.
    /// </summary>
    public GameObject GetItemDescribeBG()
    {
        return itemsListBG.transform.FindChild("ItemDescribeBG").gameObject;
    }

	/// <summary>
	/// Card counts per page, indexed by PageType. Upgrade = saved player attribute count, items =
	/// item count of the first player data entry, gifts = shop entry count. Must run before
	/// InitialItems, which reads cardCount.
	/// </summary>
	public void InitialItemNum()
	{
		// A new array is allocated on each call, so any carousel built afterwards uses the fresh
		// counts. Cards already on screen keep their old numbers until InitialItems runs again.
		cardCount = new int[3];
		cardCount[0] = Main.archiveMgr.currArchive.gameArc.playerAttribute.Count;
		// Thunder cards index the archive's itemArc.items by card number minus 1, so this count
		// must not exceed the length of that list.
		cardCount[1] = Main.dataLoader.playerData.allPlayerData[0].items.Count;
		// Coin cards pass their number straight to getShopConfigById, so card n shows the shop
		// entry with id n.
		cardCount[2] = Main.dataLoader.shopData.allShopData.Count;
	}

	public GameObject GetInstance()
	{
		return items;
	}

	/// <summary>
	/// Only records the tab. Nothing is rebuilt until InitialItems runs, for example through
	/// ItemsPlane(true) after the panel was hidden.
	/// </summary>
	public void UpdatePageType(ItemsControl.PageType pt)
	{
		_pageType = pt;
	}
	
	public void ItemsPlane(bool _isActive)
	{
		items.SetActive(_isActive);
		// Builds only on the step from hidden to shown. Calling ItemsPlane(true) again while the
		// panel is shown keeps the current card. Calling it with false clears _enable, so the next
		// show rebuilds from card 1 of the current tab.
		if(_isActive && !_enable)
		{
			InitialItems();
			_enable = true;
		}
		else if(!_isActive)
		{
			_enable = false;
		}
	}

	/// <summary>
	/// Coroutine that attaches or detaches the five joystick and remote handlers of itemUIc on
	/// GameInputController's static events. An attach waits 0.3 s first. Because _event is set
	/// before the wait, a second attach call does nothing, so this path never subscribes the
	/// handlers twice. Example: with an attach at 0 s and a detach at 0.1 s, _event is false at 0.3
	/// s and the attach is dropped.
	/// </summary>
	public IEnumerator ItemsEvent(bool _eve)
	{
		if(_eve)
		{
			if(!_event)
			{
				_event = true;
				yield return new WaitForSeconds(0.3f);
				// Covers the case where ItemsEvent(false) ran during the wait.
				if(!_event) yield break;
				GameInputController.On_JoystickButtonDown += itemUIc.HandleButtonDown;
				GameInputController.On_JoystickButtonUp += itemUIc.HandleButtonUp;
        		GameInputController.On_JoystickPad += itemUIc.HandlePad;
				GameInputController.On_RemoteButtonDown += itemUIc.RemotePad_ButtonDown;
		        GameInputController.On_RemoteButtonUp += itemUIc.RemotePad_ButtonUp; 
			}
		}
		else
		{
			_event = false;
			// Removing a delegate that is not subscribed leaves a C# event unchanged, so a detach
			// with no earlier attach has no effect.
			GameInputController.On_JoystickButtonDown -= itemUIc.HandleButtonDown;
			GameInputController.On_JoystickButtonUp -= itemUIc.HandleButtonUp;
			GameInputController.On_JoystickPad -= itemUIc.HandlePad;
			GameInputController.On_RemoteButtonDown -= itemUIc.RemotePad_ButtonDown;
			GameInputController.On_RemoteButtonUp -= itemUIc.RemotePad_ButtonUp;
		}
	}

	//初始化页面所有物品
	public void InitialItems()
	{
		if(cardCount.Length < (int)_pageType)
		{
			Debug.LogError("Label num < Label type num");
			return ;
		}

		// Hides the level-up effect left over from a previous purchase, so the rebuilt tab starts
		// without it.
		levelUpSuccess.SetActive(false);
		// These locals hide the Goods RawImage fields. Here "1" is the left card, "2" the centre
		// card and "3" the right card.
		Image Item_1 = itemsList.transform.FindChild("1").GetComponent<Image>();
		Image Item_2 = itemsList.transform.FindChild("2").GetComponent<Image>();
		Image Item_3 = itemsList.transform.FindChild("3").GetComponent<Image>();
		levelUpSuccess.transform.parent = itemsList.transform;
		Item_2.transform.parent = itemsList.transform;
		// Card numbers wrap around the centre: the left card shows the last card and the right
		// card shows card 2. With cardCount 5 the three cards read 5, 1, 2.
		Item_1.GetComponent<ButtonData>().ButtonID[0] = cardCount[(int)_pageType];
		Item_2.GetComponent<ButtonData>().ButtonID[0] = 1;
		// CalItemButtonID keeps this valid when a page has a single entry; with cardCount = 1 it becomes
		// 1.
		Item_3.GetComponent<ButtonData>().ButtonID[0] = CalItemButtonID(2);
		// The centre starts at card 1, matching the UpdateItemDescribe(1, ...) call at the end.
		buttonId = 1;

		Texture2D tex_1 = null;
		Texture2D tex_2 = null;
		Texture2D tex_3 = null;
		// Textures load from Items/<tab>/<key><suffix>, where suffix "b" is the centre card's
		// version and "a" a side card's version. On Trajectory the key is the card number, so
		// cardCount 3 loads 3a, 1b and 2a. Thunder uses the bigIcon of the archive item at card
		// number minus 1, and Coin uses the icon of the shop entry with that id.
		if((int)_pageType == 0)
		{
			tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + cardCount[(int)_pageType] + "a") as Texture2D;
			tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + 1 + "b") as Texture2D;
			tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + 2 + "a") as Texture2D;

			Item_1.sprite = Sprite.Create(tex_1 , new Rect(0,0,tex_1.width,tex_1.height), new Vector2(0.5f, 0.5f));
			Item_2.sprite = Sprite.Create(tex_2 , new Rect(0,0,tex_2.width,tex_2.height), new Vector2(0.5f, 0.5f));
			Item_3.sprite = Sprite.Create(tex_3 , new Rect(0,0,tex_3.width,tex_3.height), new Vector2(0.5f, 0.5f));

			// Trajectory shows current and next values together with level numbers. Thunder shows
			// only the current count, and the counts switched on for Coin are hidden again by
			// UpdateItemDescribe.
			ShowCurrentCount(true);
			ShowNextCount(true);
			curLevel.gameObject.SetActive(true);
			nexLevel.gameObject.SetActive(true);
		}
		else if(_pageType == PageType.Thunder)
		{
			// cardCount minus 1 is the last index of the archive item list, so the left card shows
			// the last item.
			tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[cardCount[(int)_pageType]-1].id).bigIcon + "a") as Texture2D;
			tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[0].id).bigIcon + "b") as Texture2D;
			tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[CalItemButtonID(2)-1].id).bigIcon + "a") as Texture2D;
			Item_1.sprite = Sprite.Create(tex_1 , new Rect(0,0,tex_1.width,tex_1.height), new Vector2(0.5f, 0.5f));
			Item_2.sprite = Sprite.Create(tex_2 , new Rect(0,0,tex_2.width,tex_2.height), new Vector2(0.5f, 0.5f));
			Item_3.sprite = Sprite.Create(tex_3 , new Rect(0,0,tex_3.width,tex_3.height), new Vector2(0.5f, 0.5f));
			ShowCurrentCount(true);
			ShowNextCount(false);
			curLevel.gameObject.SetActive(false);
			nexLevel.gameObject.SetActive(false);
		}else{
			// Coin passes shop ids directly: cardCount for the left card, 1 for the centre and 2
			// for the right.
			tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(cardCount[(int)_pageType]).icon + "a") as Texture2D;
        	tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(1).icon + "b") as Texture2D;
        	tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(2).icon + "a") as Texture2D;
			
        	Item_1.sprite = Sprite.Create(tex_1 , new Rect(0,0,tex_1.width,tex_1.height), new Vector2(0.5f, 0.5f));
			Item_2.sprite = Sprite.Create(tex_2 , new Rect(0,0,tex_2.width,tex_2.height), new Vector2(0.5f, 0.5f));
			Item_3.sprite = Sprite.Create(tex_3 , new Rect(0,0,tex_3.width,tex_3.height), new Vector2(0.5f, 0.5f));
			ShowCurrentCount(true);
			ShowNextCount(true);
			curLevel.gameObject.SetActive(false);
			nexLevel.gameObject.SetActive(false);
		}
		
		// With zero or one card there is nothing beside the centre, so both side cards are hidden;
		// ItemsGenerate uses the same test and does not slide.
		if(cardCount[(int)_pageType] <= 1)
		{
			Item_1.gameObject.SetActive(false);
			Item_3.gameObject.SetActive(false);
		}
		else
		{
			Item_1.gameObject.SetActive(true);
			Item_3.gameObject.SetActive(true);
		}
		// Describes card 1. Adding 0 to each currency only rewrites the coin box labels from the
		// archive balances.
		UpdateItemDescribe(1 , false);
		Gold(true, 0);
		Diamond(true, 0);
		Crystal(true, 0);
	}

	//实现故事板 ，切换卡牌时的画面
	public void ItemsGenerate(bool _right)
	{
		// Slides the carousel one step. A new card is spawned off-screen at a generator, carrying
		// the next number in the sliding direction, and then UpdateItemsMove tweens all the cards.
		// Nothing happens when the tab has one card or none.
		if(cardCount[(int)_pageType] <= 1)
		{
			return ;
		}
		// The input handlers stay detached during the slide. The completion callback in
		// UpdateItemsMove attaches them again after ItemsEvent's 0.3 s delay.
		StartCoroutine(ItemsEvent(false));
		if(_right){
			// Sliding right brings in the card after the right card. With cardCount 4 and the
			// right card showing 2, the new card is 3; if the right card shows 4,
			// CalItemButtonID(5) wraps to 1.
			GameObject prefab = Instantiate(Resources.Load(GameConst.resSpritePath + "Item")) as GameObject;
			Image item = prefab.GetComponent<Image>();
			
			ButtonData buttonD = itemsList.transform.FindChild("3").GetComponent<ButtonData>();
			// UpdateItemsMove finds the newcomer by the name "Item", and its completion callback
			// renames it "3" or "1".
			item.name = "Item";
			item.transform.parent = itemsList.transform;
			// Spawns at 0.6 scale, the same scale side cards end at in UpdateItemsMove.
			item.transform.localScale = new Vector3(0.6f, 0.6f, 1);
			item.transform.position = RightGenerator.transform.position;
			// The same wrapped number also picks the texture below.
			item.GetComponent<ButtonData>().ButtonID[0] = CalItemButtonID(buttonD.ButtonID[0] + 1);

			Texture2D tex = null;
			if((int)_pageType == 0)
			{
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + CalItemButtonID(buttonD.ButtonID[0] + 1) + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}
			else if(_pageType == PageType.Thunder){
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[CalItemButtonID(buttonD.ButtonID[0] + 1)-1].id).bigIcon + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}else{
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(CalItemButtonID(buttonD.ButtonID[0] + 1)).icon + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}
		}
		else
		{
			// Sliding left brings in the card before the left card; when the left card shows 1,
			// CalItemButtonID(0) wraps to cardCount.
			GameObject prefab = Instantiate(Resources.Load(GameConst.resSpritePath + "Item")) as GameObject;
			Image item = prefab.GetComponent<Image>();
			ButtonData buttonD = itemsList.transform.FindChild("1").GetComponent<ButtonData>();
			item.name = "Item";
			levelUpSuccess.transform.parent = itemsList.transform;
			item.transform.parent = itemsList.transform;
			item.transform.localScale = new Vector3(0.6f, 0.6f, 1);
			item.transform.position = LeftGenerator.transform.position;
			item.GetComponent<ButtonData>().ButtonID[0] = CalItemButtonID(buttonD.ButtonID[0] - 1);
			
			Texture2D tex = null;
			if((int)_pageType == 0)
			{
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + CalItemButtonID(buttonD.ButtonID[0]-1) + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}else if(_pageType == PageType.Thunder){
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[CalItemButtonID(buttonD.ButtonID[0] - 1)-1].id).bigIcon + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}else{
				tex = Resources.Load(GameConst.resUITexturePath + "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(CalItemButtonID(buttonD.ButtonID[0] - 1)).icon + "a") as Texture2D;
				item.sprite = Sprite.Create( tex , new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
			}
		}
		UpdateItemsMove(_right);
	}
	//更新动画
	public void UpdateItemsMove(bool _right)
	{
		// Tweens the four cards one slot along, each over 0.2 s. Only the tween of the card
		// leaving at the far side carries the completion callback that finishes the slide, and
		// since every tween has the same duration it runs as the slide ends. The callback restores
		// the naming rule "1" left, "2" centre, "3" right that every other method depends on.
		Image Item_1 = itemsList.transform.FindChild("1").GetComponent<Image>();
		Image Item_2 = itemsList.transform.FindChild("2").GetComponent<Image>();
		Image Item_3 = itemsList.transform.FindChild("3").GetComponent<Image>();
		Image Item = itemsList.transform.FindChild("Item").GetComponent<Image>();

		if(_right)
		{
			Item.fillOrigin = 0;
			Item.transform.DOMove(Item_3.transform.position, 0.2f);
			// Right slide: every card moves one slot left. The old right card grows to full size
			// as the new centre, and the old centre shrinks to 0.6 as the new left card.
			Item_3.transform.DOMove(Item_2.transform.position, 0.2f);
			Item_3.transform.DOScale(Vector3.one, 0.2f);
			Item_2.transform.DOMove(Item_1.transform.position, 0.2f);
			Item_2.transform.DOScale(new Vector3(0.6f, 0.6f, 1), 0.2f);
			// Once the leaving left card is destroyed, sizes and textures are swapped: the new
			// centre gets its "b" texture at the sel size, and the new left card its "a" texture
			// at the desel size.
			Item_1.transform.DOMove(LeftGenerator.transform.position, 0.2f).onComplete = ()=>{
				Destroy(Item_1.gameObject);
				Item_2.rectTransform.sizeDelta = new Vector2(desel_itemWidth, desel_itemHeight);
				Item_3.rectTransform.sizeDelta = new Vector2(sel_itemWidth, sel_itemHeight);
				Texture2D tex_2 = null;
				Texture2D tex_3 = null;
				if((int)_pageType == 0)
				{
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Item_2.GetComponent<ButtonData>().ButtonID[0] + "a") as Texture2D;
					tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Item_3.GetComponent<ButtonData>().ButtonID[0] + "b") as Texture2D;
				}else if(_pageType == PageType.Thunder){
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[Item_2.GetComponent<ButtonData>().ButtonID[0]-1].id).bigIcon + "a") as Texture2D;
					tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[Item_3.GetComponent<ButtonData>().ButtonID[0]-1].id).bigIcon + "b") as Texture2D;
				}else{
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(Item_2.GetComponent<ButtonData>().ButtonID[0]).icon + "a") as Texture2D;
					tex_3 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(Item_3.GetComponent<ButtonData>().ButtonID[0]).icon + "b") as Texture2D;
				}

				Item_2.sprite = Sprite.Create( tex_2 , new Rect(0,0,tex_2.width,tex_2.height), new Vector2(0.5f, 0.5f));
				Item_3.GetComponent<Image>().sprite = Sprite.Create( tex_3 , new Rect(0,0,tex_3.width,tex_3.height), new Vector2(0.5f, 0.5f));

				// Renaming restores "1", "2" and "3" by position. buttonId and the description
				// then follow the new centre, and input is attached again.
				Item_2.name = "1";
				Item_3.name = "2";
				Item.name = "3";
				levelUpSuccess.transform.parent = itemsList.transform;
				Item_3.transform.parent = itemsList.transform;
				buttonId = Item_3.GetComponent<ButtonData>().ButtonID[0];
				UpdateItemDescribe(buttonId , false);
				StartCoroutine(ItemsEvent(true));
			};
		}
		else
		{
			// The left slide mirrors the right one: cards move one slot right, the old left card
			// becomes the centre, and the old right card leaves toward RightGenerator.
			Item.fillOrigin = 1;
			Item.transform.DOMove(Item_1.transform.position, 0.2f);
			Item_1.transform.DOMove(Item_2.transform.position, 0.2f);
			Item_1.transform.DOScale(Vector3.one, 0.2f);
			Item_2.transform.DOMove(Item_3.transform.position, 0.2f);
			Item_2.transform.DOScale(new Vector3(0.6f, 0.6f, 1), 0.2f);
			Item_3.transform.DOMove(RightGenerator.transform.position, 0.2f).onComplete = ()=>{
				Destroy(Item_3.gameObject);
				// Same renaming rule, here moving the names one slot to the right.
				Item_1.name = "2";
				Item_2.name = "3";
				Item.name = "1";

				levelUpSuccess.transform.parent = itemsList.transform;
				Item_1.transform.parent = itemsList.transform;
				
				Item_2.rectTransform.sizeDelta = new Vector2(desel_itemWidth, desel_itemHeight);
				Item_1.rectTransform.sizeDelta= new Vector2(sel_itemWidth, sel_itemHeight);
				Texture2D tex_1 = null;
				Texture2D tex_2 = null;
				if((int)_pageType == 0)
				{
					tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Item_1.GetComponent<ButtonData>().ButtonID[0] + "b") as Texture2D;
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Item_2.GetComponent<ButtonData>().ButtonID[0] + "a") as Texture2D;
				}else if(_pageType == PageType.Thunder){
					tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[Item_1.GetComponent<ButtonData>().ButtonID[0]-1].id).bigIcon + "b") as Texture2D;
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[Item_2.GetComponent<ButtonData>().ButtonID[0]-1].id).bigIcon + "a") as Texture2D;
				}else{
					tex_1 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(Item_1.GetComponent<ButtonData>().ButtonID[0]).icon + "b") as Texture2D;
					tex_2 = Resources.Load(GameConst.resUITexturePath +  "Items/" + _pageType.ToString() + "/" + Main.dataLoader.shopData.getShopConfigById(Item_2.GetComponent<ButtonData>().ButtonID[0]).icon + "a") as Texture2D;
				}

				Item_1.sprite = Sprite.Create( tex_1 , new Rect(0,0,tex_1.width,tex_1.height), new Vector2(0.5f, 0.5f));
				Item_2.sprite = Sprite.Create( tex_2 , new Rect(0,0,tex_2.width,tex_2.height), new Vector2(0.5f, 0.5f));
				buttonId = Item_1.GetComponent<ButtonData>().ButtonID[0];
				UpdateItemDescribe(buttonId , false);
				StartCoroutine(ItemsEvent(true));

			};
		}
	}


	//升級時購買物品


	public void LevelUP(bool _A)
	{
		// Buys the centre card. _A selects the first buy button, otherwise the second, and each
		// button charges the currency NeedToPay displayed on it. On Trajectory the prices come
		// from the current grade's gold and crystal lists at index buttonId minus 1, and every
		// failure path returns without changing the level. Card 1 raises attackId, and cards 2 and
		// 3 raise hpId.
		if((int)_pageType == 0)
		{
			int id = 0;
			if(buttonId == 1)		// gongji
			{
				id = Main.archiveMgr.currArchive.playerArchive.attackId + 1;
				// The next level must lie within attackLevelCount; at the cap the call does
				// nothing.
				if(id <= Main.dataLoader.gradeData.attackLevelCount)
				{
					if(_A)
					{
						// The button blink starts before the balance check, so it plays even when
						// the purchase then fails.
						StartCoroutine(ButtonPress_1());
						// The first button charges gold when the gold price is non-zero, otherwise
						// crystal. Example: with gold 300 and crystal 20, this button charges 300
						// gold and the other button charges 20 crystal.
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).gold[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).gold.Count >= buttonId)
						{
							_enoughGold = Gold(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).gold[buttonId-1]);
						}else if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal.Count >= buttonId){
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[buttonId-1]);
						}
					}else{
						// The second button works only when both the gold and the crystal price
						// are set. This matches NeedToPay, which shows a second button here only
						// for a gold price paired with a crystal price.
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).gold[buttonId-1] == 0 || Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[buttonId-1] == 0)
						{
							return ;
						}
						StartCoroutine(ButtonPress_2());
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal.Count >= buttonId)
						{
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[buttonId-1]);
						}
					}

					// A flag stays false when its charge failed, and in that case Gold or Crystal
					// has already played a sound and called ShowCharge.
					if(_enoughGold || _enoughCrystal)
					{
						Main.archiveMgr.currArchive.playerArchive.attackId ++;
						// Passes 1 and the new attack level to platStat.UpgradeEquip; the hp paths
						// pass 2.
						Main.platStat.UpgradeEquip(1, Main.archiveMgr.currArchive.playerArchive.attackId);
						// Switching the effect off and on again makes its components' OnEnable
						// run, even if it was still showing from an earlier upgrade.
						levelUpSuccess.SetActive(false);
						levelUpSuccess.SetActive(true);
						RotateItem();
						ResetBool();
					}else{
						return ;
					}
				}else{
					return ;
				}
			}
			else if(buttonId == 2)		//shengming
			{
				// Same flow as card 1, driven by hpId, hpLevelCount and the hp value of the next
				// grade.
				id = Main.archiveMgr.currArchive.playerArchive.hpId + 1;
				if(id <= Main.dataLoader.gradeData.hpLevelCount)
				{
					// A next grade with hp 0 is treated as not purchasable, so nothing is
					// charged.
					if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1).hp == 0)
					{
						return ;
					}
					if(_A)
					{
						StartCoroutine(ButtonPress_1());
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold.Count >= buttonId)
						{
						_enoughGold = Gold(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1]);
						}else if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal.Count >= buttonId){
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1]);
						}
					}else{
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1] == 0 || Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] == 0)
						{
							return ;
						}
						StartCoroutine(ButtonPress_2());
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal.Count >= buttonId)
						{
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1]);
						}
					}
					if(_enoughGold || _enoughCrystal)
					{
						Main.archiveMgr.currArchive.playerArchive.hpId ++;
						
						Main.platStat.UpgradeEquip(2, Main.archiveMgr.currArchive.playerArchive.hpId);
						levelUpSuccess.SetActive(false);
						levelUpSuccess.SetActive(true);
						RotateItem();
						ResetBool();
					}else{
						return ;
					}
				}else{
					return ;
				}
			}
			else if(buttonId == 3)
			{
				// Card 3 goes through the same hpId flow as card 2, with its prices read at index
				// 2.
				id = Main.archiveMgr.currArchive.playerArchive.hpId + 1;
				if(id <= Main.dataLoader.gradeData.hpLevelCount)
				{
					if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1).hp == 0)
					{
						return ;
					}
					if(_A)
					{
						StartCoroutine(ButtonPress_1());
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold.Count >= buttonId)
						{
						_enoughGold = Gold(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1]);
						}else if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal.Count >= buttonId){
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1]);
						}
					}else{
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[buttonId-1] == 0 || Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] == 0)
						{
							return ;
						}
						StartCoroutine(ButtonPress_2());
						if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1] != 0 && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal.Count >= buttonId)
						{
							_enoughCrystal = Crystal(false, Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[buttonId-1]);
						}
					}
					if(_enoughGold || _enoughCrystal)
					{
						Main.archiveMgr.currArchive.playerArchive.hpId ++;
						
						Main.platStat.UpgradeEquip(2, Main.archiveMgr.currArchive.playerArchive.hpId);
						levelUpSuccess.SetActive(false);
						levelUpSuccess.SetActive(true);
						RotateItem();
						ResetBool();
					}else{
						return ;
					}
				}else{
					return ;
				}
			}
			// Reached after a successful upgrade, or when buttonId is outside 1 to 3. Passing true
			// plays the max-level animation if this upgrade reached the cap.
			UpdateItemDescribe(buttonId, true);
			// The archive is saved here only when gameArc._passCourse is set; otherwise this
			// method does not save it.
			if(Main.archiveMgr.currArchive.gameArc._passCourse)
			{
				Main.archiveMgr.SaveArchive();
			}
		}
		else if(_pageType == PageType.Thunder)
		{
			// A stack over 9999 takes no more, so nothing is charged for it.
			if(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].count > 9999)
			{
				ShowMessage("You have too many items!");
				return ;
			}
			// The first button charges price[0] as gold, or price[1] as crystal when gold is 0; an
			// item with neither price returns without a purchase.
			if(_A)
			{
				StartCoroutine(ButtonPress_1());
				if(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[0] != 0)
				{
					_enoughGold = Gold(false, Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[0]);
				}else if(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[1] != 0){
					_enoughCrystal = Crystal(false, Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[1]);
				}else{
					return ;
				}
			}else{
				// The second button needs both prices and charges the crystal one, matching the
				// crystal cost NeedToPay puts on it.
				StartCoroutine(ButtonPress_2());
				if(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[0] != 0 && Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[1] != 0)
				{
					_enoughCrystal = Crystal(false, Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].id).price[1]);
				}else{
					return ;
				}
			}
			
			// Checks the stack limit again, so a stack at 9999 can still grow to 10000 but no
			// further.
			if(Main.archiveMgr.currArchive.itemArc.items[buttonId-1].count <= 9999)
			{
				if(_enoughGold || _enoughCrystal)
				{
					// RotateItem enlarges the count text before the increment, and
					// UpdateItemDescribe then writes the new count into that text.
					RotateItem();
					Main.archiveMgr.currArchive.itemArc.items[buttonId-1].count ++ ;
					// Passes the card number and the new stack size to platStat.BuyEquip.
					Main.platStat.BuyEquip(buttonId, Main.archiveMgr.currArchive.itemArc.items[buttonId-1].count);
					ResetBool();
					UpdateItemDescribe(buttonId , false);
					if(Main.archiveMgr.currArchive.gameArc._passCourse)
					{
						Main.archiveMgr.SaveArchive();
					}
				}else{
					return ;
				}
			}else{
				ShowMessage("You have too many items!");
			}
		}
		else if(_pageType == PageType.Coin)
		{
			// Coin card numbers map to shop ids 1 to allShopData.Count; a number beyond that only
			// shows a message.
			if(buttonId <= Main.dataLoader.shopData.allShopData.Count)
			{
				// The first button takes the first non-zero price in the order gold, crystal,
				// diamond. When only price[3] is set, the shop entry's name, its id as a string
				// and that price go to BuyStuff on the Main interface field, and the method
				// returns without granting anything itself.
				if(_A)
				{
					StartCoroutine(ButtonPress_1());
					if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[0] != 0)
					{
						_enoughGold = Gold(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[0]);
					}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[1] != 0){
						_enoughCrystal = Crystal(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[1]);
					}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[2] != 0){
						_enoughDiamond = Diamond(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[2]);
					}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[3] != 0){
						Main.dangbeiInterface.BuyStuff(Main.dataLoader.shopData.getShopConfigById(buttonId).name, Main.dataLoader.shopData.getShopConfigById(buttonId).id.ToString(), Main.dataLoader.shopData.getShopConfigById(buttonId).price[3]);
						return ;
					}else{
						return ;
					}
				}else{
					// The second button charges the price that follows the first non-zero one in
					// that order. Example: prices {100, 0, 5, 0} charge 100 gold on the first
					// button and 5 diamonds on the second. An entry priced only in price[3] does
					// nothing here.
					StartCoroutine(ButtonPress_2());
					if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[0] != 0)
					{
						if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[1] != 0){
							_enoughCrystal = Crystal(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[1]);
						}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[2] != 0){
							_enoughDiamond = Diamond(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[2]);
						}else{
							return ;
						}
					}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[1] != 0){
						if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[2] != 0){
							_enoughDiamond = Diamond(false, Main.dataLoader.shopData.getShopConfigById(buttonId).price[2]);
						}else{
							return ;
						}
					}else if(Main.dataLoader.shopData.getShopConfigById(buttonId).price[3] != 0){
						return ;
					}else{
						return ;
					}
				}


				// Only a successful charge grants the gift and reaches the save below;
				// SuccessBuyGift also saves on its own.
				if(_enoughGold || _enoughCrystal || _enoughDiamond)
				{
					SuccessBuyGift(buttonId);
					ResetBool();
				}else{
					return ;
				}
				Main.archiveMgr.SaveArchive();
			}else{
				// The message text is passed through LanguageMgr.Localize as a key.
				ShowMessage("items > shopData");
			}
		}
	}

	//购买gift成功
	public void SuccessBuyGift(int id)
	{
		// Grants a gift bundle. For each archive item whose id appears in shopCfg.itemId, the
		// matching itemNum is added, so ids missing from the archive give nothing and an id listed
		// twice adds both amounts. The value list then adds gold, crystal and diamond. After that
		// the archive is saved and tkHandle.PayRes and platStat.BuyGift are called; BuyGift gets
		// buttonId, which equals id when LevelUP is the caller.
		ShopConfig shopCfg = Main.dataLoader.shopData.getShopConfigById(id);
		RotateItem();
		for(int i = 0;i < Main.archiveMgr.currArchive.itemArc.items.Count;i ++)
		{
			for(int j = 0;j < shopCfg.itemId.Count;j ++)
			{
				if(Main.archiveMgr.currArchive.itemArc.items[i].id == shopCfg.itemId[j])
				{
					Main.archiveMgr.currArchive.itemArc.items[i].count += shopCfg.itemNum[j];
				}
			}
		}
		// Adding through Gold, Crystal and Diamond with _plus true always succeeds and refreshes
		// the coin box labels; a value of 0 changes only the label.
		Gold(true, shopCfg.value[0]);
		Crystal(true, shopCfg.value[1]);
		Diamond(true, shopCfg.value[2]);
		Main.archiveMgr.SaveArchive();
		Main.tkHandle.PayRes();
		Main.platStat.BuyGift(buttonId, 1);
	}

	private void RotateItem()
	{
		// Plays a sound and animates the centre card and its count. The count font jumps to 120
		// and shrinks on each tween update: 3 points per update during a 180 degree punch, then 5
		// per update during a following 360 degree punch. Completion sets it to exactly 26.
		// Stepping by 3 from 120 goes from 27 to 24, and how far it shrinks before that reset
		// depends on the frame rate.
		Main.soundControl.PlaySound("ShengJiChengGongAudio");
		curCount.fontSize =  120;
        Tweener tween_1 = itemsList.transform.FindChild("2").DOPunchRotation(new Vector3(0, 0, 180), 0.5f, 5, 1);
        tween_1.onUpdate = () =>
        {
        	if(curCount.fontSize > 26)
        	{
        		curCount.fontSize -= 3;
        	}	
        };
        tween_1.onComplete = () =>
        {
        	Tweener tween = itemsList.transform.FindChild("2").DOPunchRotation(new Vector3(0, 0, 360), 0.5f, 5, 1).SetEase(Ease.InQuint);
        	tween.onUpdate = ()=>{
	            if(curCount.fontSize > 26)
	            {
	                curCount.fontSize -= 5;
	            }
                // Each update of the second punch also sets the card's local rotation back to
                // zero.
                itemsList.transform.FindChild("2").localRotation = Quaternion.Euler(Vector3.zero);
	        };
	        tween.onComplete = ()=>{
	            curCount.fontSize = 26;
	        };
        };	
	}

	//消息提示
	private void ShowMessage(string mes)
	{
		// The argument is a key looked up through LanguageMgr.Localize, not literal text.
		message.text = Main.LanguageMgr.Localize(mes);
	}

	private void ResetBool()
	{
		// Clears the currency flags, so a later purchase that charges a different currency cannot
		// pass LevelUP's OR check on an old flag.
		_enoughCrystal = false;
		_enoughDiamond = false;
		_enoughGold = false;

	}

	private IEnumerator ButtonPress_1()
    {
        // Blinks the first button's "click" child twice: on for 0.2 s, off for 0.1 s, on for 0.2
        // s, then off, about half a second in all.
        selectButton_1.FindChild("click").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        selectButton_1.FindChild("click").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        selectButton_1.FindChild("click").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        selectButton_1.FindChild("click").gameObject.SetActive(false);
    }

    private IEnumerator ButtonPress_2()
    {
        // Same blink for the second button.
        selectButton_2.FindChild("click").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        selectButton_2.FindChild("click").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        selectButton_2.FindChild("click").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        selectButton_2.FindChild("click").gameObject.SetActive(false);
    }
	/// <summary>
	/// R1 true flashes the right arrow, otherwise the left one. The selected texture shows for 0.2
	/// s, then the unselected one, and SetNativeSize resizes the image to each texture.
	/// </summary>
	public IEnumerator ArrowButtonPress(bool R1)
    {
    	if(!R1)
    	{
    		leftArrow.texture = (Resources.Load(GameConst.resUITexturePath +  "Items/jiantouxuanzhong") as Texture2D);
	        leftArrow.SetNativeSize();
	        yield return new WaitForSeconds(0.2f);
	        leftArrow.texture = (Resources.Load(GameConst.resUITexturePath +  "Items/jiantouweixuanzhong") as Texture2D);
	        leftArrow.SetNativeSize();
    	}else{
    		rightArrow.texture = (Resources.Load(GameConst.resUITexturePath +  "Items/jiantouxuanzhong") as Texture2D);
	        rightArrow.SetNativeSize();
	        yield return new WaitForSeconds(0.2f);
	        rightArrow.texture = (Resources.Load(GameConst.resUITexturePath +  "Items/jiantouweixuanzhong") as Texture2D);
	        rightArrow.SetNativeSize();
    	}
    	
    }

	/// <summary>
	/// Adds or spends gold in the current archive and refreshes the coin box label. Adding always
	/// succeeds. Spending compares the int balance with the float price but deducts the price
	/// truncated to int; for example, balance 50 and price 49.9 pass the check and leave 1. On a
	/// shortfall it plays a sound, calls UIManager's ShowCharge with a fixed message, and returns
	/// false without changing the balance.
	/// </summary>
	public bool Gold(bool _plus, float count)
	{
		if(_plus)
		{
			Main.archiveMgr.currArchive.gameArc.gold += (int)count;
			gold.text = Main.archiveMgr.currArchive.gameArc.gold + "";
			return true;
		}else{
			if(Main.archiveMgr.currArchive.gameArc.gold >= count)
			{
				Main.archiveMgr.currArchive.gameArc.gold -= (int)count;
				gold.text = Main.archiveMgr.currArchive.gameArc.gold + "";
				return true;
			}else{
				Main.soundControl.PlaySound("XiaoXiTiShiAudio");
				UIManager._instance.ShowCharge(true, "金币不足是否充值");
				return false;
			}
		}

	}

	/// <summary>
	/// Same behaviour as Gold, for the diamond balance and its label.
	/// </summary>
	public bool Diamond(bool _plus, float count)
	{
		if(_plus)
		{
			Main.archiveMgr.currArchive.gameArc.diamond += (int)count;
			diamond.text = Main.archiveMgr.currArchive.gameArc.diamond + "";
			return true;
		}else{
			if(Main.archiveMgr.currArchive.gameArc.diamond >= count)
			{
				Main.archiveMgr.currArchive.gameArc.diamond -= (int)count;
				diamond.text = Main.archiveMgr.currArchive.gameArc.diamond + "";
				return true;
			}else{
				Main.soundControl.PlaySound("XiaoXiTiShiAudio");
				UIManager._instance.ShowCharge(true, "钻石不足是否充值");
				return false;
			}
		}
	}

	/// <summary>
	/// Same behaviour as Gold, for the crystal balance and its label.
	/// </summary>
	public bool Crystal(bool _plus, float count)
	{
		if(_plus)
		{
			Main.archiveMgr.currArchive.gameArc.crystal += (int)count;
			crystal.text = Main.archiveMgr.currArchive.gameArc.crystal + "";
			return true;
		}else{
			if(Main.archiveMgr.currArchive.gameArc.crystal >= count)
			{
				Main.archiveMgr.currArchive.gameArc.crystal -= (int)count;
				crystal.text = Main.archiveMgr.currArchive.gameArc.crystal + "";
				return true;
			}else{
				Main.soundControl.PlaySound("XiaoXiTiShiAudio");
				UIManager._instance.ShowCharge(true, "水晶不足是否充值");
				return false;
			}
		}
	}

	/// <summary>
	/// Chooses which buy buttons and price labels are shown. Button 1 shows the first non-zero
	/// price in the order gold, crystal, diamond, rmb, and all zeros hide both buttons, as for a
	/// max level. Button 2 appears only alongside a gold price, showing the diamond or crystal
	/// price when exactly one of them is set. LevelUP charges in the same order, so what each
	/// button shows is what it spends.
	/// </summary>
	public void NeedToPay(float gold, float crystal, float diamond, float rmb)
	{
		if(gold != 0)
    	{
    		levelUpButton_1.gameObject.SetActive(true);
	        needGold_1.text = gold + "";
	        needGold_1.transform.parent.gameObject.SetActive(true);
	        needDiamond_1.transform.parent.gameObject.SetActive(false);
	        needCrystal_1.transform.parent.gameObject.SetActive(false);
	        needRmb_1.transform.parent.gameObject.SetActive(false);
	        if(diamond != 0 && crystal == 0)
	        {
	        	levelUpButton_2.FindChild("NeedDiamond").FindChild("Count").GetComponent<Text>().text = diamond + "";
		        needDiamond_2.transform.parent.gameObject.SetActive(true);
		        needGold_2.transform.parent.gameObject.SetActive(false);
		        needCrystal_2.transform.parent.gameObject.SetActive(false);
		        needRmb_1.transform.parent.gameObject.SetActive(false);
		        levelUpButton_2.gameObject.SetActive(true);
	        }else if(diamond == 0 && crystal != 0){
	        	levelUpButton_2.FindChild("NeedCrystal").FindChild("Count").GetComponent<Text>().text = crystal + "";
		        needDiamond_2.transform.parent.gameObject.SetActive(false);
		        needRmb_1.transform.parent.gameObject.SetActive(false);
		        needGold_2.transform.parent.gameObject.SetActive(false);
		        needCrystal_2.transform.parent.gameObject.SetActive(true);
		        levelUpButton_2.gameObject.SetActive(true);
	        }else if(diamond == 0 && crystal == 0){
				levelUpButton_2.gameObject.SetActive(false);
			}else{
				// Gold together with both crystal and diamond logs this error, and button 2 keeps
				// whatever state it had before.
				Debug.LogError("cant three cost!!");
			}
    	}else if(crystal != 0){
    		levelUpButton_1.gameObject.SetActive(true);
			levelUpButton_2.gameObject.SetActive(false);
	        needCrystal_1.text = crystal + "";
	        needGold_1.transform.parent.gameObject.SetActive(false);
	        needDiamond_1.transform.parent.gameObject.SetActive(false);
	        needRmb_1.transform.parent.gameObject.SetActive(false);
	        needCrystal_1.transform.parent.gameObject.SetActive(true);
    	}else if(diamond != 0){
	        levelUpButton_1.gameObject.SetActive(true);
	        needDiamond_1.text = diamond + "";
	        needGold_1.transform.parent.gameObject.SetActive(false);
	        needDiamond_1.transform.parent.gameObject.SetActive(true);
	        needCrystal_1.transform.parent.gameObject.SetActive(false);
	        needRmb_1.transform.parent.gameObject.SetActive(false);
	        if(crystal != 0)
	        {
	        	levelUpButton_2.FindChild("NeedCrystal").FindChild("Count").GetComponent<Text>().text = crystal + "";
		        needDiamond_2.transform.parent.gameObject.SetActive(false);
		        needGold_2.transform.parent.gameObject.SetActive(false);
		        needCrystal_2.transform.parent.gameObject.SetActive(true);
		        needRmb_1.transform.parent.gameObject.SetActive(false);
		        levelUpButton_2.gameObject.SetActive(true);
	        }else{
	        	levelUpButton_2.gameObject.SetActive(false);
	        }
    	}else if(rmb != 0){
	        levelUpButton_1.gameObject.SetActive(true);
			levelUpButton_2.gameObject.SetActive(false);
	        needRmb_1.text = rmb + "";
	        needGold_1.transform.parent.gameObject.SetActive(false);
	        needDiamond_1.transform.parent.gameObject.SetActive(false);
	        needCrystal_1.transform.parent.gameObject.SetActive(false);
	        needRmb_1.transform.parent.gameObject.SetActive(true);
    	}else{
	        levelUpButton_1.gameObject.SetActive(false);
			levelUpButton_2.gameObject.SetActive(false);
    	}
	}
	
	private void ShowCurrentCount(bool _isActive)
	{
		curCount.gameObject.SetActive(_isActive);
	}

	private void ShowNextCount(bool _isActive)
	{
		nexCount.gameObject.SetActive(_isActive);
	}
	
	/// <summary>
	/// Shows or hides the max-level label. With _maxLabelAni true, both glow images start
	/// transparent, the "Max" part scales from 0 to 1 over 2 s with a bouncing ease, and then the
	/// glows fade to 0.4 alpha over 0.5 s. Only LevelUP asks for the animation, right after an
	/// upgrade, so browsing to a maxed card shows the label without it.
	/// </summary>
	private void ShowLevelMax(bool _isActive, bool _maxLabelAni)
	{
		levelMax.SetActive(_isActive);
		if(_maxLabelAni)
		{
			Material m1 = levelMax.transform.FindChild("LevelMax1").GetComponent<RawImage>().material;
			Material m2 = levelMax.transform.FindChild("LevelMax2").GetComponent<RawImage>().material;
			m1.color = new Color(m1.color.r, m1.color.g, m1.color.b, 0);
			m2.color = new Color(m1.color.r, m1.color.g, m1.color.b, 0);
			levelMax.transform.FindChild("Max").localScale = Vector3.zero;
			levelMax.transform.FindChild("Max").DOScale(Vector3.one, 2).SetEase(Ease.InBounce).onComplete = ()=>{
				m1.DOFade(0.4f, 0.5f);
				m2.DOFade(0.4f, 0.5f);
			};
		}
	}

	private void ShowGoods(bool _isActive)
	{
		goods.gameObject.SetActive(_isActive);
	}

	/// <summary>
	/// Cycles tabs, wrapping at both ends: R1 goes Trajectory, Thunder, Coin, back to Trajectory,
	/// and the other way reverses it. Each switch rebuilds the cards from card 1 before the tab
	/// strip moves.
	/// </summary>
	public void UpdatePageType(bool R1)
	{
		// The arrow flash and the sound play on every call, before the tab changes.
		StartCoroutine(ArrowButtonPress(R1));
		Main.soundControl.PlaySound("ItemQieYeAudio");
		if(R1){
			switch(_pageType)
			{
				case PageType.Trajectory :
					_pageType = PageType.Thunder;
					InitialItems();
				break; 
				case PageType.Thunder :
					_pageType = PageType.Coin;
					InitialItems();
				break; 
				case PageType.Coin :
					_pageType = PageType.Trajectory;
					InitialItems();
				break;
			}
		}else{
			switch(_pageType)
			{
				case PageType.Trajectory :
					_pageType = PageType.Coin;
					InitialItems();
				break; 
				case PageType.Thunder :
					_pageType = PageType.Trajectory;
					InitialItems();
				break; 
				case PageType.Coin :
					_pageType = PageType.Thunder;
					InitialItems();
				break;
			}
		}

		// The tab strip moves only after the cards have been rebuilt for the new tab.
		UpdatePage();
	}
	/// <summary>
	/// Detaches the joystick button-down handler for 1.5 s and then attaches it again, going
	/// directly through the UIController on the Items object, the same component Start stores in
	/// itemUIc.
	/// </summary>
	private IEnumerator DelayCalRealignTime()
	{
		GameInputController.On_JoystickButtonDown -= items.GetComponent<UIController>().HandleButtonDown;
		yield return new WaitForSeconds(1.5f);
		GameInputController.On_JoystickButtonDown += items.GetComponent<UIController>().HandleButtonDown;
	}

	/// <summary>
	/// Lays out the tab strip for the current tab. Positions come from the widths and heights of
	/// the three background textures plus a fixed 55.69 x offset, with fixed amounts of 10, 20 or
	/// 30 subtracted for later slots. The selected background tweens over transformTime while the
	/// other two snap, and the labels snap to their slots and then scale to 1 if selected or to
	/// scaleRate otherwise.
	/// </summary>
	public void UpdatePage()
	{
		if((int)_pageType == 0)
		{
	    	// Example: with a selected texture 200 wide and 60 high, the Trajectory highlight
	    	// moves to (155.69, 30).
	    	SelectedPage.transform.DOLocalMove(new Vector3(SelectedPage.mainTexture.width * 0.5f + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0), transformTime);
	    	unSelectedPage_1.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width * 0.5f - 10 + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	unSelectedPage_2.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width + unSelectedPage_2.mainTexture.width * 0.5f - 20 + 55.69f, unSelectedPage_2.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width * 0.5f + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.DOScale(Vector3.one, scaleTime);
	    	thunderLabel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width * 0.5f - 10 + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	thunderLabel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
	    	coinLabel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width + unSelectedPage_2.mainTexture.width * 0.5f - 30 + 55.69f, unSelectedPage_2.mainTexture.height * 0.5f, 0);
	    	coinLabel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
		}else if(_pageType == PageType.Thunder)
		{
	    	SelectedPage.transform.DOLocalMove(new Vector3(SelectedPage.mainTexture.width * 0.5f + unSelectedPage_1.mainTexture.width - 10 + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0), transformTime);
	    	unSelectedPage_1.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width + unSelectedPage_1.mainTexture.width * 0.5f - 20  + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	unSelectedPage_2.transform.localPosition = new Vector3(unSelectedPage_2.mainTexture.width * 0.5f + 55.69f, unSelectedPage_2.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.localPosition = new Vector3(unSelectedPage_1.mainTexture.width * 0.5f + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
	    	thunderLabel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width * 0.5f + unSelectedPage_1.mainTexture.width - 10 + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0);
	    	thunderLabel.transform.DOScale(Vector3.one, scaleTime);
	    	coinLabel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width + unSelectedPage_1.mainTexture.width + unSelectedPage_2.mainTexture.width * 0.5f - 20  + 55.69f, unSelectedPage_2.mainTexture.height * 0.5f, 0);
	    	coinLabel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
		}else if( _pageType == PageType.Coin)
		{
	    	// On the Coin tab, transformSpace enters every x position except that of the first
	    	// slot and its label.
	    	SelectedPage.transform.DOLocalMove(new Vector3(SelectedPage.mainTexture.width * 0.5f + (unSelectedPage_1.mainTexture.width * 2 - transformSpace) - 10 + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0), transformTime);
	    	unSelectedPage_1.transform.localPosition = new Vector3(unSelectedPage_1.mainTexture.width * 0.5f  + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	unSelectedPage_2.transform.localPosition = new Vector3(unSelectedPage_1.mainTexture.width + unSelectedPage_2.mainTexture.width * 0.5f - transformSpace + 55.69f, unSelectedPage_2.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.localPosition = new Vector3(unSelectedPage_1.mainTexture.width * 0.5f + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	trajectoryLebel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
	    	thunderLabel.transform.localPosition = new Vector3(unSelectedPage_1.mainTexture.width * 0.5f + unSelectedPage_1.mainTexture.width - transformSpace + 55.69f, unSelectedPage_1.mainTexture.height * 0.5f, 0);
	    	thunderLabel.transform.DOScale(new Vector3(scaleRate, scaleRate, 1), scaleTime);
	    	coinLabel.transform.localPosition = new Vector3(SelectedPage.mainTexture.width * 0.5f + (unSelectedPage_1.mainTexture.width * 2 - transformSpace) - 10 + 55.69f, SelectedPage.mainTexture.height * 0.5f, 0);
	    	coinLabel.transform.DOScale(Vector3.one, scaleTime);
		}
	}
	//id是变动量
	public int CalItemButtonID(int id)
	{
		// Wraps by one period into 1 to cardCount for the current tab, so inputs must lie between
		// 1 - cardCount and 2 × cardCount. With cardCount 4: 5 gives 1, 0 gives 4, -1 gives 3, and
		// 4 stays 4.
		if(id > cardCount[(int)_pageType])
		{
			id -= cardCount[(int)_pageType];
		}else if(id <= 0){
			id += cardCount[(int)_pageType];
		}
		return id;
	}
	//把有等级的商品放在数组里，矫正顺序
	public void RealignWeapons()
	{
		// Reorders the archive's weapon list. Weapons with a non-zero config level come first,
		// sorted by level from highest to lowest and by lower id on ties; weapons with config
		// level 0 follow in their original order; then the archive is saved. Example: id 1 at
		// level 2, id 2 at level 3 and id 3 at level 2 come out as 2, 1, 3.
		WeaponInfoArchive tmpWeapon = new WeaponInfoArchive();
		for(int i = 0;i < Main.archiveMgr.currArchive.weaponArc.weapons.Count;i ++)
		{
			if(Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[i].id).level == 0)
			{
				list_lockWeapon.Add(Main.archiveMgr.currArchive.weaponArc.weapons[i]);
			}else{
				list_unlockWeapon.Add(Main.archiveMgr.currArchive.weaponArc.weapons[i]);
			}
		}

		// The archive list is emptied here and refilled from the two scratch lists below.
		Main.archiveMgr.currArchive.weaponArc.weapons.Clear();
		// i is never incremented. Each pass removes one weapon, so the loop runs with i at 0 until
		// the list is empty.
		for(int i = 0;i < list_unlockWeapon.Count;)
		{
			if(list_unlockWeapon.Count > 1)
			{
				for(int j = i + 1;j < list_unlockWeapon.Count;j ++)
				{
					if(Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j].id).level > Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j-1].id).level)
					{
						tmpWeapon =  list_unlockWeapon[j];
					}else if(Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j].id).level == Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j-1].id).level){
						if(list_unlockWeapon[j].id < list_unlockWeapon[j-1].id)
						{		
							tmpWeapon = list_unlockWeapon[j];
						}else if(list_unlockWeapon[j].id > list_unlockWeapon[j-1].id){
							tmpWeapon = list_unlockWeapon[j-1];
						}else{
							Debug.LogError("武器ID有错误");
						}
					}else if(Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j].id).level < Main.dataLoader.weaponData.getWeaponConfigById(list_unlockWeapon[j-1].id).level){
						tmpWeapon = list_unlockWeapon[j-1];
					}
					// The better of the pair moves up to j, so the next pair compares it again and
					// tmpWeapon ends as the best of all.
					if(tmpWeapon == list_unlockWeapon[j-1])
					{
						list_unlockWeapon[j-1] = list_unlockWeapon[j];
						list_unlockWeapon[j] = tmpWeapon;
					}
				}
			}else{
				// A single remaining weapon needs no comparison.
				tmpWeapon = list_unlockWeapon[0];
			}
			Main.archiveMgr.currArchive.weaponArc.weapons.Add(tmpWeapon);
			list_unlockWeapon.Remove(tmpWeapon);
		}
		// Level-0 weapons keep their original relative order at the end.
		for(int i = 0;i <list_lockWeapon.Count;i++)
		{
			Main.archiveMgr.currArchive.weaponArc.weapons.Add(list_lockWeapon[i]);
		}
		Main.archiveMgr.SaveArchive();
		list_lockWeapon.Clear();
		list_unlockWeapon.Clear();
	}

	//把道具和礼包放在一个List里，矫正顺序
	public void RealignItems()
	{
		// Rebuilds the archive item list as type 2 items followed by type 4 items. Each group is
		// ordered by count from highest to lowest, with ties keeping their earlier order, and
		// items of any other type are not put back. Thunder cards index this list by position, so
		// this changes which item each card shows. Unlike RealignWeapons, this method does not
		// save.
		ItemInfoArchive tmpItem = new ItemInfoArchive();
		for(int i = 0;i < Main.archiveMgr.currArchive.itemArc.items.Count;i ++)
		{
			if(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 2)
			{
				list_showingItem.Add(Main.archiveMgr.currArchive.itemArc.items[i]);
			}
		}

		// i stays 0 here as well, and each pass picks the highest count from what remains and
		// removes it. Counts 3, 5, 5 come out as the first 5, the second 5, then 3, because a
		// later item replaces the pick only with a strictly larger count.
		for(int i = 0;i < list_showingItem.Count;)
		{
			tmpItem = list_showingItem[i];
			if(list_showingItem.Count > 1)
			{
				for(int j = i + 1;j < list_showingItem.Count;j ++)
				{
					if(list_showingItem[j].count > tmpItem.count)
					{
						tmpItem =  list_showingItem[j];
					}
				}
			}else{
				tmpItem = list_showingItem[0];
			}
			list_realignedItem.Add(tmpItem);
			list_showingItem.Remove(tmpItem);
		}
		list_showingItem.Clear();

		tmpItem = null;
		for(int i = 0;i < Main.archiveMgr.currArchive.itemArc.items.Count;i ++)
		{
			if(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 4)
			{
				list_showingItem.Add(Main.archiveMgr.currArchive.itemArc.items[i]);
			}
		}
		for(int i = 0;i < list_showingItem.Count;)
		{
			tmpItem = list_showingItem[i];
			if(list_showingItem.Count > 1)
			{
				for(int j = i + 1;j < list_showingItem.Count;j ++)
				{
					if(list_showingItem[j].count > tmpItem.count)
					{
						tmpItem =  list_showingItem[j];
					}
				}
			}else{
				tmpItem = list_showingItem[0];
			}
			if(tmpItem == null)
			{
				tmpItem = list_showingItem[i];
			}
			list_realignedItem.Add(tmpItem);
			list_showingItem.Remove(tmpItem);
		}

		// The archive list is replaced as a whole by the realigned list.
		Main.archiveMgr.currArchive.itemArc.items.Clear();
		for(int i = 0;i < list_realignedItem.Count;i ++)
		{
			Main.archiveMgr.currArchive.itemArc.items.Add(list_realignedItem[i]);
		}
		list_showingItem.Clear();
		list_realignedItem.Clear();
	}

	//上方-等级
	public void UpdateItemDescribe(int id , bool _maxLabelAni)
	{
		// Fills the description panel for card id. On Trajectory, card 1 is attack and cards 2 and
		// 3 are hp. The current value and level always show. When the next grade exists with a
		// non-zero value, the next value and level show, along with the current grade's gold and
		// crystal prices at index id minus 1. Otherwise the max-level label replaces them and
		// NeedToPay(0, 0, 0, 0) hides both buttons.
		if((int)_pageType == 0)
		{
	    	ShowGoods(false);
		    if(id == 1)
		    {
		    	UpdateTitleLanguageLabel(GameConst.Fire_Up_Title);
				UpdateDescribeLanguageLabel(GameConst.Fire_Up_Describe);
				UpdateCurrentCountLanguageLabel(GameConst.Current_Level_Label, false, false);
				UpdateNextCountLanguageLabel(GameConst.Next_Level_Label, false, false);
				UpdateShopingLanguageLabel(GameConst.LevelUp_Label);
				curCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack + "";
				curLevel.text = Main.archiveMgr.currArchive.playerArchive.attackId + "";
				//最大值判断
				if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId + 1) != null && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId + 1).attack != 0)
				{
					ShowNextCount(true);
					ShowLevelMax(false, false);
					nexLevel.gameObject.SetActive(true);
					nexLevel.text = (Main.archiveMgr.currArchive.playerArchive.attackId+1) + "";
					nexCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId+1).attack + "";

					// Prices are read from the current grade, so the cost of going from level n to
					// level n+1 is stored on grade n.
					NeedToPay(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).gold[id-1], Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).crystal[id-1],0, 0);
				}else{
					ShowNextCount(false);
					ShowLevelMax(true, _maxLabelAni);
					nexLevel.gameObject.SetActive(false);
					NeedToPay(0,0,0,0);
				}
		    }else if(id == 2)
		    {
		    	UpdateTitleLanguageLabel(GameConst.Hp_Up_Title);
				UpdateDescribeLanguageLabel(GameConst.Hp_Up_Describe);
				UpdateCurrentCountLanguageLabel(GameConst.Current_Level_Label, false, false);
				UpdateNextCountLanguageLabel(GameConst.Next_Level_Label, false, false);
				UpdateShopingLanguageLabel(GameConst.LevelUp_Label);
				curCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp + "";
				curLevel.text = Main.archiveMgr.currArchive.playerArchive.hpId + "";
				//最大值判断
				if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1) != null && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1).hp != 0)
				{
					ShowNextCount(true);
					ShowLevelMax(false, false);
					nexLevel.gameObject.SetActive(true);
					nexLevel.text = (Main.archiveMgr.currArchive.playerArchive.hpId+1) + "";
					nexCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId+1).hp + "";
	
					NeedToPay(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[id-1], Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[id-1],0, 0);
				}else{
					ShowNextCount(false);
					ShowLevelMax(true, _maxLabelAni);
					nexLevel.gameObject.SetActive(false);
					NeedToPay(0,0,0,0);
				}
		    }else if(id == 3)
		    {
		    	UpdateTitleLanguageLabel(GameConst.Hp_Up_Title);
				UpdateDescribeLanguageLabel(GameConst.Hp_Up_Describe);
				UpdateCurrentCountLanguageLabel(GameConst.Current_Level_Label, false, false);
				UpdateNextCountLanguageLabel(GameConst.Next_Level_Label, false, false);
				UpdateShopingLanguageLabel(GameConst.LevelUp_Label);
				curCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp + "";
				curLevel.text = Main.archiveMgr.currArchive.playerArchive.hpId + "";
				//最大值判断
				if(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1) != null && Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId + 1).hp != 0)
				{
					ShowNextCount(true);
					ShowLevelMax(false, false);
					nexLevel.gameObject.SetActive(true);
					nexLevel.text = (Main.archiveMgr.currArchive.playerArchive.hpId+1) + "";
					nexCount.text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId+1).hp + "";
	
					NeedToPay(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).gold[id-1], Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).crystal[id-1],0, 0);
				}else{
					ShowNextCount(false);
					ShowLevelMax(true, _maxLabelAni);
					nexLevel.gameObject.SetActive(false);
					NeedToPay(0,0,0,0);
				}
		    }
		}else if(_pageType == PageType.Thunder){

			// Thunder shows the stack count and the item config's name and description keys,
			// priced by price[0] in gold and price[1] in crystal.
			curCount.text =	Main.archiveMgr.currArchive.itemArc.items[id-1].count + "";
			ShowNextCount(false);
			ShowLevelMax(false, false);
	    	ShowGoods(false);
			UpdateDescribeLanguageLabel(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[id-1].id).des);
			UpdateTitleLanguageLabel(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[id-1].id).name);
			UpdateCurrentCountLanguageLabel(GameConst.Current_Number_Label, false, false);
			UpdateNextCountLanguageLabel(string.Empty, false, false);
			UpdateShopingLanguageLabel(GameConst.Buying_Label);
			NeedToPay(Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[id-1].id).price[0], Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[id-1].id).price[1],0, 0);

		}else if(_pageType == PageType.Coin){
			ShowLevelMax(false, false);
			ShowCurrentCount(false);
			ShowNextCount(false);
			ShowGoods(true);
			// Coin shows the goods for card id but reads the title, description and prices through
			// buttonId. Every caller passes buttonId or sets it first, so both refer to the same
			// entry.
			UpdateGoods(id);
			UpdateTitleLanguageLabel(Main.dataLoader.shopData.getShopConfigById(buttonId).name);
			UpdateDescribeLanguageLabel(Main.dataLoader.shopData.getShopConfigById(buttonId).describe);
			UpdateShopingLanguageLabel(GameConst.Buying_Label);
			NeedToPay(Main.dataLoader.shopData.getShopConfigById(buttonId).price[0],Main.dataLoader.shopData.getShopConfigById(buttonId).price[1],Main.dataLoader.shopData.getShopConfigById(buttonId).price[2], Main.dataLoader.shopData.getShopConfigById(buttonId).price[3]);
		}
	}

	public void UpdateGoods(int id)
	{
		// Shows a gift's contents in the Goods panel: up to three item icons with amounts from
		// itemId and itemNum, and up to two currency icons with amounts from value. Every slot is
		// made visible first and then hidden if unused, so which slots show depends only on this
		// gift.
		ShopConfig shopCfg = Main.dataLoader.shopData.getShopConfigById(id);
		//Item_1,Item_2,Item_3;Coin_1,Coin_2
		Coin_1.gameObject.SetActive(true);
		Coin_2.gameObject.SetActive(true);
		Item_1.gameObject.SetActive(true);
		Item_2.gameObject.SetActive(true);
		Item_3.gameObject.SetActive(true);
		if(shopCfg.itemId.Count == 3)
		{
			Item_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[0]).icon) as Texture2D;
			Item_2.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[1]).icon) as Texture2D;
			Item_3.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[2]).icon) as Texture2D;
			Item_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[0] + "";
			Item_2.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[1] + "";
			Item_3.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[2] + "";

		}else if(shopCfg.itemId.Count == 2){
			Item_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[0]).icon) as Texture2D;
			Item_2.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[1]).icon) as Texture2D;
			Item_3.gameObject.SetActive(false);
			Item_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[0] + "";
			Item_2.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[1] + "";
		}else if(shopCfg.itemId.Count == 1){
			Item_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(shopCfg.itemId[0]).icon) as Texture2D;
			Item_2.gameObject.SetActive(false);
			Item_3.gameObject.SetActive(false);
			Item_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.itemNum[0] + "";
		}else if(shopCfg.itemId.Count == 0){
			Item_1.gameObject.SetActive(false);
			Item_2.gameObject.SetActive(false);
			Item_3.gameObject.SetActive(false);
		}
		// Currency slots fill in the order gold, crystal, diamond: two non-zero values take Coin_1
		// and Coin_2, one value takes Coin_1 alone, and none hides both. Example: values {500, 0,
		// 20} put 500 on the JinBi texture and 20 on the ZuanShi texture.
		if(shopCfg.value[0] != 0 && shopCfg.value[1] != 0 && shopCfg.value[2] == 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/JinBi") as Texture2D;
			Coin_2.texture = Resources.Load(GameConst.resUITexturePath + "Items/Crystal") as Texture2D;
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[0] + "";
			Coin_2.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[1] + "";
		}else if(shopCfg.value[0] == 0 && shopCfg.value[1] != 0 && shopCfg.value[2] != 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/Crystal") as Texture2D;
			Coin_2.texture = Resources.Load(GameConst.resUITexturePath + "Items/ZuanShi") as Texture2D;
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[1] + "";
			Coin_2.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[2] + "";
		}else if(shopCfg.value[0] != 0 && shopCfg.value[1] == 0 && shopCfg.value[2] != 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/JinBi") as Texture2D;
			Coin_2.texture = Resources.Load(GameConst.resUITexturePath + "Items/ZuanShi") as Texture2D;
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[0] + "";
			Coin_2.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[2] + "";
		}else if(shopCfg.value[0] != 0 && shopCfg.value[1] == 0 && shopCfg.value[2] == 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/JinBi") as Texture2D;
			Coin_2.gameObject.SetActive(false);
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[0] + "";
		}else if(shopCfg.value[0] == 0 && shopCfg.value[1] != 0 && shopCfg.value[2] == 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/Crystal") as Texture2D;
			Coin_2.gameObject.SetActive(false);
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[1] + "";
		}else if(shopCfg.value[0] == 0 && shopCfg.value[1] == 0 && shopCfg.value[2] != 0){
			Coin_1.texture = Resources.Load(GameConst.resUITexturePath + "Items/ZuanShi") as Texture2D;
			Coin_2.gameObject.SetActive(false);
			Coin_1.transform.FindChild("count").GetComponent<Text>().text = shopCfg.value[2] + "";
		}else if(shopCfg.value[0] == 0 && shopCfg.value[1] == 0 && shopCfg.value[2] == 0){
			Coin_1.gameObject.SetActive(false);
			Coin_2.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Title and description texts are keys resolved through LanguageMgr.Localize.
	/// </summary>
	public void UpdateTitleLanguageLabel(string tex)
	{
		title.text = Main.LanguageMgr.Localize(tex);
	}

	public void UpdateDescribeLanguageLabel(string tex)
	{
		describe.text = Main.LanguageMgr.Localize(tex);
	}

	/// <summary>
	/// Sets the label beside the current value and toggles its "jinbi" and "crystal" icons; every
	/// call in this class passes false for both.
	/// </summary>
	public void UpdateCurrentCountLanguageLabel(string tex, bool _jinbi, bool _crystal)
	{
		curCount.transform.FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize(tex);
		curCount.transform.FindChild("jinbi").gameObject.SetActive(_jinbi);
		curCount.transform.FindChild("crystal").gameObject.SetActive(_crystal);
	}

	/// <summary>
	/// Same for the next-value text; the Thunder tab passes string.Empty as the key.
	/// </summary>
	public void UpdateNextCountLanguageLabel(string tex, bool _jinbi, bool _crystal)
	{
		nexCount.transform.FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize(tex);
		nexCount.transform.FindChild("jinbi").gameObject.SetActive(_jinbi);
		nexCount.transform.FindChild("crystal").gameObject.SetActive(_crystal);
	}
		

	/// <summary>
	/// Both buy buttons get the same localized caption: the LevelUp_Label key on Trajectory and
	/// Buying_Label on the other tabs.
	/// </summary>
	public void UpdateShopingLanguageLabel(string tex)
	{
		levelUpButton_1.transform.FindChild("LevelUp").GetComponent<Text>().text = Main.LanguageMgr.Localize(tex);
		levelUpButton_2.transform.FindChild("LevelUp").GetComponent<Text>().text = Main.LanguageMgr.Localize(tex);
	}
}

/*
 * Runs an item detail popup for two entry kinds chosen by a type string: upgradeable weapons under
 * "Trajectory" and stackable items under "Thunder". Start caches the popup's child widgets by
 * name, so it must run before the other methods. InitialItemInformation records an archive index
 * and type, then fills the panels from configs reached through the current archive.
 * UpdateItemInformation(true) charges gold or crystal, changes the archive and rebuilds the view
 * by calling InitialItemInformation again. UpdateItemInformation(false) saves, hides the popup and
 * gives joystick input back to the item plane. Input is attached through the delayed
 * ItemInformationEvent coroutine, which one flag guards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ItemInformationControl : MonoBehaviour
{

    /// <summary>
    /// Root of the popup, found by name in Start; every other cached widget is looked up under it.
    /// </summary>
    GameObject itemInformation;
    /// <summary>
    /// The Text on the Button's first child, not the button itself; the button's Image is reached
    /// through button.transform.parent to tint it.
    /// </summary>
    Text button;
    Text label;
    Text price;
    Text gold;
    GameObject weaponInformation;
    GameObject thunderInformation;
    /// <summary>
    /// curLevel and nextLevel sit under WeaponInformation, and each needs Damage and Load rows
    /// holding Count, Label and a Mount bar with ten children.
    /// </summary>
    GameObject curLevel;
    GameObject nextLevel;
    /// <summary>
    /// True from the moment a subscribe request starts until an unsubscribe request; the delayed
    /// subscribe checks it again after waiting.
    /// </summary>
    bool _event = false;
    /// <summary>
    /// Index into the archive's weapon list or item list, depending on weaponType; it is not a
    /// config id.
    /// </summary>
    int weaponID;
    /// <summary>
    /// InitialItemInformation and the confirm path act only on "Trajectory" and "Thunder"; any
    /// other value leaves the panels and the archive untouched.
    /// </summary>
    string weaponType;

    /// <summary>
    /// Texture names, loaded from the ItemInformation folder under the UI texture path, for the
    /// unfilled (white) and filled (blue) points of each bar.
    /// </summary>
    public string resPercentWhitePoint;
    public string resPercentBluePoint;

    /// <summary>
    /// Needs at least three entries: UpdateWeaponType maps type 1 to index 0, type 2 to index 1 and
    /// every other type to index 2.
    /// </summary>
    public string[] weaponTypeDes;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns only active objects, so ItemInformation must be active when
        // Start runs; it can be hidden afterwards because the reference is kept.
        itemInformation = GameObject.Find("ItemInformation");
        button = itemInformation.transform.FindChild("Button").GetChild(0).GetComponent<Text>();
        gold = itemInformation.transform.FindChild("Gold_Icon").GetChild(0).GetComponent<Text>();
        label = itemInformation.transform.FindChild("Label").GetComponent<Text>();

        weaponInformation = itemInformation.transform.FindChild("WeaponInformation").gameObject;
        thunderInformation = itemInformation.transform.FindChild("ThunderInformation").gameObject;
        price = weaponInformation.transform.FindChild("Price").GetComponent<Text>();
        curLevel = weaponInformation.transform.FindChild("CurrentLevel").gameObject;
        nextLevel = weaponInformation.transform.FindChild("NextLevel").gameObject;

    }


    /*弹出窗口*/
    //itemInformation界面
    public void ItemInformationPlane(bool _isActive)
    {
        // Money and the fixed captions are refreshed only when opening; closing just hides the
        // root.
        itemInformation.SetActive(_isActive);
        if (_isActive)
        {
            InitialMoney();
            // Overwrites the ATK, Load and NextLevel captions with localized text on every open.
            LocalLanguageLabel();
        }
    }
    //itemInformation界面注册事件
    public IEnumerator ItemInformationEvent(bool _eve)
    {
        if (_eve)
        {
            if (!_event)
            {
                _event = true;
                // A short wait before the handler is attached; the re-check below cancels the
                // subscription if a false call landed meanwhile. A second true call during the
                // wait is ignored because the flag is already set.
                yield return new WaitForSeconds(0.3f);
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += itemInformation.GetComponent<UIController>().HandleButtonDown;
            }
        }
        else
        {
            _event = false;
            // Removing a handler that was never added leaves the C# event unchanged, so a false
            // call is harmless even without a prior subscription.
            GameInputController.On_JoystickButtonDown -= itemInformation.GetComponent<UIController>().HandleButtonDown;
        }
    }

    /// <summary>
    /// Moves the archived weapon to its next config id before saving, so after an upgrade the
    /// archive refers to the next level. When nextid is 0 the id stays and only the save happens;
    /// any other type just saves.
    /// </summary>
    public void SaveArchive()
    {
        if (weaponType == "Trajectory")
        {
            if ((Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id)).nextid != 0)
            {
                Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id = (Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id)).nextid;
            }

        }
        Main.archiveMgr.SaveArchive();
    }

    public void InitialItemInformation(int id, string itemType)
    {
        weaponID = id;
        weaponType = itemType;
        if (weaponType == "Trajectory")
        {
            thunderInformation.SetActive(false);
            weaponInformation.SetActive(true);
            // Looks up the config through the archived entry's id, so the panel shows the level
            // the player holds now.
            WeaponConfig temp = Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id);
            Texture weaponIcon = Resources.Load(GameConst.resUITexturePath + "Items/" + itemType + "/" + temp.bigicon) as Texture;
            itemInformation.transform.FindChild("WeaponIcon").GetComponent<RawImage>().texture = weaponIcon;
            

            // Weapons always show Dont have here; UpdateLabel also writes the selected tab's stat
            // under the label.
            UpdateLabel("Dont have");
            // Level 0 counts as not yet owned: the next-level panel is hidden and the button
            // offers Buy. Any other level shows the panel and Level Up.
            if (temp.level == 0)
            {
                nextLevel.SetActive(false);
                UpdateButton("Buy");
            }
            else
            {
                nextLevel.SetActive(true);
                UpdateButton("Level Up");
            }


            weaponInformation.transform.FindChild("Name").GetComponent<Text>().text = temp.name;

            // Scales attack against maxAttack to a truncated count of 0 to 10 points: attack 37
            // with maxAttack 100 gives 3.7, so 3 blue points. The same count also fills the Load
            // bar.
            int mount = (int)((float)temp.attack / (float)temp.maxAttack * 10f);
            curLevel.transform.FindChild("Level").GetComponent<Text>().text = temp.level.ToString();
            curLevel.transform.FindChild("Type").GetComponent<Text>().text = UpdateWeaponType(temp.type);
            curLevel.transform.FindChild("Damage").FindChild("Count").GetComponent<Text>().text = temp.attack.ToString();
            AdjustMount(curLevel, "Damage", mount);
            curLevel.transform.FindChild("Load").FindChild("Count").GetComponent<Text>().text = (temp.count).ToString();
            AdjustMount(curLevel, "Load", mount);


            // A price of 0 or below shows an empty price field.
            if (temp.price > 0)
            {
                price.text = temp.price.ToString();
            }
            else
            {
                price.text = string.Empty;
            }
            // The next-level rows are filled only when a next config exists; a zero nextid marks
            // the last level.
            if (temp.nextid != 0)
            {
                WeaponConfig tempN = Main.dataLoader.weaponData.getWeaponConfigById(temp.nextid);
                int nMount = (int)((float)tempN.attack / (float)tempN.maxAttack * 10f);
                // The level number goes into NextLevelLabel's first child, while
                // LocalLanguageLabel writes the caption into NextLevelLabel's own Text.
                nextLevel.transform.FindChild("NextLevelLabel").GetChild(0).GetComponent<Text>().text = tempN.level.ToString();
                nextLevel.transform.FindChild("Damage").FindChild("Count").GetComponent<Text>().text = tempN.attack.ToString();
                AdjustMount(nextLevel, "Damage", nMount);
                nextLevel.transform.FindChild("Load").FindChild("Count").GetComponent<Text>().text = (tempN.count).ToString();
                AdjustMount(nextLevel, "Load", nMount);
            }

        }
        else if (weaponType == "Thunder")
        {
            weaponInformation.SetActive(false);
            thunderInformation.SetActive(true);
            label.gameObject.SetActive(true);
            // Items read their config through the archive's item list, using the same index field
            // as weapons.
            ItemConfig temp = Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[weaponID].id);
            Texture weaponIcon = Resources.Load(GameConst.resUITexturePath + "Items/" + weaponType + "/" + temp.bigIcon) as Texture;
            itemInformation.transform.FindChild("WeaponIcon").GetComponent<RawImage>().texture = weaponIcon;

            // Ownership follows the archived count: 0 shows Dont have, any other count shows have.
            if (Main.archiveMgr.currArchive.itemArc.items[weaponID].count == 0)
            {
                UpdateLabel("Dont have");
            }
            else
            {
                UpdateLabel("have");
            }

            // Sets the caption directly instead of through UpdateButton, which would index the
            // weapon list with this item index.
            button.text = "Buy";
            thunderInformation.transform.FindChild("Name").GetComponent<Text>().text = temp.name;
            thunderInformation.transform.FindChild("Describe").GetComponent<Text>().text = temp.des;
            // Runs last because it localizes the texts just written by using them as keys; the
            // weapon branch does not call it.
            UpdateLocalLanguageLabel();
        }
    }
    /// <summary>
    /// Tints the button's Image to 0.4 alpha whenever the current weapon has a next level; when
    /// nextid is 0 the tint is left as it was.
    /// </summary>
    public void UpdateButton(string btnText)
    {
        button.text = btnText;
        int temp = Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id).nextid;
        if (temp != 0)
        {
            button.transform.parent.GetComponent<Image>().color = new Color(255, 255, 255, 0.4f);
        }
    }
    /// <summary>
    /// Shows the gold stored in the current archive; Gold calls it after every charge attempt.
    /// </summary>
    public void InitialMoney()
    {
        gold.text = Main.archiveMgr.currArchive.gameArc.gold.ToString();
    }

    /// <summary>
    /// Besides setting the caption, writes a stat under the label for the items screen's current
    /// tab. Tab 1 shows the hp of the archived hp grade and tab 2 the attack of the archived attack
    /// grade; any other tab leaves the child text as it was.
    /// </summary>
    public void UpdateLabel(string labText)
    {
        label.text = labText;
        if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 1)
        {
            // Appending string.Empty turns the number into its string form.
            label.transform.GetChild(0).GetComponent<Text>().text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp + string.Empty;
        }
        else if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 2)
        {
            label.transform.GetChild(0).GetComponent<Text>().text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack + string.Empty;
        }
        else if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 3)
        {

        }
    }
    public bool Gold(int count){
       
            // Subtracts count from the archived gold through the shop, which takes nothing and
            // shows the charge prompt when the gold is short. Callers pass a price.
            bool paid = MainUI.items.Gold(false, count);
            // The gold display is refreshed whether or not the charge went through.
            InitialMoney();
            return paid;

        }

    /// <summary>
    /// Fills the ten Mount points of the named row: the first mount children get the blue texture
    /// and the rest, up to index 9, the white one. With mount 3, children 0 to 2 are blue and 3 to
    /// 9 white; mount 0 leaves all ten white.
    /// </summary>
    public void AdjustMount(GameObject parent, string child, int mount)
    {
        for (int i = 0; i < mount; i++)
        {
            parent.transform.FindChild(child).FindChild("Mount").GetChild(i).GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "ItemInformation/" + resPercentBluePoint) as Texture;
        }
        for (int i = mount; i < 10; i++)
        {
            parent.transform.FindChild(child).FindChild("Mount").GetChild(i).GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "ItemInformation/" + resPercentWhitePoint) as Texture;
        }
    }

    /// <summary>
    /// A coroutine: true performs the confirm action for the current entry, and false closes the
    /// popup. Each confirm reads the archive afresh, so repeated confirms keep charging and
    /// advancing.
    /// </summary>
    public IEnumerator UpdateItemInformation(bool _enter)
    {
        if (_enter)
        {
            if (weaponType == "Trajectory")
            {
                // A nextID of 0 means the weapon is at its last level: the button turns grey and
                // nothing is charged.
                int nextID = Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id).nextid;
                if (nextID != 0)
                {
                    // Flashes the button to full alpha for 0.2 seconds, then back to 0.4, before
                    // charging.
                    button.transform.parent.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
                    yield return new WaitForSeconds(0.2f);
                    button.transform.parent.GetComponent<Image>().color = new Color(255, 255, 255, 0.4f);
                    // The price of the current level is charged once, before anything changes.
                    if (!Gold(Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[weaponID].id).price))
                    {
                        yield break;
                    }
                    // Besides advancing the weapon, the upgrade raises the player grade tied to
                    // the items screen's current tab. The id wraps to 1 when it passes the grade
                    // table's size or lands on a grade whose value is 0 or less: with 5 grades,
                    // hpId 5 becomes 6, then 1.
                    if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 1)
                    {
                        Main.archiveMgr.currArchive.playerArchive.hpId++;
                        if (Main.archiveMgr.currArchive.playerArchive.hpId > Main.dataLoader.gradeData.allGradeData.Count)
                        {
                            Main.archiveMgr.currArchive.playerArchive.hpId = 1;
                        }
                        if (Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp <= 0)
                        {
                            Main.archiveMgr.currArchive.playerArchive.hpId = 1;
                        }
                        label.transform.GetChild(0).GetComponent<Text>().text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp + string.Empty;
                    }
                    else if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 2)
                    {
                        // Same wrap rules as the hp branch, applied to the attack grade and its
                        // attack value.
                        Main.archiveMgr.currArchive.playerArchive.attackId++;
                        if (Main.archiveMgr.currArchive.playerArchive.attackId > Main.dataLoader.gradeData.allGradeData.Count)
                        {
                            Main.archiveMgr.currArchive.playerArchive.attackId = 1;
                        }
                        if (Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack <= 0)
                        {
                            Main.archiveMgr.currArchive.playerArchive.attackId = 1;
                        }
                        label.transform.GetChild(0).GetComponent<Text>().text = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack + string.Empty;
                    }
                    else if (MainUI.items.GetInstance().GetComponent<UIController>().curButtonID[0] == 3)
                    {

                    }
                    StartSuccessTip();
                    // SaveArchive advances the weapon to its next level and saves after the charge.
                    SaveArchive();
                    // Rebuilds the popup after SaveArchive has moved the id, so the panels show
                    // the new level and the button tint is worked out again.
                    InitialItemInformation(weaponID, weaponType);
                    MainUI.items.UpdateItemDescribe(weaponID, false);
                }
                else
                {
                    // Opaque grey marks that no upgrade is left.
                    button.transform.parent.GetComponent<Image>().color = new Color32(180, 180, 180, 255);
                }
            }
            else if (weaponType == "Thunder")
            {
                button.transform.parent.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
                yield return new WaitForSeconds(0.2f);
                button.transform.parent.GetComponent<Image>().color = new Color(255, 255, 255, 0.4f);
                // Each confirm pays as the shop's first buy button does (the gold price, else the
                // crystal price), adds one to the archived count, and the rebuild then updates
                // have or Dont have.
                ItemConfig item = Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[weaponID].id);
                if (!(item.price[0] != 0 ? Gold(item.price[0]) : MainUI.items.Crystal(false, item.price[1])))
                {
                    yield break;
                }
                // The count change is not saved here; the close path saves it.
                Main.archiveMgr.currArchive.itemArc.items[weaponID].count += 1;
                InitialItemInformation(weaponID, weaponType);

            }
        }
        else
        {
            // Closing saves, then hides the popup, drops its input, and restores the item plane's
            // input.
            Main.archiveMgr.SaveArchive();
            ItemInformationPlane(false);
            // StartCoroutine is needed because ItemInformationEvent is a coroutine; its false
            // branch runs at once.
            StartCoroutine(ItemInformationEvent(false));
            UIManager._instance.ItemPlaneEvent(true);
        }
    }

    void StartSuccessTip()
    {
    }

    /// <summary>
    /// Captions come from the Localize keys ATK, Load and NextLevel, and both level panels use the
    /// same keys.
    /// </summary>
    public void LocalLanguageLabel()
    {
        curLevel.transform.FindChild("Damage").FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize("ATK");
        curLevel.transform.FindChild("Load").FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize("Load");
        nextLevel.transform.FindChild("Damage").FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize("ATK");
        nextLevel.transform.FindChild("Load").FindChild("Label").GetComponent<Text>().text = Main.LanguageMgr.Localize("Load");
        nextLevel.transform.FindChild("NextLevelLabel").GetComponent<Text>().text = Main.LanguageMgr.Localize("NextLevel");
    }

    /// <summary>
    /// Uses each displayed text as its own lookup key; Localize returns the key when no entry
    /// exists, so untranslated text stays as set. It must run right after the raw config strings
    /// are written.
    /// </summary>
    public void UpdateLocalLanguageLabel()
    {
        button.text = Main.LanguageMgr.Localize(button.text);
        if (weaponType == "Trajectory")
        {
            weaponInformation.transform.FindChild("Name").GetComponent<Text>().text = Main.LanguageMgr.Localize(weaponInformation.transform.FindChild("Name").GetComponent<Text>().text);
            curLevel.transform.FindChild("Type").GetComponent<Text>().text = Main.LanguageMgr.Localize(curLevel.transform.FindChild("Type").GetComponent<Text>().text);
        }
        else if (weaponType == "Thunder")
        {
            label.text = Main.LanguageMgr.Localize(label.text);
            thunderInformation.transform.FindChild("Name").GetComponent<Text>().text = Main.LanguageMgr.Localize(thunderInformation.transform.FindChild("Name").GetComponent<Text>().text);
            thunderInformation.transform.FindChild("Describe").GetComponent<Text>().text = Main.LanguageMgr.Localize(thunderInformation.transform.FindChild("Describe").GetComponent<Text>().text);
        }
    }
    public string UpdateWeaponType(int type)
    {
        if (type == 1)
        {
            return weaponTypeDes[0];
        }
        else if (type == 2)
        {
            return weaponTypeDes[1];
        }
        else return weaponTypeDes[2];
    }
}

using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FightingControl : MonoBehaviour {
    public GameObject fighting;
    public Transform Warning;
    private GameObject stopPlane, daoShu;
    private RawImage PlaneBlank;
    private Tweener twe;
    private int planeBlankNum;
    private int planeBlankRoleId;
    private int playerTipNum = 10;
    private float playerTipTimer;

    #region Hide
    private Text Timer;
    private Text PlayerControllerTip;
    //Title
    private RawImage zhunbei, kaishi, RedBox;

    private Image levelExScore;
    private Transform exLight, chest1, chest2, chest3;
    private GameObject tutorialBlank;

    #region HideP1
    private Image p1_Blood, p1_YellowBlood;
    private RawImage p1_LeastBloodBottom;
    private Image p1_LeastBlood;
    private GameObject HideP1;
    private RawImage p1_WeaponIcon, p1_ItemIcon;
    private GameObject p1_X;
    private Text p1_ItemCount;
    private GameObject p1_Dead;
    private GameObject P1_ItemFocus;
    private Text levelExGold, scoreText;
    public int p1_numOfItem = 0;
    public bool _toggleItemBlankAplha = false;
    private Image ItemBlank;
    private int itemNum = 0;
    private float p1_hp;
    #endregion

    #region HideP2
    private GameObject p2_NotJoin, p2;
    private Image p2_Blood, p2_YellowBlood;
    private RawImage p2_LeastBloodBottom;
    private Image p2_LeastBlood;
    private GameObject HideP2;
    private GameObject p2_Dead;
    private RawImage p2_WeaponIcon, p2_ItemIcon;
    private GameObject p2_X;
    private Text p2_ItemCount;
    private RawImage p2_Start;
    private Tweener p2_Tweener;
    public int p2_numOfItem = 0;
    public bool _toggleItemBlankAplha_1 = false;
    private Image ItemBlank_1;
    private int itemNum_1 = 0;
    private float p2_hp;
    #endregion
    #region Boss

    private Transform boss_Red_HP, boss_Yel_HP,
                        boss_1_Red_HP, boss_1_Yel_HP;
    private float boss_Hp_Length;

    #endregion

    private bool _event, _bloodAplha, _toggleBloodAplha,
                 _togglePlaneBlankAplha = false, _downPlaneBlankAplha = false,
                 _togglePlayerControlTip = false;

    private List<Image> upperAplhaDown_Image = new List<Image>();
    private List<RawImage> upperAplhaDown_RawImage = new List<RawImage>();
    private List<Text> upperAplhaDown_Text = new List<Text>();

    private List<Image> downerAplhaDown_Image = new List<Image>();
    private List<RawImage> downerAplhaDown_RawImage = new List<RawImage>();

    private List<float> itemBlankTime = new List<float>();
    private List<float> itemTimer = new List<float>();
    private List<float> itemBlankTime_1 = new List<float>();
    private List<float> itemTimer_1 = new List<float>();
    #endregion

    #region P1_ItemFocusPosition
    private float realScoreBarWidth = 646f;
    #endregion

    void Start() {
        fighting = UIManager._instance.UI.FindChild("Fighting").gameObject;

        Warning = fighting.transform.FindChild("Warning");

        stopPlane = fighting.transform.FindChild("StopPlane").gameObject;

        // 1P
        HideP1 = fighting.transform.FindChild("HideP1").gameObject;
        p1_Blood = HideP1.transform.FindChild("PlayerBlood").FindChild("Blood").GetComponent<Image>();
        p1_YellowBlood = HideP1.transform.FindChild("PlayerBlood").FindChild("YellowBlood").GetComponent<Image>();
        p1_LeastBloodBottom = HideP1.transform.FindChild("PlayerBlood").FindChild("LeastBloodBottom").GetComponent<RawImage>();
        p1_LeastBlood = p1_LeastBloodBottom.transform.FindChild("LeastBlood").GetComponent<Image>();
        tutorialBlank = HideP1.transform.FindChild("TutorialBlank").gameObject;

        PlaneBlank = fighting.transform.FindChild("PlaneBlank").GetComponent<RawImage>();
        ItemBlank = HideP1.transform.FindChild("P1_ItemIconBottom").FindChild("Blank").GetComponent<Image>();

        //關卡進度條 1
        levelExScore = fighting.transform.FindChild("LevelExScore").FindChild("ScoreBottom").FindChild("score").GetComponent<Image>();
        exLight = levelExScore.transform.FindChild("light");
        levelExGold = fighting.transform.FindChild("LevelExGold").FindChild("GoldCount").GetComponent<Text>();
        chest1 = fighting.transform.FindChild("LevelExScore").FindChild("ScoreBottom").FindChild("chest1");
        chest2 = fighting.transform.FindChild("LevelExScore").FindChild("ScoreBottom").FindChild("chest2");
        chest3 = fighting.transform.FindChild("LevelExScore").FindChild("ScoreBottom").FindChild("chest3");

        //武器道具icon
        p1_ItemIcon = HideP1.transform.FindChild("P1_ItemIconBottom").FindChild("P1_ItemIcon").GetComponent<RawImage>();
        p1_X = HideP1.transform.FindChild("P1_ItemIconBottom").FindChild("X").gameObject;
        p1_ItemCount = HideP1.transform.FindChild("P1_ItemIconBottom").FindChild("P1_ItemCount").GetComponent<Text>();
        P1_ItemFocus = HideP1.transform.FindChild("P1_ItemIconBottom").FindChild("Focus").gameObject;
        p1_WeaponIcon = HideP1.transform.FindChild("P1_WeaponIconBottom").FindChild("P1_WeaponIcon").GetComponent<RawImage>();

        //1P死掉後會呈現的圖片
        p1_Dead = fighting.transform.FindChild("1P_Dead").gameObject;
        scoreText = fighting.transform.FindChild("P1_Score").GetComponent<Text>();

        //2P
        p2_NotJoin = fighting.transform.FindChild("2P_NotJoin").gameObject;
        p2 = fighting.transform.FindChild("P2").gameObject;
        HideP2 = p2.transform.FindChild("HideP2").gameObject;
        //死掉後會呈現的圖片
        p2_Dead = p2.transform.FindChild("2P_Dead").gameObject;
        p2_Blood = HideP2.transform.FindChild("Player2Blood").FindChild("Blood").GetComponent<Image>();
        p2_YellowBlood = HideP2.transform.FindChild("Player2Blood").FindChild("YellowBlood").GetComponent<Image>();
        p2_LeastBloodBottom = HideP2.transform.FindChild("Player2Blood").FindChild("LeastBloodBottom").GetComponent<RawImage>();
        p2_LeastBlood = p2_LeastBloodBottom.transform.FindChild("LeastBlood").GetComponent<Image>();
        p2_ItemIcon = HideP2.transform.FindChild("P2_ItemIconBottom").FindChild("P2_ItemIcon").GetComponent<RawImage>();
        p2_X = HideP2.transform.FindChild("P2_ItemIconBottom").FindChild("X").gameObject;
        p2_ItemCount = HideP2.transform.FindChild("P2_ItemIconBottom").FindChild("P2_ItemCount").GetComponent<Text>();
        ItemBlank_1 = HideP2.transform.FindChild("P2_ItemIconBottom").FindChild("Blank").GetComponent<Image>();
        p2_WeaponIcon = HideP2.transform.FindChild("P2_WeaponIconBottom").FindChild("P2_WeaponIcon").GetComponent<RawImage>();
        p2_Start = p2.transform.FindChild("P2_Start").GetComponent<RawImage>();

        daoShu = fighting.transform.FindChild("DaoShu").gameObject;
        Timer = fighting.transform.FindChild("Time").GetComponent<Text>();

        //遊戲開始準備
        zhunbei = fighting.transform.FindChild("zhunbei").GetComponent<RawImage>();
        kaishi = fighting.transform.FindChild("kaishi").GetComponent<RawImage>();
        RedBox = fighting.transform.FindChild("RedBox").GetComponent<RawImage>();

        //教學文字
        PlayerControllerTip = fighting.transform.FindChild("PlayerControlTip").GetComponent<Text>();

        //boss Hp
        boss_Red_HP = fighting.transform.FindChild("Boss_HP").FindChild("Boss_Red_HP");
        boss_Yel_HP = fighting.transform.FindChild("Boss_HP").FindChild("Boss_Yellow_HP");

        boss_1_Red_HP = fighting.transform.FindChild("Boss_1_HP").FindChild("Boss_Red_HP");
        boss_1_Yel_HP = fighting.transform.FindChild("Boss_1_HP").FindChild("Boss_Yellow_HP");
        boss_Hp_Length = boss_Red_HP.localScale.x;
        //save objects to upper aplhaDown
        SaveObjectToAplhaDown_Up();
        //save objects to downer aplhaDown
        SaveObjectToAplhaDown_Down();

        InitialChestPosition();
    }

    void Update() {
        if (_toggleBloodAplha) {
            if (!_bloodAplha) {
                _toggleBloodAplha = false;
                RedBox.material.DOFade(.4f, 1);
                p1_LeastBloodBottom.material.DOFade(0, 1).onComplete = () => {
                    _bloodAplha = true;
                    if (p1_LeastBlood.fillAmount > 0 || p2_LeastBlood.fillAmount > 0)
                        _toggleBloodAplha = true;
                };
            } else {
                _toggleBloodAplha = false;
                RedBox.material.DOFade(1, 1);
                p1_LeastBloodBottom.material.DOFade(1, 1).onComplete = () => {
                    _bloodAplha = false;
                    if (p1_LeastBlood.fillAmount > 0 || p2_LeastBlood.fillAmount > 0)
                        _toggleBloodAplha = true;
                };
            }
        }

        #region P1 Item
        if (_toggleItemBlankAplha) {
            for (int i = 0; i < itemTimer.Count; i++) {
                if (itemTimer[i] > 0) {
                    itemTimer[i] -= Time.deltaTime;
                }
            }
            if (itemBlankTime[p1_numOfItem] != 0) {
                ItemBlank.SetNativeSize();
                ItemBlank.fillAmount = itemTimer[p1_numOfItem] / itemBlankTime[p1_numOfItem];
            } else {
                ItemBlank.fillAmount = 0;
            }
            for (int i = 0; i < itemTimer.Count; i++) {
                if (itemTimer[i] == 0) {
                    itemNum--;
                }
            }
            if (itemNum == 0) {
                _toggleItemBlankAplha = false;
            } else
                itemNum = itemTimer.Count;
        }
        #endregion

        #region P2 item
        if (_toggleItemBlankAplha_1) {
            for (int i = 0; i < itemTimer_1.Count; i++) {
                if (itemTimer_1[i] > 0) {
                    itemTimer_1[i] -= Time.deltaTime;
                }
            }
            if (itemBlankTime_1[p2_numOfItem] != 0) {
                ItemBlank_1.SetNativeSize();
                ItemBlank_1.fillAmount = itemTimer_1[p2_numOfItem] / itemBlankTime_1[p2_numOfItem];
            } else {
                ItemBlank_1.fillAmount = 0;
            }
            for (int i = 0; i < itemTimer_1.Count; i++) {
                if (itemTimer_1[i] == 0) {
                    itemNum_1--;
                }
            }
            if (itemNum_1 == 0) {
                _toggleItemBlankAplha_1 = false;
            } else
                itemNum_1 = itemTimer_1.Count;
        }
        #endregion

        if (_togglePlayerControlTip) {
            playerTipTimer += 0.02f;
            if (playerTipTimer >= 0.3f) {
                playerTipNum++;
                playerTipTimer = 0f;
                if (PlayerControllerTip.fontSize == 24) {
                    PlayerControllerTip.fontSize = 30;
                } else {
                    PlayerControllerTip.fontSize = 24;
                }
                if (playerTipNum == 10) {
                    _togglePlayerControlTip = false;
                    PlayerControllerTip.text = string.Empty;
                }
            }
        }
    }

    public GameObject GetP1_ItemIconBottom() {
        return p1_ItemIcon.transform.parent.gameObject;
    }

    public GameObject GetPlaneBlank() {
        return PlaneBlank.gameObject;
    }

    //顯示教學藍色塊
    public void ShowTutorialBlank(bool _isActive) {
        this.tutorialBlank.SetActive(_isActive);
    }

    public int GetPlaneBlankRoleId() {
        return planeBlankRoleId;
    }

    public GameObject GetRedBox() {
        return RedBox.gameObject;
    }

    public bool GetZhunBeiKaiShi() {
        if (zhunbei.material.color.a != 0 || kaishi.material.color.a != 0) {
            return true;
        } else {
            return false;
        }
    }

    public void TransformP1_ItemFocus(bool _isActive) {
        this.P1_ItemFocus.SetActive(_isActive);
    }

    //飛機看門狗
    public void TransformPlaneBlank(bool _isActive, int roleId) {
        PlaneBlank.gameObject.SetActive(_isActive);
        if (_isActive) {
            twe.Kill();
            this.planeBlankRoleId = roleId;
            PlaneBlank.material.color = new Color(0, 0, 0, 0);
            _togglePlaneBlankAplha = true;
            twe = PlaneBlank.material.DOFade(1, 1.5f);
            twe.onComplete = () => {
                twe = PlaneBlank.material.DOFade(0, 1.5f);
                twe.onComplete = () => {
                    twe = PlaneBlank.material.DOFade(1, 1.5f);
                    twe.onComplete = () => {
                        twe = PlaneBlank.material.DOFade(0, 1.5f);
                        twe.onComplete = () => {
                            twe = PlaneBlank.material.DOFade(1, 1.5f);
                            twe.onComplete = () => {
                                twe = PlaneBlank.material.DOFade(0, 1.5f);
                            };
                        };
                    };
                };
            };
        }
    }

    public void PausePlaneBlankTween() {
        twe.Pause();
    }

    public void ResumePlaneBlankTween() {
        twe.Play();
    }

    /// <summary>
    /// 道具持續時間
    /// </summary>
    /// <param name="time"></param>
    public void AddItemBlank(float time) {
        if (itemTimer.Count == 0 || itemBlankTime.Count == 0) {
            itemTimer.Clear();
            itemBlankTime.Clear();
            for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                itemTimer.Add(0);
                itemBlankTime.Add(0);
            }
            itemNum = Main.archiveMgr.currArchive.itemArc.items.Count;
        }
        if (time > 0) {
            itemTimer[p1_numOfItem] = time;
            itemBlankTime[p1_numOfItem] = time;
            ItemBlank.SetNativeSize();
            _toggleItemBlankAplha = true;
        }
    }

    public void AddItemBlank_1(float time) {
        if (itemTimer_1.Count == 0 || itemBlankTime_1.Count == 0) {
            itemTimer_1.Clear();
            itemBlankTime_1.Clear();
            for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                itemTimer_1.Add(0);
                itemBlankTime_1.Add(0);
            }
            itemNum_1 = Main.archiveMgr.currArchive.itemArc.items.Count;
        }
        if (time > 0) {
            itemTimer_1[p2_numOfItem] = time;
            itemBlankTime_1[p2_numOfItem] = time;
            ItemBlank_1.SetNativeSize();
            _toggleItemBlankAplha_1 = true;
        }
    }

    public void ResetItemBlank() {
        for (int i = 0; i < itemTimer.Count; i++) {
            itemTimer[i] = 0;
            itemBlankTime[i] = 0;
        }
        for (int i = 0; i < itemTimer_1.Count; i++) {
            itemTimer_1[i] = 0;
            itemBlankTime_1[i] = 0;
        }
        ItemBlank.fillAmount = 0f;
        ItemBlank_1.fillAmount = 0f;
        _toggleItemBlankAplha = false;
        _toggleItemBlankAplha_1 = false;
    }

    //顯示玩家顯示碰撞機制
    public IEnumerator ShowRedBox() {
        RedBox.material.color = new Color(1, 1, 1, 0.4f);
        RedBox.gameObject.SetActive(true);
        yield return new WaitForSeconds(.1f);
        RedBox.gameObject.SetActive(false);
    }

    //存物件於不透明組
    private void SaveObjectToAplhaDown_Up() {
        //p1
        upperAplhaDown_Image.Add(p1_Blood);
        upperAplhaDown_Image.Add(p1_LeastBlood);
        upperAplhaDown_Image.Add(p1_YellowBlood);
        //p2
        upperAplhaDown_Image.Add(p2_Blood);
        upperAplhaDown_Image.Add(p2_LeastBlood);
        upperAplhaDown_Image.Add(p2_YellowBlood);
        //p1
        upperAplhaDown_RawImage.Add(fighting.transform.FindChild("P1_Image").GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(fighting.transform.FindChild("1P").GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p1_ItemIcon);
        upperAplhaDown_RawImage.Add(p1_ItemIcon.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p1_WeaponIcon);
        upperAplhaDown_RawImage.Add(p1_WeaponIcon.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p1_Blood.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p1_LeastBlood.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(levelExGold.transform.parent.FindChild("GoldIcon").GetComponent<RawImage>());
        //p2
        upperAplhaDown_RawImage.Add(p2_NotJoin.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2.transform.FindChild("P2_Image").GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2.transform.FindChild("2P").GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2_ItemIcon);
        upperAplhaDown_RawImage.Add(p2_ItemIcon.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2_WeaponIcon);
        upperAplhaDown_RawImage.Add(p2_WeaponIcon.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2_Blood.transform.parent.GetComponent<RawImage>());
        upperAplhaDown_RawImage.Add(p2_LeastBlood.transform.parent.GetComponent<RawImage>());

        upperAplhaDown_Text.Add(p1_X.GetComponent<Text>());
        upperAplhaDown_Text.Add(p1_ItemCount);
        upperAplhaDown_Text.Add(scoreText);
        upperAplhaDown_Text.Add(Timer);
        upperAplhaDown_Text.Add(levelExGold);//暫時修正
        //p2
        upperAplhaDown_Text.Add(p2_X.GetComponent<Text>());
        upperAplhaDown_Text.Add(p2_ItemCount);
    }

    private void SaveObjectToAplhaDown_Down() {
        downerAplhaDown_Image.Add(levelExScore);
        downerAplhaDown_RawImage.Add(levelExScore.transform.parent.GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(exLight.GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest1.FindChild("nochest").GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest1.FindChild("chest").GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest2.FindChild("nochest").GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest2.FindChild("chest").GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest3.FindChild("nochest").GetComponent<RawImage>());
        downerAplhaDown_RawImage.Add(chest3.FindChild("chest").GetComponent<RawImage>());
    }

    /// <summary>
    /// 顯示戰鬥面板
    /// </summary>
    public void FightingPlane(bool _isActive) {
        fighting.SetActive(_isActive);
        if (_isActive) {
            UpperAplhaDown(false);
        }
    }

    public IEnumerator FightingEvent(bool _eve) {
        if (_eve) {
            if (!_event) {
                _event = true;
                yield return new WaitForSeconds(0.3f);
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += new GameInputController.JoystickButtonDown(fighting.GetComponent<UIController>().HandleButtonDown);
                GameInputController.On_JoystickButtonUp += new GameInputController.JoystickButtonUp(fighting.GetComponent<UIController>().HandleButtonUp);
                GameInputController.On_RemoteButtonDown += new GameInputController.RemoteButtonDown(fighting.GetComponent<UIController>().RemotePad_ButtonDown);
                GameInputController.On_RemoteButtonUp += new GameInputController.RemoteButtonUp(fighting.GetComponent<UIController>().RemotePad_ButtonUp);
            }
        } else {
            _event = false;
            GameInputController.On_JoystickButtonDown -= new GameInputController.JoystickButtonDown(fighting.GetComponent<UIController>().HandleButtonDown);
            GameInputController.On_JoystickButtonUp -= new GameInputController.JoystickButtonUp(fighting.GetComponent<UIController>().HandleButtonUp);
            GameInputController.On_RemoteButtonDown -= new GameInputController.RemoteButtonDown(fighting.GetComponent<UIController>().RemotePad_ButtonDown);
            GameInputController.On_RemoteButtonUp -= new GameInputController.RemoteButtonUp(fighting.GetComponent<UIController>().RemotePad_ButtonUp);
        }
    }

    /// <summary>
    /// 初始化戰鬥面板
    /// </summary>
    public void InitialFightingPlane() {
        p1_WeaponIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/Trajectory/" + Main.dataLoader.weaponData.getWeaponConfigById(Main.archiveMgr.currArchive.weaponArc.weapons[0].id).icon) as Texture;
    }

    /// <summary>
    /// 顯示讀秒介面
    /// </summary>
    public void ShowTime(bool _showScore) {
        if (_showScore) {
            Timer.gameObject.SetActive(false);
            levelExScore.transform.parent.gameObject.SetActive(false);
            levelExGold.transform.parent.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(true);
            if (Main.archiveMgr.currArchive.gameArc._passCourse) {
                p1_ItemIcon.transform.parent.gameObject.SetActive(true);
            } else {
                p1_ItemIcon.transform.parent.gameObject.SetActive(false);
            }
        } else {
            Timer.gameObject.SetActive(true);
            levelExScore.transform.parent.gameObject.SetActive(true);
            levelExGold.transform.parent.gameObject.SetActive(true);
            scoreText.gameObject.SetActive(false);
            p1_ItemIcon.transform.parent.gameObject.SetActive(false);
        }
    }
    public void UpdateTime(int time) {
        if (time < 0) {
            Timer.text = 60 + string.Empty;
        } else if (time >= 10) {
            Timer.text = time + string.Empty;
        } else {
            Timer.text = "0" + time;
        }
    }

    /// <summary>
    /// 顯示道具icon和背景，0為顯示道具相關，1為隱藏道具相關
    /// </summary>
    public void ShowOrHideItem(bool _show) {
        if (Main.archiveMgr.currArchive.gameArc._passCourse) {
            if (!_show && Main.levelControl.stageID > 0) {
                return;
            }
            p1_ItemIcon.transform.parent.gameObject.SetActive(_show);
            p2_ItemIcon.transform.parent.gameObject.SetActive(_show);
        } else if (MainUI.tutorial.CanUseItem) {
            if (!_show && Main.archiveMgr.currArchive.itemArc.items[p1_numOfItem].count <= 0) {
                return;
            } else
                p1_ItemIcon.transform.parent.gameObject.SetActive(_show);
        }
        p1_ItemIcon.gameObject.SetActive(_show);
        p2_ItemIcon.gameObject.SetActive(_show);
        p1_X.SetActive(_show);
        p2_X.SetActive(_show);
        p1_ItemCount.gameObject.SetActive(_show);
        p2_ItemCount.gameObject.SetActive(_show);
    }

    /// <summary>
    /// 顯示暫停面板
    /// </summary>
    public void StopPlane(bool _isActive) {
        if (_isActive) {
            Main.soundControl.PauseMusic();
        }
        stopPlane.SetActive(_isActive);
    }

    /// <summary>
    /// 初始化1P道具ICON
    /// </summary>
    public void InitialP1_ItemIcon() {
        for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
            if (Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 2) {
                if (Main.archiveMgr.currArchive.itemArc.items[i].count > 0) {
                    ShowOrHideItem(true);
                    p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p1_numOfItem = i;
                    break;
                } else {
                    if (i == Main.archiveMgr.currArchive.itemArc.items.Count - 1) {
                        ShowOrHideItem(false);
                        p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p1_numOfItem = i;
                    } else
                        break;
                }
            } else {
                if (Main.archiveMgr.currArchive.itemArc.items[i].count > 0) {
                    ShowOrHideItem(true);
                    p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p1_numOfItem = i;
                    break;
                } else {
                    if (i == Main.archiveMgr.currArchive.itemArc.items.Count - 1) {
                        ShowOrHideItem(false);
                    }
                    p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p1_numOfItem = i;
                }
            }
        }
    }

    /// <summary>
    /// 初始化2P道具ICON
    /// </summary>
    public void InitialP2_ItemIcon() {
        for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
            if (Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 2) {
                if (Main.archiveMgr.currArchive.itemArc.items[i].count > 0) {
                    ShowOrHideItem(true);
                    p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p2_numOfItem = i;
                    break;
                } else {
                    if (i == Main.archiveMgr.currArchive.itemArc.items.Count - 1) {
                        ShowOrHideItem(false);
                        p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p2_numOfItem = i;
                    } else
                        break;
                }
            } else {
                if (Main.archiveMgr.currArchive.itemArc.items[i].count > 0) {
                    ShowOrHideItem(true);
                    p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p2_numOfItem = i;
                    break;
                } else {
                    if (i == Main.archiveMgr.currArchive.itemArc.items.Count - 1) {
                        ShowOrHideItem(false);
                    }
                    p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                    InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                    p2_numOfItem = i;
                }
            }
        }
    }

    /// <summary>
    /// 1P道具切換ICON
    /// </summary>
    public void P1_ItemIcon(bool _left) {
        if (Main.archiveMgr.currArchive.itemArc.items.Count > 0) {
            int i = 0;
            //true為向左切，false為向右切
            if (_left) {
                i = p1_numOfItem + 1;
                for (; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                    if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                        p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p1_numOfItem = i;
                        P1_ItemCount();
                        ShowOrHideItem(true);
                        break;
                    }
                }
                //道具已經用盡
                if (i == Main.archiveMgr.currArchive.itemArc.items.Count) {
                    i = 0;
                    for (i = 0; i < p1_numOfItem; i++) {
                        if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                            InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                            p1_numOfItem = i;
                            P1_ItemCount();
                            ShowOrHideItem(true);
                            return;
                        }
                    }
                    if (i == p1_numOfItem) {
                        p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP1_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p1_numOfItem = i;
                        P1_ItemCount();
                        ShowOrHideItem(false);
                    }
                }
            }
            //右邊
            else {
                i = p1_numOfItem + 1;
                for (; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                    if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                        p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        p1_numOfItem = i;
                        P1_ItemCount();
                        ShowOrHideItem(true);
                        return;
                    }
                }
                if (i == Main.archiveMgr.currArchive.itemArc.items.Count) {
                    i = 0;
                    for (i = 0; i < p1_numOfItem; i++) {
                        if (Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 2 && Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            p1_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                            p1_numOfItem = i;
                            P1_ItemCount();
                            ShowOrHideItem(true);
                            return;
                        }
                    }
                    if (i == p1_numOfItem) {
                        if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            ShowOrHideItem(true);
                        } else {
                            ShowOrHideItem(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 2P道具切換ICON
    /// </summary>
    public void P2_ItemIcon(bool _left) {
        if (Main.archiveMgr.currArchive.itemArc.items.Count > 1) {
            int i = 0;
            //左邊
            if (_left) {
                i = p2_numOfItem + 1;
                for (; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                    if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                        p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p2_numOfItem = i;
                        P2_ItemCount();
                        ShowOrHideItem(true);
                        break;
                    }
                }
                //道具已經用盡
                if (i == Main.archiveMgr.currArchive.itemArc.items.Count) {
                    i = 0;
                    for (i = 0; i < p2_numOfItem; i++) {
                        if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                            InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                            p2_numOfItem = i;
                            P2_ItemCount();
                            ShowOrHideItem(true);
                            return;
                        }
                    }
                    if (i == p2_numOfItem) {
                        p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        InitialP2_ItemCount(Main.archiveMgr.currArchive.itemArc.items[i].count);
                        p2_numOfItem = i;
                        P2_ItemCount();
                        ShowOrHideItem(false);
                    }
                }
            }
            //右邊
            else {
                i = p2_numOfItem + 1;
                for (; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++) {
                    if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                        p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                        p2_numOfItem = i;
                        P2_ItemCount();
                        ShowOrHideItem(true);
                        return;
                    }
                }
                if (i == Main.archiveMgr.currArchive.itemArc.items.Count) {
                    i = 0;
                    for (i = 0; i < p2_numOfItem; i++) {
                        if (Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).type == 2 && Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            p2_ItemIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/" + Main.dataLoader.itemData.getItemConfigById(Main.archiveMgr.currArchive.itemArc.items[i].id).icon) as Texture;
                            p2_numOfItem = i;
                            P2_ItemCount();
                            ShowOrHideItem(true);
                            return;
                        }
                    }
                    if (i == p2_numOfItem) {
                        if (Main.archiveMgr.currArchive.itemArc.items[i].count != 0) {
                            ShowOrHideItem(true);
                        } else {
                            ShowOrHideItem(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化1P道具數量
    /// </summary>
    public void InitialP1_ItemCount(int count) {
        p1_ItemCount.text = count.ToString();
    }

    /// <summary>
    /// 初始化2P道具數量
    /// </summary>
    public void InitialP2_ItemCount(int count) {
        p2_ItemCount.text = count + "";
    }

    /// <summary>
    /// 更新1P道具數量
    /// </summary>
    public void P1_ItemCount() {
        p1_ItemCount.text = Main.archiveMgr.currArchive.itemArc.items[p1_numOfItem].count + "";
        if (p1_numOfItem == p2_numOfItem) {
            p2_ItemCount.text = p1_ItemCount.text;
        }
    }

    /// <summary>
    /// 更新2P道具數量
    /// </summary>
    public void P2_ItemCount() {
        p2_ItemCount.text = Main.archiveMgr.currArchive.itemArc.items[p2_numOfItem].count + "";
        if (p1_numOfItem == p2_numOfItem) {
            p1_ItemCount.text = p2_ItemCount.text;
        }
    }

    /// <summary>
    /// 初始化1P武器ICON
    /// </summary>
    public void InitialP1_WeaponIcon() {
        p1_WeaponIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/Trajectory/" + Main.dataLoader.weaponData.getWeaponConfigById(1).icon) as Texture;
    }

    /// <summary>
    /// 初始化2P武器ICON
    /// </summary>
    public void InitialP2_WeaponIcon() {
        p2_WeaponIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/Trajectory/" + Main.dataLoader.weaponData.getWeaponConfigById(1).icon) as Texture;
    }

    public void P1_WeaponIcon(int id) {
        p1_WeaponIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/Trajectory/" + Main.dataLoader.weaponData.getWeaponConfigById(id).icon) as Texture;
    }

    public void P2_WeaponIcon(int id) {
        p2_WeaponIcon.texture = Resources.Load(GameConst.resUITexturePath + "Items/Trajectory/" + Main.dataLoader.weaponData.getWeaponConfigById(id).icon) as Texture;
    }

    public void P1_Score() {
        scoreText.text = Main.levelControl.score.ToString();
        if (Main.levelGen.timeStartHeartBeat != 0) {
            //更新控制條
            UpdateScoreToGetTheChests();
        }
    }

    public void P1_Gold() {
        UpdateLevelExGold();
    }

    #region Show P1 P2
    public void ShowP2(bool _isActive, bool _p2NotJoin) {
        p2.SetActive(_isActive);
        p2_NotJoin.SetActive(_p2NotJoin);
    }

    public void ShowP2Join(bool _isActive) {
        HideP2.SetActive(false);
        p2_Start.gameObject.SetActive(_isActive);
        if (_isActive) {
            p2_NotJoin.SetActive(false);
        } else if (p2.activeSelf) {
            p2_NotJoin.SetActive(true);
        }
    }

    /// <summary>
    /// 顯示1p資訊
    /// </summary>
    /// <param name="_isActive"></param>
    # region HideP
    public void ShowP1Information(bool _isActive) {
        HideP1.SetActive(_isActive);
    }

    public void ShowP2Information(bool _isActive) {
        p2_Start.gameObject.SetActive(false);
        p2_NotJoin.SetActive(false);
        HideP2.SetActive(_isActive);
    }
    #endregion

    #endregion

    #region Player Blood
    /// <summary>
    /// 復原玩家血量
    /// </summary>
    public void ResetPlayerBlood() {
        p1_hp = 100;
        p2_hp = 100;
    }

    /// <summary>
    /// 獲取p1hp
    /// </summary>
    /// <returns></returns>
    public float GetPlayer1Hp() {

        return p1_hp;
    }

    /// <summary>
    /// 獲取2php
    /// </summary>
    /// <returns></returns>
    public float GetPlayer2Hp() {

        return p2_hp;
    }

    public void P1_Blood(float hp) {
        p1_hp = hp;
        if (hp <= 0) {
            hp = 0;
            p1_LeastBlood.fillAmount = 0;
            p1_Blood.gameObject.SetActive(false);
            p1_YellowBlood.gameObject.SetActive(false);
            //玩家是死兩個才關閉碰撞機制
            if (p2_hp <= 0.1f && p2_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
            //doube dead
            if (p2.activeSelf) {
                HideP1.gameObject.SetActive(false);
                ShowP1Dead(true);
            }
            return;
        }
        if (hp == 1) {
            p1_Blood.SetNativeSize();
            p1_YellowBlood.SetNativeSize();
            p1_LeastBlood.SetNativeSize();
            if (p2_hp <= 0.1f && p2_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
        }
        if (hp > 0.5f) {
            p1_Blood.gameObject.SetActive(true);
            p1_YellowBlood.gameObject.SetActive(false);
            p1_LeastBloodBottom.gameObject.SetActive(false);
            if (p2_hp <= 0.1f && p2_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
            p1_Blood.fillAmount = hp;
        } else if (hp > 0.1f && hp <= 0.5f) {
            p1_Blood.gameObject.SetActive(false);
            p1_YellowBlood.gameObject.SetActive(true);
            p1_LeastBloodBottom.gameObject.SetActive(false);
            if (p2_hp <= 0.1f && p2_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
            p1_YellowBlood.fillAmount = hp;
        } else if (hp <= 0.1f && hp > 0) {
            _toggleBloodAplha = true;
            p1_Blood.gameObject.SetActive(false);
            p1_YellowBlood.gameObject.SetActive(false);
            p1_LeastBloodBottom.gameObject.SetActive(true);
            RedBox.gameObject.SetActive(true);
            p1_LeastBlood.fillAmount = hp;

        }
    }

    public void P2_Blood(float hp) {
        p2_hp = hp;
        if (hp <= 0) {
            _toggleBloodAplha = false;
            hp = 0;
            p2_LeastBlood.fillAmount = 0;
            p2_Blood.gameObject.SetActive(false);
            p2_YellowBlood.gameObject.SetActive(false);
            RedBox.gameObject.SetActive(false);
            HideP2.gameObject.SetActive(false);
            ShowP2Dead(true);
            if (p1_hp <= 0.1f && p1_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
            return;
        } else if (hp == 1) {
            p2_Blood.SetNativeSize();
            p2_YellowBlood.SetNativeSize();
            p2_LeastBlood.SetNativeSize();
            if (p1_hp <= 0.1f && p1_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
        }
        if (hp > 0.5f) {
            p2_Blood.gameObject.SetActive(true);
            p2_YellowBlood.gameObject.SetActive(false);
            p2_LeastBloodBottom.gameObject.SetActive(false);
            p2_Blood.fillAmount = hp;
            if (p1_hp <= 0.1f && p1_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
        } else if (hp > 0.1f && hp <= 0.5f) {
            p2_Blood.gameObject.SetActive(false);
            p2_YellowBlood.gameObject.SetActive(true);
            p2_LeastBloodBottom.gameObject.SetActive(false);
            if (p1_hp <= 0.1f && p1_hp > 0) {
                _toggleBloodAplha = true;
                RedBox.gameObject.SetActive(true);
            } else {
                _toggleBloodAplha = false;
                RedBox.gameObject.SetActive(false);
            }
            p2_YellowBlood.fillAmount = hp;
        } else if (hp <= 0.1f && hp > 0) {
            _toggleBloodAplha = true;
            p2_Blood.gameObject.SetActive(false);
            p2_YellowBlood.gameObject.SetActive(false);
            p2_LeastBloodBottom.gameObject.SetActive(true);
            RedBox.gameObject.SetActive(true);
            p2_LeastBlood.fillAmount = hp;
        }
    }

    public void ShowP1Dead(bool _isActive) {
        p1_Dead.SetActive(_isActive);
    }


    public void ShowP2Dead(bool _isActive) {
        p2_Dead.SetActive(_isActive);
    }
    #endregion

    #region Boss

    public bool GetBossHP() {
        if (boss_Red_HP.parent.gameObject.activeSelf) {
            return true;
        } else
            return false;
    }

    public bool GetBoss_1HP() {
        if (boss_1_Red_HP.parent.gameObject.activeSelf) {
            return true;
        } else
            return false;
    }


    public void ShowBoss_HP(bool _isActive) {
        boss_Red_HP.parent.gameObject.SetActive(_isActive);
        if (_isActive) {
            boss_Red_HP.localScale = new Vector3(boss_Hp_Length, boss_Red_HP.localScale.y, boss_Red_HP.localScale.z);
            boss_Yel_HP.localScale = boss_Red_HP.localScale;
        }
    }

    public void ShowBoss_1_HP(bool _isActive) {
        boss_1_Red_HP.parent.gameObject.SetActive(_isActive);
        if (_isActive) {
            boss_1_Red_HP.localScale = new Vector3(boss_Hp_Length, boss_1_Red_HP.localScale.y, boss_1_Red_HP.localScale.z);
            boss_1_Yel_HP.localScale = boss_1_Red_HP.localScale;
        }
    }

    public void Boss_HP() {
        boss_Red_HP.localScale = new Vector3((float)Main.levelControl.allBoss[0].hp / Main.levelControl.allBoss[0].maxHp, boss_Red_HP.localScale.y, 1);
        boss_Yel_HP.DOScaleX(boss_Red_HP.localScale.x, .8f);
        if (boss_Red_HP.localScale.x <= 0) {
            boss_Red_HP.localScale = new Vector3(boss_Hp_Length, boss_Red_HP.localScale.y, boss_Red_HP.localScale.z);
            boss_Yel_HP.localScale = boss_Red_HP.localScale;
            ShowBoss_HP(false);
        }

    }

    public void Boss_1_HP() {
        if (Main.levelControl.allBoss.Count > 1) {
            boss_1_Red_HP.localScale = new Vector3((float)Main.levelControl.allBoss[1].hp / Main.levelControl.allBoss[1].maxHp, boss_1_Red_HP.localScale.y, 1);
        } else {
            boss_1_Red_HP.localScale = new Vector3((float)Main.levelControl.allBoss[0].hp / Main.levelControl.allBoss[0].maxHp, boss_1_Red_HP.localScale.y, 1);
        }
        boss_1_Yel_HP.DOScaleX(boss_1_Red_HP.localScale.x, 0.8f);
        if (boss_1_Red_HP.localScale.x <= 0) {
            boss_1_Red_HP.localScale = new Vector3(boss_Hp_Length, boss_1_Red_HP.localScale.y, boss_1_Red_HP.localScale.z);
            boss_1_Yel_HP.localScale = boss_1_Red_HP.localScale;
            ShowBoss_1_HP(false);
        }
    }


    #endregion

    #region time count down
    public void TransformDaoShu(bool _isActive) {
        daoShu.SetActive(_isActive);
        if (!_isActive) {
            GameInputController.On_JoystickPad -= new GameInputController.JoystickPad(fighting.GetComponent<UIController>().HandlePad);
            daoShu.transform.FindChild("3").gameObject.SetActive(false);
            daoShu.transform.FindChild("2").gameObject.SetActive(false);
            daoShu.transform.FindChild("1").gameObject.SetActive(false);
        } else {
            GameInputController.On_JoystickPad -= new GameInputController.JoystickPad(fighting.GetComponent<UIController>().HandlePad);

            StartCoroutine(TimeCountDown());
        }
    }


    public IEnumerator TimeCountDown() {
        Time.timeScale = 1;
        Main.soundControl.PlaySound("DaoJiShiAudio");
        daoShu.transform.FindChild("3").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        Main.soundControl.PlaySound("DaoJiShiAudio");
        daoShu.transform.FindChild("3").gameObject.SetActive(false);
        daoShu.transform.FindChild("2").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        Main.soundControl.PlaySound("DaoJiShiAudio");
        daoShu.transform.FindChild("2").gameObject.SetActive(false);
        daoShu.transform.FindChild("1").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        //把道數的隱藏
        daoShu.transform.FindChild("1").gameObject.SetActive(false);
        daoShu.SetActive(false);
        //把戰鬥的開啟    
        UIManager._instance.FightingPlaneEvent(true);
        if (Main.levelControl.GetPlayer() != null) {
            Main.gamePauseMgr.ResumeGame();
        }
        //電視模式下判斷，如果1P或2P其中一位死亡判定戰鬥結束
        if (Main.gamePauseMgr._win == 1) {
            UIManager._instance.UpdateSuccessOrFail(true);
            Main.gamePauseMgr._win = 0;
        } else if (Main.gamePauseMgr._win == 2) {
            UIManager._instance.UpdateSuccessOrFail(false);
            Main.gamePauseMgr._win = 0;
        }
        //播放音樂
        Main.soundControl.PlayMusic(false);
    }

    #endregion

    /// <summary>
    /// 保護看不見的區域
    /// </summary>
    public void UpperAplhaDown(bool _down) {

        if (_down) {
            for (int i = 0; i < upperAplhaDown_Image.Count; i++) {
                upperAplhaDown_Image[i].color = new Color(225, 225, 225, 0.3f);
            }
            for (int i = 0; i < upperAplhaDown_RawImage.Count; i++) {
                upperAplhaDown_RawImage[i].color = new Color(225, 225, 225, 0.3f);
            }
            for (int i = 0; i < upperAplhaDown_Text.Count; i++) {
                upperAplhaDown_Text[i].color = new Color(upperAplhaDown_Text[i].color.r, upperAplhaDown_Text[i].color.g, upperAplhaDown_Text[i].color.b, 0.3f);
            }
        } else {
            for (int i = 0; i < upperAplhaDown_Image.Count; i++) {
                upperAplhaDown_Image[i].color = new Color(225, 225, 225, 1);
            }
            for (int i = 0; i < upperAplhaDown_RawImage.Count; i++) {
                upperAplhaDown_RawImage[i].color = new Color(225, 225, 225, 1);
            }
            for (int i = 0; i < upperAplhaDown_Text.Count; i++) {
                upperAplhaDown_Text[i].color = new Color(upperAplhaDown_Text[i].color.r, upperAplhaDown_Text[i].color.g, upperAplhaDown_Text[i].color.b, 1);
            }
        }
    }

    /// <summary>
    /// 保護看不見的區域
    /// </summary>
    public void DownerAplhaDown(bool _down) {
        if (_down) {
            for (int i = 0; i < downerAplhaDown_Image.Count; i++) {
                downerAplhaDown_Image[i].color = new Color(225, 225, 225, 0.3f);
            }
            for (int i = 0; i < downerAplhaDown_RawImage.Count; i++) {
                downerAplhaDown_RawImage[i].color = new Color(225, 225, 225, 0.3f);
            }
        } else {
            for (int i = 0; i < downerAplhaDown_Image.Count; i++) {
                downerAplhaDown_Image[i].color = new Color(225, 225, 225, 1);
            }
            for (int i = 0; i < downerAplhaDown_RawImage.Count; i++) {
                downerAplhaDown_RawImage[i].color = new Color(225, 225, 225, 1);
            }
        }
    }

    #region GameStart ready
    public void ReadyTip() {
        Main.soundControl.PlaySound("ReadyAudio");
        zhunbei.material.DOFade(1, 0.5f).onComplete = () => {
            zhunbei.material.DOFade(0, 0.5f).onComplete = () => {
                Main.soundControl.PlaySound("ReadyAudio");
                zhunbei.material.DOFade(1, 0.5f).onComplete = () => {
                    zhunbei.material.DOFade(0, 0.5f).onComplete = () => {
                        Main.soundControl.PlaySound("ReadyAudio");
                        kaishi.material.DOFade(1, 0.5f).onComplete = () => {
                            kaishi.material.DOFade(0, .5f);
                            LevelController.LevelStart = true;
                            //電視版
                            if (!Main.archiveMgr.currArchive.gameArc._passCourse) {
                                UIManager._instance.FightingPlaneEvent(false);
                                UIManager._instance.TransformTutorialPlane(true);
                                UIManager._instance.TutorialAppearDialoge(0);
                            }
                        };
                    };
                };
            };
        };
    }

    public void ResetReadyTip() {
        zhunbei.material.color = new Color(1, 1, 1, 0);
        kaishi.material.color = new Color(1, 1, 1, 0);
    }
    #endregion

    #region player control tip
    public void ShowPlayerControlTip(string text) {
        PlayerControllerTip.text = text;
        playerTipNum = 0;
        playerTipTimer = 0f;
        if (text != string.Empty) {
            _togglePlayerControlTip = true;
        } else {
            _togglePlayerControlTip = false;
        }
        Main.soundControl.PlaySound("ErrorAudio");
    }
    #endregion

    #region P1 ScoreExBar
    public void InitialChestPosition() {
        float chest1Rate, chest2Rate;
        chest1Rate = (float)MainUI.levelEx.rewardLevel[0] / MainUI.levelEx.rewardLevel[2];
        chest2Rate = (float)MainUI.levelEx.rewardLevel[1] / MainUI.levelEx.rewardLevel[2];

        if (chest1Rate < 0.5f) {
            chest1.localPosition = new Vector3(-(realScoreBarWidth * 0.5f - realScoreBarWidth * chest1Rate), 0f, 0f);
        } else {
            chest1.localPosition = new Vector3(realScoreBarWidth * chest1Rate - realScoreBarWidth * 0.5f, 0f, 0f);
        }

        if (chest2Rate < 0.5f) {
            chest2.localPosition = new Vector3(-(realScoreBarWidth * 0.5f - realScoreBarWidth * chest2Rate), 0f, 0f);
        } else {
            chest2.localPosition = new Vector3(-(realScoreBarWidth * 0.5f - realScoreBarWidth * chest2Rate), 0f, 0f);
        }
        chest3.localPosition = new Vector3(realScoreBarWidth * 0.5f, 0f, 0f);
    }

    public void UpdateScoreToGetTheChests() {
        if (MainUI.levelEx.rewardLevel.Length < 3) {
            Debug.LogError("LevelEx not enough three part!!");
        }
        if (Main.levelControl.score == 0) {
            chest1.FindChild("nochest").gameObject.SetActive(true);
            chest1.FindChild("chest").gameObject.SetActive(false);
            chest2.FindChild("nochest").gameObject.SetActive(true);
            chest2.FindChild("chest").gameObject.SetActive(false);
            chest3.FindChild("nochest").gameObject.SetActive(true);
            chest3.FindChild("chest").gameObject.SetActive(false);
            exLight.transform.localPosition = new Vector3(-realScoreBarWidth * 0.5f, 0.6f, 0);
            levelExScore.fillAmount = 0;
            return;
        } else {
            levelExScore.fillAmount = (float)Main.levelControl.score / MainUI.levelEx.rewardLevel[2];
            if (levelExScore.fillAmount >= 0.5f) {
                exLight.transform.localPosition = new Vector3(realScoreBarWidth * levelExScore.fillAmount - realScoreBarWidth * 0.5f, 0.6f, 0);
            } else {
                exLight.transform.localPosition = new Vector3(-(realScoreBarWidth * 0.5f - realScoreBarWidth * levelExScore.fillAmount), 0.6f, 0f);
            }

            if (!chest1.FindChild("chest").gameObject.activeSelf && Main.levelControl.score >= MainUI.levelEx.rewardLevel[0]) {
                StartCoroutine(FlashChestLight(1));
            }
            if (!chest2.FindChild("chest").gameObject.activeSelf && Main.levelControl.score >= MainUI.levelEx.rewardLevel[1]) {
                StartCoroutine(FlashChestLight(2));
            }
            if (!chest3.FindChild("chest").gameObject.activeSelf && Main.levelControl.score >= MainUI.levelEx.rewardLevel[2]) {
                StartCoroutine(FlashChestLight(3));
            }
        }
    }

    public IEnumerator FlashChestLight(int id) {
        if (id == 1) {
            chest1.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.3f);
            chest1.FindChild("chest").gameObject.SetActive(true);
            chest1.FindChild("nochest").gameObject.SetActive(false);
            chest1.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(false);
        } else if (id == 2) {
            chest2.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.3f);
            chest2.FindChild("chest").gameObject.SetActive(true);
            chest2.FindChild("nochest").gameObject.SetActive(false);
            chest2.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(false);
        } else if (id == 3) {
            chest3.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.3f);
            chest3.FindChild("chest").gameObject.SetActive(true);
            chest3.FindChild("nochest").gameObject.SetActive(false);
            chest3.FindChild("jindutiaobaoxiang_E").gameObject.SetActive(false);
        }
    }
    public void UpdateLevelExGold() {
        levelExGold.text = Main.levelControl.gold + string.Empty;
    }
    #endregion

    public GameObject GetStopPlane() {
        return stopPlane;
    }
    public GameObject GetDaoShu() {
        return daoShu;
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Steers a player with its pad's stick (paramJoy names the pad: Joy1, Joy2, or Joy3 for the
/// remote) or the remote's arrows, keeps it on screen through its border children, and runs its
/// weapon: the emitters of the current weapon sit on its EmitPoint children and fire while the
/// emitter is on. Item effects change its speed, reverse its steering or start a bomb countdown.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public const string RemoteJoy = "Joy3";

    public string paramJoy;
    public float speed = 5f;
    public int typeOfWeapon = 1;
    public int indexOfWeapon_1 = 1, indexOfWeapon_2, indexOfWeapon_3;
    public int enemyBulletAttack;
    public bool _emittingBullet;
    public bool _reverse;
    public bool _pauseGame;
    public RoleController role;
    public GameObject DaoJiShi;

    bool controlled;
    bool fireHeld;
    Vector2 stick;
    bool remoteUp, remoteDown, remoteLeft, remoteRight;
    bool canUp = true, canDown = true, canLeft = true, canRight = true;

    float speedRate = 1f, speedTime;
    bool speedPaused;
    float reverseTime;
    bool reversePaused;
    float bombTime = -1f;
    float itemTime;

    void Awake()
    {
        role = GetComponent<RoleController>();
        BorderController[] borders = GetComponentsInChildren<BorderController>(true);
        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].playerCtrl = this;
        }
        if (DaoJiShi == null)
            DaoJiShi = transform.FindChild("DaoJiShi").gameObject;
    }

    void Start()
    {
        if (Main.levelControl.GetPlayer2() == gameObject)
            Main.gamePauseMgr.RegistPlayer2(this);
        else
            Main.gamePauseMgr.RegistPlayer(this);
        AddController();
    }

    void OnDestroy()
    {
        RemoveController();
        if (Main.gamePauseMgr != null && Main.levelControl != null && Main.levelControl.GetPlayerController() == this)
        {
            Main.gamePauseMgr.RemovePlayer();
        }
    }

    /// <summary>
    /// Sets the player up from its config, on creation and on every revive.
    /// </summary>
    public void InitPlayer(PlayerConfig pc)
    {
        if (pc.speed > 0) speed = pc.speed;
        _reverse = false;
        _pauseGame = false;
        RecoverPlayerSpeed();
        reverseTime = 0f;
        bombTime = -1f;
        stick = Vector2.zero;
        remoteUp = remoteDown = remoteLeft = remoteRight = false;
        canUp = canDown = canLeft = canRight = true;
        fireHeld = false;

        // The saved level of each weapon type (1 gun, 2 laser, 3 missile).
        WeaponArchive weaponArc = Main.archiveMgr.currArchive.weaponArc;
        for (int i = 0; weaponArc != null && weaponArc.weapons != null && i < weaponArc.weapons.Count; i++)
        {
            WeaponConfig wc = Main.dataLoader.weaponData.getWeaponConfigById(weaponArc.weapons[i].id);
            int type = (wc != null && wc.type > 0) ? wc.type : i + 1;
            if (type == 1) indexOfWeapon_1 = weaponArc.weapons[i].id;
            else if (type == 2) indexOfWeapon_2 = weaponArc.weapons[i].id;
            else if (type == 3) indexOfWeapon_3 = weaponArc.weapons[i].id;
        }
        ChangeWeapon(pc.id);
        AddController();
    }

    #region Input
    void AddController()
    {
        if (controlled) return;
        controlled = true;
        GameInputController.On_JoystickMove += HandleOn_JoystickMove;
        GameInputController.On_JoystickButtonDown += HandleOn_JoystickButtonDown;
        GameInputController.On_JoystickButtonUp += HandleOn_JoystickButtonUp;
        GameInputController.On_RemoteButtonDown += HandleOn_RemoteButtonDown;
        GameInputController.On_RemoteButtonUp += HandleOn_RemoteButtonUp;
    }

    /// <summary>
    /// Stops taking input (stage end, quit, clear); the next InitPlayer takes it again.
    /// </summary>
    public void RemoveController()
    {
        controlled = false;
        GameInputController.On_JoystickMove -= HandleOn_JoystickMove;
        GameInputController.On_JoystickButtonDown -= HandleOn_JoystickButtonDown;
        GameInputController.On_JoystickButtonUp -= HandleOn_JoystickButtonUp;
        GameInputController.On_RemoteButtonDown -= HandleOn_RemoteButtonDown;
        GameInputController.On_RemoteButtonUp -= HandleOn_RemoteButtonUp;
        stick = Vector2.zero;
        remoteUp = remoteDown = remoteLeft = remoteRight = false;
        fireHeld = false;
    }

    // A destroyed player still on the static input events takes itself off.
    bool Alive()
    {
        if (this == null)
        {
            RemoveController();
            return false;
        }
        return true;
    }

    bool IsMine(string joystick)
    {
        if (string.IsNullOrEmpty(paramJoy))
        {
            return joystick == null || joystick == "Joy1" || joystick == RemoteJoy;
        }
        return joystick == paramJoy;
    }

    /// <summary>
    /// The remote's arrows steer the player on the remote slot, or player 1 when nobody is on it.
    /// </summary>
    bool TakesRemote()
    {
        if (paramJoy == RemoteJoy || string.IsNullOrEmpty(paramJoy)) return true;
        PlayerController p1 = Main.levelControl.GetPlayerController();
        PlayerController p2 = Main.levelControl.GetPlayer2Controller();
        if (p1 != this) return false;
        return p2 == null || p2.paramJoy != RemoteJoy;
    }

    bool IsFireButton(string button)
    {
        return IsButton(button, 0);
    }

    // The action bound at index i of the settings: 0 fire, 1 use item, 2 change weapon, 3 change item.
    bool IsButton(string button, int i)
    {
        SettingArchive setting = Main.archiveMgr.currArchive.settingArc;
        return setting != null && setting.button != null && setting.button.Count > i && UIController.BaseButton(button) == setting.button[i];
    }

    public void HandleOn_JoystickMove(JoyParam param)
    {
        if (!Alive()) return;
        if (IsMine(param.joystick))
        {
            stick = param.value;
        }
    }

    /// <summary>
    /// The fire button bound first in the settings turns the weapon on; the others use or change
    /// the item or change the weapon.
    /// </summary>
    public void HandleOn_JoystickButtonDown(ButtonParam param)
    {
        if (!Alive()) return;
        if (_pauseGame || !IsMine(param.joystick)) return;
        if (IsButton(param.button, 1)) UseItem();
        else if (IsButton(param.button, 2)) NextWeapon();
        else if (IsButton(param.button, 3)) ChangeItem();
        if (!IsFireButton(param.button)) return;
        fireHeld = true;
        TogglePlayerEmitter(true);
    }

    /// <summary>
    /// Releasing the fire button stops a pad player's weapon; the remote's player keeps firing,
    /// since a remote cannot hold a button while steering.
    /// </summary>
    public void HandleOn_JoystickButtonUp(ButtonParam param)
    {
        if (!Alive()) return;
        if (!IsMine(param.joystick) || !IsFireButton(param.button)) return;
        if (fireHeld && param.joystick != RemoteJoy)
        {
            TogglePlayerEmitter(false);
        }
        fireHeld = false;
    }

    public void HandleOn_RemoteButtonDown(RemoteParam param)
    {
        if (!Alive()) return;
        if (!TakesRemote()) return;
        SetRemote(param.button, true);
    }

    public void HandleOn_RemoteButtonUp(RemoteParam param)
    {
        if (!Alive()) return;
        if (!TakesRemote()) return;
        SetRemote(param.button, false);
    }

    void SetRemote(string button, bool down)
    {
        if (button == AxisAndButton.Remote_Up) remoteUp = down;
        else if (button == AxisAndButton.Remote_Down) remoteDown = down;
        else if (button == AxisAndButton.Remote_Left) remoteLeft = down;
        else if (button == AxisAndButton.Remote_Right) remoteRight = down;
    }
    #endregion

    void Update()
    {
        if (_pauseGame)
        {
            return;
        }
        UpdateTimers(Time.deltaTime);
        if (!controlled)
        {
            return;
        }

        // The stick reports +x when pushed left (see GameInputController's pad directions).
        Vector2 dir = Vector2.zero;
        if (Mathf.Abs(stick.x) > InputParam.Min_Axis || Mathf.Abs(stick.y) > InputParam.Min_Axis)
        {
            dir = new Vector2(-stick.x, stick.y);
        }
        if (remoteUp) dir.y += 1f;
        if (remoteDown) dir.y -= 1f;
        if (remoteLeft) dir.x -= 1f;
        if (remoteRight) dir.x += 1f;
        if (dir.magnitude > 1f) dir = dir.normalized;
        if (_reverse) dir = -dir;

        if ((dir.x < 0 && !canLeft) || (dir.x > 0 && !canRight)) dir.x = 0;
        if ((dir.y > 0 && !canUp) || (dir.y < 0 && !canDown)) dir.y = 0;
        if (dir != Vector2.zero)
        {
            transform.position += new Vector3(dir.x, dir.y, 0f) * speed * speedRate * Time.deltaTime;
        }
    }

    void UpdateTimers(float dt)
    {
        itemTime -= dt;
        if (speedTime > 0 && !speedPaused)
        {
            speedTime -= dt;
            if (speedTime <= 0) RecoverPlayerSpeed();
        }
        if (reverseTime > 0 && !reversePaused)
        {
            reverseTime -= dt;
            if (reverseTime <= 0) _reverse = false;
        }
        if (bombTime >= 0)
        {
            bombTime -= dt;
            ShowDaoJiShi();
            if (bombTime < 0)
            {
                UpdateDaoJiShi(-1);
                // The bomb goes off on its carrier unless a shield is up.
                if (role != null && !role._safeFromAllDamage)
                {
                    role.getDamage(enemyBulletAttack);
                }
            }
        }
    }

    /// <summary>
    /// A border child (named Up/Top, Down/Bottom, Left or Right) that leaves the view stops the
    /// player moving that way; coming back into view frees it.
    /// </summary>
    public void UpdateBorderStatus(string name, bool visible)
    {
        string n = name.ToLower();
        if (n.Contains("left")) canLeft = visible;
        else if (n.Contains("right")) canRight = visible;
        else if (n.Contains("up") || n.Contains("top")) canUp = visible;
        else if (n.Contains("down") || n.Contains("bottom")) canDown = visible;
    }

    #region Item effects
    /// <summary>
    /// Moves at speed times the normal speed for time seconds.
    /// </summary>
    public void SpeedChange(float time, float speed)
    {
        speedRate = speed;
        speedTime = time;
        speedPaused = false;
    }

    public void RecoverPlayerSpeed()
    {
        speedRate = 1f;
        speedTime = 0f;
        speedPaused = false;
    }

    public void PauseSpeedChange()
    {
        speedPaused = true;
    }

    public void ResumeSpeedChange()
    {
        speedPaused = false;
    }

    /// <summary>
    /// Reverses the steering for time seconds.
    /// </summary>
    public void DirectionChange(float time)
    {
        _reverse = true;
        reverseTime = time;
        reversePaused = false;
    }

    public void PauseDirectionChange()
    {
        reversePaused = true;
    }

    public void ResumeDirectionChange()
    {
        reversePaused = false;
    }

    /// <summary>
    /// Starts the bomb countdown of the given seconds over the player (DaoJiShi), after which the
    /// player takes enemyBulletAttack damage; a negative value cancels it.
    /// </summary>
    public void UpdateDaoJiShi(int time)
    {
        if (time < 0)
        {
            bombTime = -1f;
            if (DaoJiShi != null) DaoJiShi.SetActive(false);
            return;
        }
        bombTime = time;
        if (DaoJiShi != null)
        {
            DaoJiShi.SetActive(true);
            ParticleLifeController plc = DaoJiShi.GetComponent<ParticleLifeController>();
            if (plc != null)
            {
                plc.lifeTime = time;
                plc.Reset();
            }
            ShowDaoJiShi();
        }
    }

    // Shows the digit child of DaoJiShi ("3", "2", "1") for the seconds left, if it has them.
    void ShowDaoJiShi()
    {
        if (DaoJiShi == null || !DaoJiShi.activeSelf) return;
        string left = Mathf.CeilToInt(Mathf.Max(bombTime, 0f)).ToString();
        foreach (Transform child in DaoJiShi.transform)
        {
            if (child.name.Length == 1 && char.IsDigit(child.name[0]))
            {
                child.gameObject.SetActive(child.name == left);
            }
        }
    }
    #endregion

    #region Item button
    /// <summary>
    /// Uses one of the saved items the HUD selects for this player, once the last one's cooldown
    /// has run; the count is saved. A thunder item raises the attack for its time.
    /// </summary>
    void UseItem()
    {
        bool second = Main.levelControl.GetPlayer2Controller() == this;
        System.Collections.Generic.List<ItemInfoArchive> items = Main.archiveMgr.currArchive.itemArc.items;
        int n = second ? MainUI.fighting.p2_numOfItem : MainUI.fighting.p1_numOfItem;
        if (itemTime > 0 || n >= items.Count || items[n].count <= 0) return;
        ItemConfig ic = Main.dataLoader.itemData.getItemConfigById(items[n].id);
        items[n].count--;
        Main.archiveMgr.SaveArchive();
        itemTime = ic.cooldown;
        ItemController item = Main.itemControl;
        item.ic = ic;
        item.InitialItemEffect();
        item.GetPlayer_1();
        if (ic.attack > 0)
            item.StartCoroutine(item.PlayerDamageUp());
        else
            item.ItemActPlayEffect(role.roleId);
        if (second)
        {
            MainUI.fighting.AddItemBlank_1(ic.cooldown);
            MainUI.fighting.P2_ItemCount();
        }
        else
        {
            MainUI.fighting.AddItemBlank(ic.cooldown);
            MainUI.fighting.P1_ItemCount();
        }
    }

    void ChangeItem()
    {
        if (Main.levelControl.GetPlayer2Controller() == this)
            MainUI.fighting.P2_ItemIcon(true);
        else
            MainUI.fighting.P1_ItemIcon(true);
    }
    #endregion

    #region Weapon
    int CurrentWeaponId()
    {
        switch (typeOfWeapon)
        {
            case 2: return indexOfWeapon_2;
            case 3: return indexOfWeapon_3;
        }
        return indexOfWeapon_1;
    }

    // The change weapon button: gun, laser, missile, then the gun again.
    void NextWeapon()
    {
        typeOfWeapon = typeOfWeapon % 3 + 1;
        ChangeWeapon(role.roleId);
    }

    /// <summary>
    /// Puts the emitters of the current weapon (its type and level) on the player's EmitPoint
    /// children and shows its icon on the HUD of player roleID.
    /// </summary>
    public void ChangeWeapon(int roleID)
    {
        role.ClearEmitters(true);
        int weaponId = CurrentWeaponId();
        BarrageConfig bdc = Main.dataLoader.barrageConfigData.getBarrConfigById(WeaponBarrageId(weaponId));
        if (bdc != null)
        {
            for (int i = 0; i < bdc.configs.Count; i++)
            {
                GameObject point = EmitPoint(i + 1);
                BarrageGroup bg = bdc.configs[i];
                for (int j = 0; j < bg.Group.Count; j++)
                {
                    EmmiterConfig ec = Main.dataLoader.emmiterData.getEmmiterConfigById(bg.Group[j]);
                    if (ec != null)
                    {
                        BulletEmmiter be = point.AddComponent<BulletEmmiter>();
                        be.Init(ec, j == 0);
                        if (_emittingBullet)
                        {
                            be.StartEmmit();
                        }
                    }
                }
            }
        }
        if (MainUI.fighting != null && Main.dataLoader.weaponData.getWeaponConfigById(weaponId) != null)
        {
            if (roleID == 2)
                MainUI.fighting.P2_WeaponIcon(weaponId);
            else
                MainUI.fighting.P1_WeaponIcon(weaponId);
        }
    }

    // The barrage a weapon fires (WeaponConfig.configid).
    int WeaponBarrageId(int weaponId)
    {
        WeaponConfig wc = Main.dataLoader.weaponData.getWeaponConfigById(weaponId);
        return wc != null ? wc.configid : 0;
    }

    GameObject EmitPoint(int index)
    {
        return transform.FindChild(GameConst.strEmmiterPosName + index).gameObject;
    }

    /// <summary>
    /// Turns the weapon's emitters on or off.
    /// </summary>
    public void TogglePlayerEmitter(bool on)
    {
        _emittingBullet = on;
        BulletEmmiter[] emitters = GetComponentsInChildren<BulletEmmiter>(true);
        for (int i = 0; i < emitters.Length; i++)
        {
            if (on)
                emitters[i].StartEmmit();
            else
                emitters[i].StopEmmit();
        }
    }

    /// <summary>
    /// Turns the weapon back on shortly after a weapon change.
    /// </summary>
    public IEnumerator DelayEmitter()
    {
        yield return new WaitForSeconds(0.3f);
        if (gameObject.activeSelf && !_pauseGame)
        {
            TogglePlayerEmitter(true);
        }
    }
    #endregion

    /// <summary>
    /// Freezes (true) or frees the player: movement, timers and the weapon (a firing weapon fires
    /// again when freed).
    /// </summary>
    public void PauseAllAction(bool pause)
    {
        _pauseGame = pause;
        BulletEmmiter[] emitters = GetComponentsInChildren<BulletEmmiter>(true);
        for (int i = 0; i < emitters.Length; i++)
        {
            if (pause)
                emitters[i].StopEmmit();
            else if (_emittingBullet)
                emitters[i].StartEmmit();
        }
    }
}

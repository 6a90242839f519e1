using UnityEngine;
using System.Collections;

/// <summary>
/// Start of the program. Sits on the "Main" object beside the managers, hands them out through
/// static fields, loads the tables and the save, then shows the title.
/// </summary>
public class Main : MonoBehaviour
{
    public static ArchiveManager archiveMgr;
    public static DataLoader dataLoader;
    public static LevelController levelControl;
    public static LevelGenerator levelGen;
    public static LevelManager levelMgr;
    public static LevelClear levelClear;
    public static GamePauseManager gamePauseMgr;
    public static ItemController itemControl;
    public static GameInputController inputControl;
    public static DangbeiInterface dangbeiInterface;
    public static Localization LanguageMgr;
    public static SoundControl soundControl;
    public static TimeManager timeMgr;
    public static TKHandle tkHandle;
    public static PlatformStatistics platStat;

    void Awake()
    {
        archiveMgr = GetComponent<ArchiveManager>();
        dataLoader = GetComponent<DataLoader>();
        levelControl = GetComponent<LevelController>();
        levelGen = GetComponent<LevelGenerator>();
        levelMgr = GetComponent<LevelManager>();
        levelClear = GetComponent<LevelClear>();
        gamePauseMgr = GetComponent<GamePauseManager>();
        itemControl = GetComponent<ItemController>();
        inputControl = GetComponent<GameInputController>();
        dangbeiInterface = GetComponent<DangbeiInterface>();
        LanguageMgr = GetComponent<Localization>();
        soundControl = GetComponent<SoundControl>();
        timeMgr = GetComponent<TimeManager>();
        tkHandle = GetComponent<TKHandle>();
        platStat = GetComponent<PlatformStatistics>();
    }

    IEnumerator Start()
    {
        // A scene without the loader (the barrage design scene) only hands out its managers.
        if (dataLoader == null) yield break;
        // LoadInitData ends by starting LevelManager.LoadLevelData, which reads the save last.
        yield return StartCoroutine(dataLoader.LoadInitData());
        while (!levelMgr.EndLoadingArchive())
        {
            yield return null;
        }

        soundControl.PlayMusic(true);
        // The stage's panel starts shown so that its FightingControl starts; the title hides it.
        UIManager._instance.TransformFightingPlane(false);
        // So do the shop popup, Equipment and Game mode, which start shown for their controllers.
        MainUI.itemInformation.ItemInformationPlane(false);
        FindObjectOfType<EquipmentControl>().EquipmentPlane(false);
        FindObjectOfType<GameModeControl>().GameModePlane(false);
        UIManager._instance.TransformGameStartPlane(true, true);
        UIManager._instance.GameStartPlaneEvent(true);
    }
}

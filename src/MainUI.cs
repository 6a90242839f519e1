/*
 * Each static field gets the first component of its type found in this object's hierarchy. A field
 * is null before Awake runs, and stays null when no such panel exists. Because the fields are
 * static, a second MainUI's Awake overwrites all of them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the UI's panel controllers for quick access (MainUI.fighting, MainUI.items...). They are
/// found once under the UI root, active or not.
/// </summary>
public class MainUI : MonoBehaviour
{
    public static GameStartControl gameStart;
    public static CourseControl course;
    public static SettingControl setting;
    public static ButtonSettingControl buttonSetting;
    public static DontSaveButtonSettingControl dontSaveButtonSetting;
    public static LevelsControl levels;
    public static LevelInformationControl levelInformation;
    public static LevelExControl levelEx;
    public static ItemsControl items;
    public static ItemInformationControl itemInformation;
    public static FightingControl fighting;
    public static ResurgenceControl resur;
    public static MissionCompleteControl missionComplete;
    public static LoadingControl loading;
    public static LoginRewardControl loginReward;
    public static TutorialControl tutorial;

    void Awake()
    {
        Transform root = transform;
        gameStart = Find<GameStartControl>(root);
        course = Find<CourseControl>(root);
        setting = Find<SettingControl>(root);
        buttonSetting = Find<ButtonSettingControl>(root);
        dontSaveButtonSetting = Find<DontSaveButtonSettingControl>(root);
        levels = Find<LevelsControl>(root);
        levelInformation = Find<LevelInformationControl>(root);
        levelEx = Find<LevelExControl>(root);
        items = Find<ItemsControl>(root);
        itemInformation = Find<ItemInformationControl>(root);
        fighting = Find<FightingControl>(root);
        resur = Find<ResurgenceControl>(root);
        missionComplete = Find<MissionCompleteControl>(root);
        loading = Find<LoadingControl>(root);
        loginReward = Find<LoginRewardControl>(root);
        tutorial = Find<TutorialControl>(root);
    }

    static T Find<T>(Transform root) where T : Component
    {
        T[] all = root.GetComponentsInChildren<T>(true);
        // With no match the field is set to null instead of throwing. With several matches, the
        // first in GetComponentsInChildren's order (this object, then its descendants depth-first)
        // is used.
        return all.Length > 0 ? all[0] : null;
    }
}

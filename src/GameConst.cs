/*
 * Holds shared static settings: player position values for single and two-player modes, resource
 * folder paths, a child object name, a layer index, the level count, and Chinese UI text. All are
 * mutable static fields, not constants, so any code can change them at runtime.
 */
using UnityEngine;

public class GameConst {
	
	public static float singlePlayerY = 0.5f;
	/// <summary>
	/// It has no initializer, so it is 0 until assigned.
	/// </summary>
	public static float ori_SinglePlayerX;
	public static float des_SinglePlayerX = 0.1f;
	public static float multiplyPlayerY = 0.3f;
	public static float ori_MultiplyPlayerX;
	public static float des_MultiplyPlayerX = 0.1f;

	/// <summary>
	/// Every path ends in a slash, so a resource name can be appended directly, as in resEnemyPath
	/// + name.
	/// </summary>
	public static string resCharacterPath = "Prefabs/Characters/";
	public static string resEnemyPath = "Prefabs/Enemies/";
	public static string resWeaponPath = "Prefabs/Weapon/";
	public static string resBulletPath = "Prefabs/Bullets/";
	public static string resBGobjectPath = "Prefabs/BG/";
	public static string resBuildingPath = "Prefabs/Buildings/";
	public static string resEffectPath = "Prefabs/Effects/";
	public static string resItemPath = "Prefabs/Items/";
	public static string resSpritePath = "Prefabs/Sprites/";
	public static string resMusicPath = "Prefabs/Music/";
	public static string resSoundPath = "Prefabs/Sound/";
	public static string resBGtexturePath = "Textures/BG/";
	public static string resUITexturePath = "Textures/UI/";

	public static string strEmmiterPosName = "EmitPoint";
	/// <summary>
	/// As a mask this layer is 1 &lt;&lt; 11 = 2048, built the way GameUtils builds its raycast
	/// masks.
	/// </summary>
	public static int CollideDetectLayer = 11;
	public static int TotalLevelNumber = 20;

	/// <summary>
	/// Title and description strings pair up by prefix, one pair for each of the three upgrade
	/// options.
	/// </summary>
	public static string Fire_Up_Title = "光能升级";
	public static string Hp_Up_Title = "护甲升级";
	public static string Recover_Up_Title = "弹夹扩容";
	public static string Fire_Up_Describe = "升级后机体将获得更强大的攻击力。";
	public static string Hp_Up_Describe = "升级后机体将获得更多的护甲。";
	public static string Recover_Up_Describe = "扩容后机体将获得更多的输出时间。";
	public static string Current_Level_Label = "当前能力：";
	public static string Next_Level_Label = "下一级能力：";
	public static string Current_Number_Label = "当前数量：";
	public static string LevelUp_Label = "升级";
	public static string Buying_Label = "购买";

	/// <summary>
	/// Short status messages for failed actions such as firing or using an item.
	/// </summary>
	public static string Empty_Reload = "枪支过载，请稍后发射";
	public static string Item_Cool_Down = "道具处于冷却中";
	public static string Weapon_Level_Max = "当前武器已经最高级";
	public static string NotEnoughThunder = "光能爆弹存量不足";
}

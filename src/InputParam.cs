/*
 * Shared input tuning constants, plus two plain payload classes: JoyParam carries a stick event's
 * joystick name, type, value, cooldown and JoyEvent, and ButtonParam carries a joystick and button
 * name with its ButtonEvent.
 */
using UnityEngine;

public class InputParam
{
    public static int MAIN_JOY = 0;             //手柄
    /// <summary>
    /// Thirteen buttons, which matches Button0 to Button12 in each AxisAndButton set.
    /// </summary>
    public static int ButtonNumber = 13;
    public static string ButtonPre = "Button";
    public static string AxisPreX = "axisX";
    public static string AxisPreY = "axisY";
    public static float Min_Axis = 0.2f;        //摇杆滤波
    public static float Mid_Axis = 0.6f;
    public static float Min_Axis_Pad = 0.9f;        //方向键滤波
    public static float Max_AntiAxis_pad = 0.3f;
    public static float Pad_CD_Time = 0.5f;

    public static int PAD_JOY = 1;
    public static int SECOND = 2;
}

/// <summary>
/// 摇杆事件参数
/// </summary>
public class JoyParam
{
    public string joystick;
    public int type;
    public Vector2 value;
    public JoyEvent jeEvent;
    public float cdTime;
}

/// <summary>
/// 按钮事件参数
/// </summary>
public class ButtonParam
{
    public string joystick;
    public string button;

    public ButtonEvent beEvent;
}

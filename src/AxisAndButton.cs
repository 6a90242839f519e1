/*
 * Static input name strings grouped into three button sets, two axis sets and a set of remote
 * keys, all read through the class name. Each button set holds thirteen names, Button0 to
 * Button12, which matches InputParam.ButtonNumber and InputParam.ButtonPre. The fields are not
 * readonly, so any code may reassign them at runtime.
 */
using UnityEngine;

public class AxisAndButton 
{

    public static string A = "Button0";
    public static string B = "Button1";
    public static string X = "Button2";
    public static string Y = "Button3";
    public static string L1 = "Button4";
    public static string R1 = "Button5";
    public static string L2 = "Button6";
    public static string R2 = "Button7";
    public static string LeftStick = "Button8";
    public static string RightStick = "Button9";
    public static string Start = "Button10";
    public static string Select = "Button11";
    public static string Mi = "Button12";

    /// <summary>
    /// Second button set: the same thirteen names as the first with an "a" suffix, so A_1 is
    /// "Button0a".
    /// </summary>
    public static string A_1 = "Button0a";
    public static string B_1 = "Button1a";
    public static string X_1 = "Button2a";
    public static string Y_1 = "Button3a";
    public static string L1_1 = "Button4a";
    public static string R1_1 = "Button5a";
    public static string L2_1 = "Button6a";
    public static string R2_1 = "Button7a";
    public static string LeftStick_1 = "Button8a";
    public static string RightStick_1 = "Button9a";
    public static string Start_1 = "Button10a";
    public static string Select_1 = "Button11a";
    public static string Mi_1 = "Button12a";

    /// <summary>
    /// Third button set, suffix "b"; the index digit still runs 0 to 12 in the same order as the
    /// first set.
    /// </summary>
    public static string A_2 = "Button0b";
    public static string B_2 = "Button1b";
    public static string X_2 = "Button2b";
    public static string Y_2 = "Button3b";
    public static string L1_2 = "Button4b";
    public static string R1_2 = "Button5b";
    public static string L2_2 = "Button6b";
    public static string R2_2 = "Button7b";
    public static string LeftStick_2 = "Button8b";
    public static string RightStick_2 = "Button9b";
    public static string Start_2 = "Button10b";
    public static string Select_2 = "Button11b";
    public static string Mi_2 = "Button12b";


    /// <summary>
    /// Axis names are InputParam.AxisPreX or AxisPreY followed by a digit: 0 for the axisX/axisY
    /// pair, 1 for the pad pair, 2 for the axisRX/axisRY pair.
    /// </summary>
    public static string axisX = "axisX0";
    public static string axisY = "axisY0";
    public static string padX= "axisX1";
    public static string padY = "axisY1";
    public static string axisRX = "axisX2";
    public static string axisRY = "axisY2";

    /// <summary>
    /// Second axis set appends a "1" after that digit, so padX_1 is "axisX11" rather than "axisX1".
    /// </summary>
    public static string axisX_1 = "axisX01";
    public static string axisY_1 = "axisY01";
    public static string padX_1 = "axisX11";
    public static string padY_1 = "axisY11";
    public static string axisRX_1 = "axisX21";
    public static string axisRY_1 = "axisY21";


    /// <summary>
    /// Remote names carry no index and no set suffix.
    /// </summary>
    public static string Remote_Up = "RemoteUp";
    public static string Remote_Down = "RemoteDown";
    public static string Remote_Left = "RemoteLeft";
    public static string Remote_Right = "RemoteRight";
    public static string Remote_Enter = "RemoteEnter";
    public static string Remote_Escape = "RemoteEscape";
    public static string Remote_Menu = "RemoteMenu";


}

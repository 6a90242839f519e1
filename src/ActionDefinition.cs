/*
 * Named values for the common animator's integer state parameter, from 0 (Normal) to 5 (Turn).
 */
using UnityEngine;

public class ActionDefinition {

    public static int Common_Normal = 0;
    public static int Common_Up = 1;
    public static int Common_Down = 2;
    public static int Common_Front = 3;
    public static int Common_Back = 4;
    public static int Common_Turn = 5;
}

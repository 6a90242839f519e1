/*
 * Serializable record of one bullet kind: its pooled prefab, its damage share, whether the player
 * owns it, whether it stays under its emitter, and its three effect names.
 */
using System;

[Serializable]
public class BulletConfig
{
    public int id;
    public string resource = string.Empty;  //prefab name in the bullet pool
    public int type;                        //BulletTypeClass
    public float percent;                   //share of the shooter's attack
    public bool playerBullet;
    public bool parentEmit;                 //true: stays under its emitter
    public string effectEmit = string.Empty;
    public string effectHit = string.Empty;
    public string effectDestroy = string.Empty;
}

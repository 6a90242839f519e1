using System;

/// <summary>
/// The reward of one login day.
/// </summary>
[Serializable]
public class LoginConfig
{
    public int id;
    public int gold;
    public int crystal;
    public int diamond;
}

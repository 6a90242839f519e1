using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Login rewards, one row a day.
/// </summary>
[Serializable]
public class LoginData : ScriptableObject
{
    public List<LoginConfig> allLoginData = new List<LoginConfig>();
}

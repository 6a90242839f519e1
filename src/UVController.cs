using UnityEngine;

/// <summary>
/// Sits on an effect. reStart is a flag the effect's spawners set on every spawn of the effect.
/// </summary>
public class UVController : MonoBehaviour
{
    public bool reStart;
}

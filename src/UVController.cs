using UnityEngine;

/// <summary>
/// Scrolls the texture offset of this effect by speed (offset units a second), wrapping at 1.
/// reStart puts the offset back to zero on the next frame; every spawn of the effect sets it.
/// </summary>
public class UVController : MonoBehaviour
{
    public Vector2 speed;

    public bool reStart;

    public Vector2 offset;

    void Update()
    {
        if (reStart)
        {
            reStart = false;
            offset = Vector2.zero;
        }
        else
        {
            offset += speed * Time.deltaTime;
            offset.x -= Mathf.Floor(offset.x);
            offset.y -= Mathf.Floor(offset.y);
        }
    }
}

/*
 * Attaches one public float, interval, to a GameObject as component data.
 */
using UnityEngine;

public class DialogeIntervalData : MonoBehaviour {

    public float interval;
}

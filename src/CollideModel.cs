using UnityEngine;

public class CollideModel : MonoBehaviour {
    public float radius;

	// Use this for initialization
	void Start () {
        // The radius is scaled once, by X only, in Start; scaling the object later or on other
        // axes does not change the hit circle.
        radius *= gameObject.transform.lossyScale.x;	
	}
}

using UnityEngine;

public class BackGroundBuilding:MonoBehaviour {
	public  float angle;
	public  float time;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins equally about all three axes; time scales the speed, and deltaTime makes it
		// frame-rate independent.
		transform.Rotate(new Vector3(angle,angle,angle)*time*Time.deltaTime);
	}
}

/*
 * Looks up the scene object named Equipment in Start, then shows or hides it on request.
 */
using UnityEngine;

public class EquipmentControl : MonoBehaviour {

    // Use this for initialization
    GameObject equipment;

    void Start () {

        equipment = GameObject.Find("Equipment");
	
	}

    //关闭或开启界面
    public void EquipmentPlane(bool _isActive)
    {
        equipment.SetActive(_isActive);
    }
	
}

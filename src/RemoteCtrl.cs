/*
 * Polls input every frame and passes a fixed string to Remote for each direction button, Escape
 * and a key given by raw code that went down this frame. The checks are independent, so several
 * can fire in one frame.
 */
using UnityEngine;

//万能遥控
public class RemoteCtrl : MonoBehaviour {


	public RemoteCtrl() {}


    public void Remote(string msg)
    {




    }

    public void Update()
    {
        if (Input.GetButtonDown("UP"))
        {
            Remote("UP");
        }
        if (Input.GetButtonDown("LEFT"))
        {
            Remote("LEFT");
        }
        if (Input.GetButtonDown("RIGHT"))
        {
            Remote("RIGHT");
        }
        if (Input.GetButtonDown("DOWN"))
        {
            Remote("DOWN");
        }
        if (Input.GetKeyDown((KeyCode)10))
        {
            Remote("queding");
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Remote("Escape");
        }
    }
}

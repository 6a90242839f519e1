/*
 * Reports to the player controller, by this object's name, when the object starts and stops being
 * rendered.
 */
using UnityEngine;

public class BorderController : MonoBehaviour {

    public bool isActive;

    public bool isDead;

    float currTime;

    float lastTime;

    public PlayerController playerCtrl;

    // Use this for initialization
    void Start () {
        isActive = false;

        isDead = false;

        currTime = lastTime = 0.0f;
    }
	
	// Update is called once per frame
	void Update () {

        if (!isActive)
        {
            if (currTime != lastTime)
            {
                isActive = true;
                playerCtrl.UpdateBorderStatus(this.gameObject.name, true);
                isDead = false;              
              
            }
        }
        else
        {
            if (!isDead && currTime == lastTime)
            {
                isDead = true;
                playerCtrl.UpdateBorderStatus(this.gameObject.name, false);

                isActive = false;
            }
        }
        lastTime = currTime;
    }

    /// <summary>
    /// Unity calls this for each camera that will render the object, so currTime only changes on
    /// frames where it is visible. Update treats a change since the last frame as becoming visible
    /// and no change as having left view, and reports each change once.
    /// </summary>
    void OnWillRenderObject()
    {
        currTime = Time.time;
    }

    
}

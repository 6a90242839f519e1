/*
 * Scrolls a row of three child buildings left at the shared BC.speed and loops them. Once a
 * building's x is below BC.posx minus its world x scale, it is placed right after the building
 * ahead of it in the ring, at height BC.posy and the container's z.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour {

    Transform first_Building;
    Transform second_Building;
    Transform third_Building;

    /// <summary>
    /// Static, so one config is shared by every BuildingController.
    /// </summary>
    public static BuildingConfig bc;

    public bool _pauseGame;

    // Use this for initialization
    void Start() {

        first_Building = transform.GetChild(0);
        second_Building = transform.GetChild(1);
        third_Building = transform.GetChild(2);
    }
	
	// Update is called once per frame
	void Update () {
        if (!_pauseGame)
        {
            transform.Translate(Vector3.left * BC.speed * Time.deltaTime);

            // Each building's world x scale serves as its width. The checks run in order, so the
            // first may move after the third, and then the second after the just-moved first.
            if (first_Building.position.x < BC.posx - first_Building.lossyScale.x)
            {
                first_Building.position = new Vector3(third_Building.position.x + third_Building.lossyScale.x,
                                                        BC.posy, this.transform.position.z);
            }

            if (second_Building.position.x < BC.posx - second_Building.lossyScale.x)
            {
                second_Building.position = new Vector3(first_Building.position.x + first_Building.lossyScale.x,
                                                        BC.posy, this.transform.position.z);
            }

            if (third_Building.position.x < BC.posx - third_Building.lossyScale.x)
            {
                third_Building.position = new Vector3(second_Building.position.x + second_Building.lossyScale.x,
                                                        BC.posy, this.transform.position.z);
            }
        }
    }


    public static BuildingConfig BC
    {
        get
        {
            return bc;
        }

        set
        {
            bc = value;
        }
    }

    void OnDisable()
    {
        //冻结取消
        Main.gamePauseMgr.RemoveBuilding();
    }
}

/*
 * Scrolls one background building sprite left at speed and recycles it when its x reaches desPosx.
 * A single building jumps back to oriPos, and others jump right by offset_Num sprite widths. It
 * registers with the pause manager in Start and unregisters in OnDisable; while _pauseGame is set
 * it stays still.
 */
using UnityEngine;

public class BackGroundBuildingController : MonoBehaviour {

    BackGroundConfig bc;

    float width;

    public bool single;
    public int index;

    Transform _myTransform;

    public Transform lastBgbc; 

    public int offset_Num;
    public Vector3 oriPos;
    public float desPosx;
    public float speed;

    public bool _pauseGame;
    // Use this for initialization
    void Start () {
        // Width in world units is the texture's pixel width times 0.01; for example, 512 pixels
        // gives 5.12.
        width = GetComponent<SpriteRenderer>().sprite.texture.width * 0.01f;
        _myTransform = this.transform;
        bc = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.archiveMgr.currArchive.levelArc.updateLevelID);

        //背景注册暂停
        Main.gamePauseMgr.RegistBackGroundBuilding(this);
    }
	
	// Update is called once per frame
	void Update () {
        if (!_pauseGame)
        {
            if (_myTransform.position.x <= desPosx)
            {
                if (single)
                {
                    _myTransform.position = oriPos;
                }
                else
                {
                    // With width 5.12 and offset_Num 3, the building moves 15.36 to the right; the
                    // usual leftward step is still applied in the same frame.
                    _myTransform.position = new Vector3(_myTransform.position.x + width * offset_Num, _myTransform.position.y, _myTransform.position.z);
                }
            }

            _myTransform.Translate(Vector3.left * speed * Time.deltaTime);
        }
        
    }

    public void GetLastBgb()
    {
        // The object's name must be a number; it is read as a 1-based position, and the row sizes
        // come from bgbNum. Each building points at the one before it in its row, and the first
        // wraps to the last: with bgbNum {3, 4}, building 1 gets 3, 2 gets 1, 4 gets 7 and 5 gets
        // 4. Names beyond both rows leave lastBgbc unchanged. bc is loaded in Start, so this needs
        // Start to have run.
        int index = int.Parse(this.name) - 1;
        //最前面的建筑
        if (index >= 0 && index < bc.bgbNum[0])
        {
            if (index == 0)
            {
                lastBgbc = Main.levelGen.Level.FindChild(bc.bgbNum[0].ToString()).transform;
            }
            else
            {
                lastBgbc = Main.levelGen.Level.FindChild(index.ToString()).transform;
            }
        }
        else if (index >= bc.bgbNum[0] && index < bc.bgbNum[1]+bc.bgbNum[0])
        {
            if (index == bc.bgbNum[0])
            {
                lastBgbc = Main.levelGen.Level.FindChild((bc.bgbNum[0]+bc.bgbNum[1]).ToString()).transform;
            }
            else
            {
                lastBgbc = Main.levelGen.Level.FindChild(index.ToString()).transform;
            }
            
        }
    }

    void OnDisable()
    {
        //背景注销暂停

        Main.gamePauseMgr.RemoveBackGroundBuilding(this);
    }
}

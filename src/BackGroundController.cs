/*
 * Scrolls a strip of three child background tiles left and loops them. When a tile's x reaches
 * minus one and a half tile widths, it is moved one width to the right of another tile.
 */
using UnityEngine;

public class BackGroundController : MonoBehaviour {

    Transform[] backGround;

    float backGroundTextureWidth;

    static BackGroundConfig bc;

    public float depth;
    public float speed;

    public bool _pauseGame;
    void Awake()
    {
        backGround = new Transform[3];
        
    }
    // Use this for initialization
    void Start () {
        backGround[0] = this.transform.GetChild(0);
        backGround[1] = this.transform.GetChild(1);
        backGround[2] = this.transform.GetChild(2);

        // Sprite width in world units: the texture's pixel width times 0.01.
        backGroundTextureWidth = backGround[0].GetComponent<SpriteRenderer>().sprite.texture.width * 0.01f;
    }
	
	// Update is called once per frame
	void Update () {

        if (!_pauseGame)
        {
            this.transform.Translate(Vector3.left * speed * Time.deltaTime);

            // With a width of 10 the limit is -15. Tile 0 is placed after tile 2, tile 1 after
            // tile 0 and tile 2 after tile 1. The checks run in this order, so a tile can be
            // placed after one moved earlier in the same frame. y is reset to 0 and z to depth.
            if (backGround[0].position.x <= -(backGroundTextureWidth + backGroundTextureWidth * 0.5f))
            {
                backGround[0].position = new Vector3(backGround[2].position.x + backGroundTextureWidth, 0, depth);
            }
            if (backGround[1].position.x <= -(backGroundTextureWidth + backGroundTextureWidth * 0.5f))
            {
                backGround[1].position = new Vector3(backGround[0].position.x + backGroundTextureWidth, 0, depth);
            }
            if (backGround[2].position.x <= -(backGroundTextureWidth + backGroundTextureWidth * 0.5f))
            {
                backGround[2].position = new Vector3(backGround[1].position.x + backGroundTextureWidth, 0, depth);
            }
        }
    }

    void OnDisable()
    {

        Main.gamePauseMgr.RemoveBackGround();
    }
}

using UnityEngine;

/// <summary>
/// Slides the object along world +X at speed units per second once StartMove is called; nothing
/// here stops it.
/// </summary>
public class LevelMove : MonoBehaviour {

    public bool flag;
    public float speed = 2f;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update()
    {
        if (flag)
        {
            transform.position += Time.deltaTime * speed * new Vector3(1, 0, 0);
        }
    }

    public void StartMove()
    {
        flag = true;
    }


}

/*
 * Drives two animators for a role: the Animator on this object through its integer state
 * parameter, and the Animator on a child named root through named integer parameters for attacks
 * and special actions.
 */
using UnityEngine;
using System.Collections;

public class ActionController : MonoBehaviour {

    Animator CommonAnimator;
    Animator RootAnimator;

    public float layerWeight;

    public string attackName = string.Empty;
    public int attackValue = -1;

    // Use this for initialization
    void Start () {
        CommonAnimator = GetComponent<Animator>();

        // GetComponentsInChildren includes this object; if several objects are named root, the
        // last one found is kept.
        foreach (Animator anim in this.gameObject.GetComponentsInChildren<Animator>())
        {
            if (anim.gameObject.name == "root")
            {
                RootAnimator = anim;
            }
        }

    }
    
    /// <summary>
    /// Lazy lookup, so SetSpecialAction works even when it is called before Start has run.
    /// </summary>
    void getRoot()
    {
        if (RootAnimator != null)
        {
            return;
        }

        foreach (Animator anim in this.gameObject.GetComponentsInChildren<Animator>())
        {
            if (anim.gameObject.name == "root")
            {
                RootAnimator = anim;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void SetCommonAction(int state)
    {
        if (CommonAnimator == null)
        {
            CommonAnimator = GetComponent<Animator>();
        }
        if (CommonAnimator != null)
        {
            CommonAnimator.SetInteger("state", state);
        }

    }

    public int GetCommonAction()
    {
        return CommonAnimator.GetInteger("state");
    }

    public void SetAttackAction()
    {
        // attackValue starts at -1, so nothing is sent until a name and a value of 0 or more have
        // been assigned.
        if (RootAnimator != null && attackName != string.Empty
            && attackValue >= 0)
        {
            RootAnimator.SetInteger(attackName, attackValue);
        }
    }

    public void ShadeCamera(float time)
    {
        CommonAnimator.SetInteger("state", 1);
        // Sets state to 1 and returns it to 0 after time seconds of scaled time; a second call
        // before then lets the earlier coroutine reset it early.
        StartCoroutine(Delay(time));
    }

    public void SetSpecialAction(string param,int value)
    {
        getRoot();
        if (RootAnimator != null)
        {
            RootAnimator.SetInteger(param, value);
        }
    }

    IEnumerator Delay(float time)
    {
        yield return new WaitForSeconds(time);
        CommonAnimator.SetInteger("state", 0);
    }
}

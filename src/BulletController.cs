/*
 * Applies a bullet's hits to roles according to its type. A Normal bullet damages the target once
 * unless the target is safe from all damage, may trigger the effect of an ItemController on the
 * bullet, spawns the hit effect and then ends itself through Deading(true). A Multi bullet keeps
 * hitting, but damages each role only once while that role is in hitList; notHitSomething takes a
 * role out again so it can be hit anew. Attack and hit effect come from the RoleController on the
 * same object.
 */
using UnityEngine;
using System.Collections.Generic;


public class BulletController : MonoBehaviour {

    public int type;

    public string effectEmit;

    public string effectHit;

    public string effectDestroy;

    RoleController roleCtrl;

    public RoleController hitRole;

    /// <summary>
    /// Roles a Multi bullet has already damaged; Reset empties it.
    /// </summary>
    private List<RoleController> hitList = new List<RoleController>();
    // Use this for initialization
    void Start () {
        roleCtrl = gameObject.GetComponent<RoleController>();
    }

    public void Reset()
    {
        hitList.Clear();
    }

    public void init(BulletConfig bc)
    {
        type = bc.type;
        effectEmit = bc.effectEmit;
        effectHit = bc.effectHit;
        effectDestroy = bc.effectDestroy;

        // Fetched again here, so the bullet works if init runs before Start.
        roleCtrl = gameObject.GetComponent<RoleController>();
    }

    public void notHitSomething(RoleController rc)
    {
        if (type == BulletTypeClass.Multi)
        {
            if (rc != null)
            {
                if (hitList.Contains(rc))
                {
                    hitList.Remove(rc);
                }
            }
        }
    }

    public void HitSomething(RoleController rc)
    {
        if (type == BulletTypeClass.Normal)
        {
            if (!rc._safeFromAllDamage)
            {
                rc.getDamage(roleCtrl.attack);

                
                if (rc != null && GetComponent<ItemController>() != null)
                {
                    ItemController ic = GetComponent<ItemController>();
                    // The item's config is fetched again by its own id before the effect is played
                    // for the hit role's id.
                    ic.GetItemConfig(Main.dataLoader.itemData.getItemConfigById(ic.ic.id));
                    ic.ItemActPlayEffect(rc.roleId);
                }
            }
            GameObject childob = Main.dataLoader.EmitEffect(roleCtrl.hitEff);

            if (childob != null)
            {
                childob.transform.position = this.transform.position;
            }
            // Recorded even when the target was safe and took no damage.
            hitRole = rc;
            
            roleCtrl.Deading(true);
        }
        else if (type == BulletTypeClass.Multi)
        {
            // A role already in hitList is skipped, so neither the effect nor the damage is
            // repeated.
            foreach (RoleController rrc in hitList)
            {
                if (rrc == rc)
                {
                    return;
                }
            }

            GameObject childob = Main.dataLoader.EmitEffect(roleCtrl.hitEff);

            if (childob != null)
            {
                childob.gameObject.transform.position = this.gameObject.transform.position;
            }

            hitList.Add(rc);
            rc.getDamage(roleCtrl.attack);
        }
    }
    


}


/// <summary>
/// Integer codes for BulletController.type; HitSomething acts only on Normal and Multi.
/// </summary>
public class BulletTypeClass
{
    public static int Normal = 0;
    public static int Multi = 1;
    public static int Laser=2;
    public static int bomb=3;
}

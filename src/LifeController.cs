/*
 * Ends a role's life by calling its controller's Deading when a configured lifetime elapses, or
 * when the object stops being rendered after having been seen. Rendering is detected by
 * OnWillRenderObject stamping a time, which Update compares with the previous frame's stamp.
 * Bullets never rendered are removed after a fixed ten seconds.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 角色生命控制类
/// 1.设置角色的生命时间
/// 2.角色的可见性
/// </summary>
public class LifeController : MonoBehaviour
{
    /// <summary>
    /// Measured with realtimeSinceStartup, so time scaling does not stretch lifetimes.
    /// </summary>
    private float startLifeTime;
    public bool isActive;
    public bool isDead;
    /// <summary>
    /// Set by OnWillRenderObject and compared with lastTime, the value saved by the previous
    /// Update; equal values mean no render in between.
    /// </summary>
    private float currTime;
    private float lastTime;
    public RoleController roleCtrl;	// 角色控制
	public float configLifeTime;    // 配置生命时间

	// 子弹最大生命时间，防止子弹在屏幕无限飞下去
	static float bulletLifeTime = 10;

    // Use this for initialization
    void Start()
    {
        this.startLifeTime = Time.realtimeSinceStartup;
        this.isActive = false;
        this.isDead = false;
        this.currTime = this.lastTime = 0;
    }

    /// <summary>
    /// Restarts the lifetime clock and visibility tracking, as Start does.
    /// </summary>
    public void Reset()
    {
        this.startLifeTime = Time.realtimeSinceStartup;
        this.isActive = false;
        this.isDead = false;
        this.currTime = this.lastTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // 配置时间且到达生命时间时
        if (configLifeTime > 0 && (this.startLifeTime + configLifeTime) < Time.realtimeSinceStartup)
        {
            roleCtrl.Deading(false);
        }

        // 首次未显示时
        if (!this.isActive)
        {
            // 显示了则激活
            if (this.currTime != lastTime)
            {
                this.isActive = true;
            }

			// 子弹生命时间到达，直接删除自身
			if (roleCtrl.collideCtrl != null && roleCtrl.collideCtrl.type == ColliderType.Bullet 
                && (this.startLifeTime + bulletLifeTime) < Time.realtimeSinceStartup)
			{
				roleCtrl.Deading(false);
			}
        }
        // 被激活且不显示则死亡
        else if (!this.isDead && currTime == lastTime)
        {
            this.isDead = true;
            roleCtrl.Deading(false);
        }

        this.lastTime = currTime;
    }

    /// <summary>
    /// 是否显示
    /// </summary>
    void OnWillRenderObject()
    {
        this.currTime = Time.time;
    }

	public void setLifeTime(float time)
	{
		configLifeTime = time;
	}

    public void setRoleCtrl(RoleController rc)
    {
        roleCtrl = rc;
    }
}

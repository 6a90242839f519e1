/*
 * Runs an enemy's scripted behaviour as a chain of phases read from AI config tables. InitAI looks
 * up a phase and StartProcessAI applies it: it sets up ObjMove from a move config, sets animator
 * parameters through ActionController, and replaces the BulletEmmiter components in the children
 * with the emitters listed in the phase's barrage config. Each frame Update checks whether the
 * role's hp has fallen to the phase's threshold or the phase's time has run out, and then calls
 * InitAI with the next phase id. Time is measured with Time.realtimeSinceStartup, so a pause is
 * handled by shifting the phase start by the paused span.
 */
using UnityEngine;

public class AIController : MonoBehaviour {

    /// <summary>
    /// Config of the phase now running; Update reads its hp threshold, duration and the two next
    /// ids from it.
    /// </summary>
    AIConfig currAIData;
    ObjMove moveComp;

    RoleController roleCtrl;

    ActionController actionCtrl;

    /// <summary>
    /// Real time at which the current phase began; it stays zero until the first phase starts,
    /// which keeps Update idle.
    /// </summary>
    float aiStartTime;

    /// <summary>
    /// Update reads a nonzero value as the real time a pause began; it adds the paused span to
    /// aiStartTime and then clears it.
    /// </summary>
    public float intervalStartTime = 0;

    /// <summary>
    /// While true, Update skips everything, so neither the hp rule nor the time rule can switch
    /// phase.
    /// </summary>
    public bool _pauseGame;

    void Start()
    {
        roleCtrl = this.gameObject.GetComponent<RoleController>();
    }

    // Update is called once per frame
    void Update () {
        if (!_pauseGame)
        {
            if (aiStartTime > 0 && currAIData != null)
            {
                if (intervalStartTime > 0)
                {
                    // Example: the phase started at 10, the pause began at 12 and play resumes at
                    // 15, so aiStartTime becomes 13 and a 5 second phase ends at 18 instead of 15.
                    aiStartTime += Time.realtimeSinceStartup - intervalStartTime;

                    intervalStartTime = 0;
                }

                // currAIData.hp works as a fraction of max hp: with maxHp 1000 and hp 0.4 the
                // switch to nextHpId happens once hp is 400 or less. This check runs before the
                // timer, so it wins when both hold.
                if (currAIData.hp > 0 && currAIData.nextHpId > 0 && (roleCtrl.maxHp * currAIData.hp >= roleCtrl.hp))
                {
                    InitAI(currAIData.nextHpId);

                    intervalStartTime = 0;
                }
                else if (aiStartTime + currAIData.time <= Time.realtimeSinceStartup)
                {
                    // Reached when the phase has lasted its time in real seconds since
                    // aiStartTime; the chain then continues with the phase's next id.
                    InitAI(currAIData.next);

                    intervalStartTime = 0;
                }
            }
        }
	}

    /// <summary>
    /// Switches to phase id. If no config exists for id, currAIData keeps the value null from the
    /// lookup, and Update then switches no phase until the next InitAI.
    /// </summary>
    public void InitAI(int id)
    {
        //开始记时引导对话
        if(id == 9999 && MainUI.tutorial.GetCurDialogeId() == 0){
            // For two particular phase ids, and only while the tutorial is at a matching dialogue
            // id, the tutorial dialogue is shown before the phase starts.
            UIManager._instance.TutorialAppearDialoge(MainUI.tutorial.CurLevGenTick);
        }else if(id == 9998 && MainUI.tutorial.GetCurDialogeId()==12){
            UIManager._instance.TutorialAppearDialoge(MainUI.tutorial.CurLevGenTick);
        }
        // These components are fetched again on every call, so StartProcessAI and HandleActionInfo
        // depend on InitAI having run first.
        moveComp = this.gameObject.GetComponent<ObjMove>();

        actionCtrl = this.gameObject.GetComponent<ActionController>();

        currAIData = Main.dataLoader.aiData.getAIConfigById(id);

        if (currAIData != null)
        {
            StartProcessAI();
        }


        
    }

    void StartProcessAI()
    {
        // Restarting the clock here gives every phase its full duration, whichever rule caused the
        // switch.
        aiStartTime = Time.realtimeSinceStartup;
        //如果需要移动
        if (currAIData.moveid != 0)
        {
            MoveConfig mc = Main.dataLoader.moveData.getMoveConfigByID(currAIData.moveid);
            try
            {
                moveComp.InitialSpeed = mc.speed;
            }
            catch
            {
                Debug.Log("hehe");
            }
            //目标Move设置
            if (mc.objMove)
            {
                // For aimed moves the start angle points at the player at this moment; this class
                // does not update it later.
                moveComp.InitialAngle = getPlayerAngle();
            }
            else
            {
                moveComp.InitialAngle = mc.angular;
            }

            moveComp.objMove = mc.objMove;

            moveComp.InitialDirection = mc.direction;

            moveComp.Acceleration = mc.acceleration;
            moveComp.accAngle = Quaternion.Euler(0, 0, mc.accAngle);
            // The unit x vector is rotated about z by accAngle and scaled by acceleration;
            // accAngle 90 with acceleration 2 gives (0, 2, 0).
            moveComp.cathAcceleration = Vector3.Normalize(moveComp.accAngle * new Vector3(1, 0, 0)) * mc.acceleration;
            moveComp.InFlyTime = mc.flyTime;

            moveComp.KeepStopTime = mc.stopTime;
            // A positive noAngleMove is cast straight to ObjMove.Direction, so table values must
            // match that enum.
            if (mc.noAngleMove > 0)
            {
                moveComp.NotAngleSpeed = true;
                moveComp.MoveOnDirection = (ObjMove.Direction)mc.noAngleMove;
            }
            else
            {
                moveComp.NotAngleSpeed = false;
            }
            
            moveComp.BeginMove();


        }

        //如果需要动画
        if (currAIData.aniState != string.Empty)
        {
            // The gate tests aniState, but the value sent is commonState, which goes to the
            // animator's integer state parameter.
            actionCtrl.SetCommonAction(currAIData.commonState);
        }

        //如果需要攻击
        if (currAIData.aniAttack != string.Empty)
        {
            HandleActionInfo();
        }

        //如果需要开弹幕
        SetupBarrageConfig();
    }

    //处理动画信息
    void HandleActionInfo()
    {
        //处理攻击方式
        actionCtrl.attackName = currAIData.aniAttack;
        // Stored for ActionController.SetAttackAction, which applies them to the root animator
        // later.
        actionCtrl.attackValue = currAIData.attackValue;

        if (currAIData.aniState != string.Empty)
        {
            actionCtrl.SetSpecialAction(currAIData.aniState,currAIData.aniValue);
        }
    }

    void SetupBarrageConfig()
    {
        // Before new emitters are added, moving emitters handle their remaining bullets, and each
        // old BulletEmmiter is taken out of the time manager, has its effect returned to the pool
        // and is destroyed, so one phase's barrage does not stack on the previous one.
        MovingEmitter[] m_emiters = this.gameObject.GetComponentsInChildren<MovingEmitter>();

        for (int i = 0; i < m_emiters.Length; i++)
        {
            m_emiters[i].DealLeastBullet();
        }

        BulletEmmiter[] emiters = this.gameObject.GetComponentsInChildren<BulletEmmiter>();

        //清除掉之前效果
        for (int i = 0; i < emiters.Length; i++)
        {
            //清掉管理器中的
            Main.timeMgr.removeComponent(emiters[i]);

            //清除掉之前的效果
            if (emiters[i].effect != null)
            {
                Main.dataLoader.effectPool.Despawn(emiters[i].effect.transform);
                emiters[i].effect = null;
            }
            Destroy(emiters[i]);
        }

        // bdc is used without a null check, so every phase needs a barrage config for its
        // configid.
        BarrageConfig bdc = Main.dataLoader.barrageConfigData.getBarrConfigById(currAIData.configid);
        for (int i = 0; i < bdc.configs.Count; i++)
        {
            // Groups map to child objects by a 1-based suffix: configs[0] goes to the child named
            // strEmmiterPosName plus "1". A missing child or a missing emitter config skips that
            // entry.
            GameObject ob = GameUtils.getChildByName(this.gameObject, GameConst.strEmmiterPosName + (i + 1).ToString());
            if (ob != null)
            {
                BarrageGroup bg = bdc.configs[i];
                for (int j = 0; j < bg.Group.Count; j++)
                {
                    EmmiterConfig ec = Main.dataLoader.emmiterData.getEmmiterConfigById(bg.Group[j]);
                    if (ec != null)
                    {
                        BulletEmmiter be = ob.AddComponent<BulletEmmiter>();
                        // Only the first emitter of each group is initialised with true.
                        if (j == 0)
                        {
                            be.Init(ec, true);
                        }
                        else
                        {
                            be.Init(ec, false);
                        }
                        be.StartEmmit();
                    }
                    
                }
            }
        }




    }

    float getPlayerAngle()
    {

        // Direction to the player, flattened to the xy plane; its angle is measured against the
        // negative x axis.
        Vector3 player_emmiter = Main.levelControl.GetPlayer().transform.position - this.gameObject.transform.position;
        player_emmiter.z = 0;
        Vector3 v_x = new Vector3(-1, 0, 0);
        //求夹角cos
        float angle = Mathf.Acos(Vector3.Dot(player_emmiter.normalized, v_x.normalized)) * 180 / Mathf.PI;

        // Acos gives 0 to 180, and since v_x has no y part, this test asks whether the player is
        // above. The result is in degrees counterclockwise from +x: a player above gives 90, left
        // gives 180, below gives 270 and right gives 360.
        if (v_x.normalized.y < player_emmiter.normalized.y)
        {
            angle = 180 - angle;
        }
        else
        {
            angle = 180 + angle;
        }

        return angle;

    }

    void OnDisable()
    {
        // Unregisters this enemy from the pause manager when the object is disabled.
        Main.gamePauseMgr.RemoveEnemies(this);
    }

}

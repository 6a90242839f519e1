/*
 * Loads the game's configuration tables from asset bundles at startup, builds the object pools a
 * level uses, and hands out pooled effects, items, bullets and enemies with their state reset.
 * LoadInitData is a coroutine that fetches the bundles one after another, keeps each main asset in
 * a public field, loads the prefab folders and finally asks the level manager to load level data.
 * InitialLevelConfig must run before any spawn. It replaces the PoolManager object and fills the
 * four named spawn pools, either from the stage's pool table or with fixed defaults. The Emit and
 * Create methods then spawn from those pools by prefab name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataLoader : MonoBehaviour
{
    /// <summary>
    /// Each table field stays null until LoadInitData reaches its bundle, and the loads run in
    /// sequence, so code must not read them before the coroutine finishes.
    /// </summary>
    public MoveData moveData;

    public MonsterData monsterData;

    public AIData aiData;

    public BarrageConfigData barrageConfigData;

    public EmmiterData emmiterData;

    public BulletMoveData bulletMoveData;

    public BulletData bulletData;

    public BackGroundData backGroundData;

    public BuildingData buildingData;

    public ItemData itemData;

    public DropData dropData;

    public MovingEmitterData movingEmitterData;

    public PlayerData playerData;

    public WeaponData weaponData;

    public GradeData gradeData;

    public ShopData shopData;

    public LoginData loginData;

    /// <summary>
    /// InitialLevelConfig reads this table through Main.dataLoader to turn a stage's pool ids into
    /// PoolConfig sizes.
    /// </summary>
    public PoolData poolData;

    //********************************
    public Object[] allEffects;

    /// <summary>
    /// LoadInitData first fills these prefab arrays from whole resource folders. Each Create*Pool
    /// call then replaces its array, so after a level is set up each array holds only that level's
    /// prefabs, in load order.
    /// </summary>
    public Object[] allItems;

    public Object[] allBullets;

    public Object[] allMonsters;

    /// <summary>
    /// These are looked up by name in PoolManager.Pools ("Bullets", "Enemy", "Item", "Effect") by
    /// the Create*Pool methods. They stay null until then, which ClearAllPool checks for.
    /// </summary>
    public PathologicalGames.SpawnPool bulletPool;

    public PathologicalGames.SpawnPool enemyPool;

    public PathologicalGames.SpawnPool itemPool;

    public PathologicalGames.SpawnPool effectPool;

    //**************************从服务器获取配置
    public IEnumerator LoadInitData()
    {
        // File names are appended directly to this base, so it must already end with its path
        // separator.
        string szPath = GameUtils.BundleDataURL;
        WWW player = new WWW(szPath + "Player.assetbundle");
        // Yielding the WWW suspends the coroutine until the download completes, so assetBundle is
        // ready on the next line and each bundle starts only after the previous one is done.
        yield return player;
        // The as cast gives null, not an exception, when the bundle's main asset is of another
        // type.
        playerData = player.assetBundle.mainAsset as PlayerData;
        // Unload(false) frees the bundle itself but keeps assets already loaded from it, so
        // playerData stays usable after this line.
        player.assetBundle.Unload(false);

        WWW move = new WWW(szPath + "Move.assetbundle");
        yield return move;
        moveData = move.assetBundle.mainAsset as MoveData;
        move.assetBundle.Unload(false);

        WWW monster = new WWW(szPath + "Monster.assetbundle");
        yield return monster;
        monsterData = monster.assetBundle.mainAsset as MonsterData;
        monster.assetBundle.Unload(false);

        WWW ai = new WWW(szPath + "AI.assetbundle");
        yield return ai;
        aiData = ai.assetBundle.mainAsset as AIData;
        ai.assetBundle.Unload(false);

        WWW bconfig = new WWW(szPath + "BarrageConfig.assetbundle");
        yield return bconfig;
        barrageConfigData = bconfig.assetBundle.mainAsset as BarrageConfigData;
        bconfig.assetBundle.Unload(false);

        WWW emit = new WWW(szPath + "Emmiter.assetbundle");
        yield return emit;
        emmiterData = emit.assetBundle.mainAsset as EmmiterData;
        emit.assetBundle.Unload(false);

        WWW bulletmove = new WWW(szPath + "BulletMove.assetbundle");
        yield return bulletmove;
        bulletMoveData = bulletmove.assetBundle.mainAsset as BulletMoveData;
        bulletmove.assetBundle.Unload(false);

        WWW bullet = new WWW(szPath + "Bullet.assetbundle");
        yield return bullet;
        bulletData = bullet.assetBundle.mainAsset as BulletData;
        bullet.assetBundle.Unload(false);

        WWW backGround = new WWW(szPath + "BackGround.assetbundle");
        yield return backGround;
        backGroundData = backGround.assetBundle.mainAsset as BackGroundData;
        backGround.assetBundle.Unload(false);

        WWW building = new WWW(szPath + "Building.assetbundle");
        yield return building;
        buildingData = building.assetBundle.mainAsset as BuildingData;
        building.assetBundle.Unload(false);

        WWW item = new WWW(szPath + "Item.assetbundle");
        yield return item;
        itemData = item.assetBundle.mainAsset as ItemData;
        item.assetBundle.Unload(false);

        WWW drop = new WWW(szPath + "Drop.assetbundle");
        yield return drop;
        dropData = drop.assetBundle.mainAsset as DropData;
        drop.assetBundle.Unload(false);

        WWW movingEmitter = new WWW(szPath + "MovingEmitter.assetbundle");
        yield return movingEmitter;
        movingEmitterData = movingEmitter.assetBundle.mainAsset as MovingEmitterData;
        movingEmitter.assetBundle.Unload(false);

        WWW weapon = new WWW(szPath + "Weapon.assetbundle");
        yield return weapon;
        weaponData = weapon.assetBundle.mainAsset as WeaponData;
        weapon.assetBundle.Unload(false);

        WWW grade = new WWW(szPath + "Grade.assetbundle");
        yield return grade;
        gradeData = grade.assetBundle.mainAsset as GradeData;
        grade.assetBundle.Unload(false);

        WWW shop = new WWW(szPath + "Shop.assetbundle");
        yield return shop;
        shopData = shop.assetBundle.mainAsset as ShopData;
        shop.assetBundle.Unload(false);

        WWW login = new WWW(szPath + "Login.assetbundle");
        yield return login;
        loginData = login.assetBundle.mainAsset as LoginData;
        login.assetBundle.Unload(false);

        // The pool table loads last among the bundles. InitialLevelConfig needs it whenever a
        // stage names its own pools.
        WWW pool = new WWW(szPath + "Pool.assetbundle");
        yield return pool;
        poolData = pool.assetBundle.mainAsset as PoolData;
        pool.assetBundle.Unload(false);

        //加载所有预制件
        allEffects = Resources.LoadAll(GameConst.resEffectPath, typeof(GameObject));
        allBullets = Resources.LoadAll(GameConst.resBulletPath, typeof(GameObject));
        allItems = Resources.LoadAll(GameConst.resItemPath, typeof(GameObject));
        allMonsters = Resources.LoadAll(GameConst.resEnemyPath, typeof(GameObject));

        // This runs only after every table and all four prefab arrays have been assigned.
        Main.levelMgr.LoadLevelData();
    }

    /// <summary>
    /// Holds the PoolManager instance made by InitialLevelConfig. A non-null value means an earlier
    /// level's pools exist and are torn down before new ones are built.
    /// </summary>
    private GameObject poolManager = null;

    //********************************
    public void InitialLevelConfig(int levelId, int stageId)
    {
        if (poolManager != null)
        {
            // ClearAllPool despawns everything and destroys the old PoolManager object before a
            // fresh one replaces it below.
            ClearAllPool();
        }
        // The Create*Pool methods find their pools by name in PoolManager.Pools, so this object
        // has to exist before any of them run.
        poolManager = Instantiate(Resources.Load("PoolManager"), Vector3.zero, Quaternion.identity) as GameObject;

        // A positive level or stage id selects the stage table. For example (0, 0) skips it and
        // goes to the default pools, while (0, 2) still looks up the stage config.
        if (levelId > 0 || stageId > 0)
        {
            StageConfig data = Main.levelMgr.getStageConfig(levelId, stageId);

            // A zero in any of the four slots makes all four pools use the defaults. For example,
            // pool = {3, 5, 0, 2} has a zero in slot 2, so even slots 0, 1 and 3 are ignored.
            if (data.pool[0] == 0 || data.pool[1] == 0 || data.pool[2] == 0 || data.pool[3] == 0)
            {
                CreateBulletPool_1();
                CreateEnemyPool_1();
                CreateItemPool_1();
                CreateEffectPool_1();
            }
            else
            {
                // Slot 0 feeds CreateEnemyPool and slot 3 (drops) feeds CreateItemPool. Keep this
                // mapping when editing stage tables.
                PoolConfig poolEnemy = Main.dataLoader.poolData.getPoolConfigById(data.pool[0]);
                PoolConfig poolBullet = Main.dataLoader.poolData.getPoolConfigById(data.pool[1]);
                PoolConfig poolEffect = Main.dataLoader.poolData.getPoolConfigById(data.pool[2]);
                PoolConfig poolDrop = Main.dataLoader.poolData.getPoolConfigById(data.pool[3]);

                // Each PoolConfig holds parallel lists: name, initial count, maximum count and
                // keep count per prefab.
                CreateBulletPool(poolBullet.name, poolBullet.initcount, poolBullet.maxcount, poolBullet.keepcount);
                CreateEnemyPool(poolEnemy.name, poolEnemy.initcount, poolEnemy.maxcount, poolEnemy.keepcount);
                CreateItemPool(poolDrop.name, poolDrop.initcount, poolDrop.maxcount, poolDrop.keepcount);
                CreateEffectPool(poolEffect.name, poolEffect.initcount, poolEffect.maxcount, poolEffect.keepcount);
            }
        }
        else //mainGame没关卡ID和stageID 测试用
        {
            // This is the same default set the zero-slot branch uses, so both cases build
            // identical pools.
            CreateBulletPool_1();
            CreateEnemyPool_1();
            CreateItemPool_1();
            CreateEffectPool_1();
        }
    }

    /// <summary>
    /// Loads each named prefab from the effect resource folder, then adds one prefab pool per entry
    /// to the "Effect" spawn pool. initCount, maxCount and keep are read by the same index as name,
    /// so each must have at least name.Count entries. For example, names {"Hit","Boom"} with
    /// initCount {5,2} preload 5 Hit and 2 Boom instances.
    /// </summary>
    public void CreateEffectPool(List<string> name, List<int> initCount, List<int> maxCount, List<int> keep)
    {
        //Effects预置体
        allEffects = new Object[name.Count];
        for (int i = 0; i < name.Count; i++)
        {
            allEffects[i] = Resources.Load(GameConst.resEffectPath + name[i], typeof(GameObject));
        }

        effectPool = PathologicalGames.PoolManager.Pools["Effect"];
        for (int i = 0; i < allEffects.Length; i++)
        {
            // The cast assumes each Resources.Load succeeded. A name that matches no GameObject
            // leaves a null slot here.
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allEffects[i]).transform);
            pool.preloadAmount = initCount[i];
            // With limitInstances and limitFIFO both set, a spawn past limitAmount reuses the
            // oldest active instance instead of creating another.
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = maxCount[i];
            pool.cullDespawned = false;
            pool.cullAbove = keep[i];
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            // The pool is both listed in the spawn pool's per-prefab options and created right
            // away, so its preload happens during this call.
            effectPool._perPrefabPoolOptions.Add(pool);
            effectPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Puts every prefab in the effect folder into the "Effect" pool with fixed sizes: preload 1,
    /// cap 50, cull above 10.
    /// </summary>
    public void CreateEffectPool_1()
    {
        //Effects预置体
        allEffects = Resources.LoadAll(GameConst.resEffectPath, typeof(GameObject));
        //测试第一个关卡，写死
        effectPool = PathologicalGames.PoolManager.Pools["Effect"];
        for (int i = 0; i < allEffects.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allEffects[i]).transform);
            pool.preloadAmount = 1;
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = 50;
            pool.cullDespawned = false;
            pool.cullAbove = 10;
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;
            effectPool._perPrefabPoolOptions.Add(pool);
            effectPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Same steps as CreateEffectPool, but for prefabs from the item folder into the "Item" pool.
    /// The stage's drop slot supplies the lists.
    /// </summary>
    public void CreateItemPool(List<string> name, List<int> initCount, List<int> maxCount, List<int> keep)
    {
        //Item预置体
        allItems = new Object[name.Count];
        for (int i = 0; i < name.Count; i++)
        {
            allItems[i] = Resources.Load(GameConst.resItemPath + name[i], typeof(GameObject));
        }

        itemPool = PathologicalGames.PoolManager.Pools["Item"];
        for (int i = 0; i < allItems.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allItems[i]).transform);
            pool.preloadAmount = initCount[i];
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = maxCount[i];
            pool.cullDespawned = false;
            pool.cullAbove = keep[i];
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            itemPool._perPrefabPoolOptions.Add(pool);
            itemPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Default item pools: every prefab in the item folder, preload 1, cap 50, cull above 10.
    /// </summary>
    public void CreateItemPool_1()
    {
        //Item预置体
        allItems = Resources.LoadAll(GameConst.resItemPath, typeof(GameObject));
        itemPool = PathologicalGames.PoolManager.Pools["Item"];
        for (int i = 0; i < allItems.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allItems[i]).transform);
            pool.preloadAmount = 1;
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = 50;
            pool.cullDespawned = false;
            pool.cullAbove = 10;
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            itemPool._perPrefabPoolOptions.Add(pool);
            itemPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Same steps as CreateEffectPool, but for prefabs from the enemy folder into the "Enemy" pool.
    /// The lists must line up index by index with name.
    /// </summary>
    public void CreateEnemyPool(List<string> name, List<int> initCount, List<int> maxCount, List<int> keep)
    {
        //Enemy预置体
        allMonsters = new Object[name.Count];
        for (int i = 0; i < name.Count; i++)
        {
            allMonsters[i] = Resources.Load(GameConst.resEnemyPath + name[i], typeof(GameObject));
        }

        enemyPool = PathologicalGames.PoolManager.Pools["Enemy"];
        for (int i = 0; i < allMonsters.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allMonsters[i]).transform);
            pool.preloadAmount = initCount[i];
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = maxCount[i];
            pool.cullDespawned = false;
            pool.cullAbove = keep[i];
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            enemyPool._perPrefabPoolOptions.Add(pool);
            enemyPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Default enemy pools: every prefab in the enemy folder, preload 1, cap 50, cull above 10.
    /// </summary>
    public void CreateEnemyPool_1()
    {
        //Enemy预置体
        allMonsters = Resources.LoadAll(GameConst.resEnemyPath, typeof(GameObject));
        //测试第一个关卡，写死
        enemyPool = PathologicalGames.PoolManager.Pools["Enemy"];
        for (int i = 0; i < allMonsters.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allMonsters[i]).transform);
            pool.preloadAmount = 1;
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = 50;
            pool.cullDespawned = false;
            pool.cullAbove = 10;
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;
            enemyPool._perPrefabPoolOptions.Add(pool);
            enemyPool.CreatePrefabPool(pool);
        }
    }


    /// <summary>
    /// Same steps as CreateEffectPool, but for prefabs from the bullet folder into the pool named
    /// "Bullets".
    /// </summary>
    private void CreateBulletPool(List<string> name, List<int> initCount, List<int> maxCount, List<int> keep)
    {
        //Bullet预置体
        allBullets = new Object[name.Count];
        for (int i = 0; i < name.Count; i++)
        {
            allBullets[i] = Resources.Load(GameConst.resBulletPath + name[i], typeof(GameObject));
        }
        bulletPool = PathologicalGames.PoolManager.Pools["Bullets"];
        for (int i = 0; i < allBullets.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allBullets[i]).transform);
            pool.preloadAmount = initCount[i];
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = maxCount[i];
            pool.cullDespawned = false;
            pool.cullAbove = keep[i];
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            bulletPool._perPrefabPoolOptions.Add(pool);
            bulletPool.CreatePrefabPool(pool);
        }
    }

    /// <summary>
    /// Bullet defaults are far larger than the others: preload 100, cap 500, cull above 100 per
    /// bullet prefab.
    /// </summary>
    private void CreateBulletPool_1()
    {
        //Bullet预置体
        allBullets = Resources.LoadAll(GameConst.resBulletPath, typeof(GameObject));
        bulletPool = PathologicalGames.PoolManager.Pools["Bullets"];
        for (int i = 0; i < allBullets.Length; i++)
        {
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool(((GameObject)allBullets[i]).transform);
            pool.preloadAmount = 100;
            pool.limitInstances = true;
            pool.limitFIFO = true;
            pool.limitAmount = 500;
            pool.cullDespawned = false;
            pool.cullAbove = 100;
            pool.cullDelay = 5;
            pool.cullMaxPerPass = 5;

            bulletPool._perPrefabPoolOptions.Add(pool);
            bulletPool.CreatePrefabPool(pool);
        }
    }


    /// <summary>
    /// Does nothing unless all four pools have been assigned. It despawns every instance, destroys
    /// the PoolManager object and then destroys whatever remains under the level's bullet parent.
    /// </summary>
    public void ClearAllPool()
    {
        if (bulletPool == null || enemyPool == null || itemPool == null || effectPool == null)
        {
            return;
        }
        bulletPool.DespawnAll();
        enemyPool.DespawnAll();
        itemPool.DespawnAll();
        effectPool.DespawnAll();

        if (poolManager != null)
        {
            Destroy(poolManager);
        }
        else
        {
            // Without a stored reference, this falls back to finding the manager object by its
            // name.
            GameObject poolm = GameObject.Find("PoolManager");
            Destroy(poolm);
        }

        // Destroy only takes effect at the end of the frame, so childCount stays constant while
        // this loop walks the children by index.
        for (int i = 0; i < Main.levelControl.bulletParent.childCount; i++)
        {
            Destroy(Main.levelControl.bulletParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// An empty name returns null without touching the pool. Otherwise the effect is spawned by
    /// prefab name, and its particle and UV controllers are restarted so a reused instance plays
    /// from the beginning.
    /// </summary>
    public GameObject EmitEffect(string name)
    {
        if (name.Length <= 0)
        {
            return null;
        }
        GameObject effect = effectPool.Spawn(name).gameObject;
        ParticleLifeController particle = effect.GetComponent<ParticleLifeController>();
        if (particle != null)
        {
            particle.Reset();
        }
        UVController[] uv = effect.GetComponentsInChildren<UVController>();
        for (int i = 0; i < uv.Length; i++)
        {
            // Setting reStart on each UVController in the hierarchy, not just the root, restarts
            // nested UV animation too.
            uv[i].reStart = true;
        }
        return effect;
    }

    /// <summary>
    /// Spawns an item by prefab name and resets it the same way as an enemy. The RoleController is
    /// required, while the life controller and ObjMove are optional.
    /// </summary>
    public GameObject CreateItem(string name)
    {
        GameObject go = itemPool.Spawn(name).gameObject;
        RoleController roleCtrl = go.GetComponent<RoleController>();

        roleCtrl.Reset();
        LifeController life = roleCtrl.lifeCtrl;
        if (life != null)
        {
            life.Reset();
        }
        ObjMove objMove = go.GetComponent<ObjMove>();
        if (objMove != null)
        {
            // Registration comes before Reset, so the pause manager tracks the mover from its
            // first frame. This happens on every spawn of a pooled instance.
            Main.gamePauseMgr.RegistEnemiesAction(objMove);
            objMove.Reset();
        }
        return go;
    }

    /// <summary>
    /// Unlike items and enemies, a bullet without a RoleController is returned as spawned, with no
    /// reset and no pause registration.
    /// </summary>
    public GameObject CreateBullet(string name)
    {
        GameObject BulletOb = bulletPool.Spawn(name).gameObject;
        RoleController roleCtrl = BulletOb.GetComponent<RoleController>();

        if (roleCtrl != null)
        {
            roleCtrl.Reset();
            LifeController life = roleCtrl.lifeCtrl;
            if (life != null)
            {
                life.Reset();
            }
            BulletMove objMove = BulletOb.GetComponent<BulletMove>();
            if (objMove != null)
            {
                // Bullets register through RegistBullets, not the enemy-action list that items and
                // enemies use.
                Main.gamePauseMgr.RegistBullets(objMove);
                objMove.Reset();
            }
        }

        return BulletOb;
    }

    /// <summary>
    /// Spawns an enemy by prefab name, resets its RoleController and optional LifeController, then
    /// registers its ObjMove, if any, with the pause manager before resetting it.
    /// </summary>
    public GameObject CreateEnemy(string name)
    {
        GameObject enemyOb = enemyPool.Spawn(name).gameObject;
        RoleController roleCtrl = enemyOb.GetComponent<RoleController>();
        roleCtrl.Reset();
        LifeController life = roleCtrl.lifeCtrl;
        if (life != null)
        {
            life.Reset();
        }
        ObjMove objMove = enemyOb.GetComponent<ObjMove>();
        if (objMove != null)
        {
            Main.gamePauseMgr.RegistEnemiesAction(objMove);
            objMove.Reset();
        }
        return enemyOb;
    }
}

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

/// <summary>
/// The boss levels: what every level holds, the boss's arena at the start (the boss "Boss" waits
/// at z = 14 and chases a player within 10 units), then the course of the level's other missions,
/// and the goal, hung on "GoalLift", which the boss's manager lowers once the boss is beaten.
/// </summary>
public static partial class Scenes
{
    static readonly Vector3 s_bossStart = new Vector3(0f, 0f, 14f);
    const float ArenaLength = 21f;

    static void BuildBoss(LevelDefinition level)
    {
        TriggerEventSimple goal = BuildIngame();
        goal.transform.position = BuildCourse(level, ArenaLength);
        switch (level.Scene)
        {
            case "Boss001": BuildBoss001(goal); break;
            case "Boss002": BuildBoss002(goal); break;
            case "Boss003": BuildBoss003(goal); break;
            case "Boss004": BuildBoss004(goal); break;
        }
    }

    /// <summary>The boss: a chasing EnemyFollower whose collider kills, with as many hitpoints as hits it takes.</summary>
    static EnemyFollower BossFollower(int hits, bool deadlyBody)
    {
        GameObject boss = Prop("Boss", s_bossStart, true);
        if (deadlyBody) boss.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Hit;
        boss.AddComponent<NavMeshAgent>();
        HitpointData hitpoints = boss.AddComponent<HitpointData>();
        hitpoints.m_hitpoints = new HitpointData.Hitpoint[hits];
        for (int i = 0; i < hits; i++) hitpoints.m_hitpoints[i] = new HitpointData.Hitpoint();
        EnemyFollower follower = boss.AddComponent<EnemyFollower>();
        follower.m_hitpointData = hitpoints;
        follower.m_chaseDistance = 10f;
        return follower;
    }

    /// <summary>Hangs the goal on a lift whose animation lowers it at the win.</summary>
    static Animation GoalLift(TriggerEventSimple goal, out VariateAnimationSpeed variator)
    {
        GameObject lift = SceneKit.Obj("GoalLift");
        lift.transform.position = goal.transform.position;
        variator = lift.AddComponent<VariateAnimationSpeed>();
        goal.transform.SetParent(lift.transform, true);
        return lift.GetComponent<Animation>();
    }

    static Transform Marker(string name, Vector3 position)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = position;
        return go.transform;
    }

    static CameraEventSequence CameraShot(string name, Vector3 position)
    {
        CameraEventSequence sequence = SceneKit.Obj(name).AddComponent<CameraEventSequence>();
        CameraEvent shot = SceneKit.Obj(name + "Shot", sequence.gameObject).AddComponent<CameraEvent>();
        shot.m_camera = SceneKit.Obj(name + "Camera", shot.gameObject).AddComponent<Camera>();
        shot.m_camera.transform.position = position;
        shot.m_duration = 1f;
        sequence.m_events = new[] { shot };
        return sequence;
    }

    /// <summary>
    /// Boss001: the player pushes the Weight into WeightDropTrigger, which drops the Hammer; when
    /// its animation strikes (HammerProxy Action01) a boss inside HitArea is squished. Three hits
    /// win; the goal's collider works only after the win. BossStartProxy Action01 is the boss's
    /// start animation (walk).
    /// </summary>
    static void BuildBoss001(TriggerEventSimple goal)
    {
        PuzzleBoss001Manager manager = SceneKit.Obj("Boss001Manager").AddComponent<PuzzleBoss001Manager>();

        EnemyFollower boss = BossFollower(3, true);
        SceneKit.Fill(boss.gameObject);
        manager.m_bossAI = boss;
        manager.m_bossController = boss.gameObject.AddComponent<EnemyBossController>();
        manager.m_bossController.m_animator = SceneKit.Obj("BossModel", boss.gameObject).AddComponent<Animator>();
        manager.m_bossDeathCollider = boss.GetComponent<Collider>();
        manager.m_startAnimProxy = AnimProxy("BossStartProxy", boss.gameObject);
        manager.m_startPos = Marker("BossStartPosition", s_bossStart);
        manager.m_hitAreaCenter = Marker("HitArea", s_bossStart - new Vector3(0f, 0f, 4f));
        manager.m_hitAreaRadius = 4f;

        GameObject hammer = SceneKit.Obj("Hammer");
        hammer.transform.position = manager.m_hitAreaCenter.position + new Vector3(0f, 5f, 0f);
        manager.m_hammerAnimator = hammer.AddComponent<Animation>();
        manager.m_hammerTrigger = hammer.AddComponent<TriggerEvent>();
        manager.m_hammerTrigger.m_triggerableByPlayer = false;
        manager.m_hammerAnimProxy = AnimProxy("HammerProxy", hammer);
        SceneKit.Fill(hammer);

        manager.m_ropeRenderer = SceneKit.Obj("HammerRope", hammer).AddComponent<LineRenderer>();
        manager.m_ropeRenderer.positionCount = 2;
        manager.m_ropeStartNode = Marker("HammerRopeStart", hammer.transform.position);
        manager.m_ropeEndNode = Marker("HammerRopeEnd", new Vector3(-4f, 0f, 6f));

        // The weight: pushed by the player, it falls into the drop trigger (identifier 1).
        GameObject weight = Prop("Weight", new Vector3(-3f, 0f, 6f), false);
        manager.m_weightRigidbody = weight.AddComponent<Rigidbody>();
        manager.m_weightRigidbody.drag = 5f;
        TriggerableObject weightId = weight.AddComponent<TriggerableObject>();
        weightId.m_identifierIndex = 1;
        weightId.m_isTrigger = false;
        weightId.m_isKinematic = false;
        manager.m_weightCollision = weight.AddComponent<OnCollisionProxy>();
        manager.m_weightCollision.m_triggerType = OnCollisionProxy.TriggerType.Player;
        manager.m_weightAnimator = weight.AddComponent<Animation>();
        manager.m_weightAnimator.clip = SceneKit.Clip("WeightReset");
        manager.m_weightDropTrigger = Prop("WeightDropTrigger", new Vector3(3f, 0f, 6f), true).AddComponent<OnCollisionProxy>();
        manager.m_weightDropTrigger.m_triggerType = OnCollisionProxy.TriggerType.IdentifierIndex;
        manager.m_weightDropTrigger.m_identifierIndex = 1;

        manager.m_goalAnimator = GoalLift(goal, out manager.m_goalAnimVariator);
        manager.m_goalGameObject = goal.gameObject;
        manager.m_collidersToEnableAfterWin = new[] { goal.GetComponent<Collider>() };
        SceneKit.Fill(manager.gameObject);
    }

    /// <summary>
    /// Boss002: the player carries a Cheese (1..3) to the Trap, which arms it: the boss goes for it
    /// and TrapJaws, shown while armed, hits the boss when it walks in. Three hits win.
    /// </summary>
    static void BuildBoss002(TriggerEventSimple goal)
    {
        PuzzleBoss002Manager manager = SceneKit.Obj("Boss002Manager").AddComponent<PuzzleBoss002Manager>();

        EnemyFollower boss = BossFollower(3, true);
        boss.gameObject.AddComponent<Rigidbody>();
        boss.gameObject.AddComponent<TriggerableObject>().m_identifierIndex = 3;
        SceneKit.Fill(boss.gameObject);
        manager.m_bossAI = boss;
        manager.m_bossDeathCollider = boss.GetComponent<Collider>();
        manager.m_animParent = SceneKit.Obj("BossModel", boss.gameObject).transform;
        manager.m_origin = Marker("BossOrigin", s_bossStart);

        manager.m_cheeseObjects = new CarriableObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject cheese = Prop("Cheese" + (i + 1), new Vector3(3f, 0f, 3f + 2f * i), true);
            cheese.AddComponent<Rigidbody>();
            cheese.AddComponent<TriggerableObject>().m_identifierIndex = 2;
            manager.m_cheeseObjects[i] = cheese.AddComponent<CarriableObject>();
            SceneKit.Fill(cheese);
        }

        Vector3 trapPosition = s_bossStart - new Vector3(0f, 0f, 5f);
        GameObject jaws = Inactive(Prop("TrapJaws", trapPosition, true));
        TriggerEventSimple trap = Zone("Trap", trapPosition, delegate(BaseEventData e)
        {
            PlayerCharacter.Instance.EndCarry();
            manager.SetTrapActive(true);
            boss.SetTargetExternally(jaws.transform);
            jaws.SetActive(true);
        });
        trap.m_triggerableByPlayer = false;
        trap.m_triggerableObjectIdentifiers = new[] { 2 };
        trap.m_allowMultipleRuns = true;

        TriggerEventSimple snap = jaws.AddComponent<TriggerEventSimple>();
        snap.m_triggerableByPlayer = false;
        snap.m_triggerableObjectIdentifiers = new[] { 3 };
        snap.m_allowMultipleRuns = true;
        snap.m_customEvents.AddListener(delegate(BaseEventData e)
        {
            jaws.SetActive(false);
            manager.BossGetHit();
        });

        manager.m_endSequence = CameraShot("BossEndSequence", goal.transform.position + new Vector3(0f, 6f, -8f));
        manager.m_rope = SceneKit.Obj("GoalRope");
        manager.m_goalAnimator = GoalLift(goal, out manager.m_goalAnimVariator);
        manager.m_goalGameObject = goal.gameObject;
        SceneKit.Fill(manager.gameObject);
    }

    /// <summary>
    /// Boss003: BossStart (a zone) sets the boss moving between its two positions, throwing a
    /// Dumbbell at the player at each switch; each walk into BossHitZone is a hit. Three hits kill
    /// it, and its death event finishes the fight.
    /// </summary>
    static void BuildBoss003(TriggerEventSimple goal)
    {
        PuzzleBoss003Manager manager = SceneKit.Obj("Boss003Manager").AddComponent<PuzzleBoss003Manager>();

        EnemyFollower boss = BossFollower(3, false);
        boss.GetComponent<Collider>().isTrigger = false;
        boss.m_customEventOnDeath.AddListener(delegate(BaseEventData e) { manager.Finish(); });
        SceneKit.Fill(boss.gameObject);
        manager.m_bossAI = boss;
        manager.m_bossDeathCollider = boss.GetComponent<Collider>();
        manager.m_bossDeathTrigger = Prop("BossDeathTrigger", s_bossStart, true, boss.gameObject);
        manager.m_bossDeathTrigger.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Hit;
        manager.m_bossPositions = new[]
        {
            Marker("BossPositionLeft", s_bossStart + new Vector3(-4f, 0f, 0f)),
            Marker("BossPositionRight", s_bossStart + new Vector3(4f, 0f, 0f))
        };

        GameObject thrower = SceneKit.Obj("BossThrower", boss.gameObject);
        manager.m_projectileSpawner = thrower.AddComponent<ProjectileSpawner>();
        manager.m_projectileSpawner.m_projectileSpawnNode = SceneKit.Obj("BossThrowerNode", thrower).transform;
        GameObject dumbbell = DeadlyPrefab("Dumbbell", PlayerCharacter.DeathCause.Hit);
        Projectile projectile = dumbbell.AddComponent<Projectile>();
        projectile.m_shootOnStart = false;
        projectile.m_disableDeathObjectOnCollision = dumbbell.GetComponent<DeathObject>();
        manager.m_projectileSpawner.m_projectilePrefab = SceneKit.Prefab(dumbbell);
        SceneKit.Fill(thrower);

        Zone("BossStart", new Vector3(-3f, 0f, 3f), delegate(BaseEventData e) { manager.Initialize(); });
        Zone("BossHitZone", s_bossStart + new Vector3(-3f, 0f, -6f), delegate(BaseEventData e) { manager.GetHit(); }).m_allowMultipleRuns = true;

        manager.m_rope = SceneKit.Obj("GoalRope");
        manager.m_goalAnimator = GoalLift(goal, out manager.m_goalAnimVariator);
        manager.m_goalGameObject = goal.gameObject;
        SceneKit.Fill(manager.gameObject);
    }

    /// <summary>
    /// Boss004: a car boss. Each NailBucket (1..3) the player runs into throws a Nail onto the
    /// track; the boss running over it ("touch Boss Nail(Clone)") is a hit. Three hits kill it.
    /// </summary>
    static void BuildBoss004(TriggerEventSimple goal)
    {
        EnemyFollower boss = BossFollower(3, true);
        boss.m_destroyObstaclesOnCollect = true;
        PuzzleBoss004Manager manager = boss.gameObject.AddComponent<PuzzleBoss004Manager>();
        manager.m_bossCar = SceneKit.Obj("BossCar", boss.gameObject).AddComponent<Car>();
        manager.m_bossCar.m_pitchMinMax = new Vector2(0.5f, 1.5f);
        manager.m_endTrigger = SceneKit.Obj("BossEndTrigger").AddComponent<TriggerEventSimple>();
        manager.m_rope = SceneKit.Obj("GoalRope");
        manager.m_goalAnimator = GoalLift(goal, out manager.m_goalAnimVariator);
        SceneKit.Fill(boss.gameObject);

        GameObject nail = SceneKit.Obj("Nail");
        nail.AddComponent<Collider>();
        nail.AddComponent<Rigidbody>();
        GameObject nailPrefab = SceneKit.Prefab(nail);
        for (int i = 1; i <= 3; i++)
        {
            GameObject bucket = Prop("NailBucket" + i, new Vector3(2f * i - 4f, 0f, 6f), true);
            bucket.AddComponent<NailBucket>().m_nailPrefab = nailPrefab;
            SceneKit.Fill(bucket);
        }
    }
}

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Dreamteck.Splines;

/// <summary>
/// A level's course: along +z from the player's start, one slot every 3 units, the objects of each
/// mission (named after the mission's subtype: SugarCube1.., SodaCan1.., Lollipop, Vacuum ...), a
/// hazard beside the start, and the goal after the last slot. Props stand at x = 2; enemies strike
/// the path (x = 0) in their own slot; their switches (zones that stop them) stand at x = -3.
/// </summary>
public static partial class Scenes
{
    const float SlotLength = 3f;

    /// <summary>Builds the course's objects from z on and returns where the goal goes.</summary>
    static Vector3 BuildCourse(LevelDefinition level, float z)
    {
        foreach (MissionDefinition mission in level.Missions)
        {
            string name = ShortName(mission.SubType);
            int count = Mathf.Max(1, mission.Count);
            switch (mission.Type)
            {
                case MissionType.Collect:
                    for (int i = 1; i <= count; i++) BuildSugarCube(name + i, mission.SubType, Slot(ref z));
                    break;
                case MissionType.Physics:
                    for (int i = 1; i <= count; i++) BuildPhysicObject(name + i, mission.SubType, Slot(ref z));
                    break;
                case MissionType.Dash:
                    for (int i = 1; i <= count; i++) BuildDashTarget(name + i, mission.SubType, Slot(ref z));
                    break;
                case MissionType.Find:
                    BuildFindable(name, mission.SubType, Slot(ref z));
                    break;
                case MissionType.Custom:
                    BuildCustomMission(name, mission.SubType, ref z);
                    break;
                case MissionType.Defeat:
                    // The boss is the boss scene's own build.
                    if (mission.SubType != MissionSubType.Defeat_Boss) BuildEnemy(name, mission.SubType, ref z);
                    break;
            }
        }

        GameObject hazard = Prop("Hazard", new Vector3(-2f, 0f, 2f), true);
        hazard.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Burnt;

        return new Vector3(0f, 0f, z + SlotLength);
    }

    /// <summary>The next slot's centre on the path.</summary>
    static Vector3 Slot(ref float z)
    {
        Vector3 slot = new Vector3(0f, 0f, z);
        z += SlotLength;
        return slot;
    }

    static Vector3 Side(Vector3 slot, float x)
    {
        return new Vector3(x, slot.y, slot.z);
    }

    /// <summary>The subtype without its type prefix: Physics_SodaCan gives SodaCan.</summary>
    static string ShortName(MissionSubType subType)
    {
        string name = subType.ToString();
        return name.Substring(name.IndexOf('_') + 1);
    }

    // ---------------------------------------------------------------- shapes

    static GameObject Prop(string name, Vector3 position, bool trigger, GameObject parent = null)
    {
        GameObject go = SceneKit.Obj(name, parent);
        go.transform.position = position;
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }

    /// <summary>A zone the player walks into; its custom events run the actions.</summary>
    static TriggerEventSimple Zone(string name, Vector3 position, params UnityAction<BaseEventData>[] actions)
    {
        TriggerEventSimple zone = Prop(name, position, true).AddComponent<TriggerEventSimple>();
        foreach (UnityAction<BaseEventData> action in actions) zone.m_customEvents.AddListener(action);
        return zone;
    }

    /// <summary>A ReportMission on the object, as an event's target: one step of that mission.</summary>
    static UnityAction<BaseEventData> Reports(GameObject on, MissionType type, MissionSubType subType)
    {
        ReportMission report = on.AddComponent<ReportMission>();
        report.m_missionType = type;
        report.m_missionSubType = subType;
        report.m_count = 1;
        return delegate(BaseEventData e) { report.ReportProgress(); };
    }

    /// <summary>A prop with physics: a Rigidbody that a push slides, slowed by drag.</summary>
    static PhysicObject PhysicProp(string name, Vector3 position)
    {
        GameObject go = Prop(name, position, false);
        go.AddComponent<Rigidbody>().drag = 1f;
        return go.AddComponent<PhysicObject>();
    }

    /// <summary>A prefab of a thrown or dropped thing that kills on contact.</summary>
    static GameObject DeadlyPrefab(string name, PlayerCharacter.DeathCause cause)
    {
        GameObject go = SceneKit.Obj(name);
        go.AddComponent<Collider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<DeathObject>().m_deathCause = cause;
        return go;
    }

    static GenericAnimationProxy AnimProxy(string name, GameObject parent)
    {
        return SceneKit.Obj(name, parent).AddComponent<GenericAnimationProxy>();
    }

    // ---------------------------------------------------------------- pickups and props

    static void BuildSugarCube(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = Prop(name, Side(slot, 2f), true);
        Collectible cube = go.AddComponent<Collectible>();
        cube.m_type = Collectible.Type.SugarCube;
        cube.m_missionObjectType = subType;
        SceneKit.Fill(go);
    }

    static void BuildPhysicObject(string name, MissionSubType subType, Vector3 slot)
    {
        PhysicObject prop = PhysicProp(name, Side(slot, 2f));
        prop.m_missionObjectType = subType;
        SceneKit.Fill(prop.gameObject);
    }

    /// <summary>
    /// A prop that counts for the dash mission when the player runs into it. No class of the game
    /// tells a dash from a step, so the level's own event reports it (in a level, such props stand
    /// where only a dash reaches).
    /// </summary>
    static void BuildDashTarget(string name, MissionSubType subType, Vector3 slot)
    {
        PhysicObject prop = PhysicProp(name, Side(slot, 2f));
        prop.m_missionObjectType = subType;
        prop.m_customEventsOnCollision.AddListener(Reports(prop.gameObject, MissionType.Dash, subType));
        SceneKit.Fill(prop.gameObject);
    }

    static void BuildFindable(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = Prop(name, Side(slot, 2f), true);
        go.AddComponent<FindableObject>().m_missionObjectType = subType;
        SceneKit.Fill(go);
    }

    // ---------------------------------------------------------------- custom missions

    static void BuildCustomMission(string name, MissionSubType subType, ref float z)
    {
        Vector3 slot = Slot(ref z);
        switch (subType)
        {
            case MissionSubType.Custom_DryRoom:
            {
                // Three paper rolls (identifier 55) dropped into the room.
                Prop(name, Side(slot, 2f), true).AddComponent<PuzzleDryRoom>();
                for (int i = 1; i <= 3; i++)
                {
                    GameObject roll = Prop(name + "Roll" + i, Side(slot, -2f - i), false);
                    roll.AddComponent<Rigidbody>();
                    roll.AddComponent<TriggerableObject>().m_identifierIndex = 55;
                }
                break;
            }
            case MissionSubType.Custom_LiftPile:
            case MissionSubType.Custom_AddWeight:
            {
                // Each walk into the zone adds one piece; the third one reports.
                PilePuzzle pile = SceneKit.Obj(name).AddComponent<PilePuzzle>();
                pile.transform.position = Side(slot, 2f);
                pile.m_showObjects = new GameObject[3];
                for (int i = 0; i < 3; i++) pile.m_showObjects[i] = Inactive(SceneKit.Obj(name + "Piece" + (i + 1), pile.gameObject));
                pile.m_customEvents.AddListener(Reports(pile.gameObject, MissionType.Custom, subType));
                TriggerEventSimple zone = Zone(name + "Zone", Side(slot, -2f), delegate(BaseEventData e) { pile.AddToPile(); });
                zone.m_allowMultipleRuns = true;
                break;
            }
            case MissionSubType.Custom_CarryShield:
            {
                // The shield, once carried, is what sets off the zone (identifier 7).
                GameObject shield = Prop(name, Side(slot, 2f), true);
                shield.AddComponent<Rigidbody>();
                shield.AddComponent<TriggerableObject>().m_identifierIndex = 7;
                shield.AddComponent<CarriableObject>();
                SceneKit.Fill(shield);
                TriggerEventSimple zone = Zone(name + "Zone", Slot(ref z), delegate(BaseEventData e) { PlayerCharacter.Instance.EndCarry(); });
                zone.m_triggerableByPlayer = false;
                zone.m_triggerableObjectIdentifiers = new[] { 7 };
                zone.m_customEvents.AddListener(Reports(zone.gameObject, MissionType.Custom, subType));
                break;
            }
            case MissionSubType.Custom_BreakGlass:
            {
                // Smashed by the player: the pane swaps for its shards.
                GameObject glass = Prop(name, Side(slot, 2f), false);
                glass.AddComponent<DestroyableObject>();
                ActionProxy proxy = glass.AddComponent<ActionProxy>();
                proxy.m_type = ActionProxy.ActionType.DestroyableObject;
                proxy.m_hideObjects = new[] { SceneKit.Obj(name + "Pane", glass) };
                proxy.m_showObjects = new[] { Inactive(SceneKit.Obj(name + "Shards", glass)) };
                proxy.m_customEvents.AddListener(Reports(glass, MissionType.Custom, subType));
                break;
            }
            default:
            {
                // A switch, lever or button of the level: walking into it does the job.
                TriggerEventSimple zone = Zone(name, Side(slot, 2f));
                zone.m_customEvents.AddListener(Reports(zone.gameObject, MissionType.Custom, subType));
                break;
            }
        }
    }

    // ---------------------------------------------------------------- enemies

    static void BuildEnemy(string name, MissionSubType subType, ref float z)
    {
        // An empty slot on each side keeps enemies that strike across the path clear of the rest.
        Slot(ref z);
        Vector3 slot = Slot(ref z);
        switch (subType)
        {
            case MissionSubType.Defeat_PotChaser:
            case MissionSubType.Defeat_LawnMover:
                BuildChaser(name, subType, slot);
                break;
            case MissionSubType.Defeat_Vacuum:
                BuildFollower(name, subType, slot);
                break;
            case MissionSubType.Defeat_Toaster:
                BuildToaster(name, subType, slot);
                break;
            case MissionSubType.Defeat_TennisMachine:
                BuildShooter(name, subType, slot);
                break;
            case MissionSubType.Defeat_Chainsaw:
                BuildSimpleAttack(name, subType, slot, PlayerCharacter.DeathCause.Cut);
                break;
            case MissionSubType.Defeat_Jackhammer:
                BuildSimpleAttack(name, subType, slot, PlayerCharacter.DeathCause.Squished);
                break;
            case MissionSubType.Defeat_LeafBlower:
                BuildHenchman(name, subType, slot);
                break;
            case MissionSubType.Defeat_Sprinkler:
                BuildSprinkler(name, subType, slot);
                break;
            case MissionSubType.Defeat_BikeWheel:
                BuildRoller(name, subType, slot);
                break;
            case MissionSubType.Defeat_CarWheel:
                BuildRcCar(name, subType, slot);
                break;
            case MissionSubType.Defeat_ConreteMixer:
                BuildDropper(name, subType, slot);
                break;
        }
        Slot(ref z);
    }

    /// <summary>A zone beside the enemy that shuts it down for good and reports its defeat.</summary>
    static void Switch(string name, MissionSubType subType, Vector3 slot, UnityAction<BaseEventData> stop)
    {
        TriggerEventSimple zone = Zone(name + "Switch", Side(slot, -3f), stop);
        zone.m_customEvents.AddListener(Reports(zone.gameObject, MissionType.Defeat, subType));
    }

    static UnityAction<BaseEventData> Deactivates(GameObject go)
    {
        return delegate(BaseEventData e) { go.SetActive(false); };
    }

    /// <summary>
    /// Rolls along the path from behind the start once the player walks into its start zone; it
    /// crashes at the path's end, which is its defeat. Its own collider kills.
    /// </summary>
    static void BuildChaser(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = Inactive(Prop(name, new Vector3(0f, 0f, -6f), true));
        go.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Squished;
        go.AddComponent<Rigidbody>().isKinematic = true;
        SplineFollower follower = go.AddComponent<SplineFollower>();
        follower.autoFollow = false;
        follower.points = new[] { new Vector3(0f, 0f, -6f), slot + new Vector3(0f, 0f, 2f * SlotLength) };
        ChaserGeneric chaser = go.AddComponent<ChaserGeneric>();
        chaser.followSpeed = 3f;
        chaser.m_missionDefeatType = subType;
        chaser.chaserDeathCollider = go.GetComponent<Collider>();
        chaser.crashTriggerEvent = SceneKit.Obj(name + "Crash", go).AddComponent<TriggerEvent>();
        chaser.crashTriggerEvent.m_triggerableByPlayer = false;
        SceneKit.Fill(go);

        ChaserCustomEvent start = SceneKit.Obj(name + "StartEvent").AddComponent<ChaserCustomEvent>();
        start.chaserGeneric = chaser;
        SceneKit.Fill(start.gameObject);
        Zone(name + "Start", Side(slot, -3f), delegate(BaseEventData e) { start.InitializeChaser(); });
    }

    /// <summary>Chases on the navigation stand-in; two obstacles run into take its two hitpoints.</summary>
    static void BuildFollower(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = Prop(name, Side(slot, 4f), true);
        go.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Hit;
        go.AddComponent<NavMeshAgent>();
        HitpointData hitpoints = go.AddComponent<HitpointData>();
        hitpoints.m_hitpoints = new[] { new HitpointData.Hitpoint(), new HitpointData.Hitpoint() };
        EnemyFollower follower = go.AddComponent<EnemyFollower>();
        follower.m_hitpointData = hitpoints;
        follower.m_destroyObstaclesOnCollect = true;
        follower.m_obstacles = new[]
        {
            Prop(name + "Obstacle1", Side(slot, 6f), false).GetComponent<Collider>(),
            Prop(name + "Obstacle2", Side(slot, 7f), false).GetComponent<Collider>()
        };
        follower.m_customEventOnDeath.AddListener(Reports(go, MissionType.Defeat, subType));
        SceneKit.Fill(go);
    }

    /// <summary>
    /// Follows the player on rails and shoots toasts (prefab Toast) once its turn-on animation has
    /// run (ToasterProxy Action01); each pre-attack animation (Action02) shoots. Its plug turns it off.
    /// </summary>
    static void BuildToaster(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject root = SceneKit.Obj(name);
        root.transform.position = Side(slot, 5f);
        ToasterRailsEnemy toaster = root.AddComponent<ToasterRailsEnemy>();
        toaster.toaster = SceneKit.Obj(name + "Body", root);
        toaster.weaponNose = SceneKit.Obj(name + "Nose", toaster.toaster);
        toaster.leftStopper = SceneKit.Obj(name + "LeftStopper", root);
        toaster.leftStopper.transform.position = Side(slot, -5f);
        toaster.rightStopper = SceneKit.Obj(name + "RightStopper", root);
        toaster.rightStopper.transform.position = Side(slot, 5f);
        toaster.delayBetweenAttacks = 2f;

        GameObject toast = DeadlyPrefab("Toast", PlayerCharacter.DeathCause.Burnt);
        ToastShootable shootable = toast.AddComponent<ToastShootable>();
        shootable.toastShootableRigid = toast.GetComponent<Rigidbody>();
        shootable.deathScript = toast.GetComponent<DeathObject>();
        SceneKit.Fill(toast);
        toaster.toastPrefab = SceneKit.Prefab(toast);

        AnimProxy(name + "Proxy", root);
        ToasterInitializer initializer = SceneKit.Obj(name + "Initializer", root).AddComponent<ToasterInitializer>();
        initializer.toasterScript = toaster;
        SceneKit.Fill(root);

        Switch(name, subType, slot, Deactivates(initializer.gameObject));
    }

    /// <summary>Shoots a ball (prefab TennisBall) across the path every 3 seconds.</summary>
    static void BuildShooter(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = Side(slot, 6f);
        go.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        ProjectileSpawner spawner = go.AddComponent<ProjectileSpawner>();
        spawner.m_initializeOnStart = true;
        spawner.m_shootInterval = 3f;
        spawner.m_projectileSpawnNode = SceneKit.Obj(name + "Nozzle", go).transform;

        // DeathObject first: the ball's own Projectile disarms it on its first contact.
        GameObject ball = DeadlyPrefab("TennisBall", PlayerCharacter.DeathCause.Hit);
        Projectile projectile = ball.AddComponent<Projectile>();
        projectile.m_shootingForce = 5f;
        projectile.m_disableDeathObjectOnCollision = ball.GetComponent<DeathObject>();
        spawner.m_projectilePrefab = SceneKit.Prefab(ball);
        SceneKit.Fill(go);

        Switch(name, subType, slot, delegate(BaseEventData e) { spawner.Stop(); });
    }

    /// <summary>Strikes the path at its death point each time its attack animation signals (Proxy Action01).</summary>
    static void BuildSimpleAttack(string name, MissionSubType subType, Vector3 slot, PlayerCharacter.DeathCause cause)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = Side(slot, 2f);
        EnemySimpleAttack attack = go.AddComponent<EnemySimpleAttack>();
        attack.m_deathPoint = SceneKit.Obj(name + "DeathPoint", go).transform;
        attack.m_deathPoint.position = slot;
        attack.m_deathRadius = 1.5f;
        attack.m_attackInterval = 2f;
        attack.m_deathCause = cause;
        AnimProxy(name + "Proxy", go);
        SceneKit.Fill(go);

        Switch(name, subType, slot, Deactivates(go));
    }

    /// <summary>Blasts the path for 2 s in every 4 (its Blast object kills while active).</summary>
    static void BuildHenchman(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = Side(slot, 2f);
        FireHydrantHenchman henchman = go.AddComponent<FireHydrantHenchman>();
        henchman.m_deathObject = Inactive(Prop(name + "Blast", slot, true, go));
        henchman.m_deathObject.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Fall;
        henchman.m_attackDuration = 2f;
        henchman.m_attackInterval = 2f;
        henchman.m_delayBeforeFirstAttack = 1f;
        SceneKit.Fill(go);

        Switch(name, subType, slot, Deactivates(go));
    }

    /// <summary>Sprays across the path from the right; a player in the stream drowns.</summary>
    static void BuildSprinkler(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = Side(slot, 6f);
        Sprinkler sprinkler = go.AddComponent<Sprinkler>();
        sprinkler.m_nozzle1 = SceneKit.Obj(name + "Nozzle", go);
        sprinkler.m_nozzle1.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        sprinkler.m_causeOfDeath = PlayerCharacter.DeathCause.Drown;
        sprinkler.m_LayerMask = 1 << LayerMask.NameToLayer("Default");
        SceneKit.Fill(go);

        // Behind the stream's end at the path, so a player in it is hit first.
        Switch(name, subType, slot, delegate(BaseEventData e) { sprinkler.Stop(); });
    }

    static void BuildRoller(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = Prop(name, slot, true);
        go.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Squished;
        go.AddComponent<EnemyGenericRoller>().attackDelay = 0.5f;
        AnimProxy(name + "Proxy", go);
        SceneKit.Fill(go);

        Switch(name, subType, slot, Deactivates(go));
    }

    static void BuildRcCar(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = Side(slot, 2f);
        RcCarGeneric car = go.AddComponent<RcCarGeneric>();
        car.m_animProxy = AnimProxy(name + "Proxy", go);
        car.rcCar = Prop(name + "Car", slot, true, go);
        car.rcCar.AddComponent<DeathObject>().m_deathCause = PlayerCharacter.DeathCause.Hit;
        SceneKit.Fill(go);

        Switch(name, subType, slot, Deactivates(go));
    }

    /// <summary>Once started, drops a load (prefab Concrete) over the player every 4 s while the player is in its area.</summary>
    static void BuildDropper(string name, MissionSubType subType, Vector3 slot)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = slot + new Vector3(0f, 6f, 0f);
        DeadlyObjectDrop dropper = go.AddComponent<DeadlyObjectDrop>();
        dropper.m_droppableObject = SceneKit.Prefab(DeadlyPrefab("Concrete", PlayerCharacter.DeathCause.Squished));
        GameObject area = Prop(name + "Area", slot, true);
        area.GetComponent<Collider>().size = new Vector3(6f, 20f, 3f * SlotLength);
        dropper.m_collider = area.GetComponent<Collider>();

        Zone(name + "Start", slot - new Vector3(3f, 0f, SlotLength), delegate(BaseEventData e) { dropper.Activate(); });
        Switch(name, subType, slot, Deactivates(go));
    }
}

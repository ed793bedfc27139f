using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dreamteck.Splines;

/// <summary>
/// The race scenes (Racing001..003, one course): the level's managers, pages, camera and player,
/// plus a rectangular lap (0,0,0) → (0,0,120) → (60,0,120) → (60,0,0) driven clockwise, the player's
/// car and two AI cars behind the start line, the goal line with its midpoint on the far side,
/// two checkpoints, a death zone in the infield, two score objects on the first straight and the
/// steering buttons. Names: PlayerCar (wheels PlayerCarWheelFL/FR/RL/RR), AICar1, AICar2
/// (AICar1Waypoint1..4), Track, RaceGoal, RaceMidpoint, Checkpoint1, Checkpoint2, RaceDeathZone,
/// ScoreCrate, ScoreBarrel, SteerLeft, SteerRight, RacingLevelData, RaceTime/RaceLap/RaceRank.
/// </summary>
public static partial class Scenes
{
    static readonly Vector3[] s_lap =
    {
        new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 120f), new Vector3(60f, 0f, 120f), new Vector3(60f, 0f, 0f), new Vector3(0f, 0f, 0f)
    };

    static void BuildRace(LevelDefinition level)
    {
        // BuildIngame's walking goal zone is left out. The car comes first, so its Update (speed,
        // rank) runs before the HUD's in each frame.
        SceneSingleton<RacingLevelData>(SceneKit.Obj("RacingLevelData"));
        PlayerCar car = BuildPlayerCar(new Vector3(0f, 0f, -4f));
        GameObject track = SceneKit.Obj("Track");
        track.transform.position = new Vector3(30f, -0.5f, 60f);
        track.AddComponent<Collider>().size = new Vector3(80f, 1f, 140f);
        // The wheels stand on the track from the first physics step: the contact the engine would
        // report then (nothing ends it, so the car stays grounded).
        foreach (CarWheel wheel in car.GetComponentsInChildren<CarWheel>()) Engine.Touch(wheel.gameObject, track, Vector3.zero);

        BuildLevelManagers();
        IngameUIManager ui = BuildIngameUI();
        // The score page's button for this race's own board.
        SceneKit.Ui<SocialButton>("SocialButton_Leaderboard", ui.GameOverPage.m_racingPage.m_buttons).m_type = SocialButton.Type.SpecificLeaderboard;
        BuildLevelCamera();
        // PlayerCar.Initialize parents the player to the car where it stands: in the seat.
        BuildPlayer().transform.position = car.transform.position + new Vector3(0f, 0.5f, 0f);

        BuildRaceHUD(ui);
        SteerButton("SteerLeft", ui.m_racingInput, Direction.Left);
        SteerButton("SteerRight", ui.m_racingInput, Direction.Right);

        BuildAICar("AICar1", new Vector3(-3f, 0f, -4f), 3f);
        BuildAICar("AICar2", new Vector3(3f, 0f, -4f), 3.5f);

        RaceBox("RaceGoal", new Vector3(0f, 0f, 0f), new Vector3(12f, 4f, 1f)).AddComponent<RacingGoalTrigger>();
        RaceBox("RaceMidpoint", new Vector3(60f, 0f, 100f), new Vector3(12f, 4f, 1f)).AddComponent<RacingGoalTrigger>().m_type = RacingGoalTrigger.Type.Midpoint;
        Checkpoint("Checkpoint1", new Vector3(0f, 0f, 2f), 0f);
        Checkpoint("Checkpoint2", new Vector3(60f, 0f, 110f), 180f);
        RaceBox("RaceDeathZone", new Vector3(30f, 0f, 60f), new Vector3(40f, 4f, 100f)).AddComponent<RacingDeathTrigger>();

        BuildScoreCrate(new Vector3(0f, 0f, 40f));
        BuildScoreBarrel(new Vector3(0f, 0f, 80f));
    }

    /// <summary>The car the player drives: body, collider tagged Player, lap projector, wheels and the force nodes.</summary>
    static PlayerCar BuildPlayerCar(Vector3 position)
    {
        GameObject go = SceneKit.Obj("PlayerCar");
        go.transform.position = position;
        go.tag = "Player";
        go.AddComponent<Collider>().size = new Vector3(2f, 1f, 3f);
        // Heavy, so the nozzle's upward push (1000/s as a force) barely lifts it.
        go.AddComponent<Rigidbody>().mass = 1000f;
        PlayerCar car = SceneSingleton<PlayerCar>(go);
        Car body = CarBody(go);
        body.Acceleration = 40f;
        body.MaxSpeed = 25f;
        body.TurnAcc = 0.08f;
        body.TurnMaxSpeed = 3f;
        body.DownForce = 100f;
        body.WheelAngle = 30f;
        body.DownForceNode = SceneKit.Obj("PlayerCarDownForceNode", go).transform;
        body.Nozzle = SceneKit.Obj("PlayerCarNozzle", go).transform;
        SceneKit.Fill(go);
        return car;
    }

    /// <summary>A car's Car with its lap projector and four wheels; the front ones steer.</summary>
    static Car CarBody(GameObject go)
    {
        Car body = go.AddComponent<Car>();
        body.m_spline = go.AddComponent<SplineProjector>();
        body.m_spline.points = s_lap;
        body.m_pitchMinMax = new Vector2(0.5f, 2f);
        BuildWheel(go.name + "WheelFL", go, CarWheel.Position.Front, new Vector3(-1f, 0f, 1f));
        BuildWheel(go.name + "WheelFR", go, CarWheel.Position.Front, new Vector3(1f, 0f, 1f));
        BuildWheel(go.name + "WheelRL", go, CarWheel.Position.Rear, new Vector3(-1f, 0f, -1f));
        BuildWheel(go.name + "WheelRR", go, CarWheel.Position.Rear, new Vector3(1f, 0f, -1f));
        return body;
    }

    /// <summary>A wheel: its steering pivot, and under it the tire mesh that rolls.</summary>
    static void BuildWheel(string name, GameObject car, CarWheel.Position place, Vector3 localPosition)
    {
        GameObject go = SceneKit.Obj(name, car);
        go.transform.localPosition = localPosition;
        CarWheel wheel = go.AddComponent<CarWheel>();
        wheel.m_position = place;
        wheel.m_rotateParent = SceneKit.Obj(name + "Pivot", go).transform;
        SceneKit.Obj(name + "Tire", wheel.m_rotateParent.gameObject).AddComponent<MeshRenderer>();
    }

    /// <summary>An AI car: drives the lap's corners on the navigation stand-in once its start delay has run.</summary>
    static void BuildAICar(string name, Vector3 position, float delay)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = position;
        go.tag = "AICar";
        go.AddComponent<Collider>().isTrigger = true;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<NavMeshAgent>().speed = 20f;
        CarBody(go);
        AICar ai = go.AddComponent<AICar>();
        ai.m_delayBeforeStart = delay;
        ai.m_slowDownRadius = 30f;
        ai.m_waypoints = new AIWaypoint[s_lap.Length - 1];
        for (int i = 0; i < ai.m_waypoints.Length; i++)
        {
            ai.m_waypoints[i] = SceneKit.Obj(name + "Waypoint" + (i + 1)).AddComponent<AIWaypoint>();
            ai.m_waypoints[i].transform.position = s_lap[i + 1];
        }
        SceneKit.Fill(go);
    }

    /// <summary>A box on the track: a trigger zone, or a solid thing the cars hit.</summary>
    static GameObject RaceBox(string name, Vector3 position, Vector3 size, bool trigger = true)
    {
        GameObject go = Prop(name, position, trigger);
        go.GetComponent<Collider>().size = size;
        return go;
    }

    /// <summary>Where a revived car comes back: passing it saves its pose as the car's revive point.</summary>
    static void Checkpoint(string name, Vector3 position, float heading)
    {
        TriggerEventSimple zone = RaceBox(name, position, new Vector3(12f, 4f, 1f)).AddComponent<TriggerEventSimple>();
        zone.transform.rotation = Quaternion.Euler(0f, heading, 0f);
        zone.m_allowMultipleRuns = true;
        zone.m_customEvents.AddListener(delegate(BaseEventData e) { PlayerCar.Instance.SaveRevivePoint(zone.transform); });
    }

    /// <summary>Knocked away by the car.</summary>
    static void BuildScoreCrate(Vector3 position)
    {
        GameObject go = RaceBox("ScoreCrate", position, Vector3.one, false);
        go.AddComponent<Rigidbody>();
        RacingScoreObject score = go.AddComponent<RacingScoreObject>();
        score.m_type = RacingScoreObject.Type.Physics;
        score.m_points = 100;
        score.m_impactMultiplier = 10f;
        SceneKit.Fill(go);
    }

    /// <summary>Explodes and goes when the car hits it.</summary>
    static void BuildScoreBarrel(Vector3 position)
    {
        GameObject effect = SceneKit.Obj("Explosion");
        effect.AddComponent<ExplosionEffect>();
        SceneKit.Obj("ExplosionParticles", effect).AddComponent<ParticleSystem>();

        GameObject go = RaceBox("ScoreBarrel", position, Vector3.one, false);
        RacingScoreObject score = go.AddComponent<RacingScoreObject>();
        score.m_type = RacingScoreObject.Type.Destroy;
        score.m_points = 250;
        score.m_explosionEffectPrefab = SceneKit.Prefab(effect).GetComponent<ExplosionEffect>();
        SceneKit.Fill(go);
    }

    /// <summary>Points, time, lap and rank in the HUD, one text each, which `show RacingHUD` prints.</summary>
    static void BuildRaceHUD(IngameUIManager ui)
    {
        RacingHUD hud = ui.RacingHUD;
        hud.m_timerTexts = new[] { SceneKit.Ui<Text>("RaceTime", hud.m_contentTimer) };
        hud.m_lapTexts = new[] { SceneKit.Ui<Text>("RaceLap", hud.m_contentLaps) };
        hud.m_rankTexts = new[] { SceneKit.Ui<Text>("RaceRank", hud.m_contentRank) };
    }

    static void SteerButton(string name, GameObject parent, Direction direction)
    {
        SceneKit.Ui<ImageInput>(name, parent).m_direction = direction;
    }
}

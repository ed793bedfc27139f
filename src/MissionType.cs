/// <summary>
/// Goal category of a mission. The names are part of save keys. A level's finish mission is set
/// as FinishLevel and its text is looked up as Rescue, so the two are the same value.
/// </summary>
public enum MissionType
{
    FinishLevel,
    Collect,
    Defeat,
    Find,
    Physics,
    Dash,
    Custom,
    Rescue = FinishLevel
}

/// <summary>
/// The object, enemy or puzzle of a mission; picks its icon and text.
/// </summary>
public enum MissionSubType
{
    None,
    Collectible_SugarCube,
    Find_Lollipop,
    Find_Key,
    Physics_CoffeeCup,
    Physics_SodaCan,
    Physics_MilkCarton,
    Physics_PaperRoll,
    Physics_WineBottle,
    Physics_GymBottle,
    Physics_Football,
    Physics_RubberBall,
    Physics_BeerBottle,
    Dash_CoffeeCup,
    Dash_WineBottle,
    Dash_BeerBottle,
    Defeat_Boss,
    Defeat_PotChaser,
    Defeat_Vacuum,
    Defeat_Toaster,
    Defeat_LawnMover,
    Defeat_TennisMachine,
    Defeat_Chainsaw,
    Defeat_LeafBlower,
    Defeat_Sprinkler,
    Defeat_BikeWheel,
    Defeat_CarWheel,
    Defeat_Jackhammer,
    Defeat_ConreteMixer,
    Custom_CoolIron,
    Custom_DryRoom,
    Custom_OpenGate,
    Custom_ArmCatapult,
    Custom_PressRemote,
    Custom_GrillTurnOn,
    Custom_LowerBridge,
    Custom_GrillTurnOff,
    Custom_LaunchSeeSaw,
    Custom_WalkOnTreadmill,
    Custom_BreakGlass,
    Custom_MakeBridge,
    Custom_CarryShield,
    Custom_AddWeight,
    Custom_LiftPile
}

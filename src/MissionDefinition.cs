/*
 * Describes one mission goal and derives its display settings from its type and subtype. The
 * constructor stores the goal, loads the mission icon sprites once into static arrays shared by
 * every instance, then calls SetupParameters. SetupParameters sets text and icon visibility by
 * type, picks a sprite and sometimes a larger icon scale by subtype, then replaces the text for
 * custom subtypes. GetSpriteFromArray resolves sprite names against the static arrays.
 */
using UnityEngine;

[System.Serializable]
public class MissionDefinition
{
    // validation
    public MissionType Type;                                        // the type of mission (find, collect, physics, etc.)
    public MissionSubType SubType;                                  // the subtype of mission (what do we need to find, collect, etc.)
    public int Count;                                               // for multiple objects (e.g. how many items to collect)

    // visual display
    public bool ShowIcon;                                           // should the Icon be shown (top left)
    public bool ShowCount;                                          // should the parameter count be shown (next to mission)
    public float IconScaleFactor = 1f;                              // scale of the requirement icon

    // text display
    public string Text;                                             // display of the mission (e.g. find x)
    public Sprite Sprite;                                           // display of the requirement icon

    // static functions
    static Sprite[] m_missionSprites;
    /// <summary>
    /// Holds the name of each sprite at the same index as m_missionSprites, so a name lookup yields
    /// the sprite's index.
    /// </summary>
    static string[] m_spriteNames;

    // constructor
    public MissionDefinition(MissionType type, MissionSubType subType = MissionSubType.None, int count = 0, float iconScale = 1f)
    {
        // assignments
        Type = type;
        SubType = subType;
        Count = count;
        // This scale can be overwritten by SetupParameters: Defeat and Find types, and some
        // subtypes, assign their own factor.
        IconScaleFactor = iconScale;

        // lazy initialize sprites array
        if(m_missionSprites == null)
        {
            // Runs only while the static array is null; once loaded, even as an empty array, the
            // icons are not loaded again and later constructions reuse them.
            m_missionSprites = Resources.LoadAll<Sprite>("Mission_Icons_01");
            m_spriteNames = new string[m_missionSprites.Length];
            for(int i = 0; i < m_spriteNames.Length; i++)
            {
                m_spriteNames[i] = m_missionSprites[i].name;
            }
        }

        // SetupParameters needs the static arrays above filled before it looks up sprites.
        SetupParameters();
    }

    /// <summary>
    /// Runs three passes in order, each able to overwrite the last: type sets Text, ShowIcon,
    /// ShowCount and sometimes IconScaleFactor; subtype sets Sprite and may raise the scale again;
    /// custom subtypes then replace Text. For example Defeat with Defeat_Boss gets scale 1.3 from
    /// the type, then 1.4 from the subtype, while Defeat_PotChaser keeps 1.3. A type or subtype
    /// with no branch only logs an error, and a Custom type with an unlisted subtype leaves Sprite
    /// untouched without logging. Calling it again after Type, SubType or Count change recomputes
    /// these fields; any field no branch assigns keeps its old value.
    /// </summary>
    public void SetupParameters()
    {
        // default configurations
        if(Type == MissionType.Collect)
        {
            Text = "收集";
            ShowIcon = true;
            ShowCount = true;
        }
        else if(Type == MissionType.Defeat)
        {
            // Defeat hides the count even when Count is positive, since the Count check below can
            // only turn ShowCount off.
            Text = "击败";
            ShowIcon = true;
            ShowCount = false;
            // Replaces whatever iconScale the constructor received for Defeat missions.
            IconScaleFactor = 1.3f;
        }
        else if(Type == MissionType.Rescue)
        {
            // Rescue shows neither icon nor count, but still takes a sprite from its subtype if
            // one is listed below.
            Text = "援救伙伴";
            ShowIcon = false;
            ShowCount = false;
        }
        else if(Type == MissionType.Find)
        {
            Text = "找到";
            ShowIcon = true;
            ShowCount = true;
            IconScaleFactor = 1.2f;
        }
        else if(Type == MissionType.Physics)
        {
            Text = "踢翻";
            ShowIcon = true;
            ShowCount = true;
        }
        else if(Type == MissionType.Dash)
        {
            Text = "冲刺";
            ShowIcon = true;
            ShowCount = true;
        }
        else if(Type == MissionType.Custom)
        {
            // Custom missions get placeholder text here; a matching Custom_ subtype below replaces
            // it.
            Text = "-";
            ShowIcon = false;
            ShowCount = false;
        }
        else { Debug.LogError("Couldn't find Text Mission Parameter for " + Type); }

        // Hides the count whenever no positive count was given, overriding the type default; e.g.
        // Collect with count 0 shows no count.
        if(Count < 1)
        {
            ShowCount = false;
        }

        // define sprite for image
        if(SubType == MissionSubType.None)          { Sprite = null; }
        // collect
        else if(SubType == MissionSubType.Collectible_SugarCube) { Sprite = GetSpriteFromArray("Mission_Icon_SugarCube_01"); }
        // find
        else if(SubType == MissionSubType.Find_Lollipop)    { Sprite = GetSpriteFromArray("Mission_Icon_Lollipop_01"); IconScaleFactor = 1.2f; }
        else if(SubType == MissionSubType.Find_Key)         { Sprite = GetSpriteFromArray("Mission_Icon_Key_01"); }
        // physics
        else if(SubType == MissionSubType.Physics_CoffeeCup)    { Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01"); }
        else if(SubType == MissionSubType.Physics_SodaCan)      { Sprite = GetSpriteFromArray("Mission_Icon_SodaCan_01"); }
        else if(SubType == MissionSubType.Physics_MilkCarton)    { Sprite = GetSpriteFromArray("Mission_Icon_Milk_Carton_01"); }
        else if(SubType == MissionSubType.Physics_PaperRoll)    { Sprite = GetSpriteFromArray("Mission_Icon_Paper_Roll_01"); }
        else if(SubType == MissionSubType.Physics_WineBottle)   { Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01"); IconScaleFactor = 1.4f; }
        else if(SubType == MissionSubType.Physics_GymBottle)   { Sprite = GetSpriteFromArray("Mission_Icon_Drinking_Bottle_01"); }
        else if(SubType == MissionSubType.Physics_Football)   { Sprite = GetSpriteFromArray("Mission_Icon_Football_01"); }
        else if(SubType == MissionSubType.Physics_RubberBall)   { Sprite = GetSpriteFromArray("Mission_Icon_RubberBall_01"); }
        else if(SubType == MissionSubType.Physics_BeerBottle)    { Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01"); }

        else if(SubType == MissionSubType.Dash_CoffeeCup)       { Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01"); }
        else if(SubType == MissionSubType.Dash_WineBottle)      { Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01"); IconScaleFactor = 1.4f; }
        else if(SubType == MissionSubType.Dash_BeerBottle)      { Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01"); }
        // defeat
        else if(SubType == MissionSubType.Defeat_Boss)          { Sprite = GetSpriteFromArray("Mission_Icon_Boss_01"); IconScaleFactor = 1.4f; }
        else if(SubType == MissionSubType.Defeat_PotChaser)     { Sprite = GetSpriteFromArray("Mission_Icon_PotChaser_01"); }
        else if(SubType == MissionSubType.Defeat_Vacuum)     { Sprite = GetSpriteFromArray("Mission_Icon_Vacuum_01"); }
        else if(SubType == MissionSubType.Defeat_Toaster)     { Sprite = GetSpriteFromArray("Mission_Icon_Toaster_01"); }
        else if(SubType == MissionSubType.Defeat_LawnMover)      { Sprite = GetSpriteFromArray("Mission_Icon_Lawn_Mower_01"); }
        else if(SubType == MissionSubType.Defeat_TennisMachine)     { Sprite = GetSpriteFromArray("Mission_Icon_Tennis_Machine_01"); }
        else if(SubType == MissionSubType.Defeat_Chainsaw){ Sprite = GetSpriteFromArray("Mission_Icon_Chainsaw_01"); }
        else if(SubType == MissionSubType.Defeat_LeafBlower){ Sprite = GetSpriteFromArray("Mission_Icon_LeafBlower_01"); }
        else if(SubType == MissionSubType.Defeat_Sprinkler)     { Sprite = GetSpriteFromArray("Mission_Icon_Sprinkler_01"); }
        else if(SubType == MissionSubType.Defeat_BikeWheel)     { Sprite = GetSpriteFromArray("Mission_Icon_BikeWheel_01"); }
        else if(SubType == MissionSubType.Defeat_CarWheel) { Sprite = GetSpriteFromArray("Mission_Icon_Car_Wheel_01"); }
        else if(SubType == MissionSubType.Defeat_Jackhammer){ Sprite = GetSpriteFromArray("Mission_Icon_Jackhammer_01"); }
        else if(SubType == MissionSubType.Defeat_ConreteMixer)      { Sprite = GetSpriteFromArray("Mission_Icon_Conrete_Mixer_01"); }
        // custom
        else if(Type == MissionType.Custom) { }    // do nothing, since the 3D image shows only text
        else { Debug.LogError("Couldn't find Sprite Mission Parameter for " + SubType); }

        // missions names
        if(SubType == MissionSubType.Custom_CoolIron)           { Text = "冷却烫斗"; }
        else if(SubType == MissionSubType.Custom_DryRoom)       { Text = "烘干房间"; }
        else if(SubType == MissionSubType.Custom_OpenGate)      { Text = "打开门"; }
        else if(SubType == MissionSubType.Custom_ArmCatapult)   { Text = "使用投掷器"; }
        else if(SubType == MissionSubType.Custom_PressRemote)   { Text = "击中遥控"; }
        else if(SubType == MissionSubType.Custom_GrillTurnOn)   { Text = "点燃烤架"; }
        else if(SubType == MissionSubType.Custom_LowerBridge)   { Text = "放下桥梁"; }
        else if(SubType == MissionSubType.Custom_GrillTurnOff)  { Text = "熄灭烤架"; }
        else if(SubType == MissionSubType.Custom_LaunchSeeSaw)  { Text = "启动跷跷板"; }
        else if(SubType == MissionSubType.Custom_WalkOnTreadmill) { Text = "使用跑步机"; }
        else if(SubType == MissionSubType.Custom_BreakGlass)    { Text = "打碎玻璃"; }
        else if(SubType == MissionSubType.Custom_MakeBridge)    { Text = "制作桥梁"; }
        else if(SubType == MissionSubType.Custom_CarryShield)   { Text = "运送盾牌"; }
        else if(SubType == MissionSubType.Custom_AddWeight)     { Text = "增加重量"; }
        else if(SubType == MissionSubType.Custom_LiftPile)      { Text = "举起堆物"; }
    }

    /// <summary>
    /// Linear search over the sprite names loaded by the constructor; returns the sprite at the
    /// matching index.
    /// </summary>
    static Sprite GetSpriteFromArray(string spriteName)
    {
        int index = System.Array.IndexOf(m_spriteNames, spriteName);
        Sprite sprite = index >= 0 ? m_missionSprites[index] : null;
        // A missing name (index -1) and a destroyed sprite, which Unity's == treats as null, both
        // log and return null.
        if(sprite == null)
        {
            // Logs the requested name so a misspelled or renamed icon asset can be found in the
            // console.
            Debug.LogError("Couldn't find Sprite: " + spriteName);
            return null;
        }
        return sprite;
    }
}

/*
 * Registers the assets the game loads from Resources, at most once per process: a blank sprite for
 * each mission icon name, and a LoadingScreen prefab built inside a callback handed to
 * Engine.Build.
 */
using UnityEngine;

/// <summary>
/// What the Resources folder holds: the loading screen prefab and the mission icons (blank art).
/// </summary>
public static class Assets
{
    static readonly string[] s_missionIcons =
    {
        "Mission_Icon_Beer_Bottle_01", "Mission_Icon_BikeWheel_01", "Mission_Icon_Boss_01", "Mission_Icon_Car_Wheel_01",
        "Mission_Icon_Chainsaw_01", "Mission_Icon_CoffeeCup_01", "Mission_Icon_Conrete_Mixer_01", "Mission_Icon_Drinking_Bottle_01",
        "Mission_Icon_Football_01", "Mission_Icon_Jackhammer_01", "Mission_Icon_Key_01", "Mission_Icon_Lawn_Mower_01",
        "Mission_Icon_LeafBlower_01", "Mission_Icon_Lollipop_01", "Mission_Icon_Milk_Carton_01", "Mission_Icon_Paper_Roll_01",
        "Mission_Icon_PotChaser_01", "Mission_Icon_RubberBall_01", "Mission_Icon_SodaCan_01", "Mission_Icon_Sprinkler_01",
        "Mission_Icon_SugarCube_01", "Mission_Icon_Tennis_Machine_01", "Mission_Icon_Toaster_01", "Mission_Icon_Vacuum_01",
        "Mission_Icon_Wine_Bottle_01"
    };

    static bool s_registered;

    public static void Register()
    {
        // GameHost.Start calls this on every fresh start, so the flag keeps repeat calls from
        // registering the icons and the prefab again.
        if (s_registered) return;
        s_registered = true;

        // All icons share the key "Mission_Icons_01"; each is a blank sprite named after its icon.
        foreach (string icon in s_missionIcons) Resources.Register("Mission_Icons_01", SceneKit.Blank(icon));

        Engine.Build(() =>
        {
            GameObject loading = SceneKit.Obj("LoadingScreen", null, true);
            loading.AddComponent<LoadingScreen>();
            // Fill must run before Prefab so the prefab already holds its leaf fields; scenes
            // receive copies of it.
            SceneKit.Fill(loading);
            Resources.Register("LoadingScreen", SceneKit.Prefab(loading));
        });
    }
}

/*
 * Persists player progress and settings by building string keys for PlayerPrefs, which holds ints
 * and floats, and PlayerPrefsX, which holds bools. Level keys combine "LevelData", the level's
 * Scene and a suffix. Episode keys use "EpisodeData" and the episode Name. Character keys use the
 * character object's name. UnlockFirstAssets seeds the first level, episode and character exactly
 * once, guarded by the launched-before flag.
 */
using UnityEngine;
using System;

public static class SaveData
{
    /* General ----------------------------------------- */
    public static void SetHasLaunchedBefore()
    {
        PlayerPrefsX.SetBool("HasLaunchedGameBefore", true);
    }

    public static bool HasLaunchedBefore()
    {
        return PlayerPrefsX.GetBool("HasLaunchedGameBefore", false);
    }

    public static void SetSFXMuted(bool muted)
    {
        PlayerPrefsX.SetBool("AudioSFXMuted", muted);
    }

    public static bool IsSFXMuted()
    {
        return PlayerPrefsX.GetBool("AudioSFXMuted");
    }

    public static void SetMusicMuted(bool muted)
    {
        PlayerPrefsX.SetBool("AudioMusicMuted", muted);
    }

    public static bool IsMusicMuted()
    {
        return PlayerPrefsX.GetBool("AudioMusicMuted");
    }

    public static void SetPlayedTutorial()
    {
        PlayerPrefsX.SetBool("TutorialPlayed", true);
    }

    public static bool HasPlayedTutorial()
    {
        return PlayerPrefsX.GetBool("TutorialPlayed", false);
    }

    public static void SetChallengeTutorialShown()
    {
        PlayerPrefsX.SetBool("ChallengeTutorialShown", true);
    }

    public static bool HasChallengeTutorialShown()
    {
        return PlayerPrefsX.GetBool("ChallengeTutorialShown", false);
    }

    /* Economy ---------------------------------------- */
    public static void SaveSCAmount(int amount)
    {
        PlayerPrefs.SetInt("CoinAmount",amount);
    }

    public static int GetSCAmount()
    {
        // A player with no saved amount starts with Constants.StartSCAmount, 200.
        return PlayerPrefs.GetInt("CoinAmount", Constants.StartSCAmount);
    }

    public static void SaveDashPurchased()
    {
        PlayerPrefsX.SetBool("DashCooldownPurchased", true);
    }

    public static bool IsDashPurchased()
    {
        return PlayerPrefsX.GetBool("DashCooldownPurchased");
    }

    public static void SaveHasBoughtIAP()
    {
        PlayerPrefsX.SetBool("HasBoughtIAP", true);
    }

    public static bool HasBoughtIAP()
    {
        return PlayerPrefsX.GetBool("HasBoughtIAP");
    }

    public static void SaveDashLevelCompleted()
    {
        PlayerPrefsX.SetBool("DashLevelCompleted", true);
    }

    public static bool HasDashLevelCompleted()
    {
        return PlayerPrefsX.GetBool("DashLevelCompleted");
    }

    /// <summary>
    /// Reading has a side effect: the first call marks the ad as shown and returns false, and every
    /// later call returns true.
    /// </summary>
    public static bool HasDashAdBeenShown()
    {
        if(!PlayerPrefsX.GetBool("DashAdShown"))
        {
            PlayerPrefsX.SetBool("DashAdShown", true);
            return false;
        }
        else
        {
            return true;
        }
    }

    /* Character Unlocks -------------------------------*/
    static string m_characterPrefix = "Character";
    static string m_unlockedSuffix = "Unlocked";
    static string m_currentCharacterID = "CurrentCharacterIndex";
    public static void UnlockCharacter(CharacterLibraryItem cli)
    {
        // cli.Character.name is the Unity object name, so a character object named X is stored
        // under CharacterXUnlocked, and renaming that object loses its unlock.
        string key = m_characterPrefix + cli.Character.name + m_unlockedSuffix;

        PlayerPrefsX.SetBool(key, true);
    }

    public static bool IsCharacterUnlocked(CharacterLibraryItem cli)
    {
        string key = m_characterPrefix + cli.Character.name + m_unlockedSuffix;

        return PlayerPrefsX.GetBool(key);
    }

    public static void SetCurrentCharacterIndex (int index)
    {
        PlayerPrefs.SetInt(m_currentCharacterID, index);
    }

    public static int GetCurrentCharacterIndex()
    {
        // CharacterLibrary.Awake indexes Characters with this value, with 0 meaning the first
        // character.
        return PlayerPrefs.GetInt(m_currentCharacterID, 0);
    }

    /// <summary>
    /// Runs only on the very first launch. It unlocks level Ep001Level001, the KitchenI story
    /// episode and the first library character, and selects that character. Requires
    /// CharacterLibrary.Instance to exist.
    /// </summary>
    public static void UnlockFirstAssets()
    {
        if(HasLaunchedBefore())
        {
            return;
        }

        LevelDefinition level = new LevelDefinition("Ep001Level001");
        SaveLevelLocked(level, false);

        // Episodes are keyed by their display name, so the first one is taken from its definition.
        EpisodeDefinition episode = EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI);
        SaveEpisodeLocked(episode, false);

        CharacterLibraryItem character = CharacterLibrary.Instance.Characters[0];
        UnlockCharacter(character);
        CharacterLibrary.SetCurrentCharacter(character.Character);
        SetCurrentCharacterIndex(0);

        // Written last, so if an earlier step throws, the seeding runs again on the next launch.
        SetHasLaunchedBefore();
    }

    /* Level Save Data ----------------------------- */
    static string m_levelDataPrefix = "LevelData";
    static string m_episodeDataPrefix = "EpisodeData";
    static string m_missionPrefix = "Mission";
    /// <summary>
    /// Appended after the scene or episode name, so scene Ep001Level001 keeps its lock flag under
    /// LevelDataEp001Level001Locked.
    /// </summary>
    static string m_lockedPrefix = "Locked";
    static string m_completedSuffix = "Completed";
    static string m_starCountSuffix = "StarCount";
    static string m_bestScoreSuffix = "BestScore";
    static string m_bestTimeSuffix = "BestTime";


    public static void SaveEpisodeLocked(EpisodeDefinition epDef, bool locked)
    {
        PlayerPrefsX.SetBool(m_episodeDataPrefix + epDef.Name + m_lockedPrefix, locked);
    }

    public class EpisodeSaveData
    {
        public bool Locked;
    }

    public static EpisodeSaveData GetEpisodeSaveData(EpisodeDefinition epDef)
    {
        EpisodeSaveData data = new EpisodeSaveData();

        // Defaults to true, so an episode stays locked until SaveEpisodeLocked(false) is stored
        // for it.
        data.Locked = PlayerPrefsX.GetBool(m_episodeDataPrefix + epDef.Name + m_lockedPrefix, true);
        return data;
    }

    public static void SaveLevelLocked(LevelDefinition lDef, bool locked)
    {
        PlayerPrefsX.SetBool(m_levelDataPrefix + lDef.Scene + m_lockedPrefix, locked);
    }

    public static void SaveLevelData(LevelDefinition lDef, int starCount)
    {
        // Overwrites unconditionally, so a lower star count replaces a higher one.
        PlayerPrefs.SetInt(m_levelDataPrefix + lDef.Scene + m_starCountSuffix, starCount);
    }

    /// <summary>
    /// Keeps the highest score and lowest time separately. A stored score defaults to 0, so only a
    /// positive score is saved the first time. A missing time reads as infinity, so the first time
    /// is always saved; for example, times 42.5 then 50 leave 42.5.
    /// </summary>
    public static void SaveLevelData(LevelDefinition lDef, int score, float time)
    {
        int knownBestScore = PlayerPrefs.GetInt(m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix);
        float knownBestTime = PlayerPrefs.GetFloat(m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, float.PositiveInfinity);

        if (score > knownBestScore)
        {
            PlayerPrefs.SetInt(m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix, score);
        }
        if (time < knownBestTime)
        {
            PlayerPrefs.SetFloat(m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, time);
        }
    }

    public static void SaveLevelMissionCompleted(LevelDefinition lDef, MissionDefinition mDef)
    {
        // Example key: LevelData + Scene + Mission + mission Type + Completed.
        PlayerPrefsX.SetBool(m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix, true);
    }

    public static bool IsMissionCompleted(LevelDefinition lDef, MissionDefinition mDef)
    {
        return PlayerPrefsX.GetBool(m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix);
    }

    public class LevelSaveData
    {
        public int StarsAchieved;
        public bool Locked;
        public float BestTime;
        public int BestScore;
    }

    public static LevelSaveData GetLevelSaveData(LevelDefinition lDef)
    {
        LevelSaveData data = new LevelSaveData();

        data.StarsAchieved = PlayerPrefs.GetInt(m_levelDataPrefix + lDef.Scene + m_starCountSuffix, 0);

        // Levels default to locked until SaveLevelLocked stores false.
        data.Locked = PlayerPrefsX.GetBool(m_levelDataPrefix + lDef.Scene + m_lockedPrefix, true);

        // Reads 0 when no time was ever saved, while SaveLevelData treats a missing time as
        // infinity.
        data.BestTime = PlayerPrefs.GetFloat(m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, 0);
        data.BestScore = PlayerPrefs.GetInt(m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix, 0);

        return data;
    }

    /// <summary>
    /// Counts one star for each completed mission across all story levels; a level with no mission
    /// array adds nothing.
    /// </summary>
    public static int GetStarCount()
    {
        int starCount = 0;

        System.Collections.Generic.List<LevelDefinition> levels = LevelDefinitions.GetStoryLevelsAsList();

        for (int i = 0; i < levels.Count; i++)
        {
            MissionDefinition[] missions = levels[i].Missions;

            if (missions == null)
            {
                continue;
            }

            for (int j = 0; j < levels[i].Missions.Length; j++)
            {
                if (IsMissionCompleted(levels[i], levels[i].Missions[j]))
                {
                    starCount++;
                }
            }
        }

        return starCount;
    }

    /* Level Select ----------------------------- */

    public static void SaveLastSelectedEpisode(int ep)
    {
        PlayerPrefs.SetInt("LastSelectedEpisode", ep);
    }

    public static int GetLastSelectedEpisode()
    {
        return PlayerPrefs.GetInt("LastSelectedEpisode", 0);
    }

    public static void SaveLastSavedRotationValue(float value)
    {
        PlayerPrefs.SetFloat("LastSavedRotationValue", value);
    }

    public static float GetLastSavedRotationValue()
    {
        // Returns 0 when no value was saved.
        return PlayerPrefs.GetFloat("LastSavedRotationValue");
    }

    public static void SaveNeverShowCrossPromo()
    {
        PlayerPrefsX.SetBool("NeverShowCrossPromo", true);
    }

    public static bool GetNeverShowCrossPromo()
    {
        return PlayerPrefsX.GetBool("NeverShowCrossPromo");
    }

    public static void SaveLevelPlayCount()
    {
        // A missing key reads as 0, so the first call stores 1.
        int levelPlayCount = PlayerPrefs.GetInt("LevelPlayCount");
        levelPlayCount++;

        PlayerPrefs.SetInt("LevelPlayCount", levelPlayCount);
    }

    public static int GetLevelPlayCount()
    {
        return PlayerPrefs.GetInt("LevelPlayCount");
    }

    public static void SaveRateThisAppShown()
    {
        PlayerPrefsX.SetBool("RateThisAppShown", true);
    }

    public static bool GetRateThisAppShown()
    {
        return PlayerPrefsX.GetBool("RateThisAppShown");
    }
}

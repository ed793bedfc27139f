/*
 * Tracks the current level's missions. Awake pairs each level mission with a zeroed progress copy
 * and its saved completion flag. ReportProgress finds a pair by type and subtype and advances it,
 * and completion is written to SaveData as soon as a target is reached. Stars made by
 * CreateMissionStar are registered, so each progress update can hide the stars of completed
 * missions. SaveStars counts completed missions and keeps the higher of that count and the stored
 * star total.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : SingletonBehaviour<MissionManager>
{
    /// <summary>
    /// InitialMission holds the level's target count, CurrentMission the progress so far, and
    /// Completed whether the target was reached in this run or an earlier saved one.
    /// </summary>
    public class MissionPair
    {
        public MissionDefinition InitialMission;
        public MissionDefinition CurrentMission;
        public bool Completed;
    }

    public static Action<MissionPair, bool> OnMissionUpdated;

    public GameObject m_missionStarPrefab;

    public List<MissionPair> CurrentMissions { get; private set; }

    private List<MissionStar> m_missionStars = new List<MissionStar>();   

    public override void Awake ()
    {
        base.Awake ();

        // Created before the early returns so the list is empty, not null, when there is no level
        // or no missions.
        CurrentMissions = new List<MissionPair>();

        if (GameManager.CurrentLevel == null)
            return;

        var itMissions = GameManager.CurrentLevel.Missions;
        if (itMissions == null)
            return;

        for (int i = 0; i < itMissions.Length ; i++)
        {
            var item = new MissionPair ();

            item.InitialMission = itMissions[i];
            item.CurrentMission = GetDuplicateMissionDefinition(itMissions[i]);
            // Progress starts at zero whatever count the level defines, while the target stays in
            // InitialMission.
            item.CurrentMission.Count = 0;

            item.Completed = SaveData.IsMissionCompleted( GameManager.CurrentLevel ,item.CurrentMission);

            CurrentMissions.Add(item);
        }
    }

    public MissionDefinition GetDuplicateMissionDefinition(MissionDefinition def)
    {
        return new MissionDefinition(def.Type, def.SubType, def.Count, 1);
    }
	
    public void ReportProgress(MissionDefinition mDef, int addCount = 1)
    {
        MissionPair item = GetCurrentMissionPair(mDef);

        // A null pair means the level has no mission of this type and subtype, so the report is
        // ignored.
        if (item == null)
            return;

        UpdateMission(GetCurrentMissionPair(mDef), addCount);
    }

    public void SaveStars()
    {
        int missions = 0;

        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            if (CurrentMissions[i].Completed || SaveData.IsMissionCompleted(GameManager.CurrentLevel ,CurrentMissions[i].CurrentMission) )
                missions++;
        }

        int lastSavedMissions = SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved;

        // Writes only when not below the stored total, so the best result is kept: with 2
        // completed missions, a stored 1 becomes 2, while a stored 3 is left unchanged.
        if(missions >= lastSavedMissions)
            SaveData.SaveLevelData(GameManager.CurrentLevel , missions);
    }

    void UpdateMission(MissionPair mDef, int addCount = 1)
    {
        // A completed mission ignores further progress, so its completion is saved at most once
        // per run.
        if (mDef.Completed)
            return;
        
        mDef.CurrentMission.Count += addCount;

        // With a target of 5 and a count of 4, adding 1 gives 5 and marks the mission completed.
        mDef.Completed = mDef.CurrentMission.Count >= mDef.InitialMission.Count;

        if (mDef.Completed)
        {
            SaveData.SaveLevelMissionCompleted(GameManager.CurrentLevel , mDef.InitialMission);
        }

        UpdateStars();

        if (OnMissionUpdated != null)
        {
            // Listeners receive false only for FinishLevel missions.
            bool closeAfter = mDef.CurrentMission.Type != MissionType.FinishLevel;

            OnMissionUpdated.Invoke(mDef, closeAfter);
        }
    }

    MissionPair GetCurrentMissionPair(MissionDefinition mDef)
    {
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            var item = CurrentMissions[i].InitialMission;

            // Matches on the level's definition, and the first pair with the same type and subtype
            // wins.
            if (item.Type == mDef.Type && item.SubType == mDef.SubType)
                return CurrentMissions[i];
        }

        return null;
    }

    public bool IsValidForMissionStar(MissionType mType, MissionSubType subType)
    {
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            var mItem = CurrentMissions[i];

            if (mItem.CurrentMission.Type == mType && mItem.CurrentMission.SubType == subType)
            {
                // Stars are valid only for missions still in progress, and an unknown type and
                // subtype also yields false.
                if (mItem.Completed)
                    return false;
                else
                    return true;
            }
        }

        return false;
    }

    public GameObject CreateMissionStar(MissionType mType, MissionSubType sType)
    {
        GameObject star = (GameObject)Instantiate(m_missionStarPrefab, transform.position, m_missionStarPrefab.transform.rotation);
        MissionStar missionStar = star.GetComponent<MissionStar>();

        missionStar.SetMission(mType, sType);

        // Registered so that UpdateStars can hide this star once its mission completes; the prefab
        // must carry a MissionStar component.
        m_missionStars.Add(missionStar);

        return star;
    }

    void UpdateStars()
    {
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            MissionPair mPair = CurrentMissions[i];

            for (int j = 0; j < m_missionStars.Count; j++)
            {
                var mStar = m_missionStars[j];

                if (mPair.CurrentMission.Type == mStar.MissionType && mPair.CurrentMission.SubType == mStar.MissionSubType)
                {
                    if(mPair.Completed)
                        mStar.Hide();
                }
            }
        }
    }
}

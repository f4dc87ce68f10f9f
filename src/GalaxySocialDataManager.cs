/*
 * Handles achievements through the GOG Galaxy API and holds unlock and clear requests until the
 * user's stats and achievements have arrived. Until then, each new ID is added to a list and a
 * stats request is sent. The retrieve callback then sets HasUserStatsReceived and replays both
 * lists through the same public methods, which now call the API directly. A separate change
 * callback stores each successful achievement change. Both callbacks are registered in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;
using Galaxy.Api;
using System.Collections.Generic;

public class GalaxySocialDataManager : SocialDataManager
{
    #region Fields

    private event System.Action AdditionalOnStatsReceivedActions = delegate { };

    #endregion

    #region Properties

    private bool IsGalaxyInitialized
    {
        get
        {
            return GogGalaxyManager.IsInitialized();
        }
    }

    private bool HasUserStatsReceived
    {
        get;
        set;
    }

    private List<string> StackedAchievementsToUnlock
    {
        get;
        set;
    }

    private List<string> StackedAchievementsToClear
    {
        get;
        set;
    }

    #endregion

    #region Methods

    public override void UnlockAchievement(string achievementID)
    {
        // Before stats arrive, an ID is queued at most once. A repeat call for an ID that is
        // already queued matches neither branch and is dropped.
        if (!HasUserStatsReceived && !StackedAchievementsToUnlock.Contains(achievementID))
        {
            try
            {
                StackedAchievementsToUnlock.Add(achievementID);
                if (GogGalaxyManager.Instance.Achievements != null)
                {
                    GogGalaxyManager.Instance.Achievements.RequestUserStatsAndAchievements();
                }
            }
            catch (System.Exception er)
            {
                Debug.LogError(er.Message);
            }
        }
        else if (HasUserStatsReceived && IsGalaxyInitialized && !IsAchievementUnlocked(achievementID))
        {
            try
            {
                GogGalaxyManager.Instance.Achievements.SetAchievement(achievementID);
            }
            catch (System.Exception er)
            {
                Debug.LogError(er.Message);
            }
            Debug.Log(string.Format("Complete achievement of ID: {0}", achievementID));
        }
    }

    public override bool IsAchievementUnlocked(string achievementID)
    {
        bool isAchievementUnlocked = false;
        // Returns false until stats have been received, even for achievements the user already
        // holds.
        if (HasUserStatsReceived && IsGalaxyInitialized)
        {
            isAchievementUnlocked = GogGalaxyManager.Instance.Achievements.GetAchievement(achievementID);
        }
        return isAchievementUnlocked;
    }

    public override void ClearAchievement(string achievementID)
    {
        // As with unlock, the ID is queued first and the request is sent only with an
        // achievements interface.
        if (!HasUserStatsReceived && !StackedAchievementsToClear.Contains(achievementID))
        {
            StackedAchievementsToClear.Add(achievementID);
            if (GogGalaxyManager.Instance.Achievements != null)
            {
                GogGalaxyManager.Instance.Achievements.RequestUserStatsAndAchievements();
            }
            Debug.Log(string.Format("Achievement:{0} added to stackedAchievementsToClear", achievementID));
        }
        else if (HasUserStatsReceived && IsGalaxyInitialized)
        {
            try
            {
                GogGalaxyManager.Instance.Achievements.ResetAchievement(achievementID);
            }
            catch (System.Exception er)
            {
                Debug.LogError(er.Message);
            }
            Debug.Log(string.Format("Finished clearing achievement: {0}", achievementID));
        }
        else
        {
            // Reached when stats are still pending but the ID is already queued, or when stats
            // have arrived while Galaxy is not initialized.
            Debug.LogWarning(string.Format("Failed clearing achievement: {0}! HasUserStatsReceived: {1}, IsGalaxyInitialized:{2}.", achievementID, HasUserStatsReceived, IsGalaxyInitialized));
        }
    }

    public override string GetUniqueUserID()
    {
        string uniqueUserID = string.Empty;

        // Without Galaxy, the base empty string is used. A failing Galaxy ID lookup also gives an
        // empty string.
        if (IsGalaxyInitialized)
        {
            try
            {
                uniqueUserID = GogGalaxyManager.Instance.GetGalaxyID().GetRealID().ToString();
            }
            catch (System.Exception)
            {
                uniqueUserID = string.Empty;
            }
        }
        else
        {
            uniqueUserID = base.GetUniqueUserID();
        }
        return uniqueUserID;
    }

    protected override void Awake()
    {
        // The lists are created first, before any early exit, because the unlock and clear paths
        // read them without null checks.
        StackedAchievementsToUnlock = new List<string>();
        StackedAchievementsToClear = new List<string>();

        // Destroy is deferred to the end of the frame, so base.Awake still runs and this object
        // becomes SocialDataManager.Instance for the time being.
        if (!IsGalaxyInitialized)
        {
            Destroy(gameObject);
        }
        base.Awake();

        // The callbacks are wired only when the manager and its achievements interface exist.
        // Otherwise, queued IDs are never replayed.
        if (GogGalaxyManager.Instance != null && GogGalaxyManager.Instance.Achievements != null)
        {
            GogGalaxyManager.Instance.Achievements.RegisterAchievementRetrieveCallback(HandleUserStatsReceivedCallback);
            GogGalaxyManager.Instance.Achievements.RegisterAchievementsChangeCallback(HandleAchievementsChangeCallback);
        }
    }

    protected virtual void OnEnable()
    {
        if (SocialDataManager.Instance == this)
        {
            ListenersInit();
        }
    }

    private void ListenersInit()
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
    }

    protected void OnDestroy()
    {
        if (IsGalaxyInitialized)
        {
            GogGalaxyManager.Instance.Achievements.UnregisterAchievementRetrieveCallback(HandleUserStatsReceivedCallback);
            GogGalaxyManager.Instance.Achievements.UnregisterAchievementsChangeCallback(HandleAchievementsChangeCallback);
        }
    }


    private void HandleUserStatsReceivedCallback(bool success)
    {
        if (success)
        {
            // The flag must be set before replaying. The queued ID stays in its list during the
            // handler call, so with the flag still false the Contains check would match and the ID
            // would be dropped. A failed retrieval leaves the lists intact for a later request.
            HasUserStatsReceived = true;
            HandleStackedAchievements(UnlockAchievement, StackedAchievementsToUnlock);
            HandleStackedAchievements(ClearAchievement, StackedAchievementsToClear);
        }
    }

    private void HandleAchievementsChangeCallback(bool success)
    {
        if (success)
        {
            try
            {
                // Only GalaxyInstance.Error is caught here, so other exceptions propagate out of
                // the callback.
                GogGalaxyManager.Instance.Achievements.StoreStatsAndAchievements();
            }
            catch (GalaxyInstance.Error er)
            {
                Debug.LogWarning(string.Format("failed storing stats for reason: {0}", er));
            }
        }
    }

    private void HandleAchievementsStoredCallback(bool success)
    {
        Debug.Log(string.Format("Finished storing achievement with result: {0}", success));
    }

    private void HandleStackedAchievements(System.Action<string> achievementHandler, List<string> achievementsIDs)
    {
        if (achievementsIDs != null)
        {
            // Walks the list backward so that RemoveAt never shifts an index not yet visited. IDs
            // are therefore replayed newest first: queued A, B, C are handled as C, B, A.
            for (int i = achievementsIDs.Count - 1; i >= 0; i--)
            {
                achievementHandler(achievementsIDs[i]);
                achievementsIDs.RemoveAt(i);
            }
        }
    }

    #endregion
}

/*
 * Steam achievement backend with no working behavior: unlocking logs an error, clearing does
 * nothing, and the queries return false or an empty ID.
 */
using UnityEngine;

public class SteamSocialDataManager : SocialDataManager
{
    public override void UnlockAchievement(string achievementName)
    {
        Debug.LogError("Steam directive is not defined!!!");
    }

    public override bool IsAchievementUnlocked(string achievementID)
    {
        return false;
    }

    public override void ClearAchievement(string achievementID)
    {
    }

    public override string GetUniqueUserID()
    {
        return base.GetUniqueUserID();
    }

    /// <summary>
    /// This override is empty and does not call base.Awake, so this object never registers as
    /// SocialDataManager.Instance.
    /// </summary>
    protected override void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }


    protected override void Initialize()
    {
    }

    protected void OnDestroy()
    {

    }
}

/*
 * Base class for platform achievement backends, exposing the most recently awakened one through a
 * static Instance. Unlock and clear throw NotSupportedException unless overridden, and Start calls
 * Initialize for subclass setup.
 */
using System;
using UnityEngine;

public class SocialDataManager : MonoBehaviour
{
    private static SocialDataManager _instance;

    public static SocialDataManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Subclasses that override Awake must call this method, or they never become Instance.
    /// </summary>
    protected virtual void Awake()
    {
        _instance = this;
    }

    public bool IsInitialized
    {
        get;
        protected set;
    }

    public virtual void UnlockAchievement(string achievementID)
    {
        throw new NotSupportedException();
    }

    public virtual bool IsAchievementUnlocked(string achievementID)
    {
        return false;
    }

    public virtual void ClearAchievement(string achievementID)
    {
        throw new NotSupportedException();
    }

    public virtual string GetUniqueUserID()
    {
        return string.Empty;
    }

    protected virtual void Start()
    {
        Initialize();
    }

    protected virtual void Initialize()
    {

    }
}

/*
 * Sends game-side achievement unlocks to the active platform backend. Each enum value's name
 * becomes the ID string handed to SocialDataManager.Instance, and the call does nothing while no
 * such instance exists.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class AchievementsManager : MonoBehaviour
{
#region enums
	public enum AchievementID
	{
		ACHI_SILESIA_MASTER,
		ACHI_NEW_YORK_MASTER,
		ACHI_EUROPEAN_MASTER,
		ACHI_BRUSSELS_MASTER,
		ACHI_BERLIN_MASTER,
		ACHI_MANCHESTER_MASTER,
		ACHI_BEIJING_MASTER,
		ACHI_IGNITION_CHAMPION,
		ACHI_SLOPE_CHAMPION,
		ACHI_COVOX_CHAMPION,
		ACHI_WORLD_CHAMPION,
		ACHI_JUJUBEE_CHAMPION,
		ACHI_VIPO_CHAMPION,
		ACHI_VELOCITY_CHAMPION,
		ACHI_TUNING_MASTER,
		ACHI_EDGE_PLAYER


	};
	#endregion

#region members
	
	private static AchievementsManager _instance;


#endregion
	
#region Properties

	public static AchievementsManager Instance { get
		{
			return _instance;
		} }

#endregion	

#region MonoBehaviour Methods	

	void Awake ()
	{
		_instance = this;
	}

#endregion

public void UnlockAchievement(AchievementID achievementId)
{
      if(SocialDataManager.Instance != null)
      {
          // The ID sent is the enum member name, such as ACHI_EDGE_PLAYER, so renaming an enum
          // member changes the ID the platform receives.
          SocialDataManager.Instance.UnlockAchievement(achievementId.ToString());
      }
}

}

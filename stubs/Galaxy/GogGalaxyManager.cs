// Stand-in for the GOG Galaxy platform layer (Galaxy.Api and its Unity manager): a platform
// service, not rebuilt. It keeps the signed-in user's achievements in memory and answers from
// them; requests are answered by their callbacks on a later frame, as the service would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galaxy.Api
{
	public class GalaxyID
	{
		readonly ulong id;
		public GalaxyID(ulong id) { this.id = id; }
		public ulong GetRealID() { return id; }
		public override string ToString() { return id.ToString(); }
	}

	public static class GalaxyInstance
	{
		public class Error : Exception { public Error(string message) : base(message) { } }
	}
}

public class GogGalaxyManager : MonoBehaviour
{
	/// <summary>The user's achievements and the calls and callbacks the game uses.</summary>
	public class AchievementsApi
	{
		readonly List<Action<bool>> retrieveCallbacks = new List<Action<bool>>();
		readonly List<Action<bool>> changeCallbacks = new List<Action<bool>>();
		internal bool statsRequested, changed;
		public readonly HashSet<string> Unlocked = new HashSet<string>();
		/// <summary>The achievements as last stored, and how many stores were made.</summary>
		public readonly HashSet<string> Stored = new HashSet<string>();
		public int StoreCount { get; private set; }

		public void RegisterAchievementRetrieveCallback(Action<bool> cb) { retrieveCallbacks.Add(cb); }
		public void UnregisterAchievementRetrieveCallback(Action<bool> cb) { retrieveCallbacks.Remove(cb); }
		public void RegisterAchievementsChangeCallback(Action<bool> cb) { changeCallbacks.Add(cb); }
		public void UnregisterAchievementsChangeCallback(Action<bool> cb) { changeCallbacks.Remove(cb); }
		public void RequestUserStatsAndAchievements() { statsRequested = true; }
		public bool GetAchievement(string id) { return Unlocked.Contains(id); }
		public void SetAchievement(string id) { Unlocked.Add(id); changed = true; }
		public void ResetAchievement(string id) { Unlocked.Remove(id); changed = true; }
		public void StoreStatsAndAchievements() {
			StoreCount++;
			Stored.Clear();
			Stored.UnionWith(Unlocked);
		}

		internal void Deliver() {
			if (statsRequested) { statsRequested = false; foreach (var cb in retrieveCallbacks.ToArray()) cb(true); }
			if (changed) { changed = false; foreach (var cb in changeCallbacks.ToArray()) cb(true); }
		}
	}

	static GogGalaxyManager instance;
	public ulong userId = 46988;
	public AchievementsApi Achievements { get; private set; }
	public static GogGalaxyManager Instance { get { return instance; } }
	public static bool IsInitialized() { return instance != null && instance.Achievements != null; }
	public Galaxy.Api.GalaxyID GetGalaxyID() { return new Galaxy.Api.GalaxyID(userId); }

	void Awake() {
		if (instance != null) { Destroy(gameObject); return; }
		instance = this;
		Achievements = new AchievementsApi();
		DontDestroyOnLoad(gameObject);
	}

	void Update() { if (Achievements != null) Achievements.Deliver(); }

	void OnDestroy() { if (instance == this) instance = null; }
}

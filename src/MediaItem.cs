/*
 * Represents one playlist entry. It stays in PlaylistGarage.items while alive, and activating it
 * switches the playlist to its index, or to a random track when index is -1, then plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class MediaItem : MonoBehaviour {
	
	public int index;

	// Registers as the panel wakes, before the panel checks its items.
	void Awake () {
		PlaylistGarage.items.Add(this);
	}
	
	void OnDestroy()
	{
		PlaylistGarage.items.Remove(this);
	}
	
	public void OnActivate(bool isActive)
	{
		// Activating the entry that is already playing does nothing, so the track does not
		// restart.
		if(isActive && index != MenuModel.Instance.playlist.PlaylistIndex)
		{
			if(index == -1)
			{
				MenuModel.Instance.playlist.selectRandom();
			}
			else
			{
				MenuModel.Instance.playlist.PlaylistIndex = index;
			}
			MenuModel.Instance.playlist.playCurrent();
		}
	}
}

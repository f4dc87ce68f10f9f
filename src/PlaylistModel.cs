/*
 * Holds the music track list and a persisted current index, and plays the current track through
 * the shared music source by loading its clip from Resources under Music.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaylistModel {
	[SerializeField]
	public List<PlaylistItem> queue=new List<PlaylistItem>();
	public int playlistIndex;

	public void init() {
		playlistIndex = PlayerPrefs.GetInt("PLAYLISTINDEX");
	}

	public void selectRandom() {
		// Uses whole seconds since startup modulo the track count, e.g. 125.7 s with 4 tracks
		// gives index 1. It sets the field directly, so the choice is not saved, and an empty
		// queue throws DivideByZeroException.
		playlistIndex = (int)Time.realtimeSinceStartup%queue.Count;
	}

	public int PlaylistIndex
	{
		get {
			return playlistIndex;
		}
		set {
				this.playlistIndex = value;
			PlayerPrefs.SetInt("PLAYLISTINDEX", playlistIndex);
		}
	}

	[System.Serializable]
	public class PlaylistItem {
		public string resourceName;
		public string trackTitle;
		public float frequencyMin=10000;
		public float frequencyMax=40000;
	}
	
	public PlaylistItem getCurrentItem() {
		// The stored index must lie within the queue, or this throws.
		return queue[playlistIndex];
	}



	public PlaylistItem getItemByResourceName(string name) {
		foreach(PlaylistModel.PlaylistItem item in queue) {
			if (item.resourceName == name)
				return item;
		}
		return null;
	}

	public void selectByResourceName(string name) {
		for(int i=0; i<queue.Count; i++) {
			if(queue[i].resourceName == name) {
				PlaylistIndex = i;
				break;
			}
		}
	}

	public void playCurrent() {
		if(MusicManager.Instance) {
			MusicManager.Instance.getMusicSource().Stop();
			MusicManager.Instance.getMusicSource().clip = null;
			AudioClip clip = (AudioClip) Resources.Load("Music/"+getCurrentItem().resourceName, typeof(AudioClip));
			MusicManager.Instance.getMusicSource().clip = clip;
			MusicManager.Instance.getMusicSource().Play();
		}
	}


}

using System.Collections.Generic;
using UnityEngine;

public class PlaylistGarage : MonoBehaviour {
	
	/// <summary>
	/// Filled and emptied by MediaItem.Awake and OnDestroy, so it only holds live items.
	/// </summary>
	public static List<MediaItem> items = new List<MediaItem>();

	public void checkCurrentPlaying()
	{
		foreach(MediaItem item in items)
		{
			if(item.index == MenuModel.Instance.playlist.PlaylistIndex)
			{
				UICheckbox box = item.GetComponent<UICheckbox>();
				// Skips the Set message when this box is already current, so the checkbox is not
				// toggled again.
				if(UICheckbox.current != box)
				{
					UICheckbox.current = box;
					box.SendMessage("Set", true);
				}
			}
		}
	}
}

using UnityEngine;
using System;

// The script of the scene OBB_DOWNLOAD2: world 2's expansion file. Downloading it is Google Play's
// (its downloader library, on the Android side) and is not rebuilt here: the scene says so and goes back to the menu.
[Serializable]
public class DownloadObb2 : MonoBehaviour {
	public static bool AutoDouwnLoad = false;

	public virtual void Start()
	{
		Debug.Log("OBB_DOWNLOAD2: the expansion file download is Google Play's, not rebuilt here (auto " + AutoDouwnLoad + "); back to the menu");
		// Cleared before leaving, so a later visit counts as automatic only if the menu sets it
		// again.
		AutoDouwnLoad = false;
		Application.LoadLevel("intro_level");
	}
}

using UnityEngine;
using System;
using System.Collections;

// The script of the scene OBB_DOWNLOAD0: the first world's expansion file. Downloading it is Google Play's
// (its downloader library, on the Android side) and is not rebuilt here: the scene says so and goes back to the menu.
[Serializable]
public class DownloadObb0 : MonoBehaviour {
	public static bool AutoDouwnLoad = false;

	public virtual void Start()
	{
		Debug.Log("OBB_DOWNLOAD0: the expansion file download is Google Play's, not rebuilt here (auto " + AutoDouwnLoad + "); back to the menu");
		// Cleared before leaving, so a later visit counts as automatic only if the menu sets it
		// again.
		AutoDouwnLoad = false;
		Application.LoadLevel("intro_level");
	}

	// Loads a downloaded expansion bundle (MainMenu.Start, for each one that is there).
	public static IEnumerator OnLoadAssetBundle(string path)
	{
		WWW www = new WWW("file://" + path);
		yield return www;
		if(www.error != null)
			Debug.Log("OnLoadAssetBundle " + path + ": " + www.error);
		else
			Debug.Log("OnLoadAssetBundle " + path + ": loaded, " + (www.text == null ? 0 : www.text.Length) + " characters");
	}
}

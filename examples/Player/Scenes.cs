// The scenes, built in code as the engine's scene files would hold them (the scene files are not written).
using UnityEngine;

public static partial class Scenes
{
	public static void Build(string name)
	{
		if (name == "intro_level")
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>();
			camera.AddComponent<MainMenu>();
			new GameObject("InAppPayments").AddComponent<InAppPayments>();
		}
		else if (name.StartsWith("OBB_DOWNLOAD"))
		{
			GameObject downloader = new GameObject("Downloader");
			switch (name)
			{
				case "OBB_DOWNLOAD0": downloader.AddComponent<DownloadObb0>(); break;
				case "OBB_DOWNLOAD1": downloader.AddComponent<DownloadObb1>(); break;
				case "OBB_DOWNLOAD2": downloader.AddComponent<DownloadObb2>(); break;
				default: downloader.AddComponent<DownloadObb3>(); break;
			}
		}
		else
		{
			BuildLevel(name);
		}
	}
}

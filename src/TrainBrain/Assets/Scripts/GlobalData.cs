using System;
using UnityEngine;

// The game's settings (China edition).
public static class GlobalData
{
	// Every GetRealRect is laid out in this frame and scaled to the screen.
	public static int BaseWidth = 1280;
	public static int BaseHeight = 720;

	// The game server: the date ("yyyy-MM-dd H:mm:ss") and the ranking (form imie, name, score).
	// Here it is the stand-in that listens on this machine at whatever these say.
	public const int ServerPort = 18473;
	public static string ServerDateURL = "http://127.0.0.1:" + ServerPort + "/date";
	public static string RankURL = "http://127.0.0.1:" + ServerPort + "/rank";

	// The Android expansion files of the worlds (Google Play downloads them): where the game looks for them.
	public const string PackageName = "com.renmetra.trainbrain";
	public static string LoadOBBPath = "/sdcard/Android/obb/" + PackageName + "/";
	public static string LoadOBBPathmnt = "/mnt/sdcard/Android/obb/" + PackageName + "/";
	public static string OBBName0 = "main.1." + PackageName + ".obb";
	public static string OBBName1 = "world1.1." + PackageName + ".obb";
	public static string OBBName2 = "world2.1." + PackageName + ".obb";
	public static string OBBName3 = "world3.1." + PackageName + ".obb";
	public static string PersistentDataPath0 = "/data/data/" + PackageName + "/files";
	public static string PersistentDataPath1 = "/storage/emulated/0/Android/data/" + PackageName + "/files";

	// The analytics key (a placeholder: the real one is the publisher's).
	public static string UmengAppKey = "000000000000000000000000";

	// Stars of a world from which the next one counts as reached.
	public static int FreeOpenWorldStars = 48;

	public static bool isLite = false;
	public static bool isAmazon = false;

	// The China edition shares to WeChat.
	public static bool WXShareEnable = true;
}

using System;
using UnityEngine;

// The level data and the rules that MainMenu, WorldUpdater and InAppPayments read: five worlds (eras) of 24 levels
// on a 6 x 4 grid. Worlds 0..3 are out, every level of them open as in the full edition; the fifth is not out yet.
// Scenes: LevelPath[w] + "intro" (level 1), LevelPath[w] + two-digit LevelNumbers[w][l-1] (levels 2..24),
// LevelPath[w] + "final" (after level 24, WorldUpdater.GoToNextLevel).
public static class LevelSelection
{
	// The coin purse; MainMenu.Start creates it the first time the menu runs.
	public static PointsManager coins_manager;

	// Levels in each world; 0: the era is not out yet (its tile does nothing).
	public static int[] LevelCount = new int[5] { 24, 24, 24, 24, 0 };

	// Levels open in each world without buying.
	public static int[] LevelsUnlocked = new int[5] { 24, 24, 24, 24, 0 };

	// New levels in each world (the "new levels" badge on its tile when above 0): the fourth era is the newest.
	public static int[] LevelsNew = new int[5] { 0, 0, 0, 24, 0 };

	// Scene name prefixes: industrial, far west, modern, future; the fifth (space) is not out.
	public static string[] LevelPath = new string[5] { "industrial_", "fw_", "modern_", "future_", "space_" };

	// World tile textures, under Resources/Worlds/.
	public static string[] LevelButton = new string[5] { "world_industrial", "world_fw", "world_modern", "world_future", "world_soon" };

	// Scene number of each level (level 1 loads the world's intro scene instead).
	public static int[][] LevelNumbers = new int[5][] {
		Numbers (), Numbers (), Numbers (), Numbers (), Numbers ()
	};

	// Stars a level needs, counted over the levels before it in its world (each finished level gives 0 to 3):
	// the third row starts at 20 stars, the fourth at 36.
	public static int[][] LevelStarsNeeded = new int[5][] {
		StarsNeeded (), StarsNeeded (), StarsNeeded (), StarsNeeded (), new int[24]
	};

	// The first world is in the app; worlds DownloadStartIndex+1 .. +3 come in their expansion file.
	public static int DownloadStartIndex = 0;

	// Coins to unlock an era (the paths that ask for it are not reached: every era is open).
	public static int era_unlock_price = 60000;

	// Coins of each prop: 0 slow-down 2, 1 slow-down 1, 2 normal speed, 3 remove the black trains, 4 remove the cars, 5 solution.
	public static int[] PropCost = new int[6] { 4000, 2000, 0, 6000, 6000, 5000 };

	// Time.timeScale of the "normal speed" prop for each row of six levels (slow-down 1 plays at 1, slow-down 2 at 0.7).
	public static float[] TrainNormalSpeed = new float[4] { 1.2f, 1.3f, 1.4f, 1.5f };

	public static bool usesCoins = true;

	// A solution (tutorial) replay is on its way or playing.
	public static bool isWillTutorial = false;

	// The prop (3, 4 or 5) chosen in the failed-tips panel, applied at the next start; 0 none.
	public static int isFailedChoisePropType = 0;

	// The shop was opened from the failed-tips panel for want of coins.
	public static bool isFailedCloseShop = false;

	static int[] Numbers ()
	{
		int[] n = new int[24];
		for (int i = 0; i < n.Length; i++)
			n [i] = i + 1;
		return n;
	}

	static int[] StarsNeeded ()
	{
		int[] n = new int[24];
		n [12] = 20;
		n [18] = 36;
		return n;
	}

	// The store page is the Android side's to open.
	public static void goToAppStore ()
	{
		Debug.Log ("goToAppStore");
		AndroidManager.GetInstance ().CallJavaFunc ("goToAppStore", "Go to app store");
	}

	// Failures of a level since it was last won, kept in PlayerPrefs.
	static string FaileKey (int world, int level)
	{
		return "FaileTimes_" + world + "_" + level;
	}

	public static void AddFaileTimes (int world, int level)
	{
		PlayerPrefs.SetInt (FaileKey (world, level), GetFaileTimes (world, level) + 1);
		PlayerPrefs.Save ();
	}

	public static void RestFaileTimes (int world, int level)
	{
		PlayerPrefs.SetInt (FaileKey (world, level), 0);
		PlayerPrefs.Save ();
	}

	public static int GetFaileTimes (int world, int level)
	{
		return PlayerPrefs.GetInt (FaileKey (world, level), 0);
	}
}

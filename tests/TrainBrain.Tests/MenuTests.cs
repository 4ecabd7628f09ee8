/*
 * Drives the game's menu scenes as xUnit tests. Each test restarts the game with Game.Start,
 * presses textured buttons, advances simulated time with Engine.Run or Engine.Step, and then
 * checks MenuState, PlayerPrefs, drawn text and the calls recorded on AndroidSide. Saved progress
 * is seeded through PlayerPrefs keys before the level screen opens. Game.Start(keepData: true)
 * restarts with that data kept, so a test can check what survives a restart. The last test scans
 * the source tree for getLiteral keys that have no entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The menu jobs M2..M5 of the plan, then the rules they rest on: level unlocking, stars needed, the locale.
public class MenuTests
{
	/// <summary>
	/// Presses the enter-game button, then runs half a second so the menu has reacted before the
	/// caller asserts.
	/// </summary>
	static void Login()
	{
		Game.Press("Buttons/play_entergame");
		Engine.Run(0.5f);
	}

	// The button of level n (1..24) of the level selection.
	static Engine.DrawnItem Level(int n)
	{
		// Both locked ("levelblockbg") and open ("levelbg") textures start with "Buttons/level",
		// so n counts every level button in drawing order; n = 1 maps to index 0, and an n past
		// the count makes ElementAt throw.
		return Engine.Drawn.Where(i => i.Kind == "button" && i.Texture != null && i.Texture.StartsWith("Buttons/level")).ElementAt(n - 1);
	}

	static void PressLevel(int n)
	{
		Rect r = Level(n).Rect;
		// Clicks the rect's centre: a rect at x 100 with width 80 is clicked at x 140.
		Engine.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	static void Finish(int world, int level, int stars)
	{
		// Stores 1 + stars, so a finished level with no stars still differs from the default 0 of
		// an unset key; Finish(0, 1, 3) writes 4 under "LevelComplete_0_1".
		PlayerPrefs.SetInt("LevelComplete_" + world + "_" + level, 1 + stars);
	}

	[Fact]
	public void M2_DailyGift_GivesTenThousandOnTheFirstDayAndNotTwice()
	{
		Game.Start();
		Login();
		Assert.Equal(1, Game.MenuState);
		Assert.True(Game.Shows("Textures/logingift_bg"));
		Game.Press("Buttons/logingift_getbtn");
		Engine.Run(0.5f);
		Assert.Equal(2, Game.MenuState);
		Assert.Equal(10000, PlayerPrefs.GetInt("PendingUpdate"));
		Assert.True(Game.Says("10,000"));

		// Restarts with the saved data: the gift already taken must not reappear, and its 10000
		// must now show in the coin manager.
		Game.Start(keepData: true);
		Login();
		Assert.Equal(2, Game.MenuState);
		Assert.False(Game.Shows("Textures/logingift_bg"));
		Assert.Equal(10000, LevelSelection.coins_manager.GetPoints());
		Assert.Equal(1, PlayerPrefs.GetInt("GetGiftTimes"));
	}

	[Fact]
	public void M3_MainMenu_SoundHelpAboutTermsPrivacyAndExit()
	{
		Game.Start();
		Game.ToMenu();
		Game.Press("Buttons/unmute");
		Assert.Equal(0, AudioListener.volume);

		// The mute choice must survive a restart, leaving only the "mute" button drawn.
		Game.Start(keepData: true);
		Login();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(AudioListener.pause);
		Assert.Single(Game.Buttons("Buttons/mute"));

		foreach ((string button, string page, int state) in new[] { ("Buttons/help", "Textures/help", 11), ("Buttons/about", "Textures/about", 12) })
		{
			Game.Press(button);
			Assert.Equal(state, Game.MenuState);
			Assert.True(Game.Shows(page));
			Game.Press("Buttons/back");
			Assert.Equal(2, Game.MenuState);
			Assert.False(Game.Shows(page));
		}

		Game.Press("Buttons/xy");
		Game.Press("Buttons/zc");
		// Filters the Android calls to these two, so this checks their order and that each
		// happened exactly once.
		Assert.Equal(new[] { "XY", "ZC" }, AndroidSide.Calls.Where(c => c == "XY" || c == "ZC"));

		Engine.Run(1.5f);
		Assert.DoesNotContain("ExitGame: Exit Game", AndroidSide.Calls);
		// Time alone triggers no exit; only Escape on the main menu sends the exit call.
		Engine.Key(KeyCode.Escape);
		Assert.Contains("ExitGame: Exit Game", AndroidSide.Calls);
	}

	[Fact]
	public void M4_WorldSelection_OpensWorldZeroAsksToDownloadWorldOneAndGoesBack()
	{
		Game.Start();
		Game.ToMenu();
		Game.Press("Buttons/playbg");
		Engine.Run(1.5f);
		Assert.Equal(3, Game.MenuState);
		Game.Press("Worlds/world_industrial");
		Engine.Run(1.5f);
		Assert.Equal(4, Game.MenuState);
		Game.Press("Buttons/back");
		Engine.Run(1.5f);
		Assert.Equal(3, Game.MenuState);

		// Drag one tile to the left: world 1 (at the right edge) comes to the middle third; its expansion file is not there.
		Assert.True(Game.Buttons("Worlds/world_fw").Single().Rect.x > 853);
		Engine.Drag(900, 360, 300, 360);
		Engine.Run(1.5f);
		Engine.DrawnItem fw = Game.Buttons("Worlds/world_fw").Single();
		Assert.InRange(fw.Rect.x + fw.Rect.width / 2, 427, 853);
		Game.Press("Worlds/world_fw");
		Assert.Equal(3, Game.MenuState);
		Assert.True(Game.Says(Game.L("DOUWN_NEED")));
		Game.Press("Buttons/1_era");
		// Accepting the alert starts the expansion download with auto set and loads the
		// "intro_level" scene.
		Assert.Contains(Engine.Log, l => l.StartsWith("OBB_DOWNLOAD1: ") && l.Contains("auto True"));
		Assert.Equal("intro_level", Application.loadedLevelName);

		Engine.Run(1.5f);
		Assert.Equal(3, Game.MenuState);
		Game.Press("Buttons/back");
		Engine.Run(1);
		Assert.Equal(2, Game.MenuState);
		Assert.True(Game.Shows("Buttons/playbg"));

		// Escape closes the download alert with its buttons: the open-all dialog that comes next has its own.
		Game.Press("Buttons/playbg");
		Engine.Run(1.5f);
		Game.Press("Worlds/world_fw");
		Engine.Key(KeyCode.Escape);
		Engine.Run(1.5f);
		Assert.Equal(2, Game.MenuState);
		Game.Press("Buttons/playbg");
		Engine.Run(1.5f);
		Engine.Drag(300, 360, 900, 360);
		Engine.Run(1.5f);
		Game.Press("Worlds/world_industrial");
		Engine.Run(1.5f);
		// Level 3 is still locked, so the open-all dialog with its buy button appears, not the
		// download alert's button.
		PressLevel(3);
		Assert.Single(Game.Buttons("Buttons/shop_buy"));
		Assert.Empty(Game.Buttons("Buttons/1_era"));
	}

	[Fact]
	public void M5_LevelSelection_ShowsStarsOffersOpenAllAndLoadsLevelOne()
	{
		Game.Start();
		Finish(0, 1, 3);
		Game.ToLevels();
		Rect one = Level(1).Rect;
		// Counts the star buttons whose centre lies inside level 1's rect; three stars were
		// seeded.
		Assert.Equal(3, Game.Buttons("Buttons/star").Count(s => one.Contains(new Vector2(s.Rect.x + s.Rect.width / 2, s.Rect.y + s.Rect.height / 2))));
		Assert.True(Game.Says(Game.L("YOU_HAVE_STARS", "stars", "3")));
		// Two locked groups are announced, at 20 and 36 stars.
		Assert.True(Game.Says(Game.L("STARS_NEEDED_2", "stars", "20")));
		Assert.True(Game.Says(Game.L("STARS_NEEDED_2", "stars", "36")));

		// Level 3 comes after the unfinished level 2: the open-all dialog. Its buy asks the purchase (unpaid); its close shuts it.
		Assert.Equal("Buttons/levelblockbg", Level(3).Texture);
		PressLevel(3);
		Assert.True(Game.Says(Game.L("OPENALL_HINTWORDS")));
		Game.Press("Buttons/shop_buy");
		// One step lets the purchase request "6" go out and its unpaid result come back as a
		// BUY_FAILE toast, which closes the dialog and leaves level 3 locked.
		Engine.Step();
		Assert.Contains("MyGetJavaFunc: 6", AndroidSide.Calls);
		Assert.Equal(new[] { Game.L("BUY_FAILE") }, Game.Toasts());
		Assert.False(Game.Says(Game.L("OPENALL_HINTWORDS")));
		Assert.Equal("Buttons/levelblockbg", Level(3).Texture);
		PressLevel(3);
		Game.Press("Buttons/close");
		Engine.Step();
		Assert.False(Game.Says(Game.L("OPENALL_HINTWORDS")));

		PressLevel(1);
		Engine.Run(2.5f);
		Assert.Equal("industrial_intro", Application.loadedLevelName);
	}

	[Fact]
	public void Unlocking_AFinishedLevelOpensTheNextWhoseSceneHasTwoDigits()
	{
		Game.Start();
		Finish(0, 1, 1);
		Game.ToLevels();
		Assert.Equal("Buttons/levelbg", Level(2).Texture);
		Assert.Equal("Buttons/levelblockbg", Level(3).Texture);
		PressLevel(2);
		Engine.Run(2.5f);
		// Level 2 loads as "industrial_02", with its number padded to two digits.
		Assert.Equal("industrial_02", Application.loadedLevelName);
	}

	// Level 13 needs 20 stars from the levels before it in its own world (world 1's stars do not count).
	[Theory]
	[InlineData(19, "intro_level")]
	[InlineData(20, "industrial_13")]
	public void StarsNeeded_Level13OpensWithTwentyStarsOfItsWorld(int stars, string scene)
	{
		Game.Start();
		for (int l = 1; l <= 12; l++)
		{
			// World 0 gets 2 stars for levels 1 to stars − 12 and 1 star for the rest. With 19
			// that is 7 × 2 + 5 = 19, and with 20 it is 8 × 2 + 4 = 20; world 1's 36 stars must be
			// ignored.
			Finish(0, l, l <= stars - 12 ? 2 : 1);
			Finish(1, l, 3);
		}
		Game.ToLevels();
		Assert.True(Game.Says(Game.L("YOU_HAVE_STARS", "stars", "" + stars)));
		PressLevel(13);
		// The not-enough-stars text appears only in the 19-star case, where the game goes to
		// "intro_level" instead of the level.
		Assert.Equal(scene == "intro_level", Game.Says(Game.L("NOT_ENOUGH_STARS")));
		Engine.Run(2.5f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void Locale_FillsPlaceholdersKeepsUnknownKeysAndHasEveryKeyTheScriptsAsk()
	{
		// Placeholders are filled from name/value pairs that follow the key.
		Assert.Equal("你有7颗", LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", "7"));
		Assert.Equal("你有1,000金币，解锁这个时代需要60000金币。\n要解锁吗？",
			LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", "1,000", "price", "60000"));
		// An unknown key comes back unchanged, and the scan below relies on that to spot missing
		// keys.
		Assert.Equal("NO_SUCH_KEY", LocaleManager.getLiteral("NO_SUCH_KEY"));

		string src = AppContext.BaseDirectory;
		// Climbs from the test binaries' folder through parent folders until one contains
		// src/TrainBrain.
		while (!Directory.Exists(Path.Combine(src, "src", "TrainBrain")))
			src = Path.GetDirectoryName(src);
		// Captures only a quoted word-character key given as the first argument, so keys built at
		// run time are not checked.
		string[] missing = Directory.GetFiles(Path.Combine(src, "src"), "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "getLiteral\\s*\\(\\s*\"(\\w+)\"\\s*[,)]").Select(m => m.Groups[1].Value))
			.Distinct().Where(k => LocaleManager.getLiteral(k) == k).ToArray();
		Assert.Empty(missing);
	}
}

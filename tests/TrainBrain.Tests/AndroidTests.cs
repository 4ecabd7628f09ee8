using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The Android side's jobs M1, M6..M9 of the plan, as the example drives them, then the rules they rest on: the pay
// point and award of each product, the lives the time away earns and their cap, the rank reply's columns, the stars.
public class AndroidTests
{
	static int[] PayPoints()
	{
		// "MyGetJavaFunc: " is 15 characters, so Substring(15) leaves the pay point. A call with
		// any other text after the prefix makes int.Parse throw.
		return AndroidSide.Calls.Where(c => c.StartsWith("MyGetJavaFunc: ")).Select(c => int.Parse(c.Substring(15))).ToArray();
	}

	static int Coins { get { return LevelSelection.coins_manager.GetPoints(); } }

	// The text of the label drawn nearest to (x, y).
	static string LabelAt(float x, float y)
	{
		// This picks the nearest label by x plus y distance, so a label a few pixels off its place
		// still matches. First throws when no label is drawn.
		return Engine.Drawn.Where(i => i.Kind == "label").OrderBy(i => Math.Abs(i.Rect.x - x) + Math.Abs(i.Rect.y - y)).First().Text;
	}

	// World 0's level 1, on its ready screen, its hint (a start spends a life) closed.
	static void ToLevelOne()
	{
		Game.ToLevels();
		Game.Press("Buttons/levelbg");
		Engine.Run(2.5f);
		Assert.Equal("industrial_intro", Application.loadedLevelName);
		Game.Press("Buttons/1_era");
		Assert.Equal(0, WorldUpdater.state);
	}

	[Fact]
	public void M1_LogIn_OpensTheMenu()
	{
		Game.Start();
		Game.Press("Buttons/play_entergame");
		Engine.Step();   // the Android side answers LoginGameForJava on the next frame
		Assert.Contains("LoginByJava", AndroidSide.Calls);
		Assert.Equal(1, Game.MenuState);
		Assert.False(Game.Shows("Textures/infogame"));
		Assert.True(Game.Shows("Buttons/logingift_getbtn"));
	}

	[Fact]
	public void M6_Shop_AnUnpaidBuyFailsAPaidOneAwardsItsCoinsAndItsPanelCloses()
	{
		Game.Start();
		Game.ToMenu();
		int coins = Coins;
		Game.Press("Buttons/shop");
		Assert.Equal(5, Game.Buttons("Buttons/shop_buy").Count());
		Game.Press("Buttons/shop_buy", 1);
		Engine.Step();
		// An unpaid answer is the default after Start: the second product asks for point 1, gets a
		// failure toast, and the purse stays as it was.
		Assert.Equal(new[] { 1 }, PayPoints());
		Assert.Equal(new[] { Game.L("BUY_FAILE") }, Game.Toasts());
		Assert.Equal(coins, Coins);
		Assert.False(Game.Says(Game.L("PAY_SUCCESSWORDS")));

		AndroidSide.SetPaid(true);
		Game.Press("Buttons/shop_buy", 1);
		Engine.Step();
		// 10,000 is the second shop product's award, as in the PayPoints theory below.
		Assert.Equal(coins + 10000, Coins);
		Assert.Single(Game.Toasts());
		Assert.True(Game.Says(Game.L("PAY_SUCCESSWORDS")));
		Game.Press("Buttons/back");   // the pay-success panel's, then the shop's
		Assert.False(Game.Says(Game.L("PAY_SUCCESSWORDS")));
		Assert.Contains("sendResultInfo: ", AndroidSide.Calls);
		Game.Press("Buttons/back");
		Assert.Empty(Game.Buttons("Buttons/shop_buy"));
		// The purse is drawn with a thousands separator. This holds only when the purse was 10,000
		// before the award.
		Assert.True(Game.Says("20,000"));
	}

	[Fact]
	public void M7_Lives_ALevelStartSpendsOneAndTheCountDownGivesItBack()
	{
		Game.Start();
		ToLevelOne();
		// Every fresh start begins with 30 lives, the cap.
		Assert.Equal(30, MainMenu.intents_left);
		Engine.Click(640, 400);   // a tap on the ready screen starts the level
		Assert.Equal(1, WorldUpdater.state);
		Assert.Equal(29, PlayerPrefs.GetInt("intents_left"));
		// A period is 600 s. The frame the tap ran in may already have passed, hence 595 to 600.
		Assert.InRange(AndroidManager.SurplusTime, 595, 600);

		Engine.Run(0.5f);
		Game.Press("Buttons/pause");
		Game.Press("Buttons/backlevels");
		Engine.Run(2);
		Assert.True(Game.Says(Game.L("INTENTS_WORD", "nivel", "29")));
		AndroidManager.SurplusTime = 3;   // the last 3 s of the count-down, not 600 s of frames
		Engine.Run(2);
		// 1 s of the count-down is still left.
		Assert.Equal(29, MainMenu.intents_left);
		Engine.Run(2);
		Assert.Equal(30, MainMenu.intents_left);
		Assert.Equal(30, PlayerPrefs.GetInt("intents_left"));
		Assert.True(Game.Says(Game.L("INTENTS_WORD", "nivel", "30")));
	}

	[Fact]
	public void M8_Ranking_ANameFromTheAndroidSideIsPostedAndListedWithItsStars()
	{
		Game.Start();
		Game.ToMenu();
		PlayerPrefs.SetInt("LevelComplete_0_1", 4);   // 3 stars in world 0, 1 in world 1
		PlayerPrefs.SetInt("LevelComplete_1_1", 2);
		AndroidSide.TypeName("Ana");
		Engine.Run(0.5f);
		Assert.True(Game.Shows("Textures/rankinglist"));
		Assert.Equal("Ana", LabelAt(Screen.width * 0.22f, Screen.height * 0.35f));
		// The ranking score adds the stars of every world: 3 + 1 = 4.
		Assert.Equal("4", LabelAt(Screen.width * 0.32f, Screen.height * 0.352f));
		Assert.Equal("Ana", PlayerPrefs.GetString("MYNAME"));
		Game.Press("Buttons/back");
		Assert.False(Game.Shows("Textures/rankinglist"));
		Assert.Empty(Game.Toasts());

		try
		{
			GameServer.Stop();   // the last step: a server error
			AndroidSide.TypeName("Ana");
			Engine.Run(0.5f);
			Assert.Equal(new[] { Game.L("GETRANKDATA_FAIL") }, Game.Toasts());
			Assert.False(Game.Shows("Textures/rankinglist"));
		}
		finally
		{
			// This runs even when an assertion above fails, so the server is back before the next
			// test.
			GameServer.Start(GlobalData.ServerDateURL, GlobalData.RankURL);
		}
	}

	[Fact]
	public void M9_ExchangeCode_ATypedCodeIsRefusedAResultGivesItsCoinsAndLives()
	{
		Game.Start();
		Game.ToMenu();
		int coins = Coins;
		AndroidSide.TypeExchangeCode("1234");
		Engine.Step();
		Assert.Equal(new[] { "兑换失败，无效的兑换码" }, Game.Toasts());
		Assert.Equal(coins, Coins);
		Assert.Equal(30, MainMenu.intents_left);

		// The reply is "coins,lives". 30 + 3 = 33 shows an exchange is not held to the cap of 30.
		Engine.SendMessage("AndroidManager", "GetExchangeCodeResult", "500,3");
		Assert.Equal(coins + 500, Coins);
		Assert.Equal(33, MainMenu.intents_left);
		Assert.Equal("兑换成功，获得500金币，获得3点体力", Game.Toasts().Last());
	}

	// Each product asks the Android side for its own pay point; a paid answer gives that product's coins, lives or
	// levels. The shop's five, the buy-lives panel's two packs (the second whichever the SMS provider), open all levels.
	[Theory]
	[InlineData("Buttons/shop", 0, 0, 0, 4000, 0)]
	[InlineData("Buttons/shop", 1, 0, 1, 10000, 0)]
	[InlineData("Buttons/shop", 2, 0, 2, 100000, 0)]
	[InlineData("Buttons/shop", 3, 0, 3, 300000, 0)]
	[InlineData("Buttons/shop", 4, 0, 4, 1000000, 0)]
	[InlineData("Buttons/buytrain", 0, 0, 7, 0, 10)]
	[InlineData("Buttons/buytrain", 1, 0, 8, 10000, 30)]
	[InlineData("Buttons/buytrain", 1, 1, 8, 10000, 30)]
	[InlineData("Buttons/levelblockbg", 0, 0, 6, 0, 0)]
	public void PayPoints_EachProductAsksItsOwnAndAPaidAnswerGivesIt(string open, int buy, int smsProvider, int point, int coins, int lives)
	{
		Game.Start();
		Game.ToLevels();
		// Only the second buy-lives pack depends on the provider, and both providers give point 8.
		AndroidSide.SmsProvider = smsProvider;
		AndroidSide.SetPaid(true);
		int before = Coins;
		Game.Press(open);
		Game.Press("Buttons/shop_buy", buy);
		Engine.Step();
		Assert.Equal(new[] { point }, PayPoints());
		Assert.Equal(before + coins, Coins);
		// Life packs go over the cap: 30 + 10 or 30 + 30.
		Assert.Equal(30 + lives, MainMenu.intents_left);
		// Only the open-all-levels purchase marks level 2 of world 0 with -1 (opened, no stars).
		// Other products leave it unset, which reads as 0.
		Assert.Equal(open == "Buttons/levelblockbg" ? -1 : 0, PlayerPrefs.GetInt("LevelComplete_0_2"));
		Assert.True(Game.Says(Game.L("PAY_SUCCESSWORDS")));
	}

	// Back in the app (or the menu starting again, with the game server's time), one life for each
	// RecoveryOneIntentLeftTime since intentsLeftLastTime, up to DefaultIntentsLeft; the rest of a period is the count-down.
	[Theory]
	[InlineData(true, 3, 28)]
	[InlineData(true, 9, 30)]
	[InlineData(false, 3, 28)]
	[InlineData(false, 9, 30)]
	public void Lives_TheTimeAwayEarnsOneAPeriodUpToTheCap(bool resume, int periods, int lives)
	{
		Game.Start();
		Game.ToMenu();
		PlayerPrefs.SetInt("intents_left", 25);
		// This is whole periods plus 100 s ago. From 25 lives, 3 periods give 28 and 9 would give
		// 34, capped at 30. The count-down left is 600 - 100 = 500 s.
		DateTime last = DateTime.Now.AddSeconds(-periods * MainMenu.RecoveryOneIntentLeftTime - 100);
		// The invariant culture keeps the text free of the machine's date settings.
		PlayerPrefs.SetString("intentsLeftLastTime", last.ToString("yyyy-MM-dd H:mm:ss", CultureInfo.InvariantCulture));
		if (resume)
		{
			// A pause and resume is the back-in-the-app path. The else branch reloads the menu
			// scene instead.
			Engine.Pause(true);
			Engine.Pause(false);
		}
		else
		{
			Engine.LoadLevel("intro_level");
		}
		Engine.Run(0.5f);
		Assert.Equal(lives, MainMenu.intents_left);
		Assert.Equal(lives, PlayerPrefs.GetInt("intents_left"));
		// At the cap no count-down is checked.
		if (lives < MainMenu.DefaultIntentsLeft)
			Assert.InRange(AndroidManager.SurplusTime, 495, 500);
	}

	// The rank reply's rows as the level's panel draws them: the top list's name and score, the range's rank, name, score.
	[Fact]
	public void Rank_TheLevelsPanelDrawsEachRowOfTheReplyInItsColumns()
	{
		Game.Start();
		ToLevelOne();
		string reply = Path.Combine(Application.persistentDataPath, "rank.json");
		File.WriteAllText(reply, "{\"code\":0,\"toplist\":[{\"me\":0,\"rank\":1,\"name\":\"Bo\",\"score\":60},{\"me\":1,\"rank\":2,\"name\":\"Ana\",\"score\":3}]," +
			"\"rangelist\":[{\"me\":1,\"rank\":2,\"name\":\"Ana\",\"score\":3},{\"me\":0,\"rank\":3,\"name\":\"Gu\",\"score\":1}]}");
		// A file URL serves the prepared reply in place of the game server.
		GlobalData.RankURL = new Uri(reply).AbsoluteUri;
		AndroidSide.TypeName("Ana");
		Engine.Run(0.5f);
		Assert.True(Game.Shows("Textures/rankinglist"));
		float w = Screen.width, h = Screen.height;
		string[] top = { "Bo 60", "Ana 3" }, range = { "2 Ana 3", "3 Gu 1" };
		for (int row = 0; row < 2; row++)
		{
			// Rows are 0.102 of the screen height apart, and the score column sits 0.002 h below
			// the name column.
			float y = h * (0.363f + row * 0.102f), score = h * (0.365f + row * 0.102f);
			Assert.Equal(top[row], LabelAt(w * 0.22f, y) + " " + LabelAt(w * 0.32f, score));
			Assert.Equal(range[row], LabelAt(w * 0.5f, y) + " " + LabelAt(w * 0.62f, y) + " " + LabelAt(w * 0.72f, score));
		}
		Game.Press("Buttons/back");
		Assert.False(Game.Shows("Textures/rankinglist"));
	}

	// LevelComplete_w_l is 1 + stars once finished, -1 when opened by purchase (no stars); a level counts its own world's.
	[Fact]
	public void Stars_ALevelCountsOneLessThanEachFinishedMarkOfItsWorld()
	{
		Game.Start();
		PlayerPrefs.SetInt("LevelComplete_0_1", 4);
		PlayerPrefs.SetInt("LevelComplete_0_2", 1);
		PlayerPrefs.SetInt("LevelComplete_0_3", -1);
		PlayerPrefs.SetInt("LevelComplete_0_4", 3);
		PlayerPrefs.SetInt("LevelComplete_1_1", 4);
		ToLevelOne();
		// World 0 counts (4-1) + (1-1) + (3-1) = 5. Its -1 (bought, no stars) adds nothing, and
		// world 1's 4 is not counted.
		Assert.Equal("5", LabelAt(Screen.width * 0.71f, Screen.height * 0.035f));
	}
}

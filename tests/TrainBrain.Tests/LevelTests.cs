/*
 * Drives the level scene through the game's own start-up and input. Each test starts the game,
 * sets the coin purse and the world and level statics, and loads the scene as the menu does. It
 * then presses drawn buttons, taps scene objects by name and steps engine frames, asserting on
 * WorldUpdater's state, the train, the purse and PlayerPrefs. WorldUpdater.state reads 3 on level
 * 9's props panel, 4 in level 7's teaching, 0 on the ready screen, 1 while playing and 2 when
 * paused. Rails swaps the scene builder for a plain test track, and RunUntil bounds every wait by
 * game time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The level scene (examples/Player/LevelScene.cs): the red train runs east through the red bank to a switch whose
// straight way ends at the green station and whose left way at the red one. Solution: the bank once its money is in
// (300), then the switch. World 0 level 9 opens on its props panel; level 7 teaches.
public class LevelTests
{
	/// <summary>
	/// Looked up again on each read, so after a reload it is the new scene's train.
	/// </summary>
	static TrainMovement Train { get { return GameObject.Find("Train").GetComponent<TrainMovement>(); } }

	// The game started as the example starts it; once its menu has run (the coin purse), the level is loaded by its
	// scene name as the menu loads it (MainMenu.loadLevel), and opens on its props panel or its teaching.
	static void Level(int level, int coins = 0)
	{
		Game.Start();
		// Awarded after Game.Start, because the purse exists only once the menu has run.
		LevelSelection.coins_manager.AwardPoints(coins);
		MainMenu.currentWorld = 0;
		MainMenu.currentLevel = level;
		MainMenu.loadLevel();
		Engine.Run(0.1f);
		// The level is padded to two digits: 9 loads "industrial_09", 10 loads "industrial_10".
		Assert.Equal("industrial_" + level.ToString("00"), Application.loadedLevelName);
	}

	// The play button, then the tap on the ready screen.
	static void Play()
	{
		Game.Press("Buttons/play_entergame");
		Assert.Equal(0, WorldUpdater.state);
		Engine.Click(640, 400);
		Assert.Equal(1, WorldUpdater.state);
	}

	/// <summary>
	/// Checks done before each frame, so a condition already true costs no frame. Each frame adds
	/// Engine.FrameTime at the time it runs, so a changed frame time is counted right. At 1/30 s a
	/// frame, an 8 s bound allows about 240 frames before the assertion fails.
	/// </summary>
	static void RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; !done(); t += Engine.FrameTime)
		{
			Assert.True(t < seconds, "not within " + seconds + " s of game time");
			Engine.Step();
		}
	}

	/// <summary>
	/// Past x 20 and standing still; the train starts at x 0, so before it moves this is false.
	/// </summary>
	static bool AtTheBank { get { return Train.transform.position.x > 20 && Train.vel_act == 0; } }

	// The bank released as soon as the train stands in it, the switch left alone: the train ends at the green station.
	static void ToTheGreenStation()
	{
		RunUntil(() => AtTheBank, 8);
		Engine.Tap("Bank");
		RunUntil(() => WorldUpdater.finished, 15);
	}

	// The failed-tips panel's "no" opens the failed panel.
	static void FailedPanel()
	{
		Game.Press("Buttons/2_eras");
		Assert.True(Game.Says(Game.L("FAILED_WORDS1")));
	}

	/// <summary>
	/// 0 when the key is unset; a three-star win leaves 4 here (L5) and a paid skip leaves 1 (L8).
	/// </summary>
	static int Complete { get { return PlayerPrefs.GetInt("LevelComplete_0_9", 0); } }

	static int Coins { get { return LevelSelection.coins_manager.GetPoints(); } }

	// A scene of my own: a straight line of rail pieces along z = 0 at x = 0, 20, ..; trains at (x, lane z, heading).
	static TrainMovement[] Rails(int pieces, params Vector3[] trains)
	{
		// Filled by the builder when LoadLevel below runs it; the tests index it right after the
		// return.
		TrainMovement[] made = new TrainMovement[trains.Length];
		Engine.SceneBuilder = name =>
		{
			for (int i = 0; i < pieces; i++)
				Scenes.Rail<Railway_1x1>("rail" + i, null, 20 * i, 0, 0, -1);
			for (int i = 0; i < trains.Length; i++)
			{
				// Each Vector3 packs x, lane z and heading in degrees into its x, y and z. (0,
				// -2.2, 90) puts the train at x 0, z -2.2, and ahead is 3 units along +x.
				Vector3 at = new Vector3(trains[i].x, 0.5f, trains[i].y), ahead = Quaternion.Euler(0, trains[i].z, 0) * Vector3.forward * 3;
				GameObject train = new GameObject("Train" + i);
				train.transform.position = at;
				train.transform.rotation = Quaternion.Euler(0, trains[i].z, 0);
				train.tag = "Player";
				train.AddComponent<Rigidbody>().useGravity = false;
				train.AddComponent<Collider>().size = new Vector3(6, 4, 6);
				made[i] = train.AddComponent<TrainMovement>();
				for (int w = 0; w < 2; w++)
				{
					// Index 0 is placed 3 units ahead of the train and index 1 the same distance
					// behind, both as children of the train.
					GameObject wheels = new GameObject(w == 0 ? "TrainPointDel" : "TrainPointTras");
					wheels.transform.position = w == 0 ? at + ahead : at - ahead;
					wheels.transform.parent = train.transform;
					wheels.AddComponent<CarWheelsMove>().tipo_rueda = w;
				}
			}
		};
		// The name carries both counts, for example "rails3_1" or "rails4_2".
		Engine.LoadLevel("rails" + pieces + "_" + trains.Length);
		return made;
	}

	static string HudStars()
	{
		// Takes the last label of the frame in the band x 890..930, y under 40.
		return Engine.Drawn.Last(i => i.Kind == "label" && i.Rect.x > 890 && i.Rect.x < 930 && i.Rect.y < 40).Text;
	}

	[Fact]
	public void L1_Props_APropIsBoughtWithCoinsAndRefusedWithTooFewThenPlayApplies()
	{
		Level(9, 4000);
		Assert.Equal(3, WorldUpdater.state);
		Assert.True(Game.Says(Game.L("NIVEL_NUMBER", "nivel", "9")));
		Assert.True(Game.Says(Game.L("INTENTS_WORD", "nivel", "30")));
		Game.Press("Buttons/speeddown2_0");
		Assert.Equal(4000 - LevelSelection.PropCost[0], Coins);
		Assert.True(Game.Shows("Buttons/speeddown2_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Prop_SpeedDown2", 0));

		Game.Press("Buttons/removecar_0");
		Assert.Equal(0, Coins);
		// The refused buy shows jinbibuzu for about 2 s, and then the gift offer takes its place.
		Assert.True(Game.Shows("Buttons/jinbibuzu"));
		Assert.False(Game.Shows("Buttons/removecar_1"));
		Engine.Run(2.1f);
		Assert.False(Game.Shows("Buttons/jinbibuzu"));
		Assert.True(Game.Shows("Textures/shenhaolibao"));   // the gift offer; its close opens the shop
		Game.Press("Buttons/2_eras");
		Game.Press("Buttons/back");
		Assert.False(Game.Shows("Textures/shenhaolibao"));

		Play();
		// The bought slow-down applies at play as a 0.7 time scale and spends its pref back to 0.
		// Car stays active because removecar was never bought.
		Assert.Equal(0.7f, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("Prop_SpeedDown2", 1));
		Assert.True(GameObject.Find("Car").active);

		// With no lives, play opens the buy-lives panel.
		MainMenu.intents_left = 0;
		// With no lives, the reloaded level's play button shows the buy-lives panel and leaves the
		// state at 3.
		Application.LoadLevel(Application.loadedLevelName);
		Engine.Run(0.1f);
		Game.Press("Buttons/play_entergame");
		Engine.Step();
		Assert.True(Game.Shows("Textures/tllibao0"));
		Assert.Equal(3, WorldUpdater.state);
	}

	[Fact]
	public void L2_Teaching_Level7OfWorld0TeachesTheSlowDownProp()
	{
		Level(7);
		Assert.Equal(4, WorldUpdater.state);
		Assert.True(Game.Shows("Textures/arrow"));
		Game.Press("Buttons/play_entergame");
		// Play does nothing during the teaching until the free _jx prop is taken. That buy leaves
		// the 4000 coins untouched and records Teacher_0_7.
		Assert.Equal(4, WorldUpdater.state);

		LevelSelection.coins_manager.AwardPoints(4000);
		Game.Press("Buttons/speeddown2_0_jx");
		Assert.Equal(4000, Coins);
		Assert.True(Game.Shows("Buttons/speeddown2_1_jx"));
		Game.Press("Buttons/play_entergame");
		Assert.Equal(0, WorldUpdater.state);
		Assert.Equal(1, PlayerPrefs.GetInt("Teacher_0_7", 0));
		Engine.Click(640, 400);
		Assert.Equal(1, WorldUpdater.state);
		Assert.Equal(0.7f, Time.timeScale);
	}

	[Fact]
	public void L3_Ready_ATapStartsTheLevelSpendingALifeAndStartingTheClock()
	{
		Level(9);
		Game.Press("Buttons/play_entergame");
		Assert.True(Game.Says(Game.L("READY")));
		// A second on the ready screen neither moves the train nor spends a life.
		Engine.Run(1);
		Assert.Equal(0, WorldUpdater.state);
		Assert.Equal(0f, Train.transform.position.x);
		Assert.Equal(30, MainMenu.intents_left);

		float now = Time.realtimeSinceStartup;
		Engine.Click(640, 400);
		Assert.Equal(1, WorldUpdater.state);
		Assert.Equal(29, MainMenu.intents_left);
		Assert.Equal(29, PlayerPrefs.GetInt("intents_left", 0));
		// The click is handled one frame later, so start_time is the click's real time plus one
		// frame, checked to 3 decimals.
		Assert.Equal(now + Engine.FrameTime, WorldUpdater.start_time, 3);
		Assert.Contains("[audio] Audio/Rails/Start", Engine.Log);
		Engine.Run(1);
		Assert.True(Train.transform.position.x > 0.5f);
	}

	[Fact]
	public void L4_Play_PauseContinueEscapeAndRestart()
	{
		Level(9);
		Play();
		Engine.Run(1);
		// The money label reads earned over the bank's 300.
		Assert.True(Game.Says("0/300"));
		Game.Press("Buttons/pause");
		Assert.Equal(2, WorldUpdater.state);
		float x = Train.transform.position.x;
		Engine.Run(1);
		Assert.Equal(x, Train.transform.position.x);

		Game.Press("Buttons/goon_button");
		Assert.Equal(1, WorldUpdater.state);
		Engine.Run(0.5f);
		Assert.True(Train.transform.position.x > x);

		// Escape pauses like the pause button, with time stopped. The reload then goes back to the
		// props panel with the train at x 0.
		Engine.Key(KeyCode.Escape);
		Assert.Equal(2, WorldUpdater.state);
		Assert.Equal(0f, Time.timeScale);
		Assert.Single(Game.Buttons("Buttons/backlevels"));
		Game.Press("Buttons/reload");
		Engine.Run(0.1f);
		Assert.Equal(3, WorldUpdater.state);
		Assert.Equal(0f, Train.transform.position.x);
	}

	[Fact]
	public void L5_Win_TheTrainAtItsOwnStationWithTheMoneyWinsThreeStarsAndGoesToTheNextLevel()
	{
		Level(9);
		Play();
		// Waits for the full 300, releases the bank, then sets the switch to its left way.
		RunUntil(() => WorldUpdater.gold_earned == 300, 11);
		Engine.Tap("Bank");
		Engine.Run(1);
		Engine.Tap("BifurcClicker");
		RunUntil(() => WorldUpdater.finished, 13);
		Engine.Run(1.5f);
		Assert.True(Train.finalizado_ok);
		// The three stars are the buttons drawn at y 288.
		Assert.Equal(3, Game.Buttons("Buttons/star").Count(b => b.Rect.y == 288));
		// The purse started at 0, so the win gave 1000. The life spent at play is back at 30,
		// unlike after the replay in L7.
		Assert.Equal(1000, Coins);
		Assert.Equal(4, Complete);
		Assert.Equal(30, MainMenu.intents_left);
		Assert.Contains("[audio] Audio/WinLoose/amazing", Engine.Log);
		Assert.Single(Engine.Log, l => l.StartsWith("[umeng] FinishLevel"));

		Game.Press("Buttons/next");
		Assert.Equal("industrial_10", Application.loadedLevelName);
		Assert.Equal(10, MainMenu.currentLevel);
	}

	[Fact]
	public void L6_Fail_TheOtherWayEndsAtTheWrongStationAndFails()
	{
		Level(9);
		Play();
		ToTheGreenStation();
		// A negative z is the straight way's end, at the green station.
		Assert.True(Train.finalizado);
		Assert.False(Train.finalizado_ok);
		Assert.True(Train.transform.position.z < 0);
		Assert.True(Game.Shows("Buttons/dikuang"));
		FailedPanel();
		foreach (string b in new[] { "Buttons/backlevels", "Buttons/solution_icon", "Buttons/reload", "Buttons/skip" })
			Assert.Single(Game.Buttons(b));
		Assert.Equal(1, LevelSelection.GetFaileTimes(0, 9));
		Assert.Single(Engine.Log, l => l.StartsWith("[umeng] FailLevel"));
		Assert.Equal(0, Complete);
		Assert.Equal(0, Coins);

		Game.Press("Buttons/reload");
		Engine.Run(0.1f);
		Assert.Equal(3, WorldUpdater.state);
	}

	[Fact]
	public void L7_Solution_TheHintReplaysTheSolutionIgnoringThePlayerThenTheLevelReloads()
	{
		Level(9, 6000);
		Play();
		ToTheGreenStation();
		FailedPanel();
		Game.Press("Buttons/solution_icon");
		// The solution took 5000 of the 6000 coins.
		Assert.Equal(1000, Coins);
		Assert.Equal(1, WorldUpdater.state);
		Engine.Run(1);
		Assert.True(Game.Shows("Buttons/zixiguancha1"));
		Assert.False(Game.Shows("Buttons/pause"));
		// During the replay, taps on the switch change nothing and count no click.
		Engine.Tap("BifurcClicker");
		Assert.Equal(0, GameObject.Find("Railway_2x2").GetComponent<Railway_2x2_bifurc>().state);
		Assert.Equal(0, WorldUpdater.num_clicks);

		RunUntil(() => WorldUpdater.finished, 22);
		Assert.True(Train.finalizado_ok);
		Assert.True(Game.Logged("SolutionRecorder: solution click 2: BifurcClicker"));
		// The replay gives no life back, no coins and no completion mark.
		Assert.Equal(29, MainMenu.intents_left);
		Assert.Equal(1000, Coins);
		Assert.Equal(0, Complete);
		// Once it ends, the same level reloads onto its props panel within 6 s.
		RunUntil(() => WorldUpdater.state == 3, 6);
		Assert.Equal("industrial_09", Application.loadedLevelName);
	}

	[Fact]
	public void L8_Skip_APaidSkipFinishesTheLevelAndLoadsTheNextAnUnpaidOneFails()
	{
		Level(9);
		Play();
		ToTheGreenStation();
		FailedPanel();
		// The unpaid buy only toasts BUY_FAILE and leaves the level and its mark alone.
		Game.Press("Buttons/skip");
		Game.Press("Buttons/shop_buy");
		Engine.Step();
		Assert.Contains(Game.L("BUY_FAILE"), Game.Toasts());
		Assert.Equal("industrial_09", Application.loadedLevelName);
		Assert.Equal(0, Complete);

		AndroidSide.SetPaid(true);
		Game.Press("Buttons/skip");
		Game.Press("Buttons/shop_buy");
		// The paid skip marks the level 1, that is no stars, and loads level 10 within 0.2 s.
		Engine.Run(0.2f);
		Assert.Equal(1, Complete);
		Assert.Equal("industrial_10", Application.loadedLevelName);
	}

	[Fact]
	public void O1_Bank_StopsItsTrainEarnsUpToItsLimitAndATapReleasesIt()
	{
		Level(9);
		Engine.FrameTime = 1f / 120;  // over 100 frames a second a frame earns less than one coin
		Play();
		RunUntil(() => AtTheBank, 8);
		Animation coin = GameObject.Find("coin").animation;
		Road rail = GameObject.Find("via_1").GetComponent<Road>();
		HighlightPlane plane = GameObject.Find("Bank").transform.Find("hilight_plane").GetComponent<HighlightPlane>();
		Assert.True(rail.frenando);
		Engine.Run(1);
		// After a second at the bank the earnings are partial and the coin animation runs. At 300
		// they stop, the coin is hidden and the train stays stopped.
		Assert.InRange(WorldUpdater.gold_earned, 1, 299);
		Assert.True(coin.isPlaying);
		RunUntil(() => WorldUpdater.gold_earned == 300, 4);
		Engine.Run(1);
		Assert.Equal(300, WorldUpdater.gold_earned);
		Assert.False(coin.gameObject.active);
		Assert.Equal(0f, Train.vel_act);

		// The first tap releases the brake and counts one click. A tap after the train has left
		// flashes the plane again but counts no click.
		Engine.Tap("Bank");
		Assert.Equal(1, WorldUpdater.num_clicks);
		Assert.Equal(1, plane.flash);
		Assert.False(rail.frenando);
		RunUntil(() => Train.transform.position.x > 60, 6);
		Engine.Tap("Bank");
		Assert.Equal(2, plane.flash);
		Assert.Equal(1, WorldUpdater.num_clicks);
	}

	[Fact]
	public void O3_Switch_ATapTurnsSwitchAndLeverAndTheTrainTakesTheOtherWay()
	{
		Level(9);
		Railway_2x2_bifurc sw = GameObject.Find("Railway_2x2").GetComponent<Railway_2x2_bifurc>();
		Transform lever = GameObject.Find("Agulles").transform;
		Quaternion straight = lever.rotation;
		Game.Press("Buttons/play_entergame");
		// Before the ready screen's tap, the switch ignores taps.
		Engine.Tap("BifurcClicker");
		Assert.Equal(0, sw.state);
		Engine.Click(640, 400);
		Engine.Run(0.5f);

		Engine.Tap("BifurcClicker");
		Assert.Equal(1, sw.state);
		Assert.Equal(1, WorldUpdater.num_clicks);
		Assert.NotEqual(straight, lever.rotation);
		// Tapping the lever turns the switch back as the clicker does, restoring its straight
		// rotation.
		Engine.Tap("Agulles");
		Assert.Equal(0, sw.state);
		Assert.Equal(straight, lever.rotation);
		Engine.Tap("BifurcClicker");
		Assert.Equal(1, sw.state);

		RunUntil(() => AtTheBank, 8);
		Engine.Tap("Bank");
		RunUntil(() => Train.transform.position.x > 105, 12);
		// The left way ends near z 18.
		Assert.InRange(Train.transform.position.z, 17, 19);
	}

	[Fact]
	public void O6_Camera_AtTheEndTheCameraMovesToTheTrainAndCameraFollowFollowsItsTarget()
	{
		Level(9);
		Play();
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		ToTheGreenStation();
		// The camera stays put at the end, then after 2.1 s sits midway between its start and the
		// train, looking at the train.
		Assert.Equal(start, cam.position);
		Vector3 train = Train.transform.position;
		Engine.Run(2.1f);
		Assert.True(Vector3.Distance(cam.position, (start + train) * 0.5f) < 0.5f, "camera at " + cam.position);
		Assert.True(Vector3.Dot(cam.forward, (train - cam.position).normalized) > 0.99f);

		Engine.SceneBuilder = name =>
		{
			new GameObject("Target").transform.position = new Vector3(0, 0, 0);
			CameraFollow follow = new GameObject("Follower").AddComponent<CameraFollow>();
			follow.transform.position = new Vector3(0, 0, -10);
			follow.target = GameObject.Find("Target").transform;
		};
		Engine.LoadLevel("follow");
		Engine.Step();
		Transform target = GameObject.Find("Target").transform, follower = GameObject.Find("Follower").transform;
		target.position = new Vector3(50, 0, 20);
		Engine.Run(3);
		// For a target at (50, 0, 20), the follower is expected 5 above it and 10 behind it in z
		// after 3 s.
		Assert.True(Vector3.Distance(follower.position, new Vector3(50, 5, 10)) < 0.1f, "follower at " + follower.position);
		Assert.True(Vector3.Dot(follower.forward, (target.position - follower.position).normalized) > 0.999f);
	}

	[Fact]
	public void O7_Coins_TheCoinAnimationPlaysTheClinkAndTheCoinIsHiddenAtTheLimit()
	{
		Level(9);
		Play();
		Assert.DoesNotContain("[audio] Audio/Rails/Rail banco", Engine.Log);
		GameObject coin = GameObject.Find("coin");
		coin.animation.Play();
		Engine.Run(0.5f);
		// Playing the clip logs the clink exactly once in half a second.
		Assert.Single(Engine.Log, "[audio] Audio/Rails/Rail banco");

		RunUntil(() => WorldUpdater.gold_earned == 300, 12);  // at 30 frames a second the limit comes as a clip ends
		Engine.Step();
		// The coin is hidden one frame after the limit is reached.
		Assert.False(coin.active);
	}

	[Fact]
	public void O5_Trains_RunAlongTheRailsAndDerailOffTheirEndOrInACrash()
	{
		Game.Start();
		// One train heading +x in lane z -2.2 on three pieces. It keeps its lane, derails past the
		// last piece between x 45 and 52, then counts about 1 s derailed while it sinks.
		TrainMovement train = Rails(3, new Vector3(0, -2.2f, 90))[0];
		RunUntil(() => train.transform.position.x > 40, 8);
		Assert.Equal(-2.2f, train.transform.position.z, 2);
		Assert.Equal(0, train.descarrilado);
		RunUntil(() => train.descarrilado == 1, 3);
		Assert.InRange(train.transform.position.x, 45, 52);
		float y = train.transform.position.y;
		Engine.Run(1);
		Assert.InRange(train.tiempo_descarrilado, 0.9f, 1.1f);
		Assert.True(train.transform.position.y < y);

		// Two trains head toward each other in lanes -2.2 and 2.2 from x 0 and x 60. Both derail
		// within 7 units of each other.
		TrainMovement[] pair = Rails(4, new Vector3(0, -2.2f, 90), new Vector3(60, 2.2f, 270));
		RunUntil(() => pair[0].descarrilado == 1, 8);
		Assert.Equal(1, pair[1].descarrilado);
		Assert.InRange(pair[1].transform.position.x - pair[0].transform.position.x, 0, 7);
	}

	[Fact]
	public void Stars_EachClickOverMinClicksTakesStarsOff()
	{
		Level(9);
		Play();
		Engine.Run(0.5f);
		// Clicks 0 to 2 keep 3 stars, and each two further clicks take one off, down to 0 at 7.
		int[] stars = { 3, 3, 3, 2, 2, 1, 1, 0, 0 };
		for (int clicks = 0; clicks < stars.Length; clicks++)
		{
			Assert.Equal(clicks, WorldUpdater.num_clicks);
			Assert.Equal(stars[clicks].ToString(), HudStars());
			Engine.Tap("BifurcClicker");
		}
	}

	[Fact]
	public void FailCauses_ATrainDerailedFor3SecondsOrTooLittleMoneyFailsTheLevel()
	{
		Level(9);
		// Without its first rail the train derails at once. The level fails only after about 3 s
		// derailed, and the failed panel shows a frame later.
		UnityEngine.Object.Destroy(GameObject.Find("rail_start"));
		Play();
		RunUntil(() => Train.descarrilado == 1, 2);
		RunUntil(() => Train.tiempo_descarrilado > 2.9f, 4);
		Assert.False(WorldUpdater.finished);
		RunUntil(() => WorldUpdater.finished, 0.2f);
		Engine.Step();
		Assert.True(Game.Shows("Buttons/dikuang"));

		Level(9);
		Play();
		RunUntil(() => AtTheBank, 8);
		Engine.Tap("Bank");
		// Releasing the bank at once earns under 300. The train still ends well at the red
		// station, but the level fails for money.
		Engine.Tap("BifurcClicker");
		RunUntil(() => WorldUpdater.finished, 15);
		Assert.True(Train.finalizado_ok);
		Assert.InRange(WorldUpdater.gold_earned, 0, 299);
		Assert.Equal("NOT_ENOUGH_MONEY", Game.Static<string>(typeof(WorldUpdater), "error_cause"));
		Engine.Step();
		Assert.True(Game.Shows("Buttons/dikuang"));
		Assert.Equal(0, Complete);
	}

	[Fact]
	public void StationColours_AGreenTrainPassesTheRedBankAndEndsWellAtTheGreenStation()
	{
		Level(9);
		Train.color = 2;
		Play();
		// Starts at 10, so a final 10 means the green train never slowed below 10 past x 30,
		// through the red bank.
		float slowest = 10;
		RunUntil(() =>
		{
			if (Train.transform.position.x > 30 && !Train.finalizado)
				slowest = Mathf.Min(slowest, Train.vel_act);
			return Train.finalizado;
		}, 15);
		Assert.Equal(10f, slowest);
		Assert.Equal(0, WorldUpdater.gold_earned);
		Assert.True(Train.finalizado_ok);
		Assert.True(Train.transform.position.z < 0);
	}
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The vias and the cars (jobs O2 Barrier and O4 Cars), and the rules they rest on: the cell look-up and braking.
public class ViasTests
{
	// The level scene as the game reaches it: the menu has run (coins, lives), then the level loads.
	static void Level()
	{
		Game.Start();
		Engine.LoadLevel("industrial_05");
		// One step after the load, before the test reads the scene.
		Engine.Step();
	}

	// A scene of the test's own pieces, loaded after the menu scene has run.
	static void Scene(Action build)
	{
		Game.Start();
		// build runs for whatever scene name is loaded next.
		Engine.SceneBuilder = name => build();
		Engine.LoadLevel("vias");
	}

	static CarMovement Car(string name)
	{
		return GameObject.Find(name).GetComponent<CarMovement>();
	}

	static CarWheelsMove[] Wheels(Component vehicle)
	{
		// Index 0 is TrainPointDel and index 1 is TrainPointTras.
		return new[] { "TrainPointDel", "TrainPointTras" }.Select(n => vehicle.transform.Find(n).GetComponent<CarWheelsMove>()).ToArray();
	}

	static int Sounds(string clip)
	{
		return Engine.Log.Count(c => c == "[audio] " + clip);
	}

	[Fact]
	public void O2_Barrier_TapStopsTheCarsOnItsRoadFor5sThenRisesWithItsSound()
	{
		Level();
		Game.Press("Buttons/1_era"); // the spend-a-life hint, then the ready tap starts play
		Engine.Click(640, 400);
		Assert.Equal(1, WorldUpdater.state);
		Transform car = GameObject.Find("Car").transform;
		HighlightPlane plane = GameObject.Find("Barrier").transform.Find("hilight_plane").GetComponent<HighlightPlane>();
		// Bounded to 300 steps in case the car never gets below z 70.
		for (int i = 0; i < 300 && car.position.z > 70; i++)
			Engine.Step(); // the car comes down into tramo1
		// Counted before the tap, so only the rise adds a sound.
		int sounds = Sounds("Audio/Rails/Start");
		Engine.Tap("Barrier");
		Assert.Equal(1, plane.flash);
		Engine.Run(1.5f);
		Vector3 stopped = car.position;
		Engine.Tap("Barrier"); // while down: the error flash, no click counted
		Assert.Equal(2, plane.flash);
		// 1.5 s + 3.3 s = 4.8 s, still under the 5 s stop. The next 0.3 s brings it to 5.1 s, and
		// the rise sound plays.
		Engine.Run(3.3f);
		Assert.Equal(stopped, car.position);
		Assert.True(stopped.z < 70, "stopped on tramo1: " + stopped);
		Assert.Equal(sounds, Sounds("Audio/Rails/Start"));
		Engine.Run(0.3f);
		Assert.Equal(sounds + 1, Sounds("Audio/Rails/Start"));
		Engine.Run(1);
		Assert.True(Vector3.Distance(stopped, car.position) > 1, "drives on: " + car.position);
		// Only the first tap counts; the tap made while the barrier is down does not.
		Assert.Equal(1, WorldUpdater.num_clicks);
	}

	[Fact]
	public void O4_Cars_DriveTheRoadQueueAndDerailOffItsEndOrInACrash()
	{
		Scene(() =>
		{
			// A straight into a curve turning left (north) whose far side is an open end.
			Scenes.Rail<Road>("s", null, 0, 0, 0, -1);
			Scenes.Rail<Road>("c", null, 20, 0, 0, -1).tipo = 2;
			// The lane runs 2.2 off the road's centre line. The same offset gives 97.8, and it is
			// why east and north are both 15 from where their lanes cross at (2.2, 197.8).
			Scenes.Car("drive", 5, -2.2f, 0);
			// A long straight, a slow car ahead of a fast one.
			for (int i = 0; i < 5; i++)
				Scenes.Rail<Road>("q" + i, null, 20 * i, 100, 0, -1);
			Scenes.Car("ahead", 30, 97.8f, 0).GetComponent<CarMovement>().maxSpeed = 2;
			Scenes.Car("behind", 5, 97.8f, 0);
			// Two roads that cross and two cars that reach the crossing together.
			for (int i = -1; i <= 1; i++)
			{
				Scenes.Rail<Road>("ew" + i, null, 20 * i, 200, 0, -1);
				Scenes.Rail<Road>("ns" + i, null, 0, 200 + 20 * i, 90, -1);
			}
			Scenes.Car("east", -12.8f, 197.8f, 0);
			Scenes.Car("north", 2.2f, 182.8f, 90);
		});
		CarMovement drive = Car("drive"), ahead = Car("ahead"), behind = Car("behind"), east = Car("east"), north = Car("north");
		Vector3 last = Vector3.zero;
		float offLane = 0, minGap = 99, maxGap = 0;
		bool? crash = null;
		for (int f = 1; f <= 240; f++)
		{
			Engine.Step();
			Vector3 p = drive.transform.position;
			if (drive.descarrilado == 0)
			{
				// On the straight the distance is taken from z -2.2. On the curve it is taken from
				// the circle of radius 12.35 around (10, 10).
				offLane = Mathf.Max(offLane, p.x <= 10 ? Mathf.Abs(p.z + 2.2f) : Mathf.Abs(new Vector2(p.x - 10, p.z - 10).magnitude - 12.35f));
				last = p;
			}
			if (crash == null && east.descarrilado + north.descarrilado > 0)
				crash = east.descarrilado + north.descarrilado == 2 && !Wheels(east).Concat(Wheels(north)).Any(w => w.descarrilar);
			float gap = ahead.transform.position.x - behind.transform.position.x;
			minGap = Mathf.Min(minGap, gap);
			// The largest gap is read only after frame 180, once the queue has settled. The
			// smallest gap is watched all along.
			if (f > 180)
				maxGap = Mathf.Max(maxGap, gap);
		}
		Assert.True(offLane < 0.3f, "off its lane by " + offLane);
		Assert.True(last.x > 21.5f && last.z > 9, "round the curve to its open end: " + last);
		Assert.Equal(1, drive.descarrilado);
		Assert.Contains(Wheels(drive), w => w.descarrilar);
		Assert.Equal(0, ahead.descarrilado + behind.descarrilado);
		Assert.True(minGap > 3 && maxGap < 9, "queued behind: gap " + minGap + " to " + maxGap);
		Assert.True(crash, "both derailed at once with their wheels on the road: " + crash);
	}

	[Fact]
	public void ViasIndex_GivesTheViaOfTheCellOfTheVehiclesKindAndNoneOffTheRoad()
	{
		Level();
		Road crossing = Scenes.Rail<Road>("crossing", null, 0, 0, 90, -1); // across the train's first rail
		Engine.Step();
		CarWheelsMove car = Wheels(Car("Car"))[0], train = Wheels(GameObject.Find("Train").transform)[0];
		ViasIndex index = ViasIndex.getInstance();
		// Cells are 5 units, so cell (4, 12) is at (20, 60).
		Assert.Equal("tramo2", index.checkRoadIndex(4, 12, car.gameObject, null).name); // (20, 60)
		Assert.Null(index.checkRoadIndex(4, 6, car.gameObject, null)); // (20, 30): between rails and road
		// Where they cross, each vehicle keeps to its kind, even on the other's lane.
		car.nextx = 0;
		car.nextz = -2.2f;
		Assert.Same(crossing, index.checkRoadIndex(0, 0, car.gameObject, null));
		train.nextx = 2.2f;
		train.nextz = 0;
		Assert.Equal("rail_start", index.checkRoadIndex(0, 0, train.gameObject, null).name);
	}

	[Fact]
	public void Road_SetFrenando_StopsTheCarsOnItOrComingInUntilLifted()
	{
		Road[] road = null;
		Scene(() =>
		{
			road = new[] { 0, 20, 40 }.Select(x => Scenes.Rail<Road>("r" + x, null, x, 0, 0, -1)).ToArray();
			road[1].setFrenando(true); // before the car comes in
			Scenes.Car("car", -5, -2.2f, 0);
		});
		CarMovement car = Car("car");
		Engine.Run(6);
		// Road 1 spans x 10 to 30, so the car stops on it without entering it.
		Assert.InRange(car.transform.position.x, 10, 30);
		Assert.Equal(0, car.vel_act);
		road[1].setFrenando(false);
		for (int i = 0; i < 300 && car.transform.position.x < 35; i++)
			Engine.Step();
		road[2].setFrenando(true); // under the car
		Engine.Run(1.5f);
		Assert.InRange(car.transform.position.x, 35, 50);
		Assert.Equal(0, car.vel_act);
		road[2].setFrenando(false);
		Engine.Run(0.5f);
		Assert.True(car.vel_act > 0);
		// Braking and lifting must not derail the car.
		Assert.Equal(0, car.descarrilado);
	}
}

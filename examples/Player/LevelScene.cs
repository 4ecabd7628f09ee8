// The level scene, built in code as the scene file would hold it: every scene name but intro_level and OBB_DOWNLOADn
// is this one small level. Units: vias are 20 x 20 pieces (CarWheelsMove's 5-unit cells, four to a side), +x east,
// +z north. The red train (colour 1) runs east along z = 0 through the red bank to a switch whose straight way ends
// at the green station (colour 2) and whose left way ends at the red one; north of it a car drives round a loop of
// road, three of whose pieces the barrier closes. The solution: the bank once its money is in, then the switch.
using UnityEngine;

public static partial class Scenes
{
	public static void BuildLevel(string name)
	{
		GameObject camera = Place("Main Camera", null, 60, 220, -170, 0);
		camera.tag = "MainCamera";
		camera.transform.LookAt(new Vector3(60, 0, 35));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		WorldUpdater world = camera.AddComponent<WorldUpdater>();
		world.minClicks = 2;
		world.targetMoney = 300;
		world.tutorial = "";
		SolutionRecorder solution = camera.AddComponent<SolutionRecorder>();
		solution.solutionNames = new string[] { "Bank", "BifurcClicker" };
		solution.solutionPositions = new Vector3[] { new Vector3(40, 0, 0), new Vector3(90, 0, 10) };
		solution.solutionTimes = new float[] { 10, 11 };
		new GameObject("InAppPayments").AddComponent<InAppPayments>();

		// The train first: its Start puts its wheel points on the rails before they look for them.
		GameObject train = Place("Train", null, 0, 0.5f, -2.2f, 90);
		train.tag = "Player";
		train.AddComponent<Rigidbody>().useGravity = false;
		train.AddComponent<Collider>().size = new Vector3(6, 4, 6);
		train.AddComponent<TrainMovement>().color = 1;
		Place("TrainPointDel", train, 3, 0.5f, -2.2f, 0).AddComponent<CarWheelsMove>().tipo_rueda = 0;
		Place("TrainPointTras", train, -3, 0.5f, -2.2f, 0).AddComponent<CarWheelsMove>().tipo_rueda = 1;

		Rail<Railway_1x1>("rail_start", null, 0, 0, 0, -1);
		GameObject bank = Place("Bank", null, 40, 0, 0, 0);
		Collider bankTrigger = bank.AddComponent<Collider>();
		bankTrigger.size = new Vector3(20, 10, 20);
		bankTrigger.isTrigger = true;
		for (int i = 0; i < 3; i++)
			Rail<Railway_1x1>("via_" + (i + 1), bank, 20 + 20 * i, 0, 0, -1).tag = "via";
		Place("hilight_plane", bank, 40, 0, 0, 0).AddComponent<HighlightPlane>();
		GameObject coin = Place("coin", Place("coin-anim", bank, 40, 3, 0, 0), 40, 3, 0, 0);
		Clip(coin.AddComponent<Animation>(), "coin", 0.5f, "PlayClink");
		coin.AddComponent<CoinsAnim>();
		bank.AddComponent<Bank>().trainColor = 1;

		GameObject clicker = Place("BifurcClicker", null, 90, 0, 10, 0);
		Rail<Railway_2x2_bifurc>("Railway_2x2", Place("Railway_2x2_bifurc_arrow_02", clicker, 90, 0, 10, 0), 90, 10, 0, -1);
		clicker.AddComponent<BifurcClicker>();
		Place("Agulles", null, 72, 0, -12, 0).AddComponent<Agulles>().bifurcacion = clicker;
		Rail<Railway_1x1>("station_green", null, 120, 0, 0, 2);
		Rail<Railway_1x1>("station_red", null, 120, 20, 0, 1);

		// The road: a loop of six pieces at z = 60 and 80; the barrier closes the three at z = 60.
		Rail<Road_01>("tramo1", null, 0, 60, 90, -1).tipo = 2;
		Rail<Road_01>("tramo2", null, 20, 60, 0, -1);
		Rail<Road_01>("tramo3", null, 40, 60, 0, -1).tipo = 2;
		Rail<Road>("road_4", null, 40, 80, 270, -1).tipo = 2;
		Rail<Road>("road_5", null, 20, 80, 0, -1);
		Rail<Road>("road_6", null, 0, 80, 180, -1).tipo = 2;
		GameObject barrier = Place("Barrier", null, 20, 0, 50, 0);
		Place("hilight_plane", barrier, 20, 0, 50, 0).AddComponent<HighlightPlane>();
		for (int i = 1; i <= 2; i++)
		{
			Animation gate = Place("barrier", Place("dummy_0" + i, barrier, 20 * i - 10, 0, 50, 0), 20 * i - 10, 1, 50, 0).AddComponent<Animation>();
			Clip(gate, "barrier_up", 1, null);
			Clip(gate, "barrier_down", 1, null);
		}
		Barrier gates = barrier.AddComponent<Barrier>();
		gates.tramo1 = GameObject.Find("tramo1");
		gates.tramo2 = GameObject.Find("tramo2");
		gates.tramo3 = GameObject.Find("tramo3");
		gates.greenlight_clip = (AudioClip)Resources.Load("Audio/Rails/Start", typeof(AudioClip));
		Car("Car", 20, 82.2f, 180);
	}

	// A car heading (degrees from +x towards +z) at x, z on a lane; its wheel points first, so that their Start
	// reads where they stand before CarMovement moves the car between them.
	public static GameObject Car(string name, float x, float z, float heading)
	{
		float a = heading * Mathf.Deg2Rad, dx = Mathf.Cos(a), dz = Mathf.Sin(a);
		GameObject del = Place("TrainPointDel", null, x + 2 * dx, 0.5439224f, z + 2 * dz, 0);
		GameObject tras = Place("TrainPointTras", null, x - 2 * dx, 0.5439224f, z - 2 * dz, 0);
		del.AddComponent<CarWheelsMove>().tipo_rueda = 0;
		tras.AddComponent<CarWheelsMove>().tipo_rueda = 1;
		GameObject car = Place(name, null, x, 0.5439224f, z, 0);
		car.transform.rotation = Quaternion.AxisAngle(Vector3.up, -a + Mathf.PI / 2) * Quaternion.AxisAngle(Vector3.right, 3 * (Mathf.PI / 2));
		car.tag = "car";
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<Renderer>();
		car.AddComponent<Collider>().size = new Vector3(3, 2, 3);
		del.transform.parent = car.transform;
		tras.transform.parent = car.transform;
		GameObject bumper = Place("parachoques", car, x + 4 * dx, 0.5439224f, z + 4 * dz, 0);
		Collider trigger = bumper.AddComponent<Collider>();
		trigger.size = new Vector3(2.5f, 2, 2.5f);
		trigger.isTrigger = true;
		bumper.AddComponent<Parachoques>();
		Place("contact_shadow", car, x, 0, z, 0);
		car.AddComponent<CarMovement>().pinturas = new Material[] { new Material(), new Material() };
		return car;
	}

	// A via of type T at x, z turned by degrees, with a station colour (-1 none); under parent when there is one.
	public static T Rail<T>(string name, GameObject parent, float x, float z, float degrees, int color) where T : Road
	{
		GameObject piece = Place(name, parent, x, 0, z, degrees);
		T via = piece.AddComponent<T>();
		via.color = color;
		return via;
	}

	static GameObject Place(string name, GameObject parent, float x, float y, float z, float degrees)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		o.transform.rotation = Quaternion.Euler(0, degrees, 0);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static void Clip(Animation animation, string name, float length, string eventName)
	{
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		if (eventName != null)
			clip.AddEvent(new AnimationEvent { time = length / 2, functionName = eventName });
		animation.AddClip(clip, name);
	}
}

/// <summary>
/// Drives a road car with two wheel points, front TrainPointDel and rear TrainPointTras. Each
/// FixedUpdate sets the speed, advances both points by it, and places the body at their midpoint
/// facing from rear to front. Speed rises by walkingSnappyness per second up to maxSpeed, and falls
/// while the front point brakes or the bumper reports a collision. If either point derails, or the
/// car hits another car, the car switches to physics with gravity.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class CarMovement : UnityEngine.MonoBehaviour
{
	public float maxSpeed;
	public float walkingSnappyness;
	[UnityEngine.HideInInspector]
	public int descarrilado;
	[UnityEngine.HideInInspector]
	public float tiempo_descarrilado;
	[UnityEngine.HideInInspector]
	public float vel_act;
	private int sentido;
	private float y_pos;
	private CarWheelsMove train_del;
	private CarWheelsMove train_tras;
	private UnityEngine.Transform shadow;
	private Parachoques parachoq;
	public UnityEngine.Material[] pinturas;
	public CarMovement()
	{
		this.maxSpeed = 10.0f;
		this.walkingSnappyness = 2;
		this.y_pos = 0.5439224f;
	}
	public virtual void Start()
	{
		// Integer Random.Range excludes its upper bound, so the index always falls inside
		// pinturas.
		var color = UnityEngine.Mathf.Round(UnityEngine.Random.Range(0, this.pinturas.Length));
		this.renderer.material = this.pinturas[((int) color)];
		this.shadow = this.transform.FindChild("contact_shadow");
		var parachoques = this.transform.Find("parachoques");
		this.parachoq = ((Parachoques) parachoques.GetComponent(typeof(Parachoques)));
		var nextPointDel = this.transform.Find("TrainPointDel");
		this.train_del = ((CarWheelsMove) nextPointDel.GetComponent(typeof(CarWheelsMove)));
		var nextPointTras = this.transform.Find("TrainPointTras");
		this.train_tras = ((CarWheelsMove) nextPointTras.GetComponent(typeof(CarWheelsMove)));
		// Each wheel point gets the other one, which it uses to work out its direction of travel
		// when it enters a road piece.
		this.train_del.setOtherWheels(this.train_tras);
		this.train_tras.setOtherWheels(this.train_del);
		this.vel_act = 0;
		sentido = 1;
		descarrilado = 0;
	}
	public virtual void FixedUpdate()
	{
		if (this.descarrilado == 0)
		{
			var marginVel = this.walkingSnappyness * UnityEngine.Time.deltaTime;
			if (this.train_del.frenando || this.parachoq.chocando)
			{
				if (this.parachoq.chocando == true)
				{
					// Bumper contact brakes with a fixed factor of 2; otherwise the front point's
					// frenado_velocidad is used. At snappyness 2 and deltaTime 0.02, factor 1
					// removes 0.22 per step and contact removes 0.44.
					this.vel_act -= 5.5f * marginVel * 2;
				}
				else
				{
					this.vel_act -= 5.5f * marginVel * this.train_del.frenado_velocidad;
				}
				if (this.vel_act <= 0)
				{
					this.vel_act = 0;
				}
			}
			else
			{
				this.vel_act += marginVel;
				if (this.vel_act > this.maxSpeed)
				{
					this.vel_act = this.maxSpeed;
				}
			}
			this.train_del.moveNextPoint(this.vel_act);
			this.train_tras.moveNextPoint(this.vel_act);
			if (this.train_del.descarrilar || this.train_tras.descarrilar)
			{
				this.descarrilar();
			}
			else
			{
				// The last positions are committed only when neither point has derailed.
				this.train_del.lastx = this.train_del.nextx;
				this.train_del.lastz = this.train_del.nextz;
				this.train_tras.lastx = this.train_tras.nextx;
				this.train_tras.lastz = this.train_tras.nextz;
				var angle_train = 0f;
				this.transform.position = new UnityEngine.Vector3((this.train_del.nextx + this.train_tras.nextx)/2, this.y_pos, (this.train_del.nextz + this.train_tras.nextz)/2);
				// calculo del angulo del tren
				angle_train = UnityEngine.Mathf.Atan2(this.train_del.nextz - this.train_tras.nextz, this.train_del.nextx - this.train_tras.nextx);
				// Yaw is minus the rear-to-front angle plus π/2 about up, combined with a fixed
				// three-quarter turn about x.
				this.transform.rotation = (UnityEngine.Quaternion.AxisAngle(UnityEngine.Vector3.up, -angle_train + UnityEngine.Mathf.PI / 2) * UnityEngine.Quaternion.AxisAngle(UnityEngine.Vector3.right, 3 * ( UnityEngine.Mathf.PI / 2)));
			}
		}
		else
		{
			// Once derailed the car is left to physics and its contact shadow stays hidden.
			this.shadow.active = false;
		}
	}
	public virtual void stopCar()
	{
		this.vel_act = 0;
	}
	public virtual void descarrilar()
	{
		// Runs only once; later calls return at once.
		if (this.descarrilado == 1)
		{
			return;
		}
		this.descarrilado = 1;
		this.rigidbody.useGravity = true;
		// Starting velocity is the body's local down direction scaled by the current speed.
		this.rigidbody.velocity = this.rigidbody.rotation * UnityEngine.Vector3.down * this.vel_act;
	}
	public virtual void OnCollisionEnter(UnityEngine.Collision collision)
	{
		var coliderObject = collision.collider;
		var script = default(CarMovement);
		if (coliderObject.tag == "car")
		{
			script = ((CarMovement) coliderObject.GetComponent(typeof(CarMovement)));
			// A collision with another car derails both cars.
			script.descarrilar();
			this.descarrilar();
		}
	}
	public virtual void Main()
	{
	}
}

// A train, moved as CarMovement moves a car: its two wheel points (children TrainPointDel and TrainPointTras,
// CarWheelsMove) run along the rails, which are vias; the train stands between them, facing the front one (+z of
// the object is its front). It brakes on a braking rail and goes on when released; off the rails or in a crash it
// derails; on a station (a rail with a colour) it ends there, and brakes to a stop.
[System.Serializable]
public class TrainMovement : UnityEngine.MonoBehaviour
{
	public float maxSpeed;
	public float walkingSnappyness;
	public int color;
	public bool is_wagon;
	[UnityEngine.HideInInspector]
	public float vel_act;
	[UnityEngine.HideInInspector]
	public bool finalizado;
	[UnityEngine.HideInInspector]
	public bool finalizado_ok;
	[UnityEngine.HideInInspector]
	public int descarrilado;
	[UnityEngine.HideInInspector]
	public float tiempo_descarrilado;
	private CarWheelsMove train_del;
	private CarWheelsMove train_tras;
	private float y_pos;
	public TrainMovement()
	{
		this.maxSpeed = 10.0f;
		this.walkingSnappyness = 2;
		this.color = 1;
	}
	public virtual void Start()
	{
		this.train_del = (CarWheelsMove) this.transform.Find("TrainPointDel").GetComponent(typeof(CarWheelsMove));
		this.train_tras = (CarWheelsMove) this.transform.Find("TrainPointTras").GetComponent(typeof(CarWheelsMove));
		this.train_del.setOtherWheels(this.train_tras);
		this.train_tras.setOtherWheels(this.train_del);
		this.train_del.updatepos();
		this.train_tras.updatepos();
		// -1 so the train does not count as at a station before its first piece.
		this.train_del.color_via = -1;
		this.train_tras.color_via = -1;
		this.y_pos = this.transform.position.y;
	}
	public virtual void FixedUpdate()
	{
		if (this.descarrilado != 0)
		{
			this.tiempo_descarrilado += UnityEngine.Time.deltaTime;
			return;
		}
		// 2 * 0.02 = 0.04 per step, so from rest the train reaches maxSpeed 10 in 250 steps, 5 s.
		var marginVel = this.walkingSnappyness * UnityEngine.Time.deltaTime;
		if (this.train_del.frenando || this.finalizado)
		{
			// Braking is 5.5 times the gain, scaled by the rail's rate; at a station the rate is
			// always 1. Never below 0.
			this.vel_act = UnityEngine.Mathf.Max(0, this.vel_act - 5.5f * marginVel * (this.finalizado ? 1 : this.train_del.frenado_velocidad));
		}
		else
		{
			this.vel_act = UnityEngine.Mathf.Min(this.maxSpeed, this.vel_act + marginVel);
		}
		this.train_del.moveNextPoint(this.vel_act);
		this.train_tras.moveNextPoint(this.vel_act);
		// Checked before the train is placed, so a derailed train stays where its last good step
		// put it.
		if (this.train_del.descarrilar || this.train_tras.descarrilar)
		{
			this.descarrilar();
			return;
		}
		// Only the first station the front point reaches counts; finalizado_ok if its colour
		// matches.
		if (!this.finalizado && this.train_del.color_via >= 0)
		{
			this.finalizado = true;
			this.finalizado_ok = this.train_del.color_via == this.color;
		}
		this.train_del.lastx = this.train_del.nextx;
		this.train_del.lastz = this.train_del.nextz;
		this.train_tras.lastx = this.train_tras.nextx;
		this.train_tras.lastz = this.train_tras.nextz;
		this.transform.position = new UnityEngine.Vector3((this.train_del.nextx + this.train_tras.nextx) / 2, this.y_pos, (this.train_del.nextz + this.train_tras.nextz) / 2);
		var angle_train = UnityEngine.Mathf.Atan2(this.train_del.nextz - this.train_tras.nextz, this.train_del.nextx - this.train_tras.nextx);
		// Front point due +x of the rear gives a = 0 and a yaw of 90 degrees, turning +z to +x.
		this.transform.rotation = UnityEngine.Quaternion.AxisAngle(UnityEngine.Vector3.up, -angle_train + UnityEngine.Mathf.PI / 2);
	}
	public virtual void descarrilar()
	{
		if (this.descarrilado != 0)
		{
			return;
		}
		this.descarrilado = 1;
		this.tiempo_descarrilado = 0;
		if (this.rigidbody != null)
		{
			this.rigidbody.useGravity = true;
			this.rigidbody.velocity = this.transform.rotation * UnityEngine.Vector3.forward * this.vel_act;
		}
	}
	public virtual void OnCollisionEnter(UnityEngine.Collision collision)
	{
		var other = collision.collider;
		if (other.tag == "Player")
		{
			((TrainMovement) other.GetComponent(typeof(TrainMovement))).descarrilar();
			this.descarrilar();
		}
		else if (other.tag == "car")
		{
			((CarMovement) other.GetComponent(typeof(CarMovement))).descarrilar();
			this.descarrilar();
		}
	}
	public virtual void Main()
	{
	}
}

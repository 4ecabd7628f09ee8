/// <summary>
/// Moves one wheel point of a car along road pieces. Update looks up the road tile under the point
/// on a 5-unit grid through ViasIndex and sets descarrilar when there is none. setTipoVia takes a
/// piece's type, center and angle, and sets the travel direction (sentido) and the distance already
/// covered on that piece. moveNextPoint then advances that distance each step, using
/// calculateNextPoint for straight (type 1) and curved (type 2) pieces and extrapolating from the
/// last velocity on type 0.
/// </summary>
[System.Serializable]
public class CarWheelsMove : UnityEngine.MonoBehaviour
{
	public int tipo_rueda;
	private int tipo_via;
	private float distance;
	private float radius;
	private float cx;
	private float cz;
	private float ang;
	/// <summary>
	/// Holds the previous position during moveNextPoint, then the per-second rate later used to
	/// extrapolate on type 0.
	/// </summary>
	private float last_vx;
	private float last_vz;
	public bool descarrilar;
	public int sentido;
	public float nextx;
	public float nextz;
	public float lastx;
	public float lastz;
	public bool frenando;
	public float frenado_velocidad;
	private CarWheelsMove other_wheels;
	private UnityEngine.Vector2 result;
	private UnityEngine.Vector2 other;
	private UnityEngine.Vector2 s0;
	private UnityEngine.Vector2 s1;
	private  bool starting;
	public int color_via;
	public bool is_semaf;
	public bool is_rocks;
	
	private Road currentVia;
	private int currentViaX;
	private int currentViaZ;

	public CarWheelsMove()
	{
		this.radius = 7.85f;
		this.frenado_velocidad = 1;
		this.starting = true;
		this.currentViaX = -1000000; // 10^6 distancia muy grande para recalcular siempre la via al iniciar
		this.currentViaZ = -1000000;
	}
	public virtual void setOtherWheels(CarWheelsMove other)
	{
		this.other_wheels = other;
	}
	public virtual void Start()
	{
		this.result = new UnityEngine.Vector2();
		this.s0 = new UnityEngine.Vector2();
		this.s1 = new UnityEngine.Vector2();
		this.other = new UnityEngine.Vector2();
		this.starting = true;
		this.updatepos();;
	}
	public virtual void Update()
	{
		// Grid cell is position / 5 rounded: x 12.4 gives 2.48, which rounds to cell 2.
		var viaX = (int) UnityEngine.Mathf.Round(this.transform.position.x / 5);
		var viaZ = (int) UnityEngine.Mathf.Round(this.transform.position.z / 5);
		if ( viaX != this.currentViaX || viaZ != this.currentViaZ )
		{	
			var via = ViasIndex.getInstance().checkRoadIndex(viaX, viaZ, this.transform.gameObject, this.currentVia); 
			// If the lookup returns the same road, the cached cell is not updated, so the lookup
			// repeats on the following frames.
			if (via != this.currentVia)
			{
                this.currentVia = via;
                this.currentViaX = viaX;
                this.currentViaZ = viaZ;
            }
			
			if (this.currentVia == null)
			{
				// Nothing here clears this flag; CarMovement derails the car when it is set.
				descarrilar = true;
			}
		}
	}
	public virtual void updatepos()
	{
		this.nextx = this.transform.position.x;
		this.nextz = this.transform.position.z;
		this.lastx = this.nextx;
		this.lastz = this.nextz;
	}
	/// <summary>
	/// Turns the distance covered plus this step into a point. Straight pieces span 10 units on
	/// each side of the center, with the lane offset 2.2 to one side chosen by sentido. Example: cx
	/// 50, distance 3, speed 10, deltaTime 0.02 gives dif 3.2, so sentido 1 puts x at 43.2 and z at
	/// cz - 2.2. Curves convert the arc length to an angle over the radius, measured from the other
	/// end when sentido is 1.
	/// </summary>
	public virtual void calculateNextPoint(float vel_act, int sentido)
	{
		var dif = 0f;
		var offset = 10;
		var speed_offset = default(float);
		if (this.tipo_via == 1)
		{
			dif = this.distance + (vel_act * UnityEngine.Time.deltaTime);
			if (this.ang == 0)
			{
				if (sentido != 0)
				{
					result.x = this.cx - offset + dif;
					result.y = this.cz - 2.2f;
				}
				else
				{
					result.x = this.cx + offset - dif;
					result.y = this.cz + 2.2f;
				}
			}
			else
			{
				if (sentido != 0)
				{
					result.x = this.cx + 2.2f;
					result.y = this.cz - offset + dif;
				}
				else
				{
					result.x = this.cx - 2.2f;
					result.y = this.cz + offset - dif;
				}
			}
		}
		else if (this.tipo_via == 2)
		{
			dif = this.distance + (vel_act * UnityEngine.Time.deltaTime);
			speed_offset = dif / this.radius;
			if (sentido == 1)
			{
				speed_offset = UnityEngine.Mathf.PI/2 - speed_offset;
			}
			this.result.x = this.cx + this.radius * UnityEngine.Mathf.Cos(speed_offset - this.ang - UnityEngine.Mathf.PI / 2);
			this.result.y = this.cz + this.radius * UnityEngine.Mathf.Sin(speed_offset - this.ang - UnityEngine.Mathf.PI / 2);
		}
	}
	public virtual void moveNextPoint(float vel_act)
	{
		var vel = vel_act * UnityEngine.Time.deltaTime;
		if (this.tipo_via == 0)
		{
			this.nextx += this.last_vx * UnityEngine.Time.deltaTime;
			this.nextz += this.last_vz * UnityEngine.Time.deltaTime;
		}
		else
		{
			this.last_vx = this.nextx;
			this.last_vz = this.nextz;
			this.calculateNextPoint(vel_act, this.sentido);
			this.nextx = result.x;
			this.nextz = result.y;
			
			// calculateNextPoint already added this step's travel, so distance now matches the
			// point just set.
			distance += vel;
			// Step displacement divided by twice deltaTime, so on a type 0 piece the point keeps
			// moving at half the last measured rate.
			this.last_vx = (this.nextx - this.last_vx) / (UnityEngine.Time.deltaTime * 2);
			this.last_vz = (this.nextz - this.last_vz) / (UnityEngine.Time.deltaTime * 2);		
		}
	}
	public virtual void setFrenadoVelocidad(float vel)
	{
		this.frenado_velocidad = vel;
	}
	/// <summary>
	/// Enters a new piece: clears the is_semaf and is_rocks flags, sets braking (which resets
	/// frenado_velocidad to 1), stores the center and angle, then finds the direction and starting
	/// distance.
	/// </summary>
	public virtual void setTipoVia(int tipo , UnityEngine.Vector3 dir ,  float cx0 , float cz0, float ang0, bool freno)
	{
		this.is_semaf = false;
		this.is_rocks = false;
		this.frenando = freno;
		if (this.frenando)
		{
			this.frenado_velocidad = 1;
		}
		this.cx = cx0;
		this.cz = cz0;
		this.ang = ang0;
		this.tipo_via = tipo;
		var x0 = default(float);
		var z0 = default(float);
		var x1 = default(float);
		var z1 = default(float);
		var d0 = default(float);
		var d1 = default(float);
		var ndir = default(UnityEngine.Vector3);
		var odir = default(UnityEngine.Vector3);
		var product = default(float);
		var offset = 10;
		var ang0_f = default(float);
		var ang1_f = default(float);
		var ang2_f = default(float);
		if (tipo_via == 1)
		{
			// Angle is reduced modulo π; any remainder under 0.2, negatives included, becomes 0,
			// which means the piece runs along x; anything else runs along z.
			ang = ang % UnityEngine.Mathf.PI;
			if (ang < 0.2f)
			{
				ang = 0;
			}
			if (ang > 0)
			{
				x0 = this.transform.position.x;
				z0 = cz - offset;
				x1 = this.transform.position.x;
				z1 = cz + offset;
			}
			else
			{
				x0 = cx - offset;
				z0 = this.transform.position.z;
				x1 = cx + offset;
				z1 = this.transform.position.z;
			}
			d0 = UnityEngine.Vector2.Distance(new UnityEngine.Vector2(x0, z0), new UnityEngine.Vector2(this.nextx, this.nextz));
			d1 = UnityEngine.Vector2.Distance(new UnityEngine.Vector2(x1, z1), new UnityEngine.Vector2(this.nextx, this.nextz));
			ndir = new UnityEngine.Vector3(x1 - x0, 0, z1 - z0);
			// Travel direction comes from the pair of points, with its sign set by tipo_rueda; a
			// non-negative dot product with the piece axis means travel starts from the x0,z0 end.
			if (this.tipo_rueda == 0)
			{
				odir = new UnityEngine.Vector3(this.nextx - other_wheels.nextx, 0, this.nextz - other_wheels.nextz);
			}
			else
			{
				odir = new UnityEngine.Vector3(other_wheels.nextx - this.nextx, 0, other_wheels.nextz - this.nextz);
			}
			product = UnityEngine.Vector3.Dot(ndir, odir);
			if (product >= 0)
			{
				this.sentido = 1;
				this.distance = d0;
			}
			else
			{
				this.sentido = 0;
				this.distance = d1;
			}
		}
		else if (tipo_via == 2)
		{
			// Distance from the curve center picks the lane: more than 10 uses the outer radius
			// 12.35, otherwise the inner radius 7.9.
			var r = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow(this.cx - this.transform.position.x, 2) + UnityEngine.Mathf.Pow(this.cz - this.transform.position.z, 2));
			if (r > 10)
			{
				this.radius = 12.35f;
			}
			else
			{
				this.radius = 7.9f;
			}
			x0 = this.cx + this.radius * UnityEngine.Mathf.Cos(-this.ang - (UnityEngine.Mathf.PI / 2));
			z0 = this.cz + this.radius * UnityEngine.Mathf.Sin(-this.ang - (UnityEngine.Mathf.PI / 2));
			x1 = this.cx + this.radius * UnityEngine.Mathf.Cos(-this.ang);
			z1 = this.cz + this.radius * UnityEngine.Mathf.Sin(-this.ang);
			// The arc runs from angle -ang - π/2 to -ang. Angles are unwrapped to be no less than
			// the start, and the nearer end sets sentido and the arc distance already covered.
			ang0_f = UnityEngine.Mathf.Atan2(z0 - this.cz, x0 - this.cx);
			ang1_f = UnityEngine.Mathf.Atan2(z1 - this.cz, x1 - this.cx);
			ang2_f = UnityEngine.Mathf.Atan2(this.nextz - this.cz, this.nextx - this.cx);
			if (ang1_f < ang0_f)
			{
				ang1_f = ang1_f + (2 * UnityEngine.Mathf.PI);
			}
			if (ang2_f < ang0_f)
			{
				ang2_f = ang2_f + (2 * UnityEngine.Mathf.PI);
			}
			ang0_f = UnityEngine.Mathf.Abs(ang2_f - ang0_f);
			ang1_f = UnityEngine.Mathf.Abs(ang2_f - ang1_f);
			d0 = this.radius * ang0_f;
			d1 = this.radius * ang1_f;
			if (d0 < d1)
			{
				this.sentido = 0;
				this.distance = d0;
			}
			else
			{
				this.sentido = 1;
				this.distance = d1;
			}
			ang2_f = this.distance / this.radius;
			if (this.sentido == 1)
			{
				ang2_f = UnityEngine.Mathf.PI/2 - ang2_f;
			}
			// Snaps the point exactly onto the chosen arc at that distance.
			this.nextx = this.cx + this.radius * UnityEngine.Mathf.Cos(ang2_f + -this.ang - (UnityEngine.Mathf.PI / 2));
			this.nextz = this.cz + this.radius * UnityEngine.Mathf.Sin(ang2_f - this.ang - (UnityEngine.Mathf.PI / 2));
		}
	}
	public virtual float normalizarAngulo(float ang)
	{
		// Only adds 2π until the angle is non-negative; it never reduces angles above 2π.
		while (ang < 0)
		{
			ang = ang + (2 * UnityEngine.Mathf.PI);
		}
		return ang;
	}
	public virtual void Main()
	{
	}
}

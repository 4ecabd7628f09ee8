// A via: a straight (tipo 1) or a curve (tipo 2) piece of 20 x 20 units centred on its object and turned by its
// y rotation (quarter turns). Its lanes are the ones CarWheelsMove computes: on a straight 2.2 right of the middle
// line, on a curve radius 7.9 (turning right) or 12.35 (turning left) about the corner the curve bends round; at
// no turn a curve joins the square's -x side to its +z side. It covers the 5-unit cells of its square (ViasIndex);
// a wheel that comes into it is handed the shape of its piece through setTipoVia. Rails are vias too (is_rail);
// a rail with a colour (color >= 0; 0 the black trains' exit) is a station.
[System.Serializable]
public class Road : UnityEngine.MonoBehaviour
{
	public int tipo;
	public bool is_rail;
	public int color;
	public bool frenando;
	protected System.Collections.Generic.List<float[]> piezas; // { tipo, centre x, centre z, quarter turns, way }
	protected System.Collections.Generic.Dictionary<CarWheelsMove, int> ruedas; // the wheels on it and their piece
	public Road()
	{
		this.tipo = 1;
		// -1: no station.
		this.color = -1;
		this.ruedas = new System.Collections.Generic.Dictionary<CarWheelsMove, int>();
	}
	public virtual void Awake()
	{
		ViasIndex.getInstance().addVia(this);
	}
	public virtual System.Collections.Generic.List<float[]> getPiezas()
	{
		if (this.piezas == null)
		{
			this.piezas = new System.Collections.Generic.List<float[]>();
			this.addPieza(this.tipo, 0, 0, 0, 0);
		}
		return this.piezas;
	}
	protected virtual void addPieza(int tipo, float x, float z, int quarters, int way)
	{
		// Quarter turns: the object's y rotation plus the piece's own, mod 4; y 270 with 2 more
		// gives (3 + 2) % 4 = 1, and y 359.9 rounds to 4 and gives 0.
		var p = this.transform.position + this.transform.rotation * new UnityEngine.Vector3(x, 0, z);
		var q = ((int) UnityEngine.Mathf.Round(this.transform.eulerAngles.y / 90) + quarters) % 4;
		this.piezas.Add(new float[] { tipo, p.x, p.z, q, way });
	}
	public virtual bool covers(int p, int x, int z)
	{
		var pieza = this.getPiezas()[p];
		// Cell x stands for x * 5; a piece centred at 20 covers cells 2 to 6, and the 0.01 absorbs
		// float error. Cells on a shared edge are covered by both pieces.
		return UnityEngine.Mathf.Abs(x * 5 - pieza[1]) <= 10.01f && UnityEngine.Mathf.Abs(z * 5 - pieza[2]) <= 10.01f;
	}
	public virtual int choosePieza(CarWheelsMove wheels, int x, int z)
	{
		for (var i = 0; i < this.getPiezas().Count; i++)
		{
			if (this.covers(i, x, z))
			{
				return i;
			}
		}
		return -1;
	}
	// How far the wheels are from the nearest lane of the piece they would take here (ViasIndex picks the nearest via).
	public virtual float fit(CarWheelsMove wheels, int x, int z)
	{
		var p = this.choosePieza(wheels, x, z);
		if (p < 0)
		{
			return float.MaxValue;
		}
		var c = this.centre(this.piezas[p]);
		if (this.piezas[p][0] == 2)
		{
			var r = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow(wheels.nextx - c.x, 2) + UnityEngine.Mathf.Pow(wheels.nextz - c.y, 2));
			return UnityEngine.Mathf.Min(UnityEngine.Mathf.Abs(r - 7.9f), UnityEngine.Mathf.Abs(r - 12.35f));
		}
		// Even quarter turns run along x, so the offset to the lane is in z.
		var d = (this.piezas[p][3] % 2 == 0) ? wheels.nextz - c.y : wheels.nextx - c.x;
		return UnityEngine.Mathf.Abs(UnityEngine.Mathf.Abs(d) - 2.2f);
	}
	// The wheels came into a new cell: true while they are on this via (handed a new piece when they change piece).
	public virtual bool check(CarWheelsMove wheels, int x, int z)
	{
		var p = -1;
		// Still held and covered: no setTipoVia, so the point keeps its distance along the piece.
		if (this.ruedas.TryGetValue(wheels, out p) && this.covers(p, x, z))
		{
			return true;
		}
		p = this.choosePieza(wheels, x, z);
		if (p < 0)
		{
			return false;
		}
		var pieza = this.piezas[p];
		var ang = pieza[3] * (UnityEngine.Mathf.PI / 2);
		var c = this.centre(pieza);
		wheels.setTipoVia((int) pieza[0], new UnityEngine.Vector3(UnityEngine.Mathf.Cos(ang), 0, -UnityEngine.Mathf.Sin(ang)), c.x, c.y, ang, this.frenando);
		// Set on every new piece, so leaving a station for a road or plain rail sets it back to
		// -1.
		wheels.color_via = this.color;
		this.ruedas[wheels] = p;
		return true;
	}
	public virtual void leave(CarWheelsMove wheels)
	{
		this.ruedas.Remove(wheels);
	}
	// setTipoVia's centre: the piece's centre for a straight, the corner (-10, +10) of its square, turned with it, for a curve.
	protected virtual UnityEngine.Vector2 centre(float[] pieza)
	{
		var ang = pieza[3] * (UnityEngine.Mathf.PI / 2);
		if (pieza[0] != 2)
		{
			return new UnityEngine.Vector2(pieza[1], pieza[2]);
		}
		// Quarter turns 0, 1, 2, 3 put the corner at (-10, +10), (+10, +10), (+10, -10), (-10,
		// -10); Round removes float error.
		return new UnityEngine.Vector2(pieza[1] + UnityEngine.Mathf.Round(10 * (UnityEngine.Mathf.Sin(ang) - UnityEngine.Mathf.Cos(ang))), pieza[2] + UnityEngine.Mathf.Round(10 * (UnityEngine.Mathf.Sin(ang) + UnityEngine.Mathf.Cos(ang))));
	}
	public virtual void setFrenando(bool fr)
	{
		this.frenando = fr;
		foreach (var wheels in this.ruedas.Keys)
		{
			wheels.frenando = fr;
			if (fr)
			{
				wheels.setFrenadoVelocidad(1);
			}
		}
	}
	public virtual void Main()
	{
	}
}

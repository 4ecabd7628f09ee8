// The switch: 2 x 2 rail pieces about its object. Trains come in at the piece (-10, -10) heading +x (turned with the
// object); way 0 goes straight on to the +x side of that row, way 1 bends left through (-10, +10) and leaves on the
// +x side of the other row. A train takes the way of the state when its front wheels come in (its rear wheels follow
// them); a train coming the other way keeps the way it came in on. changeState turns the switch and its lever.
[System.Serializable]
public class Railway_2x2_bifurc : Road
{
	public int state;
	private UnityEngine.GameObject palanca;
	private UnityEngine.Quaternion palanca_rot;
	/// <summary>
	/// The way each train's front wheels took, read by its rear wheels.
	/// </summary>
	private System.Collections.Generic.Dictionary<UnityEngine.Transform, int> caminos;
	public Railway_2x2_bifurc()
	{
		this.is_rail = true;
		this.caminos = new System.Collections.Generic.Dictionary<UnityEngine.Transform, int>();
	}
	public override System.Collections.Generic.List<float[]> getPiezas()
	{
		if (this.piezas == null)
		{
			this.piezas = new System.Collections.Generic.List<float[]>();
			// Order matters: choosePieza falls back to the first piece covering the cell.
			this.addPieza(1, -10, -10, 0, 0);
			this.addPieza(1, 10, -10, 0, 0);
			this.addPieza(2, -10, -10, 0, 1);
			this.addPieza(2, -10, 10, 2, 1);
			this.addPieza(1, 10, 10, 0, 1);
		}
		return this.piezas;
	}
	public override int choosePieza(CarWheelsMove wheels, int x, int z)
	{
		var train = wheels.transform.parent;
		var way = this.state;
		var p = -1;
		var on = this.ruedas.TryGetValue(wheels, out p);
		// Wheels already on a piece keep its way, so throwing the switch under a train does not
		// move it.
		if (on)
		{
			way = (int) this.piezas[p][4];
		}
		else if (wheels.tipo_rueda != 0 && this.caminos.ContainsKey(train))
		{
			way = this.caminos[train];
		}
		var best = -1;
		for (var i = 0; i < this.getPiezas().Count; i++)
		{
			// A piece on the wanted way replaces a fallback from the other way, never one on the
			// same way.
			if (this.covers(i, x, z) && (best < 0 || ((int) this.piezas[i][4] == way && (int) this.piezas[best][4] != way)))
			{
				best = i;
			}
		}
		if (best >= 0 && wheels.tipo_rueda == 0 && !on)
		{
			this.caminos[train] = (int) this.piezas[best][4];
		}
		return best;
	}
	public virtual void setPalanca(UnityEngine.GameObject palanca)
	{
		this.palanca = palanca;
		this.palanca_rot = palanca.transform.rotation;
	}
	public virtual void changeState()
	{
		this.state = 1 - this.state;
		if (this.palanca != null)
		{
			// Turned 60 degrees about z from the pose at setPalanca; state 0 gives that pose back.
			this.palanca.transform.rotation = this.palanca_rot * UnityEngine.Quaternion.Euler(0, 0, this.state * 60);
		}
	}
	public virtual void OnMouseUp()
	{
		WorldUpdater.num_clicks++;
		this.changeState();
	}
}

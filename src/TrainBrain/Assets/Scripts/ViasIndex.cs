// The index of the vias by 5-unit cell (CarWheelsMove looks up round(x / 5), round(z / 5)). A via keeps the wheels it
// holds while its piece covers their cell, so the cells on the side two pieces share go to the one the wheels are on;
// a wheel coming into a cell of other vias is handed the nearest of the vias of its kind (a car keeps to the roads,
// a train to the rails, so a road crossing a rail is no junction); none: null, and the wheels derail.
[System.Serializable]
public class ViasIndex
{
	[System.NonSerialized]
	private static ViasIndex instance;
	private System.Collections.Generic.List<Road> vias;
	private System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<Road>> celdas;
	public ViasIndex()
	{
		this.vias = new System.Collections.Generic.List<Road>();
	}
	public static ViasIndex getInstance()
	{
		if (ViasIndex.instance == null)
		{
			ViasIndex.instance = new ViasIndex();
		}
		return ViasIndex.instance;
	}
	public virtual void addVia(Road via)
	{
		this.vias.Add(via);
		// Any new via drops the index; the next look-up rebuilds it with all vias.
		this.celdas = null;
	}
	// The vias at a cell; the index is built at the first look-up after a via comes, when the scene has placed them.
	public virtual System.Collections.Generic.List<Road> getVias(int x, int z)
	{
		if (this.celdas == null)
		{
			this.vias.RemoveAll(v => v == null);
			this.celdas = new System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<Road>>();
			foreach (var via in this.vias)
			{
				foreach (var pieza in via.getPiezas())
				{
					// Same cells as covers: a piece centred at 20 fills cells 2 to 6, 25 cells in
					// all.
					for (var i = (int) UnityEngine.Mathf.Round((pieza[1] - 10) / 5); i <= (int) UnityEngine.Mathf.Round((pieza[1] + 10) / 5); i++)
					{
						for (var j = (int) UnityEngine.Mathf.Round((pieza[2] - 10) / 5); j <= (int) UnityEngine.Mathf.Round((pieza[2] + 10) / 5); j++)
						{
							System.Collections.Generic.List<Road> list = null;
							if (!this.celdas.TryGetValue(ViasIndex.key(i, j), out list))
							{
								this.celdas[ViasIndex.key(i, j)] = list = new System.Collections.Generic.List<Road>();
							}
							if (!list.Contains(via))
							{
								list.Add(via);
							}
						}
					}
				}
			}
		}
		System.Collections.Generic.List<Road> found = null;
		// An unknown cell gives a new empty list and adds no entry.
		return this.celdas.TryGetValue(ViasIndex.key(x, z), out found) ? found : new System.Collections.Generic.List<Road>();
	}
	private static long key(int x, int z)
	{
		// z's bits go in as unsigned, so a negative z does not touch x: key(0, -1) is
		// 0x00000000FFFFFFFF.
		return ((long) x << 32) ^ (uint) z;
	}
	public virtual Road checkRoadIndex(int x, int z, UnityEngine.GameObject wheelsObject, Road current)
	{
		var wheels = (CarWheelsMove) wheelsObject.GetComponent(typeof(CarWheelsMove));
		if (current != null && current.check(wheels, x, z))
		{
			return current;
		}
		if (current != null)
		{
			// Released before the search, so the old via no longer holds these wheels.
			current.leave(wheels);
		}
		var vehicle = wheelsObject.transform.parent;
		var rail = vehicle != null && vehicle.GetComponent(typeof(TrainMovement)) != null;
		Road best = null;
		var bestFit = float.MaxValue;
		foreach (var via in this.getVias(x, z))
		{
			// The current via, null entries and the other kind score MaxValue and never win; on a
			// tie the first listed wins.
			var fit = (via != null && via != current && via.is_rail == rail) ? via.fit(wheels, x, z) : float.MaxValue;
			if (fit < bestFit)
			{
				best = via;
				bestFit = fit;
			}
		}
		if (best != null && best.check(wheels, x, z))
		{
			return best;
		}
		return null;
	}
	public virtual void Main()
	{
	}
}

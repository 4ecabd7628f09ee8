// The road piece that Barrier's three tramos hold: a Road like any other.
[System.Serializable]
public class Road_01 : Road
{
	/// <summary>
	/// Keeps Road's defaults: tipo 1, no colour, not a rail.
	/// </summary>
	public Road_01()
	{
	}
}

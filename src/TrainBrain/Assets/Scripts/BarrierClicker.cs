/// <summary>
/// Empty component: its Update, constructor and Main do nothing.
/// </summary>
[System.Serializable]
public class BarrierClicker : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
	}
	public BarrierClicker()
	{
	}
	public virtual void Main()
	{
	}
}

/// <summary>
/// Lets a clicked lever switch a junction: Start registers this object with the Railway_2x2_bifurc
/// under bifurcacion via setPalanca, and each mouse release calls its changeState.
/// </summary>
[System.Serializable]
public class Agulles : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject bifurcacion;
	public virtual void Start()
	{
		var railway = ((Railway_2x2_bifurc) bifurcacion.GetComponentInChildren(typeof(Railway_2x2_bifurc)));
		railway.setPalanca(this.transform.gameObject);
	}
	public virtual void Update()
	{
	}
	public virtual void OnMouseUp()
	{
		var railway = ((Railway_2x2_bifurc) bifurcacion.GetComponentInChildren(typeof(Railway_2x2_bifurc)));
		railway.changeState();
	}
	public Agulles()
	{
	}
	public virtual void Main()
	{
	}
}

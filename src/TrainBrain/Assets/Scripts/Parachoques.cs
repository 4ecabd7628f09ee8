// The car's bumper (child "parachoques", a trigger ahead of the car): chocando while another car is in it.
[System.Serializable]
public class Parachoques : UnityEngine.MonoBehaviour
{
	public bool chocando;
	private System.Collections.Generic.List<UnityEngine.Collider> coches;
	public Parachoques()
	{
		this.coches = new System.Collections.Generic.List<UnityEngine.Collider>();
	}
	public virtual void FixedUpdate()
	{
		// A destroyed or deactivated car sends no OnTriggerExit; without this purge chocando would
		// stay true.
		this.coches.RemoveAll(c => c == null || !c.gameObject.active);
		this.chocando = this.coches.Count > 0;
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		// The own car is skipped, and a car already listed is not added twice.
		if (other.tag == "car" && other.transform != this.transform.parent && !this.coches.Contains(other))
		{
			this.coches.Add(other);
			this.chocando = true;
		}
	}
	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		this.coches.Remove(other);
		this.chocando = this.coches.Count > 0;
	}
	public virtual void Main()
	{
	}
}

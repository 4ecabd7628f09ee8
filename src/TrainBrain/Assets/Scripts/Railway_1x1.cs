// A straight rail (a via for the trains). Its semaphore is kept as it is given (the bank gives none).
[System.Serializable]
public class Railway_1x1 : Road
{
	private UnityEngine.GameObject semaforo;
	public Railway_1x1()
	{
		// is_rail: only trains, never cars, are handed this via.
		this.is_rail = true;
	}
	public virtual void setSemaforo(UnityEngine.GameObject semaforo)
	{
		this.semaforo = semaforo;
	}
}

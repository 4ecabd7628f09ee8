[System.Serializable]
public class Barrier : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// BARRIER_OPEN keeps the bool default false and BARRIER_CLOSED is set to true, so estado is
	/// compared against these two constants.
	/// </summary>
	private bool BARRIER_OPEN;
	private bool BARRIER_CLOSED;
	public UnityEngine.GameObject tramo1;
	public UnityEngine.GameObject tramo2;
	public UnityEngine.GameObject tramo3;
	private bool estado;
	private float time_remaining;
	private HighlightPlane high;
	public UnityEngine.AudioClip greenlight_clip;
	private SolutionRecorder solutionRecorder;
	public Barrier()
	{
		this.BARRIER_CLOSED = true;
		this.estado = this.BARRIER_OPEN;
	}
	public virtual void Start()
	{
		var highObject = this.transform.Find("hilight_plane");
		this.high = ((HighlightPlane) highObject.GetComponent(typeof(HighlightPlane)));
		this.high.setEnabled();
		this.solutionRecorder = ((SolutionRecorder) UnityEngine.GameObject.Find("Main Camera").GetComponent(typeof(SolutionRecorder)));
	}
	/// <summary>
	/// Runs a level-crossing barrier. A click while it is open closes it for 5 seconds: the Road_01
	/// pieces under tramo1, tramo2 and tramo3 are set to brake, and both arms play barrier_down.
	/// FixedUpdate counts the time down, blinking the highlight faster near the end, then plays a
	/// clip, releases the roads and raises the arms. A click while closed only shows an error.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (this.estado == this.BARRIER_CLOSED)
		{
			var mod = 0;
			// Blink rate: under 2 s the highlight toggles every 0.1 s (1.35 gives 13, odd,
			// enabled; 1.45 gives 14, even, disabled); from 2 to 3 s it toggles every 0.2 s; above
			// 3 s it stays disabled.
			if (this.time_remaining < 2)
			{
				mod = ((int) (this.time_remaining * 10) % 2);
			}
			else if (this.time_remaining < 3)
			{
				mod = ((int) (this.time_remaining * 5) % 2);
			}
			if (mod == 0)
			{
				this.high.setDisabled();
			}
			else
			{
				this.high.setEnabled();
			}
			this.time_remaining -= UnityEngine.Time.fixedDeltaTime;
			if (this.time_remaining <= 0)
			{
				UnityEngine.AudioSource.PlayClipAtPoint(this.greenlight_clip, this.transform.position);
				this.estado = this.BARRIER_OPEN;
				// Reset to 0 so the countdown does not go negative.
				this.time_remaining = 0;
				var road = ((Road_01)this.tramo1.GetComponentInChildren(typeof(Road_01)));
				road.setFrenando(false);
				road = ((Road_01)this.tramo2.GetComponentInChildren(typeof(Road_01)));
				road.setFrenando(false);
				road = ((Road_01)this.tramo3.GetComponentInChildren(typeof(Road_01)));
				road.setFrenando(false);
				this.transform.Find("dummy_01/barrier").animation.Play("barrier_up");
				this.transform.Find("dummy_02/barrier").animation.Play("barrier_up");
				this.high.setEnabled();
			}
		}
	}
	public virtual void OnMouseUp()
	{
		if (!this.solutionRecorder.IsPlayingSolution())
		{
			this.DoOnMouseUp();
			this.solutionRecorder.AddClick(this.gameObject.name, this.transform.position, UnityEngine.Time.realtimeSinceStartup - WorldUpdater.start_time);
		}
	}
	public virtual void DoOnMouseUp()
	{
		this.changeBarrier();
	}
	public virtual void changeBarrier()
	{
		if (this.estado == this.BARRIER_OPEN)
		{
			WorldUpdater.num_clicks++;
			this.high.setClick();
			estado = BARRIER_CLOSED;
			// Closed time in seconds, counted down in FixedUpdate by fixedDeltaTime.
			this.time_remaining = 5;
			var road = ((Road_01)this.tramo1.GetComponentInChildren(typeof(Road_01)));
			road.setFrenando(true);
			road = ((Road_01)this.tramo2.GetComponentInChildren(typeof(Road_01)));
			road.setFrenando(true);
			road = ((Road_01)this.tramo3.GetComponentInChildren(typeof(Road_01)));
			road.setFrenando(true);
			this.transform.Find("dummy_01/barrier").animation.Play("barrier_down");
			this.transform.Find("dummy_02/barrier").animation.Play("barrier_down");
		}
		else
		{
			this.high.setError();
		}
	}
	public virtual void Main()
	{
	}
}

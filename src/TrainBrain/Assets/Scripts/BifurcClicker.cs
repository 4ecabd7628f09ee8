/// <summary>
/// Makes a junction clickable and can show a tutorial arrow over it. A click that passes the pause,
/// state and start-time guards is forwarded to the Railway_2x2_bifurc at the child path
/// Railway_2x2_bifurc_arrow_02/Railway_2x2, and the arrow and tutorial text are removed. With
/// showFlecha set, the arrow appears delayFlecha seconds after Start and bobs above the object.
/// Clicks are recorded in SolutionRecorder unless a solution is being played back.
/// </summary>
[System.Serializable]
public class BifurcClicker : UnityEngine.MonoBehaviour
{
	public bool showFlecha;
	/// <summary>
	/// Seconds of game time after Start before the arrow appears; defaults to 1.
	/// </summary>
	public int delayFlecha;
	[System.NonSerialized()]
	private static UnityEngine.Texture flecha_tex;
	private UnityEngine.Rect flecha_rect;
	private float flecha_rect_y;
	private bool showing_flecha;
	private float start_time;
	private bool started;
	private SolutionRecorder solutionRecorder;
	public BifurcClicker()
	{
		this.delayFlecha = 1;
	}
	public virtual void Start()
	{
		if (this.showFlecha)
		{
			this.started = false;
			this.showing_flecha = false;
			// The texture is static and loaded once, then shared by every instance.
			if (BifurcClicker.flecha_tex == null)
			{
				BifurcClicker.flecha_tex = ((UnityEngine.Texture) UnityEngine.Resources.Load("Textures/flecha"));
			}
			// Arrow width is 12% of screen width; height keeps the texture's aspect ratio.
			this.flecha_rect = new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width * 0.12f, UnityEngine.Screen.width * 0.12f * BifurcClicker.flecha_tex.height / BifurcClicker.flecha_tex.width);
			this.showing_flecha = true;
			this.start_time = UnityEngine.Time.time;
		}
		this.solutionRecorder = ((SolutionRecorder) UnityEngine.GameObject.Find("Main Camera").GetComponent(typeof(SolutionRecorder)));
	}
	public virtual void OnGUI()
	{
		if (UnityEngine.Time.timeScale <= 0)
		{
			return;
		}
		if (WorldUpdater.finished)
		{
			return;
		}
		if ( this.showing_flecha && UnityEngine.Time.time - this.start_time > this.delayFlecha)
		{		
			// The arrow's screen position and the tutorial text are set up on the first drawn
			// frame only.
			if ( !started )
			{	
				var mainCamera = UnityEngine.GameObject.Find("Main Camera");
				var screenPoint = mainCamera.camera.WorldToScreenPoint(this.transform.position);			
				this.flecha_rect.x = screenPoint.x - this.flecha_rect.width * 0.5f;
				// GUI y is flipped from screen y, and the arrow is lifted 1.2 of its heights above
				// the object.
				this.flecha_rect.y = UnityEngine.Screen.height - screenPoint.y - this.flecha_rect.height * 1.2f;	
				this.flecha_rect_y = this.flecha_rect.y;
				WorldUpdater.createTutorialText(LocaleManager.getLiteral("TUTORIAL_BIFUC"));
				started = true;
			}
					
			this.flecha_rect.y = this.flecha_rect_y +  UnityEngine.Screen.height * 0.01f * UnityEngine.Mathf.Cos(UnityEngine.Time.time * 10);
			UnityEngine.GUI.DrawTexture(this.flecha_rect, BifurcClicker.flecha_tex);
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
		if (UnityEngine.Time.timeScale <= 0)
		{
			return;
		}
		if (WorldUpdater.state == 0)
		{
			return;
		}
		if (UnityEngine.Time.realtimeSinceStartup - WorldUpdater.start_time <= 0.1f)
		{
			return;
		}
		var bif = ((Railway_2x2_bifurc) this.transform.Find("Railway_2x2_bifurc_arrow_02/Railway_2x2").GetComponent(typeof(Railway_2x2_bifurc)));
		// Calls the rail's own mouse handler, so the switch behaves as if the rail itself were
		// clicked.
		bif.OnMouseUp();
		this.showing_flecha = false;
		WorldUpdater.destroyTutorial();
	}
	public virtual void Main()
	{
	}
}

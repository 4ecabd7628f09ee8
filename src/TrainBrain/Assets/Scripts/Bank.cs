/// <summary>
/// Runs a bank stop on the track. A locomotive whose color matches trainColor is braked on the
/// three child rails tagged via. While it stands still, money accrues at 100 per second of game
/// time up to moneyLimit and is added to WorldUpdater.gold_earned, with a coin animation. A click
/// releases the brake, or shows an error if no train is held, and is recorded in SolutionRecorder
/// unless a solution is being played back. OnGUI draws the remaining amount and an optional bobbing
/// tutorial arrow.
/// </summary>
[System.Serializable]
public class Bank : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform[] vias;
	private TrainMovement train;
	private HighlightPlane high;
	private UnityEngine.Transform coins;
	public int moneyLimit;
	public int trainColor;
	public bool showFlecha;
	/// <summary>
	/// Money paid out so far; OnGUI shows moneyLimit minus this value.
	/// </summary>
	private int moneyEarned;
	private int elapsedTime;
	/// <summary>
	/// Fractional money not yet paid, carried between frames so slow frame rates still add up to
	/// 100 per second.
	/// </summary>
	private float moneyRest;
	[System.NonSerialized()]
	private static UnityEngine.Texture flecha_tex;
	private UnityEngine.Rect flecha_rect;
	private float flecha_rect_y;
	private bool showing_flecha;
	[System.NonSerialized()]
	private static UnityEngine.Texture empty_tex;
	private UnityEngine.Rect empty_rect;
	private UnityEngine.Color black_tint;
	private bool started;
	private SolutionRecorder solutionRecorder;
	public Bank()
	{
		this.moneyLimit = 300;
		this.trainColor = 1;
	}
	public virtual void Start()
	{
		this.started = false;
		this.black_tint = new UnityEngine.Color(0f, 0f, 0f, 0.7f);
		this.showing_flecha = false;
		Bank.empty_tex = ((UnityEngine.Texture) UnityEngine.Resources.Load("Buttons/removeblacktrain_0"));
		Bank.flecha_tex = ((UnityEngine.Texture) UnityEngine.Resources.Load("Textures/flecha"));
		this.flecha_rect = new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width * 0.12f, UnityEngine.Screen.width * 0.12f * Bank.flecha_tex.height / Bank.flecha_tex.width);
		// Three slots, filled in child order by children tagged via; the loops that follow expect
		// all three to be filled.
		this.vias = ((UnityEngine.Transform[]) new UnityScript.Lang.Array(3).ToBuiltin(typeof(UnityEngine.Transform)));
		var i = 0;
		var viaComp = default(UnityEngine.Transform);
		var enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			viaComp = ((UnityEngine.Transform) enumerator.Current);
			if (viaComp.tag == "via")
			{
				this.vias[i] = viaComp;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, viaComp);
				i++;
			}
		}
		var railway = default(Railway_1x1);
		foreach (var via in this.vias)
		{
			railway = ((Railway_1x1) via.GetComponent(typeof(Railway_1x1)));
			// Each rail starts with no signal and no braking until a matching train enters.
			railway.setSemaforo(null);
			railway.setFrenando(false);
		}
		this.train = null;
		this.high = ((HighlightPlane) this.transform.Find("hilight_plane").GetComponent(typeof(HighlightPlane)));
		this.high.setDisabled();
		this.coins = this.transform.Find("coin-anim/coin").transform;
		this.solutionRecorder = ((SolutionRecorder) UnityEngine.GameObject.Find("Main Camera").GetComponent(typeof(SolutionRecorder)));
	}
	public virtual void Update()
	{
		// Screen rectangles are computed once, on the first Update, from the main camera's
		// projection of the bank and its coin-anim child.
		if (!this.started)
		{
			started = true;
			UnityEngine.Transform coinsAnim = null;
			var mainCamera = UnityEngine.GameObject.Find("Main Camera");
			var screenPoint = mainCamera.camera.WorldToScreenPoint(this.transform.position);
			this.flecha_rect.x = screenPoint.x - this.flecha_rect.width / 2;
			// GUI y runs down from the top while screen points run up from the bottom, so y is
			// flipped; the arrow sits two of its own heights above the bank.
			this.flecha_rect.y = UnityEngine.Screen.height - screenPoint.y - this.flecha_rect.height * 2.0f;
			this.flecha_rect_y = this.flecha_rect.y;
			coinsAnim = this.transform.Find("coin-anim");
			screenPoint = mainCamera.camera.WorldToScreenPoint(coinsAnim.position);
			// Counter box is 8% of screen width wide and keeps the texture's aspect: at 1000 px
			// width and a 64x32 texture it is 80x40 px.
			this.empty_rect = new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width * 0.08f, UnityEngine.Screen.width * 0.08f * Bank.empty_tex.height / Bank.empty_tex.width);
			this.empty_rect.x = screenPoint.x - this.empty_rect.width / 2;
			this.empty_rect.y = UnityEngine.Screen.height - screenPoint.y;
			// Clamped so the box never starts above or left of the screen.
			if (this.empty_rect.y < 0)
			{
				this.empty_rect.y = 0;
			}
			if (this.empty_rect.x < 0)
			{
				this.empty_rect.x = 0;
			}
		}
		// Payout happens only while the held train is fully stopped; once released it moves and
		// payout ends even though train stays set until it leaves the trigger.
		if(this.train != null && this.train.vel_act == 0)
		{
			if(this.moneyEarned < this.moneyLimit)
			{
				this.moneyRest += UnityEngine.Time.deltaTime * 100;
				// Example: deltaTime 0.016 adds 1.6, pays 1 and keeps 0.6; the next frame has 2.2,
				// pays 2 and keeps 0.2.
				var earnedNow = ((int) UnityEngine.Mathf.Floor(this.moneyRest));
				this.moneyRest -= earnedNow;
				// Caps the last payment: with 299 earned, limit 300 and earnedNow 2, only 1 is
				// paid.
				if((earnedNow + this.moneyEarned) > this.moneyLimit)
				{
					earnedNow = this.moneyLimit - this.moneyEarned;
				}
				this.moneyEarned = this.moneyEarned + earnedNow;
				WorldUpdater.gold_earned += earnedNow;
				if(earnedNow > 0 && !this.coins.animation.isPlaying)
				{
					this.coins.gameObject.active=true;
					this.coins.animation.Play();
				}
				else if(UnityEngine.Time.deltaTime == 0 && this.coins.animation.isPlaying)
				{
					// A zero deltaTime frame while the coins play stops and hides them, and may
					// start the arrow and tutorial text.
					this.coins.animation.Stop();
					this.coins.gameObject.active=false;
					if ( this.showFlecha )
					{	
						this.showing_flecha = true;
						WorldUpdater.createTutorialText(LocaleManager.getLiteral("TUTORIAL_CASAS"));
					}
				}				
			}
			else
			{
				// Limit reached: the active check makes this hide-and-tutorial step run only once.
				if(this.coins.gameObject.active)
				{
					this.coins.animation.Stop();
					this.coins.gameObject.active=false;
					if ( this.showFlecha )
					{	
						this.showing_flecha = true;
						WorldUpdater.createTutorialText(LocaleManager.getLiteral("TUTORIAL_CASAS"));
					}
				}				
			}
		}
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.tag == "Player")
		{
			var train = ((TrainMovement) other.GetComponent(typeof(TrainMovement)));
			// Wagons neither set the held train nor change braking; they only turn on the
			// highlight below.
			if (!train.is_wagon)
			{
				if (train.color == this.trainColor)
				{
					this.train = train;
					this.setFrenando(true);
				}
				else
				{
					// A train of another color gets braking off so it passes through.
					this.setFrenando(false);
				}
			}
			this.high.setEnabled();
		}
	}
	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		if (other.tag == "Player")
		{
			var train = ((TrainMovement) other.GetComponent(typeof(TrainMovement)));
			if (!train.is_wagon)
			{
				// Only the locomotive leaving clears the held train and the brake.
				this.train = null;
				this.setFrenando(false);
			}
			this.high.setDisabled();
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
		// Clicks are ignored while paused, while WorldUpdater.state is 0, or within 0.1 s of
		// WorldUpdater.start_time.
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
		this.showing_flecha = false;
		WorldUpdater.destroyTutorial();
		// With a train held, the click counts toward num_clicks and releases the brake; otherwise
		// it only shows the error highlight.
		if (this.train != null)
		{
			WorldUpdater.num_clicks++;
			this.setFrenando(false);
			this.high.setClick();
		}
		else
		{
			this.high.setError();
		}
	}
	public virtual void setFrenando(bool fr)
	{
        foreach (var via in this.vias)
        {
			var railway = ((Railway_1x1) via.GetComponent(typeof(Railway_1x1)));
			railway.setFrenando(fr);
		}
    }
	public virtual void OnGUI()
	{
		if (UnityEngine.Time.timeScale > 0 && this.showing_flecha)
		{
			// Arrow bobs by up to 1% of screen height, following cos(time * 10).
			this.flecha_rect.y = this.flecha_rect_y +  UnityEngine.Screen.height * 0.01f * UnityEngine.Mathf.Cos(UnityEngine.Time.time * 10);
			UnityEngine.GUI.DrawTexture(this.flecha_rect, Bank.flecha_tex);
		}
		if (UnityEngine.Time.timeScale > 0 || (WorldUpdater.state == 0 && !WorldUpdater.is_tutorial))
		{
			if (!WorldUpdater.finished)
			{
				// When the counter box lies in the top-left region (x under half width, y under
				// 20% height) or the top-right region (x over 65%, y under 15%), it is not drawn
				// while state is 0.
				if ((this.empty_rect.x < UnityEngine.Screen.width * 0.5f && this.empty_rect.y < UnityEngine.Screen.height * 0.2f) || (this.empty_rect.x > UnityEngine.Screen.width * 0.65f && this.empty_rect.y < UnityEngine.Screen.height * 0.15f))
				{
					if (WorldUpdater.state == 0)
					{
						return;
					}
				}
				// Drawn with a 70% black tint, then the color is reset to white so later GUI calls
				// are not tinted.
				UnityEngine.GUI.color = this.black_tint;
				UnityEngine.GUI.DrawTexture(this.empty_rect, Bank.empty_tex);
				UnityEngine.GUI.color = UnityEngine.Color.white;
				MainMenu.showLabel(this.empty_rect.x, this.empty_rect.y, this.empty_rect.width, this.empty_rect.height, 28, "" + (this.moneyLimit - this.moneyEarned));
			}
		}
	}
	public virtual void Main()
	{
	}
}

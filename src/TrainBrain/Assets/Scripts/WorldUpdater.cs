/*
 * Runs one level's screen flow as a state machine kept in the static state field. Start resets the
 * shared statics, loads textures, sounds and layout rects, and picks an opening state: 4 is the
 * guided teach, 3 the prop selection screen, 0 the ready prompt. OnGUI draws and handles the
 * current state on every GUI event. startLevel moves to state 1, the running level, where
 * checkFinal is polled until it returns 1 (failed) or 2 (won). Hint playback, failure offers and
 * purchases survive scene reloads through statics on LevelSelection and MainMenu, such as
 * isWillTutorial and isFailedChoisePropType, which the next Start and OnGUI pass act on. Intents
 * are spent in startLevel, given back on a first completion, and restored by intentsTimer and
 * OnApplicationPause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WorldUpdater : MonoBehaviour
{
	/// <summary>
	/// Locale key for the level's tutorial message. Start replaces it with the localized text and
	/// sets is_tutorial, or turns an empty value into null.
	/// </summary>
	public string tutorial;

	public Texture tutorial_image;

	/// <summary>
	/// Click count that still earns three stars; each click above it lowers the star count through
	/// getSubStarsNumber.
	/// </summary>
	public int minClicks;

	/// <summary>
	/// Copied into num_tnt_restantes in Start; a positive value also sets has_tnt, which makes
	/// showHUD draw the TNT counter.
	/// </summary>
	public int numTNT;

	/// <summary>
	/// Passenger counts per type for the current run, zeroed in Start. checkFinal and showHUD
	/// compare them, index for index, with targetPassengers.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public static int[] passengers_earned = new int[4] { 0, 0, 0, 0 };

		/// <summary>
		/// A run whose trains have all arrived fails with NOT_ENOUGH_MONEY while gold_earned is
		/// below this. Zero hides the gold counter in showHUD.
		/// </summary>
		public int targetMoney;

		/// <summary>
		/// Only passenger types with a positive target are checked in checkFinal or drawn in
		/// showHUD; a zero entry ignores that type.
		/// </summary>
		public int[] targetPassengers = new int[4] { 0, 0, 0, 0 };

	/// <summary>
	/// Star total shown in the coin bar. It is seeded from the world's earned stars in Start, and
	/// after an award showCoins raises it one per call until it matches the stored count again.
	/// </summary>
	public int CountEarnStarsNumber;

	/// <summary>
	/// Coin total shown in the coin bar. Props refresh it right after spending; after a reward
	/// showCoins counts it up one per call toward the coin manager's balance.
	/// </summary>
	[NonSerialized]
	public static int CountMyCoinsNumber;

	/// <summary>
	/// Stars for the finished run, 0 to 3. It is set once on the first winning frame and then
	/// indexes the result title array, picks the voice clip, and feeds PlayTimes and the reward
	/// amounts.
	/// </summary>
	public int FinishStarNumber;

	[NonSerialized]
	public static bool is_tutorial;

	private Rect tutorial_img_rect;

	private bool has_tnt;

		/// <summary>
		/// Reset in Start; compared with minClicks to derive the star penalty in showHUD and on a
		/// win.
		/// </summary>
		[NonSerialized]
		[HideInInspector]
		public static int num_clicks;
		/// <summary>
		/// Reset to numTNT in Start and shown beside the bomb icon in showHUD.
		/// </summary>
		[NonSerialized]
		[HideInInspector]
		public static int num_tnt_restantes;

	[NonSerialized]
	public static float time_last_bomb;

	/// <summary>
	/// Reset in Start. checkFinal compares it with targetMoney, and showHUD prints it as
	/// earned/target.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public static float gold_earned;

	/// <summary>
	/// Stored LevelComplete value read in Start. 0 means the level was never finished or skipped,
	/// so the failure screen shows the skip button and the paid skip dialog instead of a free next
	/// button.
	/// </summary>
	[NonSerialized]
	public static int curPointState = -1;

	private float moveSpeed = 3;

	[HideInInspector]
	public bool finish;

	[HideInInspector]
	public int finish_result;

	/// <summary>
	/// Stays empty until a failure reason is recorded. setErrorCause only writes it while empty, so
	/// its first reason wins; checkFinal assigns it directly.
	/// </summary>
	private static string error_cause = string.Empty;

	private GameObject[] respawns;

	private GameObject[] respawns_cars;

		private GameObject txt;

	private GUIStyle textstyle;

	private GUIStyle butstyle;

	public GUIStyle tutstyle;
	/// <summary>
	/// Raised when checkFinal returns nonzero or the close button is pressed during solution
	/// playback. From then on OnGUI stops polling and draws the result screen.
	/// </summary>
	[NonSerialized]
	public static bool finished;

	/// <summary>
	/// Last checkFinal result: 0 while running, 1 after a failure, 2 after a win. The failure
	/// screen's hint buttons reset it to 0 before reloading.
	/// </summary>
	private int end;

	private Rect rect_title;

	private Rect rect_tut;

	private Rect rect_tutplay;

	private Rect rect_pauseTitle;

	private Rect rect_pauseContent;

	private Rect rect_button_levels;

	private Rect rect_button_usehint;

	private Rect rect_button_restart;

	private Rect rect_button_next;
	private Rect rect_button_skip;
	private Rect rect_button_pause;

	private Rect rect_button_lupa;

	private Rect rect_tutorial_bottom;

	private Rect rect_tutorial_bottom_original;
	private Rect rect_remove_ads;
	private Rect rect_remove_ads_button;
	private Rect rect_button_back;
	private Texture tex_pausetitle;
	private Texture tex_pausecontent;
	private Texture tex_levels;
	private Texture tex_restart;
	private Texture tex_usehint;
	private Texture tex_next;
	private Texture tex_skip;
	private Texture tex_goon;
	private Texture tex_rankbtn;
	private Rect rect_rankbtn;
	private Texture tex_wxsharebtn;
	private Rect rect_wxsharebtn;
	private Texture tex_play;
	private Texture tex_no;
	private Texture tex_pause;
	private Texture tex_star;
	private Texture tex_bomb;
	private Texture tex_gold;
	private Texture tex_icon1;
	private Texture tex_icon2;
	private Texture tex_icon3;
	private Texture tex_arrow;
	private Rect rect_arrow;
	/// <summary>
	/// Direction of the arrow's movement in showArrow: +1 moves it right and up, -1 moves it left
	/// and down.
	/// </summary>
	private int rect_x_value = 1;
	private Rect rect_arrow_from;
	private Rect rect_arrow_target;
	/// <summary>
	/// Step of the level 7 guided teach. 1 waits for the first speed prop to be taken, 2 shows the
	/// working enter button and moves the arrow onto it.
	/// </summary>
	private int teach_7_step = 1;

	private Texture tex_bg;
	private Texture tex_alertbg;
	private Texture tex_equipbg;

	private Texture tex_leftPack_bg;

	private Texture tex_leftPack_bg_30RMB;

	private Texture tex_ready;

	private Texture tex_ready3;

	private Texture tex_level_complete;

	private Texture[] tex_passengers;

	private Texture tex_close;

	private Texture tex_close_ads;

	private Texture tex_button_close_ads;
	private Texture tex_back;
	private Texture tex_get_free;
		private Rect rect_next;

		private float time_to_start = 5;
		/// <summary>
		/// Real-time anchor for OnGUI's elapsed time. Start, startLevel and each delayed popup
		/// reset it, so the ready fade, the 0.5 s pause-button delay and the 2 s waits all count
		/// from the most recent reset.
		/// </summary>
		[NonSerialized]
		public static float start_time;
		/// <summary>
		/// Screen state: 4 guided teach, 3 prop selection, 0 ready prompt, 1 running, 2 paused. Any
		/// value besides 0, 2, 3 and 4 is drawn as running.
		/// </summary>
		[NonSerialized]
		public static int state;
		/// <summary>
		/// 1 lets the win or failure panel draw; 0 hides it while another panel has the screen or
		/// after a result button was pressed.
		/// </summary>
		[NonSerialized]
		public static int showFinishedAlert = 0;
		private AudioClip click_clip;
		private AudioClip ding_clip;
		private AudioClip yahoo_clip;
		private AudioClip amazing_clip;
		private AudioClip excellent_clip;
		private AudioClip good_clip;
		private AudioClip addstar_clip;
		private AudioClip try_again_clip;
		/// <summary>
		/// Guards the win or fail bookkeeping and its voice clip, so they run once per level even
		/// though checkFinal keeps being polled until finished is set.
		/// </summary>
		private bool is_yahoo;

	[NonSerialized]
	[HideInInspector]
	public static int num_trenes_equibocados;

	[NonSerialized]
	[HideInInspector]
	public static int num_trenes_descarrilados;

	GUIStyle buttonstyle;

	private float time_finish;

	private Rect rect_bg;

	private Rect rect_propsBg;
	
	private Rect rect_bg2;

	private Rect rect_bg3;

	private Rect rect_play2;

	private Rect rect_pauseBgRect;

	/// <summary>
	/// Makes the star, coin and intent rewards on the win screen run once, even though the panel
	/// redraws on every GUI event.
	/// </summary>
	private bool finish_done;
		bool bannerHidden;
		/// <summary>
		/// frames, fps, updateInterval and lastInterval form a frame counter: Update counts frames
		/// and copies the count into fps once per second of real time.
		/// </summary>
		private int frames;

		private int fps;

		private float updateInterval = 1f;

		private double lastInterval;

		private int skips_left;

		/// <summary>
		/// Time.timeScale applied when play starts or resumes. The state 3 enter button sets 0.7
		/// for prop 0, 1.0 for prop 1, or the per-level value from getTrainNormalSpeed for prop 2.
		/// </summary>
		private float timeScale = 1;

		/// <summary>
		/// True when any train tagged Player has color 0. It decides whether prop 3 is offered and
		/// which tip or failure offer is shown.
		/// </summary>
		private bool hay_fantasmas;

		/// <summary>
		/// True when any object tagged car exists in the scene; it gates prop 4 and the car
		/// variants of the tips and failure offer.
		/// </summary>
		private bool hay_coches;

		private bool fantasmas_eliminados;

		private bool coches_eliminados;

		/// <summary>
		/// True while the recorded solution plays. It blocks new alerts and intent spending, swaps
		/// the pause button for a close button, and ends the level with a reload instead of a
		/// result screen.
		/// </summary>
		private bool solucion_activa;

		private SolutionRecorder solutionRecorder;

		/// <summary>
		/// Seconds counted after a solution playback finishes; the scene reloads once it reaches 5.
		/// The close button starts it at 4, leaving about one second.
		/// </summary>
		private float solution_end_timer;

		private Rect intents_rect;
		private Texture tex_intent_no;
		private Texture tex_intent_yes;
		private Rect rect_button_buyintentsleft;
		private Texture tex_leftTopBg;
		private Texture tex_rightTopBg;
		private Texture tex_buyintentsleftbtn;
		private Rect rect_rightTopBg;
		private Rect rect_leftTopBg;
		private Texture tex_shopButton;
		private Rect rect_shopButton;
		private Texture tex_backLevelButton;
		private Rect rect_backLevelButton;
		private Texture tex_entergameButton;
		private Rect rect_entergameButton;
		private Texture[] tex_props;
		private Texture[] tex_props_selected;
		/// <summary>
		/// One flag per prop slot. Slots 0 and 1 are the two speed props (0.7 and 1.0 time scale),
		/// 2 is normal speed, 3 disables color 0 trains, 4 disables cars and 5 plays the solution.
		/// </summary>
		private int[] selectedProps;
		/// <summary>
		/// PlayerPrefs keys for selectedProps, index for index. saveBuyProps sets a key to 1 after
		/// a purchase and delBuyProps clears it once the prop is used, so a bought prop carries
		/// over to the next visit.
		/// </summary>
		private string[] localStoreSelectedPropsKey;
		private Texture tex_teacher_bg;
		/// <summary>
		/// Raised when a skip purchase succeeds; Update then calls SkipCurrentPoint, which clears
		/// it first so the skip runs once.
		/// </summary>
		[NonSerialized]
		public static bool Purches_skipSuccess = false;
		private Texture tex_teacherwordbg;
		private GUIStyle alertstyle;
		/// <summary>
		/// alert_visible, alert_text and alert_type describe the one modal alert. OnGUI disables
		/// the controls behind it and showAlert draws it last.
		/// </summary>
		[NonSerialized]
		private static bool alert_visible;
		private string alert_text;
		[NonSerialized]
		private static int alert_type;
		private Rect rect_alert;
		private Rect rect_alert_leftpack;
		private Rect rect_alert_ok_leftpack;
		private Rect rect_alert_no_leftpack;
		private Rect rect_alert_ok;
		private Rect rect_alert_no;

		private Rect rect_dialog_close;
		private Rect rect_dialog_btn1;
		private Rect rect_dialog_btn2;
		private Texture tex_dialog_close;
		private Texture tex_dialog_buy1;
		private Texture tex_dialog_buy2;

		/// <summary>
		/// Set when the ready prompt starts world 2 level 3.
		/// </summary>
		[NonSerialized]
		public static bool isMyTeach;
		private bool isAd = true;
		private bool IsBannerAD = true;
		public int bannerheight;
		public int bannerWidth;
		private string onCloseInterstitial;

		/// <summary>
		/// When true, the next showReadyButton opens the buy-intents panel instead of the ready
		/// prompt and then clears the flag. Start and intentsTimer set it when exactly one intent
		/// remains.
		/// </summary>
		[NonSerialized]
		public static bool showing_hint;
		/// <summary>
		/// Static tutorial message state, so any script can post a timed text, with an optional
		/// image, that showTutorialText draws while the level runs.
		/// </summary>
		[NonSerialized]
		public static string tutorial_text;
		[NonSerialized]
		public static Rect tutorial_rect;
		[NonSerialized]
		public static Rect tutorial_rect_original;
		[NonSerialized]
		public static Texture tutorial_tex;
		[NonSerialized]
		public static float tutorial_time;
		[NonSerialized]
		public static bool tutorial_on;
		[NonSerialized]
		public static Texture tutorial_img;
		[NonSerialized]
		public static Rect tutorial_img_rect2;
		[NonSerialized]
		public static Rect tutorial_img_rect2_original;

		/// <summary>
		/// Amount and start time of the latest coin and star awards; showCoins animates the "+N"
		/// labels from these.
		/// </summary>
		private int awarded_coins;
		private float awarded_coins_time;
		private int awarded_stars;
		private float awarded_stars_time;
		private Rect rect_free;
		private Rect rect_buy;

		/// <summary>
		/// State of the camera flight toward a train after the level ends, started by goToTrain and
		/// advanced in Update.
		/// </summary>
		private bool finished_level;
		private GameObject finished_level_train;
		private Vector3 finished_level_start;
		private Vector3 finished_level_end;
		private float finished_level_fov;
		private float finished_level_time;

		/// <summary>
		/// Reacts to a purchase result code: 3 shows the failure toast and 2 the cancel toast. If
		/// that result arrives on the ready screen while the type 7 alert is open, having no
		/// intents left returns to the level menu; otherwise the alert closes.
		/// </summary>
		public static void buyStateCallback (int buystate)
		{
			if (buystate == 3) {
				AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("BUY_FAILE"));
			} else if (buystate == 2) {
				AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("BUY_CANCEL"));
			}
			
			if (state == 0 && alert_type == 7) {
				if (buystate == 3 || buystate == 2) {
					if (MainMenu.intents_left <= 0) {
						Application.LoadLevel("intro_level");
					} else {
						showing_hint = false;
						closeAlert();
					}
				}
			}
			
		}

		/// <summary>
		/// Marks the level complete without stars and loads the next one. LevelComplete is written
		/// only when it is still 0, so an earlier star result is kept; end and finished are cleared
		/// before leaving.
		/// </summary>
		public virtual void SkipCurrentPoint ()
		{
			Purches_skipSuccess = false;
			end = 0;
			finished = false;
			if (PlayerPrefs.GetInt ("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, 0) == 0) {
				PlayerPrefs.SetInt ("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, 1);
			}
			PlayerPrefs.Save ();
			GoToNextLevel();
		}

		/// <summary>
		/// Draws the alert background and text, then a full-screen GUI.Window with id 1 whose
		/// buttons come from showAlertWindow. The style's background is nulled first so the window
		/// itself draws nothing over the box.
		/// </summary>
		public virtual void showAlert ()
		{
			if (alert_visible) {
				GUI.enabled = true;

				alertstyle.normal.background = (Texture2D)tex_alertbg;
				GUI.Box(rect_alert, "", alertstyle);
				MainMenu.showLabel(Screen.width * 0.3f, Screen.height * 0.26f, Screen.width * 0.41f, Screen.height * 0.3f, 70, alert_text);
				
				alertstyle.normal.background = null;
				GUI.Window (1, new Rect(0, 0, Screen.width, Screen.height), showAlertWindow, "", alertstyle);

			}
		}
		
		public static void closeAlert ()
		{
			alert_visible = false;
		}
		
		/// <summary>
		/// Opens the single alert, replacing any open one. It is ignored during solution playback,
		/// so no purchase prompt can cover the replay.
		/// </summary>
		public virtual void createAlert (string text, int alertType)
		{
			if (solucion_activa)
				return;
			alert_text = text;
			alert_type = alertType;
			alert_visible = true;
		}

		/// <summary>
		/// Draws the buttons for the open alert by type: 0, 3, 4, 6 and 7 offer coin purchases, 1 a
		/// fixed purchase, 2 the two skip purchases with a close button, 5 a single OK, and 8 the
		/// open-all purchase. Every button closes the alert; some also change intents flow or hint
		/// state.
		/// </summary>
		public virtual void showAlertWindow (int alertId) {
			switch(alert_type) {
			case 0:
				alertstyle.normal.background = (Texture2D)tex_addcoins;
				if (GUI.Button(rect_alert_ok, "", alertstyle))
				{
					Debug.Log ("buy intents   ok!!!!!!");
					InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_no;
				if (GUI.Button(rect_alert_no, "", alertstyle))
				{
					Debug.Log ("buy intents   cancel!!!!!!");
					closeAlert();
					// Cancelling with a network connection and no intents left returns to the
					// level menu. Offline, the type 7 alert is opened at once in place of this
					// one.
					if (AndroidManager.GetInstance().JudgIsNetWork()) {
						if (MainMenu.intents_left <= 0) {
							Application.LoadLevel("intro_level");
							MainMenu.isCanEnterPlay = true;
						}
					} else {
                        // Offline with one intent or fewer, entry is still allowed.
                        if (MainMenu.intents_left <= 1)
                        {
                            Debug.Log("MainMenu.intents_left<=0");
							MainMenu.isCanEnterPlay = true;
						}
						if (AndroidManager.GetInstance().ForceGetCurrentSMSCP() == 1) {
								chaoZhiTiliBaoType = 2;						
						} else {
								chaoZhiTiliBaoType = 2;
						}
						createAlert(LocaleManager.getLiteral("NEED_MORE_LEFT"), 7);
					}
				}
				break;
				case 1:
					alertstyle.normal.background = (Texture2D)tex_play;
					if (GUI.Button(rect_alert_ok, "", alertstyle))
					{
						Debug.Log ("zbyz intents   ok!!!!!!");
						InAppPayments.requestPurchase(InAppPayments.buy_coins_5);
						closeAlert();
					}
					alertstyle.normal.background = (Texture2D)tex_no;
					if (GUI.Button(rect_alert_no, "", alertstyle))
					{
						Debug.Log ("zbyz intents   cancel!!!!!!");
						closeAlert();
					}
				break;
				case 2:
				alertstyle.normal.background = (Texture2D)tex_dialog_buy1;
				if (GUI.Button(rect_dialog_btn1, "", alertstyle))
				{
					Debug.Log ("sale skip   ok!!!!!!");
					InAppPayments.SkipMission(0);
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_dialog_buy2;
				if (GUI.Button(rect_dialog_btn2, "", alertstyle))
				{
					Debug.Log ("skip   ok!!!!!!");
					InAppPayments.SkipMission(1);
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_dialog_close;
				if (GUI.Button(rect_dialog_close, "", alertstyle))
				{
					Debug.Log ("skip   cancel!!!!!!");
					closeAlert();
				}
					break;
				case 3:
					alertstyle.normal.background = (Texture2D)tex_addcoins;
					if (GUI.Button(rect_alert_ok, "", alertstyle))
					{
						Debug.Log ("need more coins   ok!!!!!!");
						if (PlayerPrefs.GetInt("FirstPayPush", 0) == 0) {
							InAppPayments.RMB20FirstPushing = true;
						}
						InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
						closeAlert();
					}
					alertstyle.normal.background = (Texture2D)tex_no;
					if (GUI.Button(rect_alert_no, "", alertstyle))
					{
						Debug.Log ("need more coins    cancel!!!!!!");
						closeAlert();
					}
					break;
				case 4:
				alertstyle.normal.background = (Texture2D)tex_addcoins;
				if (GUI.Button(rect_alert_ok, "", alertstyle))
				{
					Debug.Log ("buy intents   ok!!!!!!");
					InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_backbutton;
				if (GUI.Button(rect_alert_no, "", alertstyle))
				{
					Debug.Log ("buy intents    cancel!!!!!!");
					closeAlert();
					// On the ready screen, cancelling with no intents left returns to the level
					// menu; otherwise the pending buy prompt in showReadyButton is dropped.
					if (state == 0) {
						if (MainMenu.intents_left <= 0) {
							Application.LoadLevel("intro_level");
						} else {
							showing_hint = false;
						}
					}
				}
					break;		
				case 5:
				alertstyle.normal.background = (Texture2D)tex_play;
				// The single button sits at a fixed reference position rather than the shared OK
				// and NO rects.
				Rect rect_use_hint = MainMenu.GetRealRect(560, 420, 150, 80);
				if (GUI.Button(rect_use_hint, "", alertstyle))
				{
					Debug.Log ("spend intent hint   ok!!!!!!");
					closeAlert();
				}
				break;
				case 6:
				alertstyle.normal.background = (Texture2D)tex_addcoins;
				if (GUI.Button(rect_alert_ok, "", alertstyle))
				{
					Debug.Log ("only one left intent   ok!!!!!!");
					InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
					showing_hint = false;
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_no;
				if (GUI.Button(rect_alert_no, "", alertstyle))
				{
					Debug.Log ("only one left intent    cancel!!!!!!");
					showing_hint = false;
					closeAlert();
				}
				break;
				case 7:
				alertstyle.normal.background = (Texture2D)tex_addcoins;
				// Type 7 uses the larger leftpack button rects; both buttons close it, and OnGUI
				// also closes it when a payment succeeds.
				if (GUI.Button(rect_alert_ok_leftpack, "", alertstyle))
				{
					Debug.Log ("buy intents   ok!!!!!!" + chaoZhiTiliBaoType);
						InAppPayments.requestPurchase (InAppPayments.buy_coins_3);
					chaoZhiTiliBaoType = 2;
					closeAlert();
					showing_hint = false;
				}
				alertstyle.normal.background = (Texture2D)tex_no;
				if (GUI.Button(rect_alert_no_leftpack, "", alertstyle))
				{
					Debug.Log ("cancel intents    cancel!!!!!!" + chaoZhiTiliBaoType);
					closeAlert();
				}
				break;
				case 8:
				alertstyle.normal.background = (Texture2D)tex_addcoins;
				if (GUI.Button(rect_alert_ok, "", alertstyle))
				{
					Debug.Log ("open all missions   ok!!!!!!");
					InAppPayments.OpenAllMission(302);
					closeAlert();
				}
				alertstyle.normal.background = (Texture2D)tex_no;
				if (GUI.Button(rect_alert_no, "", alertstyle))
				{
					Debug.Log ("open all missions   cancel!!!!!!");
					closeAlert();
				}
					break;			

				}
		}

		/// <summary>
		/// Prepares the level before any frame draws: reports world and level to AndroidManager,
		/// resets statics that survive scene loads, picks the opening state, fits the camera, loads
		/// assets and rects, scans the scene for trains and cars, and freezes time until startLevel
		/// runs.
		/// </summary>
		public virtual void Start ()
		{
			AndroidManager.GetInstance().setCurrentWorld(MainMenu.currentWorld);
			AndroidManager.GetInstance().setCurrentLevel(MainMenu.currentLevel);
			AndroidManager.GetInstance().setCurrentPath(1);
			// These fields are static, so values from the previous scene would persist; each is
			// reset before the level starts.
			alert_visible = false;
			is_tutorial = false;
			tutorial_on = false;
			finished = false;
			FinishStarNumber = 0;
			PlayAddStarClipTime = 0;
			showFinishedAlert = 0;
			CountEarnStarsNumber = AndroidManager.GetInstance().countCurrentWorldEarnedStars();
			CountMyCoinsNumber = LevelSelection.coins_manager.GetPoints();
			MainMenu.isCanEnterPlay = MainMenu.intents_left > 0;

			int flag;

		// World 0 levels 7 and 8 use the guided teach (state 4) until their Teacher flag is
		// stored, then the prop screen (state 3). Earlier world 0 levels skip the prop screen and
		// go to the ready prompt, unless a solution replay was requested. All other levels open on
		// the prop screen.
		if (MainMenu.currentWorld == 0 && (MainMenu.currentLevel == 7 || MainMenu.currentLevel == 8 )) {
			flag = PlayerPrefs.GetInt("Teacher_" + MainMenu.currentWorld + "_" +  MainMenu.currentLevel, 0);
			if(flag == 1){
				state = 3;
			}else{
				state = 4;
				if(MainMenu.currentLevel == 7){
					rect_arrow_from = MainMenu.GetRealRect(350, 80, 90, 90);
					rect_arrow_target = MainMenu.GetRealRect(380, 80, 90, 90);
				}
				if(MainMenu.currentLevel == 8){
					rect_arrow_from = MainMenu.GetRealRect(680, 330, 90, 90);
					rect_arrow_target = MainMenu.GetRealRect(710, 330, 90, 90);
				}
			}
		}else if(MainMenu.currentWorld == 0 && MainMenu.currentLevel < 7){
			if (LevelSelection.isWillTutorial == true) {
				state = 4;
			}else{
				state = 0;
			}
			// The type 5 alert shows once ever; the SpendIntentHint key stops it from returning.
			if(PlayerPrefs.GetInt("SpendIntentHint", 0) == 0){
				createAlert(LocaleManager.getLiteral ("SPEND_INTENT_HINT"),5);
				PlayerPrefs.SetInt("SpendIntentHint", 1);
			}
		}else{
			state = 3;
		}

		int i;
		for (i = 0; i < 4; i++)
					passengers_earned [i] = 0;

			error_cause = string.Empty;
			num_trenes_equibocados = 0;
			num_trenes_descarrilados = 0;

			Application.targetFrameRate = 30;
			bannerHidden = true;

			// Ajustar camara a pantalla
			float aspect = (0 + (float)Screen.width) / (0 + (float)Screen.height);
			// Maps the screen aspect to a field of view. 16:9 gives t=0 and FOV 14; 4:3 gives
			// 1.333-1.778=-0.444, times -2.25 is 1.0, so FOV 18; 3:2 gives 0.625 and FOV 16.5.
			// Lerp clamps t, so screens wider than 16:9 stay at 14.
			aspect = -2.25f * (aspect - (16.0f / 9.0f));
			camera.fieldOfView = Mathf.Lerp(14, 18, aspect);


			this.tex_bg = (Texture)Resources.Load ("Textures/pause_bg");
			tex_alertbg = (Texture)Resources.Load ("Textures/alert_bg");
		this.tex_equipbg = (Texture)Resources.Load ("Textures/equip_bg");
		this.tex_pRank_bg = (Texture)Resources.Load ("Textures/rankinglist");
		this.rect_pRank_bg = MainMenu.GetRealRect (140, 40, 1026.9f, 610.4f);

		this.tex_backbutton = (Texture)Resources.Load ("Buttons/back");

		this.tex_leftPack_bg = (Texture)Resources.Load ("Textures/chaozhitili");

		this.tex_leftPack_bg_30RMB = (Texture)Resources.Load ("Textures/chaozhitili_30rmb");

			rect_pauseBgRect = MainMenu.GetRealRect(190, 135, 850, 450);

		this.rect_tutorial_bottom = MainMenu.GetRealRect (0, 576, 1280, 144);
		this.rect_tutorial_bottom_original = MainMenu.GetRealRect (0, 576, 1280, 144);

			this.rect_bg = MainMenu.GetRealRect (128, 27, 1024, 672);
			if (this.tutorial_image != null) {
				tutorial_img_rect = MainMenu.GetRealRect (64, 756, 320, 312);
			}
				
			num_clicks = 0;
			num_tnt_restantes = this.numTNT;
			gold_earned = 0;

		this.click_clip = (AudioClip)Resources.Load ("Audio/click", typeof(AudioClip));
		this.ding_clip = (AudioClip)Resources.Load ("Audio/Rails/Start", typeof(AudioClip));
		this.yahoo_clip = (AudioClip)Resources.Load ("Audio/WinLoose/Level complete con yahoo", typeof(AudioClip));
		this.amazing_clip = (AudioClip)Resources.Load ("Audio/WinLoose/amazing", typeof(AudioClip));
		this.excellent_clip = (AudioClip)Resources.Load ("Audio/WinLoose/excellent", typeof(AudioClip));
		this.good_clip = (AudioClip)Resources.Load ("Audio/WinLoose/good", typeof(AudioClip));
		this.addstar_clip = (AudioClip)Resources.Load ("Audio/WinLoose/addstar", typeof(AudioClip));
		// Alternates between two retry clips by scene index: index 4 loads "Try again1" and index
		// 5 loads "Try again2".
		this.try_again_clip = (AudioClip)Resources.Load ("Audio/WinLoose/Try again" + (Application.loadedLevel % 2 + 1), typeof(AudioClip));
		this.tex_addcoins = (Texture)Resources.Load ("Buttons/alert_buy1");

		// A stored GameAudio value of 0 mutes and pauses the audio listener for the whole scene.
		int gameAudio = PlayerPrefs.GetInt ("GameAudio", 1);
		if (gameAudio == 0) {
			AudioListener.volume = 0;
			AudioListener.pause = true;
		} else {
			AudioListener.volume = 1;
			AudioListener.pause = false;
		}

			// Time stays frozen at scale 0 on the selection and ready screens; startLevel or the
			// resume button sets timeScale.
			WorldUpdater.start_time = Time.realtimeSinceStartup;
			Time.timeScale = 0;

		this.rect_title = MainMenu.GetRealRect (128, 144, 1024, 288);
		this.rect_pauseTitle = MainMenu.GetRealRect (540, 145, 146, 59);
		this.rect_pauseContent = MainMenu.GetRealRect (270, 230, 572, 246);


		this.rect_button_levels =  MainMenu.GetRealRect (250, 460, 176, 68);


		this.rect_button_restart = MainMenu.GetRealRect (520, 460, 176, 68);
		this.rect_button_usehint = MainMenu.GetRealRect (520, 460, 176, 68);

		this.rect_button_next = MainMenu.GetRealRect (790, 460, 176, 68);
		this.rect_button_skip = MainMenu.GetRealRect (790, 460, 196, 68);

		this.rect_button_pause = MainMenu.GetRealRect(22, 22, 90, 90);
		this.rect_button_lupa = MainMenu.GetRealRect (832, 432, 128, 128);
		this.rect_tutplay = MainMenu.GetRealRect (576, 504, 128, 128);
		this.rect_tut = MainMenu.GetRealRect (128, 72, 1024, 576);

		this.rect_alert = MainMenu.GetRealRect (344, 154, 604, 361);
		this.rect_alert_leftpack = MainMenu.GetRealRect (220, 100, 846, 555);

		this.tex_zbyz_bg = (Texture)Resources.Load ("Textures/zbyz");
		this.tex_zbyz_btn = (Texture)Resources.Load ("Buttons/zbyz_0");
		this.tex_zbyz_close = (Texture)Resources.Load ("Buttons/close");
		this.rect_zbyz_bg = MainMenu.GetRealRect (60, 100, 1100, 555);
		this.rect_zbyz_btn = MainMenu.GetRealRect (530, 530, 284, 109);
		this.rect_zbyz_close = MainMenu.GetRealRect (1000, 100, 77, 77);

		this.tex_pausetitle = (Texture)Resources.Load ("Textures/pause_t");
		this.tex_pausecontent = (Texture)Resources.Load ("Textures/pause_content");
		this.tex_levels = (Texture)Resources.Load ("Buttons/backlevels");
		this.tex_restart = (Texture)Resources.Load ("Buttons/reload");
		this.tex_usehint = (Texture)Resources.Load ("Buttons/solution_use");
		this.tex_next = (Texture)Resources.Load ("Buttons/next");
		this.tex_skip = (Texture)Resources.Load ("Buttons/skip");
		this.tex_goon = (Texture)Resources.Load ("Buttons/goon_button");
		this.tex_wxsharebtn = (Texture)Resources.Load ("Buttons/wxshare");
		this.rect_wxsharebtn = MainMenu.GetRealRect (1000, 615, 199, 57);


		tex_play = (Texture)Resources.Load ("Buttons/1_era");
		tex_no = (Texture)Resources.Load ("Buttons/2_eras");
		tex_pause = (Texture)Resources.Load ("Buttons/pause");
		tex_star = (Texture)Resources.Load ("Buttons/star");
		tex_bomb = (Texture)Resources.Load ("Buttons/bomb");
		tex_gold = (Texture)Resources.Load ("Buttons/gold");
		tex_icon1 = (Texture)Resources.Load ("Buttons/solution_icon");
		tex_icon2 = (Texture)Resources.Load ("Buttons/caracol_icon");
		tex_icon3 = (Texture)Resources.Load ("Buttons/pause_downicon");
		tex_teacher_bg = (Texture)Resources.Load ("Textures/blackBackGround");

		this.rect_propsBg = MainMenu.GetRealRect(128, 101, 1024, 538);

		//intents
		this.tex_buyintentsleftbtn = (Texture)Resources.Load ("Buttons/buytrain");
		this.rect_button_buyintentsleft = MainMenu.GetRealRect (560, 6, 128, 70);
		this.tex_leftTopBg = (Texture)Resources.Load ("Textures/bg_lefttopbk");
		this.rect_leftTopBg = MainMenu.GetRealRect (0, 0, 717, 80);

		this.tex_rightTopBg = (Texture)Resources.Load ("Textures/bg_righttopbk");
		this.rect_rightTopBg = MainMenu.GetRealRect (832, 0, 717, 80);

		this.tex_shopButton = (Texture)Resources.Load ("Buttons/shop");
		this.rect_shopButton = MainMenu.GetRealRect (1140, 6, 128, 70);

		//props
		tex_props = new Texture[6];
		string speeddown2_icon = "Buttons/speeddown2_0";
		string speeddown2_selected_icon = "Buttons/speeddown2_1";
		string solucion_icon = "Buttons/solution_0";
		// The teach state uses the _jx icon variants for props 0 and 5.
		if(state == 4){
			speeddown2_icon = "Buttons/speeddown2_0_jx";
			speeddown2_selected_icon = "Buttons/speeddown2_1_jx";
			solucion_icon = "Buttons/solution_0_jx";
		}
		tex_props [0] = (Texture)Resources.Load (speeddown2_icon);
		tex_props [1] = (Texture)Resources.Load ("Buttons/speeddown1_0");
		tex_props [2] = (Texture)Resources.Load ("Buttons/speed_normal_0");
		tex_props [3] = (Texture)Resources.Load ("Buttons/removeblacktrain_0");
		tex_props [4] = (Texture)Resources.Load ("Buttons/removecar_0");
		tex_props [5] = (Texture)Resources.Load (solucion_icon);

		tex_props_selected = new Texture[6];
		tex_props_selected [0] = (Texture)Resources.Load (speeddown2_selected_icon);
		tex_props_selected [1] = (Texture)Resources.Load ("Buttons/speeddown1_1");
		tex_props_selected [2] = (Texture)Resources.Load ("Buttons/speed_normal_1");
		tex_props_selected [3] = (Texture)Resources.Load ("Buttons/removeblacktrain_1");
		tex_props_selected [4] = (Texture)Resources.Load ("Buttons/removecar_1");
		tex_props_selected [5] = (Texture)Resources.Load (solucion_icon);

		this.tex_coinOutBg = (Texture)Resources.Load ("Buttons/guangtiao");
		this.tex_coinOut = (Texture)Resources.Load ("Buttons/jinbibuzu");
		this.rect_coinOut = MainMenu.GetRealRect (130, 360, 1024, 80);
		this.tex_hitDemoBg = (Texture)Resources.Load ("Buttons/guangtiao");
		this.tex_hitDemo = (Texture)Resources.Load ("Buttons/zixiguancha1");
		this.tex_downDemo = (Texture)Resources.Load ("Buttons/downspeed");
		this.tex_FailedWarnTips = (Texture)Resources.Load ("Buttons/youshibaile");
		this.tex_FailedWarnTipsBg = (Texture)Resources.Load ("Buttons/dikuang");
		this.tex_FailedDikuang1light = (Texture)Resources.Load ("Buttons/dikuang1light");
		this.tex_Failedfantasmas = (Texture)Resources.Load ("Buttons/removeblacktrain_0");
		this.tex_Failedcoches = (Texture)Resources.Load ("Buttons/removecar_0");
		this.tex_FailedHintProp = (Texture)Resources.Load ("Buttons/solution_0");
		this.tex_FailedfantasmasTips = (Texture)Resources.Load ("Buttons/qudiaogaotie_faile");
		this.tex_FailedcochesTips = (Texture)Resources.Load ("Buttons/qudiaoqiche_faile");
		this.tex_FailedHintPropTips = (Texture)Resources.Load ("Buttons/shiyongtishidaoju_faile");
		this.rect_hitDemo = MainMenu.GetRealRect (130, 600, 1024, 90);

		// Slot 2, normal speed, starts selected. Outside the teach state slots 0 to 4 are replaced
		// by their stored purchase flags, 0 when absent; slot 5 is never loaded.
		selectedProps = new int[6] {0, 0, 1, 0, 0, 0};
		localStoreSelectedPropsKey = new string[6] { "Prop_SpeedDown2", "Prop_SpeedDown1", "Prop_SpeedNormal", "Prop_RemoveBlackTrain", "Prop_RemoveCar", "Prop_Hint" };
		if(state != 4){
			for (int j = 0; j < 5; j++) {
				selectedProps[j] = PlayerPrefs.GetInt(localStoreSelectedPropsKey[j], 0);
			}
		}


		this.tex_backLevelButton = (Texture)Resources.Load ("Buttons/back");
		this.rect_backLevelButton = MainMenu.GetRealRect (26, 644, 154, 79);
		this.tex_entergameButton = (Texture)Resources.Load ("Buttons/play_entergame");
		this.rect_entergameButton = MainMenu.GetRealRect (1050, 648, 205, 72);


		this.tex_teacherwordbg = (Texture)Resources.Load ("Textures/teacherwordbg");

		this.tex_fantasmasTips = (Texture)Resources.Load ("Buttons/qudiaogaotie1");
		this.tex_cochesTips = (Texture)Resources.Load ("Buttons/qudiaoqiche1");
		this.tex_hintPropTips = (Texture)Resources.Load ("Buttons/shiyongtishidaoju1");

		this.tex_shlibaobg = (Texture)Resources.Load ("Textures/shenhaolibao");
		this.tex_shlibaobg_10RMB = (Texture)Resources.Load ("Textures/changwang10RMB1");
		this.tex_shlibaobg_28RMB = (Texture)Resources.Load ("Textures/shenhaolibao");
		this.rect_shlibaobg = MainMenu.GetRealRect(250, 100, 825, 555);
		this.rect_buchong = MainMenu.GetRealRect(800, 535, 172, 100);
		this.rect_quxiao = MainMenu.GetRealRect(360, 535, 172, 100);

		this.tex_ready = (Texture)Resources.Load ("Textures/ready_bg");
		this.tex_ready3 = (Texture)Resources.Load ("Textures/ready_bg3");
		this.tex_level_complete = (Texture)Resources.Load ("Buttons/levelbg");
		this.tex_get_free = (Texture)Resources.Load ("Buttons/get_free");
		this.tex_close = (Texture)Resources.Load ("Buttons/close");
		this.tex_close_ads = (Texture)Resources.Load ("Buttons/bannerclose");
		this.tex_button_close_ads = (Texture)Resources.Load ("Buttons/button_close_ads");


		this.tex_arrow = (Texture)Resources.Load ("Textures/arrow");
		this.rect_arrow = MainMenu.GetRealRect (0, 0, 0, 0);

		this.tex_passengers = new Texture[4];
		this.tex_passengers [0] = (Texture)Resources.Load ("Textures/passenger0");
		this.tex_passengers [1] = (Texture)Resources.Load ("Textures/passenger1");
		this.tex_passengers [2] = (Texture)Resources.Load ("Textures/passenger2");
		this.tex_passengers [3] = (Texture)Resources.Load ("Textures/passenger3");


		tutorial_tex = (Texture)Resources.Load ("Textures/tutorial_bg");
		tutorial_rect = MainMenu.GetRealRect(128, 547, 1024, 144);
		tutorial_rect_original = MainMenu.GetRealRect(128, 547, 1024, 144);

		this.rect_bg2 = MainMenu.GetRealRect(0, -76, 640, 180);
		this.rect_play2 = MainMenu.GetRealRect(474, 12, 128, 128);
		this.rect_bg3 = MainMenu.GetRealRect(640, -85, 640, 190);
		this.rect_button_back = MainMenu.GetRealRect (64, 590, 94, 94);
		this.rect_next = MainMenu.GetRealRect (569, 417, 143, 143);

			// Everything tagged Player, wagons included; checkFinal and cameraWin skip wagons
			// through is_wagon.
			respawns = GameObject.FindGameObjectsWithTag("Player");
			this.txt = GameObject.Find("wintext");
		if (this.txt != null) {
				this.txt.active = false;
		}

		hay_fantasmas = false;
		foreach (GameObject Player in respawns)
		{
			TrainMovement TM = Player.GetComponent<TrainMovement>();
			if(TM.color == 0){
				hay_fantasmas = true;
			}
		}
			
		// hay_coches is only ever set to true here, so it stays false when the scene has no cars.
		respawns_cars = GameObject.FindGameObjectsWithTag("car");
		if(respawns_cars.Length > 0){
			hay_coches = true;
		}
		this.rect_buy = MainMenu.GetRealRect (723, 4, 64, 64);
		this.rect_free = MainMenu.GetRealRect (723, 4, 64, 64);

		this.textstyle = new GUIStyle ();
		this.textstyle.fontSize = 70;
		this.textstyle.normal.textColor = Color.white;		
		this.textstyle.alignment = TextAnchor.MiddleCenter;


		butstyle = new GUIStyle ();
		buttonstyle = new GUIStyle ();
		buttonstyle.normal.textColor = Color.white;		
		buttonstyle.alignment = TextAnchor.MiddleCenter;

		alertstyle = new GUIStyle ();
		alertstyle.normal.textColor = Color.white;		
		alertstyle.alignment = TextAnchor.MiddleCenter;
		this.rect_alert_no = MainMenu.GetRealRect(420, 410, 140, 80);
		this.rect_alert_ok = MainMenu.GetRealRect(720, 410, 140, 80);
		this.rect_alert_no_leftpack = MainMenu.GetRealRect(340, 530, 172, 100);
		this.rect_alert_ok_leftpack = MainMenu.GetRealRect(800, 530, 172, 100);

		if (this.tutorial == string.Empty) {
			this.tutorial = null;
		} else {
			this.tutorial = LocaleManager.getLiteral (this.tutorial);
			is_tutorial = true;
		}

		if (this.numTNT > 0) {
			has_tnt = true;
		} else {
			has_tnt = false;
		}


		this.rect_remove_ads = MainMenu.GetRealRect (0, 0, 0, 0);
		this.rect_remove_ads_button = MainMenu.GetRealRect (0, 0, 0, 0);



		// Loads the stored skip count; the value is not read again in this class.
		skips_left = PlayerPrefs.GetInt("NumberSkipsLeft", 1);
		solutionRecorder = (SolutionRecorder) this.gameObject.GetComponent(typeof(SolutionRecorder));

		intents_rect = MainMenu.GetRealRect(220, 6, 51, 51);
		tex_intent_no = (Texture)Resources.Load ("Buttons/vida_lost");
		tex_intent_yes = (Texture)Resources.Load ("Buttons/vida_on");
		// With exactly one intent left, the ready prompt first offers the buy panel.
		if (MainMenu.intents_left == 1) {
			showing_hint = true;
		}
		Debug.Log ("MainMenu.showing_hint=" + showing_hint);
			
		// Read once per scene; SkipCurrentPoint and the win rewards write the key but do not
		// refresh this value.
		curPointState = PlayerPrefs.GetInt ("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, 0);

		rect_dialog_close = MainMenu.GetRealRect (880, 150, 77, 77);
		rect_dialog_btn1 = MainMenu.GetRealRect (550, 390, 200, 110);
		rect_dialog_btn2 = MainMenu.GetRealRect (720, 410, 105, 63);
		tex_dialog_buy1 = (Texture)Resources.Load ("Buttons/shop_buy");
		tex_dialog_buy2 = (Texture)Resources.Load ("Buttons/shop_buy2");
		tex_dialog_close = (Texture)Resources.Load ("Buttons/close");
		IsPaused = false;
	}
		bool IsPaused = false;

		/// <summary>
		/// Per frame: counts fps, runs a pending paid skip, starts a rank fetch when a player name
		/// arrives, advances the end-of-level camera flight, and on Android maps the back key to
		/// close store, leave or pause.
		/// </summary>
		public virtual void Update ()
		{
		// Once a second of real time passes, fps takes the frame count and the counter restarts;
		// real time keeps this working while Time.timeScale is 0.
		++this.frames;
		float timeNow = Time.realtimeSinceStartup;
		
		if (timeNow > this.lastInterval + updateInterval)
		{
			this.fps = this.frames;
			this.frames = 0;
			this.lastInterval = timeNow;
		}

		if (WorldUpdater.Purches_skipSuccess) {
			SkipCurrentPoint();
		}

			// A pending player name is copied to MainMenu once, a rank fetch starts, and the
			// pending value is emptied so it does not repeat.
			if (AndroidManager.GetInstance().TempMyPlayerName != string.Empty)
			{
				MainMenu.MyPlayerName = AndroidManager.GetInstance().TempMyPlayerName;
				StartCoroutine(MainMenu.getRankInfo());
				AndroidManager.GetInstance().TempMyPlayerName = string.Empty;
			}

			if (this.finished_level)
			{
				// Time.time follows the time scale, so the two-second flight runs from elapsed 0
				// to 1 and stalls while the game is paused.
				float elapsed = (Time.time - finished_level_time) / 2f;
				if (elapsed > 1f)
				{
					finished_level = false;
					return;
				}

				Vector3 cur = new Vector3(iTween.easeOutCubic(finished_level_start.x, finished_level_end.x, elapsed),
				                          iTween.easeOutCubic(finished_level_start.y, finished_level_end.y, elapsed),
				                          iTween.easeOutCubic(finished_level_start.z, finished_level_end.z, elapsed));
				transform.position = cur;
				// The rotation turns toward the train with eased elapsed squared, so it lags
				// behind the movement early on.
				Quaternion q = Quaternion.LookRotation(finished_level_train.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, q, iTween.easeOutCubic(0f, 1f, elapsed * elapsed));
				
				// Zooms in by up to 12 degrees: starting at 16, elapsed 0.5 gives 10.
				Camera.main.fieldOfView = finished_level_fov - (12 * elapsed);
			}

			// The back key closes an open store first. On the ready, teach and prop screens it
			// leaves to the level menu; while paused it does nothing. While running it pauses and
			// flags the gift panel, and after the end it leaves.
			if (Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyUp(KeyCode.Escape)){
				if(InAppPayments.StoreState()){
					InAppPayments.CloseStore();
				}else{
					if(state == 0) {
						AudioSource.PlayClipAtPoint(click_clip, transform.position);
						Application.LoadLevel("intro_level");
					}else if(state == 2) {
						return;
					}else if(state == 3 || state == 4){
						AudioSource.PlayClipAtPoint(click_clip, transform.position);
						Application.LoadLevel("intro_level");
					}else{
						if(finished == false){
							Time.timeScale = 0;
							state = 2;
							isShowSHLiBaoPause = true;
						}else{
							AudioSource.PlayClipAtPoint(click_clip, transform.position);
							Application.LoadLevel("intro_level");
						}
						
					}					
				}
			}
		}
	}

		/// <summary>
		/// Records a failure reason only if none is recorded yet, so the first cause reported
		/// during a run wins.
		/// </summary>
		public static void setErrorCause (string e)
		{
				if (error_cause == string.Empty)
						error_cause = e;
		}

		/// <summary>
		/// Polls the level outcome: 0 while running, 1 failed, 2 won. Any train with a problem gets
		/// the camera flight, though goToTrain keeps only the first target.
		/// </summary>
		public virtual int checkFinal ()
		{
			bool done = true;
			bool has_problems = false;
			bool passengers_done = true;

			int i;
				// A colored, non-wagon train that has not arrived keeps the level running; color 0
				// trains never hold it open.
				foreach (GameObject Player in respawns) {
						TrainMovement TM = Player.GetComponent<TrainMovement>();
						if (TM.color > 0 && !TM.is_wagon && !TM.finalizado)
						{
								done = false;
						}
				        // A train that arrived but not finalizado_ok counts as failed, as does a
				        // derailed train whose tiempo_descarrilado reached 3.
				        if (!TM.is_wagon && TM.finalizado && !TM.finalizado_ok) {
								has_problems = true;
								goToTrain (Player);
						}

						if (TM.descarrilado == 1 && TM.tiempo_descarrilado >= 3) {
								has_problems = true;
								goToTrain (Player);
						}
				}

			// Each passenger type with a positive target must be met; a shortfall records
			// MISSING_PASSENGERS but matters only once all trains are done.
			for ( i = 0; i < 4; i++) 
			{
				if (targetPassengers[i] > 0 && passengers_earned[i] < targetPassengers[i]) 
				{
					error_cause = "MISSING_PASSENGERS";
					passengers_done = false;
				}
			}

			// Train problems end the run at once. Once every train is done, money is checked
			// before passengers, so with both short the cause is NOT_ENOUGH_MONEY.
			if (has_problems) {
				return 1;
			}

			if (done) {
				if (gold_earned < targetMoney) {
					error_cause = "NOT_ENOUGH_MONEY";
					return 1;
				} else if (!passengers_done) {
					error_cause = "MISSING_PASSENGERS";
					return 1;
				} else {
					return 2;
				}
			}
			
			return 0;
		}
		
		/// <summary>
		/// Sizes the tutorial image from the bottom bar: height is 1.2 times the bar height and
		/// width keeps the texture's aspect. With a 144 bar and a 400x200 image that is 172.8 by
		/// 345.6, placed 5% in from the bar's left and 10% of its height above its top.
		/// </summary>
		public virtual void drawRectTutorial (Texture tut_img)
		{
			this.tutorial_img_rect.width = rect_tutorial_bottom.height * 1.2f * tut_img.width / tut_img.height;
			this.tutorial_img_rect.height = rect_tutorial_bottom.height * 1.2f;
			this.tutorial_img_rect.x = this.rect_tutorial_bottom.xMin + this.rect_tutorial_bottom.width * 0.05f;
			this.tutorial_img_rect.y = this.rect_tutorial_bottom.yMin - this.rect_tutorial_bottom.height * 0.1f;
			GUI.DrawTexture (this.tutorial_img_rect, tut_img, ScaleMode.StretchToFill);
		}	



		/// <summary>
		/// Draws a priced button and returns 0 without a click, 1 when the coins covered the cost
		/// and were spent, or 2 after opening the store because they did not. A true enabled
		/// argument draws the button disabled; GUI.enabled is restored afterwards.
		/// </summary>
		public virtual int showButtonIAP (Rect rect, string label, int cost, bool enabled)
		{
				int ret = 0;
				buttonstyle.normal.background = (Texture2D)tex_get_free;
				if (enabled)
						GUI.enabled = false;
				if (GUI.Button (rect, "", buttonstyle)) {
						if (LevelSelection.coins_manager.GetPoints () >= cost) {
								ret = 1;
								LevelSelection.coins_manager.SpendPoints (cost);
						} else {
								InAppPayments.ShowStore ();
								ret = 2;
						}
				}
				MainMenu.showLabel (rect.xMin, rect.yMin, rect.width, rect.height, 26, LocaleManager.getLiteral (label) + ": " + MainMenu.formatNumber ("" + cost));
				GUI.enabled = true;
				return ret;
		}
		
		/// <summary>
		/// Same purchase flow with a texture background and only the price printed over it.
		/// </summary>
		public virtual int showButtonIAP (Rect rect, Texture texture, int cost, bool enabled)
		{
			Debug.Log("WorldUpdate  showButtonIAP");
				int ret = 0;
				buttonstyle.normal.background = (Texture2D)texture;
				if (enabled)
						GUI.enabled = false;
				if (GUI.Button (rect, "", buttonstyle)) {
						if (LevelSelection.coins_manager.GetPoints () >= cost) {
								ret = 1;
								LevelSelection.coins_manager.SpendPoints (cost);
						} else {
								InAppPayments.ShowStore ();
								ret = 2;
						}
				}
			MainMenu.default_anchor = TextAnchor.MiddleCenter;
			MainMenu.showLabel (rect.xMin, rect.yMin, rect.width, rect.height, 26, MainMenu.formatNumber ("" + cost));
				GUI.enabled = true;
				return ret;
		}
		
		/// <summary>
		/// True when either speed prop 0 or 1 is chosen.
		/// </summary>
		public virtual bool isSpeedDownSelected ()
		{
				bool speedDown = selectedProps [0] == 1;
				if (!speedDown) {
						speedDown = selectedProps [1] == 1;
				}
				return speedDown;
		}
		

		
		/// <summary>
		/// True when slot 3 or slot 4 is chosen.
		/// </summary>
		public virtual bool isRemoveCarSelected ()
		{
				bool carRemove = selectedProps [3] == 1;
				if (!carRemove) {
						carRemove = selectedProps [4] == 1;
				}
				return carRemove;
		}
		
		/// <summary>
		/// Draws prop button type at its grid spot and returns 1 only after a paid pick. Teach mode
		/// makes it free. A shortage returns 0 and starts the two-second coin-out banner, which
		/// then leads to the gift panel or system tips.
		/// </summary>
		public virtual int showButtonIAP_China (int type, bool enabled, bool isTeach)
		{
				int ret = 0;
				int cost = getPropCost (type);
				if (isTeach) {
						cost = 0;
				}

				if (selectedProps [type] == 0) {
						buttonstyle.normal.background = (Texture2D)tex_props [type];
				} else {
						buttonstyle.normal.background = (Texture2D)tex_props_selected [type];
				}
				// The normal-speed button looks selected unless a speed prop 0 or 1 is chosen,
				// whatever its own flag says.
				if (type == 2) {
						if (selectedProps [0] == 1 || selectedProps [1] == 1) {
								buttonstyle.normal.background = (Texture2D)tex_props [type];
						} else {
								buttonstyle.normal.background = (Texture2D)tex_props_selected [type];
						}
				}
				
				Rect rect = getPropRect (type);
				// Once prop 0 or 1 is chosen, clicks on props 0 to 2 return 0, and an owned prop
				// is never charged twice. Prop 0 can still be taken while only normal speed is
				// chosen.
				if (GUI.Button (rect, "", buttonstyle)) {
						//only chose speed one prop
						if (type < 3 && isSpeedDownSelected ()) {
								return 0;
						}
						if (selectedProps [type] == 1) {
								return 0;
						}
						
						if (LevelSelection.coins_manager.GetPoints () >= cost) {
								ret = 1;
								LevelSelection.coins_manager.SpendPoints (cost);
								CountMyCoinsNumber = LevelSelection.coins_manager.GetPoints ();
						} else {
								start_time = Time.realtimeSinceStartup;
								ShowCoinOut = true;
						}
				}
				return ret;
		}

		/// <summary>
		/// Moves the arrow one unit per call between rect_arrow_from.x and rect_arrow_target.x,
		/// shifting y the opposite way so it moves diagonally. An x at or below 0 snaps it back to
		/// the start, which is how callers restart it after changing the path.
		/// </summary>
		public virtual void showArrow ()
		{
			if(rect_arrow.x <= 0)
				rect_arrow = rect_arrow_from;
			if(rect_arrow.x >= rect_arrow_target.x)
				rect_x_value = -1;
			if(rect_arrow.x <= rect_arrow_from.x)
				rect_x_value = 1;
			rect_arrow.x = rect_arrow.x + 1.0f*rect_x_value;
			rect_arrow.y = rect_arrow.y - 1.0f*rect_x_value;
			GUI.DrawTexture (rect_arrow, tex_arrow);
		}

		/// <summary>
		/// Draws the ranking panel with a back button that clears MainMenu.isShowPlayerRank; the
		/// rows appear only when the rank result code is "0".
		/// </summary>
		public virtual void showRank(){
			
			GUI.DrawTexture(rect_pRank_bg, tex_pRank_bg);
			buttonstyle.normal.background = (Texture2D)tex_backbutton;
			if(GUI.Button(MainMenu.GetRealRect(10, 640, 173, 95), "", buttonstyle)) {
				MainMenu.isShowPlayerRank = false;
			}
			if (AndroidManager.GetInstance().getRankInfoResultCode() == "0")
			{
				string name = string.Empty;
				string id = string.Empty;
				string score = string.Empty;
				string flag = "0";
				
				string list_name = "toplist";
				int players_count = AndroidManager.GetInstance().getPlayersCount(list_name);
				int i = 0;
				// Each row is read from AndroidManager by list name, row and field index. Rows
				// step down by 10.2% of the screen: row 0 at 36.3%, row 2 at 56.7%. A row whose
				// field 0 is "1" draws in yellow.
				for (i = 0; i < players_count; i++)
				{
					flag = AndroidManager.GetInstance().getPlayerInfo(list_name, i, 0);
					id = AndroidManager.GetInstance().getPlayerInfo(list_name, i, 2);
					score = AndroidManager.GetInstance().getPlayerInfo(list_name, i, 3);
					if (flag == "1")
						MainMenu.default_color = Color.yellow;
					else
						MainMenu.default_color = Color.white;
					MainMenu.showLabel(Screen.width * 0.22f, Screen.height * (0.363f + i * 0.102f), Screen.width * 0.13f, Screen.height * 0.05f, 40, id);
					
						
					if (flag == "1")
						MainMenu.default_color = Color.yellow;
					else
						MainMenu.default_color = Color.white;
					MainMenu.showLabel(Screen.width * 0.32f, Screen.height * (0.365f + i * 0.102f), Screen.width * 0.1f, Screen.height * 0.05f, 40, score);
					
				}
				// The second list also prints field 1, in four columns starting at half the screen
				// width.
				string list_name2 = "rangelist";
				players_count = AndroidManager.GetInstance().getPlayersCount(list_name2);
				i = 0;
				for (i = 0; i < players_count; i++)
				{
					flag = AndroidManager.GetInstance().getPlayerInfo(list_name2, i, 0);
					name = AndroidManager.GetInstance().getPlayerInfo(list_name2, i, 1);
					id = AndroidManager.GetInstance().getPlayerInfo(list_name2, i, 2);
					score = AndroidManager.GetInstance().getPlayerInfo(list_name2, i, 3);
					
					if (flag == "1")
						MainMenu.default_color = Color.yellow;
					else
						MainMenu.default_color = Color.white;
					MainMenu.showLabel(Screen.width * 0.5f, Screen.height * (0.363f + i * 0.102f), Screen.width * 0.1f, Screen.height * 0.05f, 40, name);
					
						
					if (flag == "1")
						MainMenu.default_color = Color.yellow;
					else
						MainMenu.default_color = Color.white;
					MainMenu.showLabel(Screen.width * 0.62f, Screen.height * (0.363f + i * 0.102f), Screen.width * 0.13f, Screen.height * 0.05f, 40, id);
					
						
					if (flag == "1")
						MainMenu.default_color = Color.yellow;
					else
						MainMenu.default_color = Color.white;
					MainMenu.showLabel(Screen.width * 0.72f, Screen.height * (0.365f + i * 0.102f), Screen.width * 0.1f, Screen.height * 0.05f, 40, score);
					
				}
			}
		}
		
		
		/// <summary>
		/// Make each banner call happen once per scene.
		/// </summary>
		private bool isBannerShow_3 = true;
		private bool isBannerShow_4 = true;

		
		/// <summary>
		/// -1 before any gift panel, 0 while it shows, 1 after dismissal. The failure screen
		/// returns early while it is 0.
		/// </summary>
		private int isShowSHLiBao = -1;
		
		
		/// <summary>
		/// Draws the gift panel while isShowSHLiBao is 0, showing banner 2 once. Both buttons end
		/// with the same cleanup: the store closes if a pause triggered it, the failure panel
		/// returns if the failure path did, isNeedCoins clears so OnGUI stops routing here, and the
		/// panel is marked dismissed.
		/// </summary>
		public virtual void showSHLiBaoOnly()
		{
			if (isShowSHLiBao == 0)
			{
					if (isBannerShow_3)
					{
						AndroidManager.GetInstance().ShowBanner(2);
						Debug.Log(" isBannerShow_2==========!");
						isBannerShow_3 = false;
					}


					buttonstyle.normal.background = (Texture2D)tex_shlibaobg_28RMB;

					
					GUI.Box(rect_shlibaobg, "", buttonstyle);
					
					alertstyle.normal.background = (Texture2D)tex_no;
					if (GUI.Button(rect_quxiao, "", alertstyle))
					{
						AndroidManager.GetInstance().CloseBanner();
						Debug.Log("shen hao li bao no!!!!!!");
							InAppPayments.ShowStore();
						if (isShowSHLiBaoPause)
						{
							isShowSHLiBaoPause = false;
							InAppPayments.CloseStore();
						}
						if (isShowFailSHLiBao)
						{
							isShowFailSHLiBao = false;
							showFinishedAlert = 1;
						}
						if (isNeedCoins)
						{
							isNeedCoins = false;
						}
						isShowSHLiBao = 1;
					}
					
					alertstyle.normal.background = (Texture2D)tex_addcoins;
					if (GUI.Button(rect_buchong, "", alertstyle))
					{
						Debug.Log("shen hao li bao buy!!!!!!");
						int packId = 0;
						InAppPayments.BuySHLiBaoFunc(packId, AndroidManager.GetInstance().JudgIsNetWork());
											if (isShowSHLiBaoPause)
											{
												isShowSHLiBaoPause = false;
												InAppPayments.CloseStore();
											}
											if (isShowFailSHLiBao)
											{
												isShowFailSHLiBao = false;
												showFinishedAlert = 1;
											}
											if (isNeedCoins)
											{
												isNeedCoins = false;
											}
											isShowSHLiBao = 1;
					}
			}

		}
		
		/// <summary>
		/// Reopens the gift panel; OnGUI calls this every GUI event while isNeedCoins is set.
		/// </summary>
		public virtual void showNeedCoinSHLiBao ()
		{
				isShowSHLiBao = 0;
				showSHLiBaoOnly();
		}
		
		/// <summary>
		/// No gift panel in world 0 below level 8, or when the shown coin count is above 5000.
		/// </summary>
		public virtual void showFailSHLiBao ()
		{
			if (MainMenu.currentWorld == 0 && MainMenu.currentLevel < 8 || CountMyCoinsNumber > 5000) {
				return;
			}
			isShowSHLiBao = 0;
			showSHLiBaoOnly();
		}
		
		public virtual void showSHLiBaoPause ()
		{
			Debug.Log ("showSHLiBaoPause");
			isShowSHLiBao = 0;
			showSHLiBaoOnly();
		}
		
		public virtual void OnDestroy ()
		{
		}
		
		Texture tex_pRank_bg;

		Rect rect_pRank_bg;   
		Texture tex_backbutton;   
		/// <summary>
		/// Puts the gift panel ahead of every state in OnGUI until one of its buttons clears this.
		/// </summary>
		bool isNeedCoins = false;
		
		/// <summary>
		/// isShowSHLiBaoPause records a gift panel opened by the back key; isShowFailSHLiBao
		/// records one shown from the failure screen.
		/// </summary>
		bool isShowSHLiBaoPause = false;
		bool isShowFailSHLiBao = false;
		
		
		
		int chaoZhiTiliBaoType = 2;
		Texture tex_addcoins;

		
		Texture tex_shlibaobg;

		
		
		Texture tex_shlibaobg_10RMB;

		
		Texture tex_shlibaobg_28RMB;

		
		
		Rect rect_shlibaobg;
		Rect rect_quxiao;
		Rect rect_buchong;
		bool isShowItensZeroForAlert = true;

		Texture tex_fantasmasTips;

		
		Texture tex_cochesTips;

		
		Texture tex_hintPropTips;



		
		Texture tex_downDemo;

		Texture tex_coinOutBg;
		
		Texture tex_coinOut;

		
		Rect rect_coinOut;

		Texture tex_hitDemoBg;
		
		Texture tex_hitDemo;

		
		Rect rect_hitDemo;
		
		private bool isShowFailedWarnUI = false;
		private Texture tex_FailedWarnTips;
		
		private Texture tex_FailedWarnTipsBg;
		
		private Texture tex_FailedDikuang1light;
		
		private Texture tex_Failedfantasmas;


		
		private Texture tex_Failedcoches;
		
		private Texture tex_FailedHintProp;
		private Texture tex_FailedfantasmasTips;
		
		private Texture tex_FailedcochesTips;
		
		private Texture tex_FailedHintPropTips;
		
		/// <summary>
		/// Set to 3 while the prop screen draws; a later failure in that level then shows
		/// ShowFailedTipsUI before the normal failure panel.
		/// </summary>
		private int isHasHintUI = 0;
		/// <summary>
		/// Shows the coin-out banner for 2 s from start_time, then hands over to the gift panel or
		/// system tips.
		/// </summary>
		private bool ShowCoinOut = false;
		
		/// <summary>
		/// Each flag calls its stub 2 s after a system tip was shown.
		/// </summary>
		private bool StartCallWaitTimeBuyLEFTLiBao = false;
		private bool StartCallWaitTimeSHLiBao = false;
		
		/// <summary>
		/// Draws the screen on each GUI event. Earlier branches win: an open store shows only coins
		/// and shop, a coin shortage shows the gift panel, a payment success only closes the type 7
		/// alert, and the ranking panel comes next. Otherwise the current state draws, then the
		/// coin-out banner, then the alert with controls enabled again.
		/// </summary>
		public virtual void OnGUI(){
		float time = Time.realtimeSinceStartup - start_time;
		if (StartCallWaitTimeBuyLEFTLiBao)
		{
			if (time > 2)
			{	
				Debug.Log("WaitTimeBuyLEFTLiBao  2");
				StartCallWaitTimeBuyLEFTLiBao = false;
				WaitTimeBuyLEFTLiBao();
			}
		}
		
		if (StartCallWaitTimeSHLiBao)
		{
			if (time > 2)
			{	
				Debug.Log("WaitTimeSHLiBao  2");
				StartCallWaitTimeSHLiBao = false;
				WaitTimeSHLiBao();
			}
		}
		
		if (InAppPayments.isShow())
		{
			showCoins();
			showShopButton();
		}
		else if (isNeedCoins)
		{
			showNeedCoinSHLiBao();
		}else if(InAppPayments.PayResultSuccess){
			if (alert_type == 7) {
					closeAlert();
			}
		}else if(MainMenu.isShowPlayerRank){
			showRank();
		}
		else
		{
			if (alert_visible || show_zbyz_bool) {
						GUI.enabled = false;
				}

			if(state == 4){
				// A requested replay starts at once: solution playback begins and startLevel is
				// forced, so no intent check applies and none is spent.
				if(LevelSelection.isWillTutorial){
					LevelSelection.isWillTutorial = false;
					solucion_activa = true;
					solutionRecorder.PlaySolution(); //Playing solution!
					startLevel(true);
					return;
				}
				is_tutorial = false;
					showTopLeftBk ();
					showCheckPoints();
					showIntents();
					showCoins ();
					showShopButton ();
					buttonstyle.normal.background = (Texture2D)tex_backLevelButton;
					if (GUI.Button (rect_backLevelButton, "", buttonstyle)) {
						Debug.Log ("back.......teach....");
					}

					// The step 1 enter button sits below the dark overlay and only logs; the
					// working one appears in step 2.
					if (teach_7_step == 1) {
						buttonstyle.normal.background = (Texture2D)tex_entergameButton;
						if (GUI.Button (rect_entergameButton, "", buttonstyle)) {
							Debug.Log ("enter the game.......teach....");
						}	
					}

					showPropsBG (rect_propsBg);

					if (MainMenu.currentLevel == 8) {
						GUI.DrawTexture (getPropRect (0), tex_props [0]);
					}
					GUI.DrawTexture (getPropRect (1), tex_props [1]);
					GUI.DrawTexture (getPropRect (2), tex_props [2]);
					if (MainMenu.currentLevel == 7) {
						GUI.DrawTexture (getPropRect (5), tex_props [5]);
					}
					
					// The full-screen dark overlay dims everything drawn earlier. The teach
					// buttons drawn after it stay bright and clickable.
					GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), tex_teacher_bg);
					if (teach_7_step == 2) {
						buttonstyle.normal.background = (Texture2D)tex_entergameButton;
						if (GUI.Button (rect_entergameButton, "", buttonstyle)) {
							if(MainMenu.currentLevel > 6){
								AndroidManager.GetInstance().ShowAD(2);
							}
							Debug.Log ("enter the game.......");
							// Without intents the player is sent to buy more, through the buy
							// panel when UI is allowed or a system tip with the delayed callback
							// otherwise; the level does not move on.
							if(!MainMenu.isCanEnterPlay){
								Debug.Log ("need more intents left");
								if(AndroidManager.GameUIState_showUI){
									InAppPayments.ShowBuyLeft(true);
								}else{
									InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDLEFT"));
									start_time = Time.realtimeSinceStartup;
									StartCallWaitTimeBuyLEFTLiBao = true;
								}
								return;
							}
							// Taking the free prop in step 1 selected slot 0, so the run starts at
							// time scale 0.7. The Teacher flag then stops the teach on later
							// visits.
							if(selectedProps[0] == 1){
								timeScale = 0.7f;
							}
							PlayerPrefs.SetInt("Teacher_" + MainMenu.currentWorld + "_" +  MainMenu.currentLevel, 1);
							state = 0;
						}	
					}

					int result = 0;
					// Level 7 teaches the first speed prop for free; a pick moves to step 2 and
					// points the arrow at the enter button.
					if(MainMenu.currentLevel == 7){
						result = showButtonIAP_China (0, timeScale != 1, true);
						if(result > 0){
							if (result  == 1) {
								//usa power para reducir velocidad
								Debug.Log ("教学减速2........");
								if(MainMenu.intents_left >= 0){
									selectSpeedControl(0);
									teach_7_step = 2;
									rect_arrow.x = 0;
									rect_arrow_from = MainMenu.GetRealRect(1150, 570, 90, 90);
									rect_arrow_target = MainMenu.GetRealRect(1180, 570, 90, 90);
								}
							}
						}
					}


					// Level 8 teaches the solution prop for free; the stored flag and
					// isWillTutorial make the next OnGUI pass start the replay.
					if(MainMenu.currentLevel == 8){
						result = showButtonIAP_China (5, solucion_activa, true);
						if (result > 0) {
							if (result == 1) {
								PlayerPrefs.SetInt("Teacher_" + MainMenu.currentWorld + "_" +  MainMenu.currentLevel, 1);
								LevelSelection.isWillTutorial = true;
							}
						}
					}

					showArrow ();
					showTeachWords();
					showPropsTips();
				} else if (state == 3) {

					isHasHintUI = 3;
					if(LevelSelection.isWillTutorial){
						LevelSelection.isWillTutorial = false;
						solucion_activa = true;
						solutionRecorder.PlaySolution(); //Playing solution!
						startLevel(true);
						return;
					}
					is_tutorial = false;
					showTopLeftBk ();
					showCheckPoints();
					showIntents();
					showCoins ();
					showShopButton ();


					// A prop bought on the failure tips screen is applied right after the reload:
					// 3 disables color 0 trains, 4 disables cars, and 5 starts solution playback.
					// Each consumes the choice and then needs an intent like a normal start.
					if(LevelSelection.isFailedChoisePropType == 3 || LevelSelection.isFailedChoisePropType == 4 || LevelSelection.isFailedChoisePropType == 5){
						Debug.Log ("进入游戏.");
						if(!MainMenu.isCanEnterPlay){
							Debug.Log ("need more intents left");
							if(AndroidManager.GameUIState_showUI){
								InAppPayments.ShowBuyLeft(true);
							}else{
								InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDLEFT"));
								start_time = Time.realtimeSinceStartup;
								StartCallWaitTimeBuyLEFTLiBao = true;
							}
							
							return;
						}
						if(LevelSelection.isFailedChoisePropType == 3){
							LevelSelection.isFailedChoisePropType = 0;
							removeAllBlackCars ();
						}
						if(LevelSelection.isFailedChoisePropType == 4){
							LevelSelection.isFailedChoisePropType = 0;
							removeAllCars ();
						}
						if(LevelSelection.isFailedChoisePropType == 5){
							Debug.Log ("演示 ~");
							LevelSelection.isFailedChoisePropType = 0;
							solucion_activa = true;
							solutionRecorder.PlaySolution (); //Playing solution!
							startLevel (true);
							return;
						}
						// After 3 or 4 the prop screen is skipped and the ready prompt follows.
						state = 0;
					}

					buttonstyle.normal.background = (Texture2D)tex_backLevelButton;
					if (GUI.Button (rect_backLevelButton, "", buttonstyle)) {
						Debug.Log ("返回选关按钮.......");
						Application.LoadLevel("intro_level");
					}
					buttonstyle.normal.background = (Texture2D)tex_entergameButton;
					if (GUI.Button (rect_entergameButton, "", buttonstyle)) {
						// World 0 levels below 8 start without the ad.
						if(MainMenu.currentWorld == 0 && MainMenu.currentLevel < 8){
							Debug.Log ("ShowAD2...false....");
						}else{
							AndroidManager.GetInstance().ShowAD(2);
						}
						Debug.Log ("enter the game.......");
						if(!MainMenu.isCanEnterPlay){
							if(AndroidManager.GameUIState_showUI){
								InAppPayments.ShowBuyLeft(true);
							}else{
								InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDLEFT"));
								start_time = Time.realtimeSinceStartup;
								StartCallWaitTimeBuyLEFTLiBao = true;
							}
							
							return;
						}
						// Only one speed prop applies, checked from slot 0 down, and its stored
						// purchase flag is cleared so it is used up by this run.
						if(selectedProps[0] == 1){
							timeScale = 0.7f;
							delBuyProps(0);
					}else if (selectedProps [1] == 1) {
							timeScale = 1.0f;
							delBuyProps(1);
					}else if (selectedProps [2] == 1) {
							timeScale = getTrainNormalSpeed();
							delBuyProps(2);
					}

						// Chosen removal props disable their objects before the run; the stored
						// flags clear so they last one run.
						if(selectedProps[3] == 1){
							fantasmas_eliminados = true;

							foreach (GameObject Player in respawns)
							{
								TrainMovement TM = Player.GetComponent<TrainMovement>();
								if(TM.color == 0){
									Debug.Log("respawn.name:" + Player.name);
									Player.SetActive(false);
									delBuyProps(3);
								}
							}
						}

						if(selectedProps[4] == 1){
							foreach (GameObject car in respawns_cars)
							{
								car.SetActive(false);
								delBuyProps(4);
							}
						}
						state = 0;

					}

					// Drawn after the enter button handling, so a click on a prop this frame
					// applies from the next click of enter.
					showCanUseProps ();

					showPropsTips();

				} else if (state == 0) {
					// The ready prompt also draws the coin, level and intent bars; a tap starts
					// the level in showReadyButton.
					bool click = true;
					is_tutorial = false;
					showCoins ();
					showShopButton ();
					showTopLeftBk ();
					showCheckPoints();
					showIntents();
					showReadyButton (click, 1.0f);
				} else if (state == 2) {
					// The paused HUD stays visible beneath the panel. Level menu and restart leave
					// the scene; the resume button sits in the skip rect, restores timeScale and
					// returns to state 1.
					showHUD ();
					buttonstyle.normal.background = (Texture2D)tex_bg;
					GUI.Box(rect_pauseBgRect, "", buttonstyle);


					GUI.DrawTexture (rect_pauseTitle, tex_pausetitle);
					GUI.DrawTexture (rect_pauseContent, tex_pausecontent);
					butstyle.normal.background = (Texture2D)tex_levels;
					if (GUI.Button (rect_button_levels, "", butstyle)) {
						AndroidManager.GetInstance().CloseBanner();
						AudioSource.PlayClipAtPoint (click_clip, transform.position);
						Application.LoadLevel ("intro_level");
					}
					butstyle.normal.background = (Texture2D)tex_restart;
					if (GUI.Button (rect_button_restart, "", butstyle)) {
						AndroidManager.GetInstance().CloseBanner();
						AudioSource.PlayClipAtPoint (click_clip, transform.position);
						Application.LoadLevel (Application.loadedLevelName);
					}
					butstyle.normal.background = (Texture2D)tex_goon;
					if (GUI.Button (rect_button_skip, "", butstyle)) {
						AndroidManager.GetInstance().CloseBanner();
						AudioSource.PlayClipAtPoint (click_clip, transform.position);
						Time.timeScale = timeScale;
						state = 1;
					}

				} else {
					// The ready text fades out over the first 0.5 s of play: at 0.25 s its alpha
					// is 0.5.
					if (time < 0.5f) {
							GUI.color = new Color (1, 1, 1, 1 - time * 2);
							showReadyButton (false, 1 - time * 2);
							GUI.color = new Color (1, 1, 1, 1);
					}

					// The outcome is polled on every GUI event until it becomes nonzero;
					// showFinishedAlert is raised each time unless a replay is pending.
					if (!finished) {
						end = checkFinal ();
						if(!LevelSelection.isWillTutorial){
							showFinishedAlert = 1;
						}
						if (end > 0 ) {
							finished = true;
							if(end == 1){
								isShowFailSHLiBao = false;
							}
						}
						// First winning pass: the camera flies to a finished train, failure count
						// resets, and stars are 3 minus the click penalty. With minClicks 6 and 9
						// clicks the penalty is 2, leaving 1 star. A nonzero FinishStarNumber is
						// kept.
						if (end == 2)
						{
							if (!is_yahoo) 
							{
								cameraWin();

								PlayAddStarClipTime = Time.realtimeSinceStartup;
								LevelSelection.RestFaileTimes (MainMenu.currentWorld, MainMenu.currentLevel);

								int stars_num = 3 - getSubStarsNumber(num_clicks, minClicks);
								if (stars_num < 0)
									stars_num = 0;
								
								if (stars_num > 3)
									stars_num = 3;

								if(FinishStarNumber == 0){
									FinishStarNumber = stars_num;
								}
								PlayTimes = FinishStarNumber;


								if (FinishStarNumber == 0)
									AudioSource.PlayClipAtPoint (yahoo_clip, transform.position);
								else if (FinishStarNumber == 1)
									AudioSource.PlayClipAtPoint (good_clip, transform.position);
								else if (FinishStarNumber == 2)
									AudioSource.PlayClipAtPoint (excellent_clip, transform.position);
								else if (FinishStarNumber == 3)
									AudioSource.PlayClipAtPoint (amazing_clip, transform.position);
								is_yahoo = true;
								time_finish = Time.realtimeSinceStartup;
							}
						}
						else
						{
							// First failing pass: adds a failure for this level and plays a retry
							// clip.
							if (end > 0   && !is_yahoo)
							{
								LevelSelection.AddFaileTimes (MainMenu.currentWorld, MainMenu.currentLevel);
	

								AudioSource.PlayClipAtPoint (try_again_clip, transform.position);
								is_yahoo = true;
							}
						}

						// The pause button appears 0.5 s into play; pausing freezes time and shows
						// an ad.
						if (time > 0.5f && !solucion_activa) {
							butstyle.normal.background = (Texture2D)tex_pause;
							if (GUI.Button (rect_button_pause, "", butstyle)) {
								AudioSource.PlayClipAtPoint (click_clip, transform.position);
								Time.timeScale = 0;
								state = 2;
								AndroidManager.GetInstance().ShowAD(1);
							}

						}
						else
						{
							// During playback the close button ends it, with the reload about one
							// second later, and the replay label shows.
							if(solucion_activa)
							{
								butstyle.normal.background = (Texture2D)tex_close;
								if (GUI.Button (rect_button_pause, "", butstyle)) {
									AudioSource.PlayClipAtPoint (click_clip, transform.position);
									finished = true;
									solution_end_timer = 4;
								}

								butstyle.normal.background = (Texture2D)tex_hitDemo;
								GUI.Box(rect_hitDemo, "", butstyle);
							}
						}
					}

					if (!finished) 
						showHUD ();

					// After a replay the scene waits 5 seconds on solution_end_timer and reloads
					// the same level; no result screen or rewards follow.
					if (finished) 	{
						if(solucion_activa){
							solution_end_timer += 1 * Time.deltaTime;
							if(solution_end_timer >= 5){
								Application.LoadLevel(Application.loadedLevelName);
							}
							return;
						}
						tutorial_on = false;
						showCoins();
						Rect _real_rect_pauseBgRect = MainMenu.GetRealRect(190, 135, 850, 450);
						string levelRecord = null;
						// Win screen: banner 3 and the FinishLevel report go out once, then stars,
						// rewards and the next, levels, restart and share buttons follow.
						if (end == 2) {
							levelRecord = MainMenu.currentWorld + "-" + MainMenu.currentLevel;
							if (IsBannerAD) {
								AndroidManager.GetInstance().ShowBanner(3);
								IsBannerAD = false;
								Debug.Log("IsBannerAD....."+IsBannerAD);
								Umeng.GA.FinishLevel(levelRecord);
							}
						
						if(showFinishedAlert == 1){
							showGameResultBG(_real_rect_pauseBgRect);
							string[] msg_arr = new string[4] {LocaleManager.getLiteral("LEVEL_COMPLETE"),
								"不错!", 
								"很好!", 
								"棒极了!"};
							// Titles are indexed by FinishStarNumber: entry 0 is the localized
							// LEVEL_COMPLETE and 1 to 3 are fixed literal titles. World 0 level 5
							// always shows RUMEN_TIPS.
							string msg = msg_arr[FinishStarNumber];
							if (MainMenu.currentWorld == 0 && MainMenu.currentLevel == 5) {
								msg = LocaleManager.getLiteral("RUMEN_TIPS");
							}
							MainMenu.showLabel(0, 0, (float)Screen.width, Screen.height * 0.5f, 90,msg);
							int i = 0;
							butstyle.normal.background = (Texture2D)tex_star;
				            
				            float star_delay_time = 0.5f;
							int fns = FinishStarNumber;
							// Star i appears 0.5*i s after the win, at reference x 330, 560 and
							// 790.
							for (i = 0; i < fns; i++) 
							{
								if (Time.realtimeSinceStartup - time_finish < star_delay_time * i)
									continue;
				                
								Rect rect_tut_star = MainMenu.GetRealRect(330 + i*230, 288, 128, 128);
								GUI.Button(rect_tut_star, "", butstyle);
								// On the last star of world 0 level 8, with sharing enabled and
								// not done before, controls are disabled and the full-screen share
								// prompt follows.
								if (i == fns - 1 && PlayerPrefs.GetInt("WXShareTeache", 0) == 0
								    && MainMenu.currentWorld == 0 && MainMenu.currentLevel == 8
								    && PlayerPrefs.GetInt("LevelComplete_0_8", 0) > 0 && GlobalData.WXShareEnable) {
									GUI.enabled = false;
									willShowShareTeache = true;
								}
								PlayAddStarsClip();
							}

							// Rewards run once. LevelComplete stores 1 plus the stars, so they pay
							// out only when this run beats the stored result. Example: stored 2
							// (one star), now three stars: 2<4, so 1000 coins and 4 is stored. The
							// same one-star result again pays nothing.
							if(!finish_done){
								int completed_old_stars = PlayerPrefs.GetInt("LevelComplete_" + MainMenu.currentWorld + "_" +  MainMenu.currentLevel, 0);
								if(completed_old_stars < 1 + FinishStarNumber)
								{
									awardLevelStars(fns);
									
									PlayerPrefs.SetInt("LevelComplete_" + MainMenu.currentWorld + "_" +  MainMenu.currentLevel, 1 + FinishStarNumber);
									// 500 coins for 0 or 1 star, 800 for 2, 1000 for 3.
									int trueAwardCoins = 500;
									if(FinishStarNumber == 2){
										trueAwardCoins = 800;
									}else if(FinishStarNumber == 3){
										trueAwardCoins = 1000;
									}
									awardLevelCoins(trueAwardCoins);
									PlayerPrefs.Save();
								}
								AndroidManager.GetInstance().sendResultInfo("0");

								// A first completion, stored 0 or -1, gives back one intent;
								// reaching the default count stops the recovery countdown.
								if (!solucion_activa) {
									if (completed_old_stars == 0 || -1 == completed_old_stars) {

										MainMenu.intents_left ++;
										if(MainMenu.intents_left >= MainMenu.DefaultIntentsLeft){
											AndroidManager.SurplusTime = 0;
										}
									}
								}

								PlayerPrefs.SetInt("intents_left", MainMenu.intents_left);
								PlayerPrefs.Save();
							   	finish_done = true;
							}
							butstyle.normal.background = (Texture2D)tex_next;
							if (GUI.Button (rect_button_next, "", butstyle)) {
								AndroidManager.GetInstance().CloseBanner();
								showFinishedAlert = 0;
								AudioSource.PlayClipAtPoint (click_clip, transform.position);
								// On the world's last level the next button only shows a toast;
								// otherwise GoToNextLevel runs.
								if(MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]){
									AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("WORLDEND_TIPS"));
								}else{
									GoToNextLevel();
								}
	
							}

							butstyle.normal.background = (Texture2D)tex_levels;
							if (GUI.Button (rect_button_levels, "", butstyle)) {
								AndroidManager.GetInstance().CloseBanner();
								showFinishedAlert = 0;
								AudioSource.PlayClipAtPoint (click_clip, transform.position);
								Application.LoadLevel ("intro_level");
							}
	
							butstyle.normal.background = (Texture2D)tex_restart;
							if (GUI.Button (rect_button_restart, "", butstyle)) {
								AndroidManager.GetInstance().CloseBanner();
								showFinishedAlert = 0;
								AudioSource.PlayClipAtPoint (click_clip, transform.position);
								Application.LoadLevel (Application.loadedLevelName);
							}
							}

							if (GlobalData.WXShareEnable){
							butstyle.normal.background = (Texture2D)tex_wxsharebtn;
							if (GUI.Button(rect_wxsharebtn, "", butstyle)) {
								Debug.Log ("share.....");
								InAppPayments.GoWXShareFunc();
							}
						}
							if (willShowShareTeache) {
								showShareTeache();
							}
						}
						else if (end == 1)
						{
							Debug.Log("过关失败 isShowFailSHLiBao:" + isShowFailSHLiBao);
							levelRecord = MainMenu.currentWorld + "-" + MainMenu.currentLevel;
							Debug.Log("fail level......" + levelRecord);
							// Failure: the ad and the FailLevel report go out once. The gift panel
							// can take over here, and nothing below draws while it is open.
							if (isAd)
							{
								AndroidManager.GetInstance().ShowAD(1);
								Debug.Log("ShowAD......");
								isAd = false;
								Umeng.GA.FailLevel(levelRecord);
							}
							
							if (isShowFailSHLiBao)
							{
								showFailSHLiBao();
							}
							
							if (isShowSHLiBao == 0)
							{
								return;
							}
							

							// A failed level entered from the prop screen first shows the failure
							// tips offer once; its NO button brings back the normal failure panel.
							if(isHasHintUI == 3 && isShowFailedWarnUI == false)
							{
								showFinishedAlert = 0;
								ShowFailedTipsUI();
							}

							if(showFinishedAlert == 1){
								showGameResultBG(_real_rect_pauseBgRect);
								
									MainMenu.showLabel(0, 0, (float)Screen.width, Screen.height * 0.5f, 90, LocaleManager.getLiteral("FAILED_WORDS1"));
									Rect rect_use_hint = MainMenu.GetRealRect(340, 265, 744, 164);
									butstyle.normal.background = (Texture2D)tex_levels;
									if (GUI.Button (rect_button_levels, "", butstyle)) {
										showFinishedAlert = 0;
										AudioSource.PlayClipAtPoint (click_clip, transform.position);
										Application.LoadLevel ("intro_level");
									}
									int fail_times = LevelSelection.GetFaileTimes(MainMenu.currentWorld, MainMenu.currentLevel);
									// Up to 8 failures, outside replays, show a large hint button
									// and a restart button; beyond that the hint is offered with
									// its price and no restart button. A paid hint sets
									// isWillTutorial and reloads, so the next scene plays the
									// solution.
									if (fail_times <= 8 && !LevelSelection.isWillTutorial) {
									butstyle.normal.background = (Texture2D)tex_icon1;
									if (GUI.Button (rect_use_hint, "", butstyle)) {
											showFinishedAlert = 0;
											if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
												end = 0;
												finished = false;
												LevelSelection.coins_manager.SpendPoints(getPropCost(5));
												LevelSelection.isWillTutorial = true;
												Application.LoadLevel (Application.loadedLevelName);
											} else {
												Debug.Log("InAppPayments IsSHGift........");
												InAppPayments.IsSHGift = true;
												Debug.Log("need coins........");
												
												// Without enough coins the gift panel opens through
												// isNeedCoins, or a system tip starts the 2 s
												// delayed callback when UI is off.
												if (AndroidManager.GameUIState_showUI)
												{
													isNeedCoins = true;
												}
												else
												{
													showFinishedAlert = 1;
													InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDCOIN"));
													start_time = Time.realtimeSinceStartup;
													StartCallWaitTimeSHLiBao = true;
												}
										}
									}
									MainMenu.showLabel(Screen.width * 0.02f, Screen.height * 0.24f, (float)Screen.width, Screen.height * 0.5f, 70, LocaleManager.getLiteral("FAILED_WORDS3"));
									butstyle.normal.background = (Texture2D)tex_restart;
									if (GUI.Button (rect_button_restart, "", butstyle) && !LevelSelection.isWillTutorial) {
										showFinishedAlert = 0;
										AudioSource.PlayClipAtPoint (click_clip, transform.position);
										Application.LoadLevel (Application.loadedLevelName);
									}
									} else {
										butstyle.normal.background = (Texture2D)tex_icon1;
										bool hintClicked = GUI.Button (rect_use_hint, "", butstyle);
										MainMenu.showLabel(Screen.width * 0.04f, Screen.height * 0.24f, (float)Screen.width, Screen.height * 0.5f, 70, LocaleManager.getLiteral("FAILED_WORDS2"));
										butstyle.normal.background = (Texture2D)tex_usehint;
										if (GUI.Button (rect_button_usehint, "", butstyle)) {
											hintClicked = true;
										}
										if (hintClicked) {
											showFinishedAlert = 0;
											if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
												end = 0;
												finished = false;
												LevelSelection.coins_manager.SpendPoints(getPropCost(5));
												LevelSelection.isWillTutorial = true;
												Application.LoadLevel (Application.loadedLevelName);
												LevelSelection.RestFaileTimes(MainMenu.currentWorld, MainMenu.currentLevel);
											} else {
												Debug.Log("need coins........");
												if (AndroidManager.GameUIState_showUI)
												{
													isNeedCoins = true;
												}
												else
												{
													showFinishedAlert = 1;
													InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDCOIN"));
													start_time = Time.realtimeSinceStartup;
													StartCallWaitTimeSHLiBao = true;
												}
											}
										}
										// The price label for the solution prop sits next to a
										// gold icon.
										MainMenu.showLabel(rect_button_usehint.x*0.95f, rect_button_usehint.y * 1.12f, rect_button_usehint.width, rect_button_usehint.height, 40, ""+getPropCost(5));
										GUI.DrawTexture(MainMenu.GetRealRect(640, 530, 40, 40), tex_gold);
									}
									// The skip button shows while curPointState is 0, otherwise
									// the next button in its usual rect.
									if (curPointState == 0) {
										butstyle.normal.background = (Texture2D)tex_skip;
									} else {
										butstyle.normal.background = (Texture2D)tex_next;
									}
									Debug.Log ("curPointState"+curPointState);
									// Below the world's unlocked count, an unfinished level asks
									// for the paid skip through alert type 2 and a finished one
									// skips for free; at the unlocked limit only a toast shows.
									if (GUI.Button (curPointState != 0 ? rect_button_next : rect_button_skip, "", butstyle)) {
										if (MainMenu.currentLevel < LevelSelection.LevelsUnlocked[MainMenu.currentWorld]) {
											if (curPointState == 0) {
												createAlert (LocaleManager.getLiteral ("SKIP_HINTWORDS"), 2);
											} else {
												Debug.Log ("next points had opened!!!");
												SkipCurrentPoint();
											}
										} else {
											Debug.Log ("the end......");
											AudioSource.PlayClipAtPoint (click_clip, transform.position);
											AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("WORLDEND_TIPS"));
										}
									}
							}
						}
					} else if (MainMenu.intents_left > 0) {
							// While the run is going and intents remain, any posted tutorial text
							// is drawn.
							showTutorialText ();
					}
				}

		if (ShowCoinOut) {
			buttonstyle.normal.background = (Texture2D)tex_coinOutBg;
			GUI.Box(rect_coinOut, tex_coinOut, buttonstyle);
			if (Time.realtimeSinceStartup - start_time > 2) {
				ShowCoinOut = false;
				if(AndroidManager.GameUIState_showUI){
					isNeedCoins = true;
				}else{
					InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_NEEDCOIN"));
					start_time = Time.realtimeSinceStartup;
					StartCallWaitTimeSHLiBao = true;
				}
			}
		}


			GUI.enabled = true;
			showAlert ();
		}
	}

		/// <summary>
		/// Failure offer inside a group from the warn background. The prop offered is cars (type 4)
		/// whenever the scene has cars, type 3 when it only has color 0 trains, and the solution
		/// (type 5) otherwise. NO restores the normal failure panel; YES pays, stores the prop for
		/// the reload and reloads, or on a shortage starts the coin-out banner.
		/// </summary>
		public virtual void ShowFailedTipsUI()
		{
			buttonstyle.normal.background = (Texture2D)tex_FailedWarnTipsBg;
			GUI.BeginGroup(MainMenu.GetRealRect(237, 120, 906, 522), buttonstyle);

			GUI.DrawTexture(MainMenu.GetRealRect(190, 21, 500, 500), tex_FailedDikuang1light);
			int type = 5;
			Texture propTex = tex_FailedHintProp;
			Texture propTips = tex_FailedHintPropTips;
			Debug.Log("有黑车 hay_fantasmas:" + hay_fantasmas + ",有汽车 hay_coches:" + hay_coches);
			if(hay_fantasmas || hay_coches)
			{
				type = 3;
				propTex = tex_Failedfantasmas;
				propTips = tex_FailedfantasmasTips;
				if(hay_fantasmas && hay_coches)
				{
					int tempType = UnityEngine.Random.Range(0, 2);
					if (tempType == 0)
					{
						type = 4;
						propTex = tex_Failedcoches;
						propTips = tex_FailedcochesTips;
					}
				}
				if(hay_coches){
					type = 4;
					propTex = tex_Failedcoches;
					propTips = tex_FailedcochesTips;
				}
			}

			GUI.DrawTexture(MainMenu.GetRealRect(335, 125, 200, 200), propTex);
			GUI.DrawTexture(MainMenu.GetRealRect(200, 350, 500, 35), propTips);

			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(MainMenu.GetRealRect(240, 410, 150, 80), "", alertstyle))
			{
				showFinishedAlert = 1;
				isShowFailedWarnUI = true;
			}

			alertstyle.normal.background = (Texture2D)tex_play;
			if (GUI.Button(MainMenu.GetRealRect(470, 410, 150, 80), "", alertstyle))
			{
				isShowFailedWarnUI = true;
				Debug.Log("InAppPayments IsSHGift........");
				InAppPayments.IsSHGift = true;
				Debug.Log("isShowFailedWarnUI----------------------");
				int costNumber = getPropCost(type);
				if (LevelSelection.coins_manager.GetPoints() >= costNumber)
				{
					LevelSelection.coins_manager.SpendPoints(costNumber);
					CountMyCoinsNumber = LevelSelection.coins_manager.GetPoints();
					LevelSelection.isFailedChoisePropType = type;
					AudioSource.PlayClipAtPoint(click_clip, transform.position);
					Application.LoadLevel(Application.loadedLevelName);
				}
				else
				{
					LevelSelection.isFailedCloseShop = true;
					start_time = Time.realtimeSinceStartup;
					ShowCoinOut = true;
				}
			}

			GUI.EndGroup();
		}

		/// <summary>
		/// Both stubs run 2 s after a system tip is shown and only log.
		/// </summary>
		public virtual void WaitTimeBuyLEFTLiBao ()
		{
			Debug.Log("WaitTimeBuyLEFTLiBao  1");
		}
		

		
		public virtual void WaitTimeSHLiBao ()
		{
			Debug.Log("WaitTimeSHLiBao  1");
		}
		
		/// <summary>
		/// Star penalty from clicks over the minimum: 0 or fewer extra clicks gives 0, 1 to 2 gives
		/// 1, 3 to 4 gives 2, 5 or more gives 3. With minNum 10 and 13 clicks, subNum 3 returns 2.
		/// </summary>
		public virtual int getSubStarsNumber(int clicksNum, int minNum){
			int subNum = clicksNum - minNum;

			if (subNum == 1 || subNum == 2 )
				return 1;
			else  if (subNum == 3 || subNum == 4 )
				return 2;
			else  if (subNum >= 5 )
				return 3;
			
			return 0;
		}
		
		/// <summary>
		/// Builds the same title set as the win screen, but the RUMEN_TIPS override applies to
		/// world 0 level 1.
		/// </summary>
		public virtual string getSuccessAlertTitle(int starsNum){
			string[] msg_arr = new string[4]{
				LocaleManager.getLiteral ("LEVEL_COMPLETE"),
				"不错!", 
				"很好!", 
				"棒极了!"
			};
			string msg = msg_arr[starsNum];
			if (MainMenu.currentWorld == 0 && MainMenu.currentLevel == 1) {
				msg = LocaleManager.getLiteral ("RUMEN_TIPS");
			}

			return msg;
		}
	private float PlayAddStarClipTime;
	/// <summary>
	/// Star sounds still to play; set to FinishStarNumber on a win.
	/// </summary>
	int PlayTimes = 0;
		/// <summary>
		/// Called for every visible star on each GUI event. The first call plays a star sound at
		/// once; later ones play only when PlayTimes is positive and 0.5 s have passed since the
		/// last timed play.
		/// </summary>
		public virtual void PlayAddStarsClip(){
			if (PlayTimes == FinishStarNumber) {
				PlayTimes -= 1;
				AudioSource.PlayClipAtPoint (addstar_clip, transform.position);
			} else if (PlayTimes != FinishStarNumber) {
				if(PlayTimes > 0) {
					float testTime = Time.realtimeSinceStartup - PlayAddStarClipTime;
					if(testTime > 0.5f ){
						PlayAddStarClipTime = Time.realtimeSinceStartup;
						PlayTimes-=1;
						AudioSource.PlayClipAtPoint(addstar_clip, transform.position);
					}
				}
			}
		}
	/// <summary>
	/// Set by the win screen and cleared only by pressing share, so the share prompt keeps covering
	/// the screen until then.
	/// </summary>
	bool willShowShareTeache = false;

		/// <summary>
		/// Full-screen share prompt. Pressing share stores WXShareTeache so the prompt never
		/// returns, then opens sharing; the arrow bobs beside the button.
		/// </summary>
		public virtual void showShareTeache() {
			Debug.Log("show share teache......");
			GUI.enabled = true;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), tex_teacher_bg);
			buttonstyle.normal.background = (Texture2D)tex_wxsharebtn;
			if (GUI.Button(rect_wxsharebtn, "", buttonstyle)) {
				Debug.Log ("share.....");
				PlayerPrefs.SetInt ("WXShareTeache", 1);
				willShowShareTeache = false;
				GUI.enabled = true;
				InAppPayments.GoWXShareFunc();
			}
			rect_arrow_from = MainMenu.GetRealRect(1150, 570, 90, 90);
			rect_arrow_target = MainMenu.GetRealRect(1180, 570, 90, 90);
			showArrow ();
		}

		/// <summary>
		/// Past the world's last level, worlds 0 to 3 load their final scene by path; other worlds,
		/// and any earlier level, use MainMenu.loadNextLevel.
		/// </summary>
		public virtual void GoToNextLevel() {
			if (MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) {
				if (MainMenu.currentWorld <= 3)			
					Application.LoadLevel (LevelSelection.LevelPath [MainMenu.currentWorld] + "final");
				else {
					MainMenu.loadNextLevel ();
				}
			}else {
				MainMenu.loadNextLevel ();
			}

		}

		/// <summary>
		/// Running HUD: gold, TNT and passenger counters from the right edge leftward, then the
		/// star count. The star shown is FinishStarNumber once set, otherwise 3 minus the current
		/// click penalty.
		/// </summary>
		public virtual void showHUD ()
		{

		Rect rect = new Rect ();

			bool first = true;
		// x_pos is a screen fraction moved left by each shown block, but only passenger labels use
		// it. With only one passenger target the label sits at 0.89 and its icon at 0.85; with a
		// gold target as well, 0.74.
		float x_pos = 1;

		showTopRightBk ();
		if ( this.targetMoney > 0) {
			if (first) {
				x_pos -= 0.15f;
				first = false;
			}
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width * 0.78f, Screen.height * 0.035f, Screen.width * 0.19f, Screen.height * 0.2f, 45, "" + gold_earned + "/" + this.targetMoney);
			rect = MainMenu.GetRealRect (950, 15, 47, 47);
			buttonstyle.normal.background = (Texture2D)tex_gold;
			GUI.Button (rect, "", buttonstyle);
			first = true;
		}
		if (this.has_tnt) {
			if (first) {
				x_pos -= 0.03f;
				first = false;
			}
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width * 0.88f, Screen.height * 0.035f, Screen.width * 0.1f, Screen.height * 0.2f, 45, "" + num_tnt_restantes);
			rect = MainMenu.GetRealRect (1060, 12, 50, 50);
			buttonstyle.normal.background = (Texture2D)tex_bomb;
			GUI.Button (rect, "", buttonstyle);

			first = true;
		}	
			for (int i = 0; i < 4; i++) {
				if (this.targetPassengers [i] > 0) {
						if (first) {
								x_pos -= 0.11f;
								first = false;
						}
				MainMenu.default_anchor = TextAnchor.UpperLeft;
				MainMenu.showLabel(Screen.width * x_pos, Screen.height * 0.035f, Screen.width * 0.1f, Screen.height * 0.2f, 45, "" + passengers_earned [i] + "/" + targetPassengers [i]);
				// Passenger icon height is 4.5% of screen width and its width keeps a 150:230
				// ratio: on a 1280 wide screen 57.6 tall by about 37.6 wide.
				rect = new Rect (Screen.width * (x_pos - 0.04f), Screen.width * 0.002f, Screen.width * (0.045f) * 150/230, Screen.width * 0.045f);
				buttonstyle.normal.background = (Texture2D)tex_passengers [i];
				GUI.Button (rect, "", buttonstyle);
				first = true;
			}
		}
			if (first) {
				x_pos -= 0.11f;
				first = false;
			}
		int realNum = FinishStarNumber != 0 ? FinishStarNumber : 3 - getSubStarsNumber (num_clicks, minClicks);
		if (realNum < 0)
			realNum = 0;
		if (realNum > 3) {
			realNum = 3;
					}
		MainMenu.default_anchor = TextAnchor.UpperLeft;

		MainMenu.showLabel(Screen.width * 0.71f, Screen.height * 0.035f, Screen.width * 0.2f, Screen.height * 0.2f, 45, "" + realNum);

		rect = MainMenu.GetRealRect (845, 15, 47, 47);

			buttonstyle.normal.background = (Texture2D)tex_star;
			GUI.Button (rect, "", buttonstyle);

		}

public virtual void showBGTutorialBottom ()
{
	buttonstyle.normal.background = (Texture2D)tutorial_tex;
	GUI.Box(rect_tutorial_bottom, "", buttonstyle);
}
public virtual void showTeachWords(){
	buttonstyle.normal.background = (Texture2D)tex_teacherwordbg;
	if(MainMenu.currentLevel == 8){
		GUI.Box (MainMenu.GetRealRect (320, 150, 640, 144), "", buttonstyle);
		MainMenu.showLabel (Screen.width * 0.31f, Screen.height * 0.2f, Screen.width * 0.38f, Screen.height * 0.2f, 55,LocaleManager.getLiteral ("TEACH_HINT"));
	}
}

 public virtual void showPropsBG (Rect rect)
{
	buttonstyle.normal.background = (Texture2D)tex_equipbg;
	GUI.Box(rect, "", buttonstyle);
}

 public virtual void showGameResultBG (Rect rect)
{
	buttonstyle.normal.background = (Texture2D)tex_bg;
	GUI.Box(rect, "", buttonstyle);
}

 /// <summary>
 /// Draws the banner piece black at 55% of alpha, then leaves GUI.color white at alpha for the
 /// draws that follow.
 /// </summary>
 public virtual void showBG2 (float alpha)
{
	GUI.color = new Color(0.0f, 0.0f, 0.0f, .55f*alpha);
	buttonstyle.normal.background = (Texture2D)tex_ready;
	GUI.Box(rect_bg2, "", buttonstyle);
	GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
}

 public virtual void showBG3 (float alpha)
{
	GUI.color = new Color(0.0f, 0.0f, 0.0f, .55f*alpha);
	buttonstyle.normal.background = (Texture2D)tex_ready3;
	GUI.Box(rect_bg3, "", buttonstyle);
	GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
}

 /// <summary>
 /// Starts play when an intent remains or forced is true: plays the start sound, applies timeScale,
 /// enters state 1 and resets start_time. Starting from a full intent count also starts the
 /// recovery countdown and fetches the server time. One intent is then spent unless a replay is
 /// running or intents are infinite.
 /// </summary>
 public virtual void startLevel (bool forced)
{
	AndroidManager.GetInstance().ShowBanner(4);
	if(MainMenu.intents_left>0 || forced){
		AudioSource.PlayClipAtPoint (ding_clip, transform.position);
		Time.timeScale = this.timeScale;
		state = 1;
		WorldUpdater.start_time = Time.realtimeSinceStartup;
		// The full-count check runs before the decrement: with a default of 5 and 5 left, the
		// countdown starts and 4 remain.
		if(MainMenu.intents_left == MainMenu.DefaultIntentsLeft){
				if (AndroidManager.SurplusTime == 0 && !solucion_activa) {
				AndroidManager.SurplusTime = MainMenu.RecoveryOneIntentLeftTime;
			}
			getServerDate();
		}
		if(!solucion_activa && MainMenu.intents_left_infinite == 0){
			MainMenu.intents_left = Mathf.Max(MainMenu.intents_left - 1, 0);
			PlayerPrefs.SetInt ("intents_left", MainMenu.intents_left);
			PlayerPrefs.Save ();
		}
	}
}

public virtual void getServerDate(){
	WWW serverTimeRequest = new WWW(GlobalData.ServerDateURL);
	StartCoroutine(WaitForRequestGetServerTime(serverTimeRequest));
}

 /// <summary>
 /// Waits for the request to finish, then stores the server's response text or, on error, local
 /// time in "yyyy-MM-dd H:mm:ss" form under intentsLeftLastTime. OnApplicationPause reads this key
 /// to restore intents.
 /// </summary>
 public virtual IEnumerator WaitForRequestGetServerTime(WWW response) {
	yield return response; 
	if (response.error != null) {
		Debug.Log("WorldUpdater Error:"+response.error);
		MainMenu.intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
	} else {
		MainMenu.intents_left_last_time = response.text;
	}
		if (AndroidManager.SurplusTime <= 0) {
			AndroidManager.SurplusTime = MainMenu.RecoveryOneIntentLeftTime;
		}
	Debug.Log("spend one left, current intents left is:" + MainMenu.intents_left);
	PlayerPrefs.SetString("intentsLeftLastTime", MainMenu.intents_left_last_time);
	PlayerPrefs.Save();
}


	bool show_zbyz_bool = false;

	Texture tex_zbyz_bg;

	Texture tex_zbyz_btn;

	Texture tex_zbyz_close;

	
	Rect rect_zbyz_bg;

	Rect rect_zbyz_btn;

	Rect rect_zbyz_close;

	/// <summary>
	/// Purchase panel drawn only while show_zbyz_bool is set; buying or closing clears the flag.
	/// </summary>
	public virtual void showZBYZ ()
{
	if (!show_zbyz_bool)
		return;
	GUI.DrawTexture(rect_zbyz_bg, tex_zbyz_bg);
		butstyle.normal.background = (Texture2D)tex_zbyz_btn;
	if (GUI.Button(rect_zbyz_btn, "", butstyle))
	{
		Debug.Log("start zbyz.......");
		InAppPayments.requestPurchase(InAppPayments.buy_coins_5);
		show_zbyz_bool = false;
	}
	butstyle.normal.background = (Texture2D)tex_zbyz_close;
	if (GUI.Button (rect_zbyz_close, "", butstyle)) {
		show_zbyz_bool = false;
	}
}

 /// <summary>
 /// With showing_hint set it opens the buy panel once instead. Otherwise READY pulses, or the buy
 /// panel opens on every call when entry is not allowed. A press anywhere below the top tenth of
 /// the screen starts the level, unless click is false or an alert is open.
 /// </summary>
 public virtual void showReadyButton (bool click, float alpha) {
	if(showing_hint){
		showing_hint = false;
		GUI.enabled = true;
		InAppPayments.ShowBuyLeft(true);
	}else{
		// Alpha follows (1+cos(6t))/2, one cycle about every 1.05 s.
		float alpha_ready = (1 + Mathf.Cos(Time.realtimeSinceStartup*6))/2;
		Color c = GUI.color;
		c.a = alpha_ready;
		GUI.color = c;
		
		string msg = "";

		if(MainMenu.isCanEnterPlay){
			msg = LocaleManager.getLiteral ("READY");
		}else{
			InAppPayments.ShowBuyLeft(true);
		}
		MainMenu.default_anchor = TextAnchor.LowerCenter;
		MainMenu.showLabel(0, 0, (float)Screen.width, Screen.height*0.8f, 90,msg);
		c.a = alpha;
		GUI.color = c;

		if (Input.GetMouseButton(0)) {
				if (!click || alert_visible)
						return;
				Rect r = new Rect (0, Screen.height * 0.1f, Screen.width, Screen.height);
			// Input.mousePosition counts y from the bottom, so it is flipped to GUI coordinates
			// before the hit test.
			if (r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
						string t = MainMenu.currentWorld + "-" + MainMenu.currentLevel;
						if (MainMenu.currentWorld == 2 && MainMenu.currentLevel == 3) {
								isMyTeach = true;
						}
						Debug.Log ("start level......" + t);
						startLevel (false);
						Umeng.GA.StartLevel ("World_" + t);
				}
		}

	}
}

	public static void createTutorialText(string t) {
		tutorial_img = null;
		tutorial_text = t;
		tutorial_time = Time.realtimeSinceStartup;
		tutorial_on = true;
	}

	/// <summary>
	/// The image sits left in the tutorial bar, 1% in from its edge, lifted by 20% of the bar
	/// height, with height equal to the bar height and width from the image aspect. For a 144 bar
	/// and a 200x100 image it is 288 wide.
	/// </summary>
	public static void createTutorialText(string t, Texture i) {
		if (i != null) {
			tutorial_img_rect2 = new Rect(tutorial_rect.xMin + tutorial_rect.width * 0.01F, tutorial_rect.yMin - tutorial_rect.height * 0.2F, tutorial_rect.height * 1f * i.width / i.height, tutorial_rect.height*1f);
			tutorial_img_rect2_original = new Rect(tutorial_rect.xMin + tutorial_rect.width * 0.01F, tutorial_rect.yMin - tutorial_rect.height * 0.2F, tutorial_rect.height * 1f * i.width / i.height, tutorial_rect.height*1f);
			tutorial_img = i;
		} else {
			tutorial_img = null;
		}
		tutorial_text = t;
		tutorial_time = Time.realtimeSinceStartup;
		tutorial_on = true;
	}
		
		public static void destroyTutorial() {
			tutorial_on = false;
		}
		
		/// <summary>
		/// Fades the message in over its first second (alpha equals seconds elapsed) and turns it
		/// off after 5 s. The image variant shifts the text right by 10% of the bar.
		/// </summary>
		public static void showTutorialText(){
		if (tutorial_on) {
			tutorial_rect = tutorial_rect_original;
			float seconds = Time.realtimeSinceStartup - tutorial_time;
			if (seconds < 1) {
				Color c = GUI.color;
				c.a = seconds;
				GUI.color = c;
			}
			
			if (seconds > 5)
				tutorial_on = false;

				GUI.DrawTexture (tutorial_rect, tutorial_tex);

			if(tutorial_img != null){
			MainMenu.showLabel(tutorial_rect.x + tutorial_rect.width * 0.1f, tutorial_rect.y, tutorial_rect.width * 0.9f, tutorial_rect.height, 70, tutorial_text);
			GUI.DrawTexture(tutorial_img_rect2, tutorial_img);
			} else {
				if (MainMenu.currentWorld == 0 && MainMenu.currentLevel == 2) {
					tutorial_text = LocaleManager.getLiteral ("TUTORIAL_MODERN_1_01");
				}
				MainMenu.showLabel(tutorial_rect.x, tutorial_rect.y, tutorial_rect.width, tutorial_rect.height, 70, tutorial_text);
			}
		}
	}

	/// <summary>
	/// Shows the recovery countdown while below the default intent count. 125 seconds prints
	/// "2:05". At zero or below it adds one intent, refreshes the entry flags, restarts the
	/// countdown if still below default, and saves the count and a new timestamp. It only reads the
	/// countdown value and does not decrease it.
	/// </summary>
	public virtual void intentsTimer(){
		if (MainMenu.intents_left < MainMenu.DefaultIntentsLeft && AndroidManager.SurplusTime >= 0) {
			int minutes = (int)Mathf.Floor (AndroidManager.SurplusTime / 60);
			int seconds = (int)Mathf.Floor (AndroidManager.SurplusTime - minutes * 60);
			string timeText = minutes + ":" + (seconds < 10 ? "0" : "") + seconds;
			MainMenu.default_anchor = TextAnchor.MiddleLeft;
				MainMenu.showLabel (Screen.width * 0.28f, Screen.width * 0.011f, Screen.width * 0.2f, Screen.width * 0.04f, 50, LocaleManager.getLiteral ("INTENTS_ADD_WORDS", "nivel", timeText));
			if (AndroidManager.SurplusTime <= 0) {
				MainMenu.intents_left += 1;
				MainMenu.isCanEnterPlay = MainMenu.intents_left > 0;
				if (MainMenu.intents_left > 0)
					isShowItensZeroForAlert = true;
				showing_hint = MainMenu.intents_left == 1;
				if (MainMenu.intents_left < MainMenu.DefaultIntentsLeft) {
					AndroidManager.SurplusTime = MainMenu.RecoveryOneIntentLeftTime;
				}
				Debug.Log(MainMenu.intents_left_last_time);
				WWW serverTimeRequest = new WWW(GlobalData.ServerDateURL);
				StartCoroutine(WaitForAddLeftServerTime(serverTimeRequest));
				PlayerPrefs.SetInt ("intents_left", MainMenu.intents_left);
				PlayerPrefs.Save ();
			}
		}
	}

	public virtual IEnumerator WaitForAddLeftServerTime(WWW response) {
		yield return response; 
		if (response.error != null) {
			Debug.Log("WorldUpdater Error:"+response.error);
			MainMenu.intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
		} else {
			MainMenu.intents_left_last_time = response.text;
		}
		Debug.Log(MainMenu.intents_left_last_time);
		PlayerPrefs.SetString("intentsLeftLastTime", MainMenu.intents_left_last_time);
		PlayerPrefs.Save ();
	}

 public virtual void showTopRightBk ()
{
	buttonstyle.normal.background = (Texture2D)tex_rightTopBg;
	GUI.Box(rect_rightTopBg, "", buttonstyle);
}

 public virtual void showTopLeftBk ()
{
	buttonstyle.normal.background = (Texture2D)tex_leftTopBg;
	GUI.Box(rect_leftTopBg, "", buttonstyle);
}

/// <summary>
/// Two-digit levels start slightly further left.
/// </summary>
public virtual void showCheckPoints(){
	MainMenu.default_anchor = TextAnchor.UpperLeft;
	if (MainMenu.currentLevel > 9) {
		MainMenu.showLabel (Screen.width * 0.015f, Screen.height * 0.035f, rect_bg2.width, rect_bg2.height * 0.8f, 50, LocaleManager.getLiteral ("NIVEL_NUMBER", "nivel", "" + MainMenu.currentLevel));
	} else {
		MainMenu.showLabel (Screen.width * 0.02f, Screen.height * 0.035f, rect_bg2.width, rect_bg2.height * 0.8f, 50, LocaleManager.getLiteral ("NIVEL_NUMBER", "nivel", "" + MainMenu.currentLevel));
	}
}

 /// <summary>
 /// Runs intentsTimer first, so recovery is checked only while this bar draws. It shows the intent
 /// count or the infinite text; the buy button does nothing during the guided teach.
 /// </summary>
 public virtual void showIntents ()
{
	intentsTimer ();
		GUI.DrawTexture (intents_rect, tex_intent_yes, ScaleMode.StretchToFill);
	MainMenu.default_anchor = TextAnchor.MiddleLeft;
	string intentRes;
			if (MainMenu.intents_left_infinite == 1)
				intentRes = LocaleManager.getLiteral ("INTENTS_LEFT_INFINITE");
			else
				intentRes = LocaleManager.getLiteral ("INTENTS_WORD", "nivel", "" + MainMenu.intents_left);
	MainMenu.showLabel (Screen.width * 0.12f, Screen.height * 0.023f, Screen.width * 0.2f, Screen.width * 0.04f, 50, intentRes);
		buttonstyle.normal.background = (Texture2D)tex_buyintentsleftbtn;
	if (GUI.Button(rect_button_buyintentsleft, "", buttonstyle))
	{
		if(state == 4){
			Debug.Log("正在教学中.....");
		}else{
			Debug.Log("buy intents intentsleft");
			InAppPayments.ShowBuyLeft(true);
		}
	}
}

	public virtual int getPropCost(int type) {
		return LevelSelection.PropCost [type];
	}

	/// <summary>
	/// 3x2 grid at width 219: props 0, 1, 2 on the top row at x 240, 530, 820; props 3, 5, 4 on the
	/// bottom row. Unknown types return an empty rect.
	/// </summary>
	public virtual Rect getPropRect(int type) {
	Rect rect = new Rect ();
		float icon_width = 219f;
		float icon_height = icon_width;

		switch (type) {
			case 0:
			rect = MainMenu.GetRealRect(240, 160, icon_width, icon_height);
			break;
			case 1:
			rect = MainMenu.GetRealRect(530, 160, icon_width, icon_height);
			break;
			case 2:
			rect = MainMenu.GetRealRect(820, 160, icon_width, icon_height);
			break;
			case 3:
			rect = MainMenu.GetRealRect(240, 380, icon_width, icon_height);
			break;
			case 4:
			rect = MainMenu.GetRealRect(820, 380, icon_width, icon_height);
			break;
			case 5:
			rect = MainMenu.GetRealRect(530, 380, icon_width, icon_height);
			break;
			default:
			break;
		}

		return rect;
	}

	/// <summary>
	/// Keeps the speed props exclusive: slots 0 to 2 clear, then the chosen one sets. Types above 2
	/// are rejected.
	/// </summary>
	public virtual void selectSpeedControl(int type) {
		if(type > 2) {
			Debug.Log("type 类型有误  不能大于2");
			return;
		}
		selectedProps [0] = 0;
		selectedProps [1] = 0;
		selectedProps [2] = 0;
		selectedProps [type] = 1;
	}
	
	public virtual void selectRemoveCars() {    
		coches_eliminados = true;
		selectedProps[4] = 1;
	}
	
	
	/// <summary>
	/// Disables every car and clears the stored prop 4 purchase.
	/// </summary>
	public virtual void removeAllCars() {
		foreach (GameObject car in respawns_cars)
		{
			car.SetActive(false);
			delBuyProps(4);
		}
	}
	
	public virtual void selectRemoveBlackCars() {
		fantasmas_eliminados = true;
		selectedProps[3] = 1;
	}
	
	/// <summary>
	/// Disables every tagged train with color 0 and clears the stored prop 3 purchase.
	/// </summary>
	public virtual void removeAllBlackCars() {
		fantasmas_eliminados = true;
		foreach (GameObject Player in respawns)
		{
			TrainMovement TM = Player.GetComponent<TrainMovement>();
			if(TM.color == 0){
				Debug.Log("respawn.name:" + Player.name);
				Player.SetActive(false);
				delBuyProps(3);
			}
		}
	}
	
	public virtual void saveBuyProps(int type) {
		PlayerPrefs.SetInt(localStoreSelectedPropsKey[type], 1);
		PlayerPrefs.Save();
	}
	
	public virtual void delBuyProps(int type) {
		PlayerPrefs.SetInt(localStoreSelectedPropsKey[type], 0);
		PlayerPrefs.Save();
	}

		/// <summary>
		/// One speed entry per block of six levels: levels 1 to 6 use index 0, 7 to 12 index 1, 13
		/// index 2.
		/// </summary>
		public virtual float getTrainNormalSpeed(){
			return LevelSelection.TrainNormalSpeed[(MainMenu.currentLevel - 1)/6];
	}
	
	/// <summary>
	/// Prop panel for state 3. The background grows when removal props are offered, and buttons
	/// only draw when LevelSelection.usesCoins is set. A paid speed pick selects and stores it;
	/// removal picks set their flag and store it; the solution pick sets isWillTutorial, so the
	/// next pass plays the solution.
	/// </summary>
	public virtual void showCanUseProps() {
		if(hay_fantasmas || hay_coches){
			rect_propsBg = MainMenu.GetRealRect(128, 90, 1024, 550);
		}

		showPropsBG (rect_propsBg);
	if (LevelSelection.usesCoins) {
		int result;
			result = showButtonIAP_China (0, timeScale != 1, false);
			if (result > 0) {
				if (result  == 1) {
					//usa power para reducir velocidad
					Debug.Log ("减速2........");
					if(MainMenu.intents_left >= 0){
						selectSpeedControl(0);
						saveBuyProps(0);
						Umeng.GA.Use("000", 1, 4000);
					}
				}
			}

			result = showButtonIAP_China (1, timeScale != 1, false);
			if (result > 0 ) {
				if (result == 1){ 
					//usa downspeed para ir mas despacio
					Debug.Log ("减速1......");
					if(MainMenu.intents_left >= 0){
						selectSpeedControl(1);
						saveBuyProps(1);
						Umeng.GA.Use("001", 1, 2000);
					}
				}
			}


			result = showButtonIAP_China (2, timeScale != 1, false);
			if (result > 0) {
				if (result == 1){ 
					//usa speed normal para ir a velocidad normal
					Debug.Log ("常速......");
					if(MainMenu.intents_left >= 0){
						selectSpeedControl(2);
						saveBuyProps(2);
						Umeng.GA.Use("002", 1, 0);
					}
				}
			}

			if (hay_fantasmas) {
				result = showButtonIAP_China (3, fantasmas_eliminados, false);
				if (result > 0) {
					if (result  == 1) {
						fantasmas_eliminados = true;
						selectedProps[3] = 1;
						saveBuyProps(3);
						Umeng.GA.Use("003", 1, 6000);
					}
				}
			}
			
			if (hay_coches) {
				//usa carremove para quitar coches
				result = showButtonIAP_China (4, coches_eliminados, false);
				if (result > 0) {
					if (result  == 1) {

						coches_eliminados = true;
						selectedProps[4] = 1;
						saveBuyProps(4);
						Umeng.GA.Use("004", 1, 6000);
					}
				}
			}
			
			result = showButtonIAP_China (5, solucion_activa, false);
			if (result > 0) {
				if (result == 1) {
					LevelSelection.isWillTutorial = true;
					Umeng.GA.Use("005", 1, 5000);
				}
			}
			
		}

	}
	
	/// <summary>
	/// Tip bar under the prop grid: the hint tip by default, the speed demo on level 7, the car tip
	/// whenever cars exist, and the color 0 train tip when only those exist.
	/// </summary>
	public virtual void showPropsTips(){
		buttonstyle.normal.background = (Texture2D)tex_coinOutBg;
		Texture hintTempTex = tex_hintPropTips;
		if(MainMenu.currentLevel == 7) {
			hintTempTex = tex_downDemo;
		}
		if(hay_fantasmas || hay_coches){
			hintTempTex = tex_fantasmasTips;
			if(hay_fantasmas && hay_coches)
			{
				int tempType = UnityEngine.Random.Range(0, 2);
				if (tempType == 0)
				{
					hintTempTex = tex_cochesTips;
				}
			}
			if(hay_coches)
			{
				hintTempTex = tex_cochesTips;
			}
		}
		buttonstyle.normal.background = (Texture2D)hintTempTex;
		GUI.Box(MainMenu.GetRealRect(180, 642, 872, 75), "", buttonstyle);
	}	
	
	

	
	public virtual void awardLevelStars(int num) {
		this.awarded_stars = num;
		this.awarded_stars_time = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// The coins go into the coin manager at once; the shown total catches up later in showCoins.
	/// </summary>
	public virtual void awardLevelCoins(int num) {
		this.awarded_coins = num;
		this.awarded_coins_time = Time.realtimeSinceStartup;
		LevelSelection.coins_manager.AwardPoints(awarded_coins);
	}
	
	public virtual void showShopButton() {
		butstyle.normal.background = (Texture2D)tex_shopButton;
		if(GUI.Button(rect_shopButton, "", butstyle)) {
				if(state == 4){
					Debug.Log("正在教学中.....");
				}else{
					AudioSource.PlayClipAtPoint (click_clip, transform.position);
					InAppPayments.ShowStore();
				}
		}
	}

	/// <summary>
	/// Coin bar with star and coin totals plus the award animations. Each "+N" rises from 20% of
	/// screen height to the top over 3 s, grows in font size, wobbles sideways, and fades from 2.5
	/// s (alpha 0.5 at 2.75 s). After 3 s the shown total counts up one per call until it matches,
	/// then the award clears.
	/// </summary>
	public virtual void showCoins ()
{
	Rect r;
		float x_pos = 0.65f;
	if (!LevelSelection.usesCoins)
		return;

	showTopRightBk ();

	r = MainMenu.GetRealRect (845, 15, 47, 47);
	GUI.DrawTexture (r, tex_star, ScaleMode.StretchToFill);
	MainMenu.default_anchor = TextAnchor.UpperLeft;
	MainMenu.showLabel(Screen.width * 0.71f, Screen.height * 0.035f, Screen.width * 0.2f, Screen.height * 0.2f, 45, MainMenu.formatNumber (""+CountEarnStarsNumber));

	r = MainMenu.GetRealRect (960, 15, 47, 47);
	GUI.DrawTexture (r, tex_gold, ScaleMode.StretchToFill);
	MainMenu.default_anchor = TextAnchor.UpperLeft;
	MainMenu.showLabel(Screen.width * 0.79f, Screen.height * 0.035f, Screen.width * 0.2f, Screen.height * 0.2f, 45, MainMenu.formatNumber (""+CountMyCoinsNumber));

	butstyle.normal.background = null;
	
		if (awarded_coins > 0) {
				float time = Time.realtimeSinceStartup - awarded_coins_time;
				float alpha = 1;
			if (time > 2.5f) {
						alpha = (3 - time) * 2;
						Color c = GUI.color;
						c.a = alpha;
						GUI.color = c;
				}

			MainMenu.default_anchor = TextAnchor.UpperCenter;
			MainMenu.default_color = Color.red;
			MainMenu.showLabel(Screen.width * (0.7f + 0.01f * Mathf.Cos (time*10)), Screen.height * 0.2f - Screen.height * 0.2f*(time/3), Screen.width * 0.2f, Screen.height * 0.2f, 30 + 60*time/3, "+" + MainMenu.formatNumber (""+awarded_coins));

				Color full = GUI.color;
				full.a = 1;
				GUI.color = full;

			if (time > 3) {
					if (CountMyCoinsNumber < LevelSelection.coins_manager.GetPoints ()) {
						CountMyCoinsNumber++;
					} else {
						awarded_coins = 0;
					}
			}
			}

			if (awarded_stars > 0) {
				float time = Time.realtimeSinceStartup - awarded_stars_time;
				float alpha = 1;
				if (time > 2.5f) {
						alpha = (3 - time) * 2;
						Color c = GUI.color;
						c.a = alpha;
						GUI.color = c;
				}
				MainMenu.default_anchor = TextAnchor.UpperCenter;
				MainMenu.default_color = Color.red;
		MainMenu.showLabel(Screen.width * (x_pos - 0.1f + 0.01f * Mathf.Cos (time*10)), Screen.height * 0.2f - Screen.height * 0.2f*(time/3), Screen.width * 0.2f, Screen.height * 0.2f, 60 + 30*time/3, "+" + MainMenu.formatNumber (""+awarded_stars));

				Color full = GUI.color;
				full.a = 1;
				GUI.color = full;
			if (time > 3){
				if(CountEarnStarsNumber < AndroidManager.GetInstance().countCurrentWorldEarnedStars()){
					CountEarnStarsNumber++;
				}else{
						awarded_stars = 0;
					}
				}
			}
	}

		/// <summary>
		/// On resume, restores intents from the time since the stored timestamp. If the recovery
		/// time were 600 s and 1500 s had passed: 2 intents come back, capped at the default, with
		/// a remainder of 300, so the countdown is set to 300 while still below the default.
		/// </summary>
		public virtual void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == false) {
			Debug.Log("############# " + pauseStatus);
			string now = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
			string lastTime = PlayerPrefs.GetString("intentsLeftLastTime", "");
			double timeDiffSeconds = System.DateTime.Parse(now).Subtract(System.DateTime.Parse(lastTime)).TotalSeconds;
			int recoveryIntentsLeft = (int)(timeDiffSeconds / MainMenu.RecoveryOneIntentLeftTime);
			int timeLeftByDiff = (int)(timeDiffSeconds % MainMenu.RecoveryOneIntentLeftTime);
			if (recoveryIntentsLeft >= 1) {
				if (MainMenu.intents_left + recoveryIntentsLeft > MainMenu.DefaultIntentsLeft) {
					MainMenu.intents_left = MainMenu.DefaultIntentsLeft;
				} else {
					MainMenu.intents_left += recoveryIntentsLeft;
				}
				PlayerPrefs.SetInt("intents_left", MainMenu.intents_left);
				PlayerPrefs.SetString("intentsLeftLastTime", now);
				PlayerPrefs.Save();
			}
			if (MainMenu.intents_left < MainMenu.DefaultIntentsLeft) {
				AndroidManager.SurplusTime = MainMenu.RecoveryOneIntentLeftTime - timeLeftByDiff;
			}
		}
	}

		/// <summary>
		/// Targets the first colored, non-wagon train that has arrived; goToTrain ignores a null
		/// target.
		/// </summary>
		public virtual void cameraWin() {
			Debug.Log ("WorldUpater cameraWin()");
				GameObject train = null;

				foreach (GameObject Player in respawns) {
						TrainMovement TM = Player.GetComponent<TrainMovement> ();
						if (TM.color > 0 && !TM.is_wagon && TM.finalizado) {
								train = Player;
								break;
						}
				}
				goToTrain (train);
		}
		
		/// <summary>
		/// Starts the camera flight once per level toward the midpoint between camera and train.
		/// Camera at (0,20,0) and train at (10,0,0) gives (5,10,0). Later calls are ignored while
		/// finished_level is set.
		/// </summary>
		public virtual void goToTrain(GameObject train) {
			if (train == null || finished_level)
				return;
			finished_level = true;
			finished_level_train = train;
			finished_level_time = Time.time;
			finished_level_fov = Camera.main.fieldOfView;
			finished_level_start = transform.position;
			finished_level_end = (transform.position + train.transform.position) * 0.5f;
		}
		
		public virtual void Main () {
		}
}

/*
 * Runs the main menu scene as an immediate-mode GUI state machine. It covers the login/info
 * screen, daily login gifts, the title menu, the sliding world carousel, the level grid, the
 * coin-unlock screens, credits, help and about pages, plus a modal alert used for downloads,
 * purchases and exit. The static `state`, `last_state` and `time_start` choose what `OnGUI` draws
 * each frame and drive cross-fade and slide transitions between screens. `Update` handles the Back
 * key and swipe snapping for the carousel. Lives ("intents") regenerate over time from timestamps
 * saved in PlayerPrefs, checked against server time when it can be fetched. Level progress lives
 * in PlayerPrefs keys of the form `LevelComplete_<world>_<level>`, where 0 means unplayed, -1
 * opened but unplayed, and n ≥ 1 means completed with n-1 stars.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

[Serializable]
public partial class MainMenu : MonoBehaviour {
	Texture	tex_mute, tex_unmute;
	Texture	tex_facebook, tex_twitter, tex_gplus;
	Texture tex_playbg, tex_alertbg, tex_about,tex_aboutBtn, tex_rankBtn,tex_exchangeBtn;
	Texture tex_help,tex_helpBtn,tex_logo;
	Texture tex_next, tex_play, tex_addcoins, tex_no;
	Texture tex_preview, tex_candau, tex_noresource;
	Texture tex_lite,tex_full_version,tex_1_era,tex_2_eras,tex_delock,tex_Ok,tex_Cancle,tex_get_free,tex_unlock,tex_recover,tex_coins,tex_new_levels;
	Texture tex_gameInfo,tex_loginGame;
	Rect rect_gameInfo,rect_loginGame;
	
	Texture tex_ready3;
	string gameTipsWords;
	Texture tex_gameTipsBg;
	Rect rect_gameTipsBg;
	Rect rect_button_mute, rect_button_info;
	Rect rect_button_about, rect_button_rank,rect_button_help;
	Rect rect_button_gplus,rect_button_game_center, rect_button_game_services, rect_button_achievements, rect_button_leaderboards, rect_button_logout;
	float rect_button_game_services_main_w, rect_button_game_services_main_h, rect_button_game_services_main_x, rect_button_game_services_main_y;
	Rect rect_button_play,rect_logo;
	Rect rect_next;
	Rect rect_preview;
	Rect rect_ok,rect_no;
	Rect rect_levels,rect_lite,rect_full_version,rect_full,rect_renmetra,rect_welcome;
	GUIStyle buttonstyle;
	GUIStyle playbuttonstyle,logostyle;
	int audio_active;
	/// <summary>
	/// Current screen: 0 info/login, 1 first menu frame or daily gift, 2 main menu, 3 world
	/// carousel, 4 level grid, 5 and 6 preview, 7 coin purchase, 8 unlock proposal, 9 credits
	/// running, 10 credits start, 11 help, 12 about. It is static, so it survives scene reloads and
	/// `Start` can tell a return from a level (state &gt; 0).
	/// </summary>
	static int state;
	/// <summary>
	/// Screen shown before the current one. `OnGUI` reads it to decide which old screen slides out
	/// during the first half second of a transition.
	/// </summary>
	static int last_state;
	/// <summary>
	/// Real time at which the current transition began. Transitions and the one-second Back-key
	/// guard in `Update` measure from it, so each state change that should animate resets it.
	/// </summary>
	static float time_start;
	Texture[] tex_worlds;
	float bw, bh, bm2, bm3;
	/// <summary>
	/// `bm` is the gap between carousel cards and `bw_w` their page width. They are static so the
	/// static `loadNextLevel` can compute a scroll target; `drawLevelSelection` overwrites `bm`
	/// with its own grid gap.
	/// </summary>
	static float bm, bw_w;
	Texture tex_level_complete,tex_level_blocked,tex_level_blocked_grey,tex_star,tex_backbutton;
	Rect rect_level, rect_star, rect_button_back;
	Rect rect_alertBg;
	Rect rect_bg;
	Rect rect_bg3;
	Texture tex_renmetra;
	/// <summary>
	/// Set to the world being moved to when progression advances to the next world; only written in
	/// this class.
	/// </summary>
	static int unlocking_level = -1;
	GUIStyle levelbuttonstyle,starstyle;
	Texture tex_sentill;
	Texture tex_welcome;
	/// <summary>
	/// 1-based level chosen in the grid; while above 0, `drawLevelSelection` runs its two-second
	/// fade before loading the level.
	/// </summary>
	int next_level;
	float next_level_time;
	
	/// <summary>
	/// Zero-based world and one-based level that `loadLevel` and `loadNextLevel` use to build the
	/// scene name; public and static so gameplay scenes can read them after this menu is unloaded.
	/// </summary>
	public static int currentWorld, currentLevel;
	/// <summary>
	/// Carousel horizontal offset in pixels (settled part) and the live drag delta; static so the
	/// carousel reopens where it was left.
	/// </summary>
	static float scrollOffset, scrollCurrent;
	bool scrolling;
	float scrollStart;
	/// <summary>
	/// Pixel offset the carousel eases towards after a swipe is released, always a whole number of
	/// pages.
	/// </summary>
	static float scrollDest;
	/// <summary>
	/// Page index (0 or negative) the carousel last snapped to; swipes move at most one page from
	/// it.
	/// </summary>
	float lastCw;
	
	AudioClip click_clip,error_clip;

	/// <summary>
	/// Alert overlay state shared by all the static helpers. `alerta_buttons` switches from the
	/// single "next" button to a two-button choice, and the `mERA_*` flags pick which choice
	/// `showAlertaWindow` draws.
	/// </summary>
	private static bool alerta_visible=false;
	private static string alerta_text;
	public static bool alerta_buttons=false;
	public static bool alerta_buttons_Buy=false;
	public static bool mERA_buttons=false;
	public static bool mERA_buttons_Buy=false;
	public static bool mERA_buttons_buyIntents=false;
	public static bool mERA_buttons_openAll=false;
	public static bool mERA_buttons_openLeft=false;
	public static bool mERA_buttons_openRight=false;
	/// <summary>
	/// Which expansion download the "download needed" alert starts: 1 to 4 load the download scenes
	/// 0 to 3; only read while `mERA_buttons` is set.
	/// </summary>
	public static int mERA_State=0;
	/// <summary>
	/// These two hold boxed booleans and are read through `Convert.ToBoolean`, which yields false
	/// while they are still null.
	/// </summary>
	static object mERA_buttons_buycoins;
	static object mERA_buttons_unlockworld;
	/// <summary>
	/// Outcome of the last two-button alert (true for the confirm button), read by the exit flow in
	/// `drawMainMenu`.
	/// </summary>
	private static bool alerta_result;
	private static bool alerta_waiting;

	private object rect_openNewWorld_alertBg;
	
	public static int	WillOpenWorldIndex = 0;

	/// <summary>
	/// Set once the level-start fade has finished, so `preloadLevel` is requested only on the first
	/// frame after the two seconds pass.
	/// </summary>
	bool all_black;
	/// <summary>
	/// Once a level is starting, the level grid loop stops drawing buttons so no second level can
	/// be picked.
	/// </summary>
	bool is_changingScene;
	/// <summary>
	/// True while the exit-confirmation alert is pending; `drawMainMenu` checks it after the alert
	/// closes to either quit or resume.
	/// </summary>
	public static bool waiting_result = false;
	public static bool open_allpoints;
	
	/// <summary>
	/// Static, so the first-run setup in `Start` happens once per process even though the menu
	/// scene is reloaded after each level.
	/// </summary>
	static bool fistTime = true;
	static bool show_preview_full;
	public static bool world_unlocked;
	int world_selected_to_purchase = -1;

	static bool promo_shown;
	public static bool isCanEnterPlay;
	
	Texture txtBanner;
	Rect rectBanner;
	Rect rectTextBanner;
	int correctInit;

	/// <summary>
	/// Maximum number of lives (starts at 30). One life is regained every
	/// `RecoveryOneIntentLeftTime` seconds (600, ten minutes) until that cap is reached.
	/// </summary>
	public static int DefaultIntentsLeft = 30;
	public static int RecoveryOneIntentLeftTime = 600;
	/// <summary>
	/// Timestamps in the "yyyy-MM-dd H:mm:ss" form: the previous regeneration time loaded from
	/// PlayerPrefs and the current one from the server or device clock.
	/// </summary>
	public static string old_intents_left_last_time = string.Empty;
	public static string intents_left_last_time = string.Empty;
	public static string MyPlayerName = string.Empty;
	/// <summary>
	/// `showLabel` reads these for one call and then restores MiddleCenter and white, so a caller
	/// must set them right before each label it wants styled.
	/// </summary>
	public static TextAnchor default_anchor = TextAnchor.MiddleCenter;
	public static Color default_color = Color.white;
	
	static string mile_separator;
	
    Texture tex_wxsharebtn;
    Rect rect_wxsharebtn;

	Texture tex_info;
	Rect rect_info;
	Texture tex_xy;
	Rect rect_xy;
	Texture tex_zc;
	Rect rect_zc;

	string obbPath = GlobalData.LoadOBBPath;
	string obbPathmnt = GlobalData.LoadOBBPathmnt;
	string obb0 = GlobalData.OBBName0;
	string obb1 = GlobalData.OBBName1;
	string obb2 = GlobalData.OBBName2;
	string obb3 = GlobalData.OBBName3;
	object mainpath0;
	object mainpath1;
	object mainpath2;
	object mainpath3;
	object expPath;
	GUIStyle butstyle;
	Texture tex_leftTopBg,tex_rightTopBg;
	Rect rect_rightTopBg,rect_leftTopBg;
	Texture tex_gold,tex_shopButton;
	Rect rect_shopButton;
	Texture tex_exchangecode;
	Rect rect_exchangecode;
	string str_exchangecode = string.Empty;

	public static bool isShowPlayerRank;
	Texture tex_pRank_bg;
	Rect rect_pRank_bg;

    Texture tex_tllibaobg_18RMB, tex_tllibaobg_30RMB;
    int TLLiBaoType = 1;

    Texture tex_shlibaobg,tex_shlibaobg_28RMB;
    Rect rect_shlibaobg,rect_quxiao,rect_buchong;
    bool isShowSHLiBao=false,isShowEnterSHLiBao = true;
    /// <summary>
    /// Which entry opened the bundle offer: 1 from the store, 2 from the menu entry offer, 3 from
    /// the exit path. It decides what cancel does and which product id buy sends.
    /// </summary>
    int ShowSHLiBaoCode=0;

	/// <summary>
	/// Current lives; `intents_left_infinite` equal to 1 shows an unlimited label instead of the
	/// count.
	/// </summary>
	public static int intents_left = 0;
	public static int intents_left_infinite = 0;
	Rect intents_rect;
	Texture tex_intent_no,tex_intent_yes,tex_buyintentsleftbtn;
	Rect rect_button_buyintentsleft;
	/// <summary>
	/// Per world: 3 when the player's earned stars reach `GlobalData.FreeOpenWorldStars`, otherwise
	/// 1. `getNewWorldId` treats 3 on the previous world as "next world reachable".
	/// </summary>
	int[] WorldHadStarsNumber;

	bool IsShowDayGift = false;
	Texture tex_hadGetIcon;
	Rect rect_allGifts;
	Rect[] rect_hadGetIcon;
	Texture[] tex_gifticons;
	Texture tex_logingift_bg;
	Rect rect_logingift_bg;
	Texture tex_getgift_btn;
	Rect rect_getgift_btn;
	/// <summary>
	/// Number of daily gifts already claimed, 0 to 7; it indexes both the gift icons and the coin
	/// table in `getTodayGift`.
	/// </summary>
	int HadGetGiftTimes = 0;
	int UnDiaplayTime;
	public static bool firstStart;
	
	
	bool isBannerShow = false,isBannerShow_2=false;

	Rect rect_dialog_close,rect_dialog_btn1;
	Texture tex_dialog_close,tex_dialog_buy1;

	/// <summary>
	/// Guards the exit call so the quit request in `drawMainMenu` fires only once per confirmed
	/// exit; `closeAlerta` re-arms it.
	/// </summary>
	bool isClose = true;

	/// <summary>
	/// Screen size divided by the base layout size, filled in `Start` and used by `GetRealRect`.
	/// </summary>
	static float m_fScaleWidth;
	static float m_fScaleHeight;

	/// <summary>
	/// Credits roll state: `current` is the title/credit pair shown, `next` the one to show after
	/// the tween, `anim_alpha` the fade driven by iTween callbacks.
	/// </summary>
	float credits_time;
	string[] titles;
	string[] credits;
	float anim_pos;
	float anim_alpha;
	int current;
	int next;

	/// <summary>
	/// Shared label style, created lazily by the first `showLabel` call; its font size is fixed at
	/// that first call and later sizes are applied through the GUI matrix.
	/// </summary>
	public static GUIStyle textstyle;
	
	public MainMenu() : base()
	{
		// FPS sample window in seconds used by `Update`.
		updateInterval = 1.0f;
		// Localisation keys for credit headings, paired by index with `credits`; the empty entries
		// show a credit line without a heading.
		titles = new String[] {
			"",  
			@"GAME_DESIGN", 
			@"PROGRAMMING", 
			@"2D_ART", 
			@"3D_art", 
			@"SOUND_EFFECTS", 
			@"MUSIC", 
			@"QA_TESTERS", 
			@"MARKETING", 
			@"COMMUNITY_SUPPORT",
			@"", 
			@"" };
		// Credit lines, one per title; some are localisation keys and others are passed to
		// `getLiteral` as literal text.
		credits = new String[] { 
			@"RENMETRA_PRODUCTION", 
			@"Tom Ashby & Ned Corlan", 
			@"Ned Corlan, Ray Dunmore, Ivo Pelham & Lev Harrow", 
			@"Otto Brenn", 
			@"Gus Tarvel", 
			@"Hal Maddox", 
			@"Hal Maddox", 
			@"Eli Stroud, Kip Lowell & Ada Quill", 
			@"Finn Ravel", 
			@"Ada Quill?& Nora Vell", 
			@"POWERED_UNITY", 
			@"2012 Sample Games" };
	}
	
	
	/// <summary>
	/// Opens every level of `currentWorld` that is still unplayed (0) by writing -1. Completed
	/// levels keep their star values. The shop-unlock flag `isHadZbyz` is then stored.
	/// </summary>
	public static void OpenAllPoints() {
		open_allpoints = false;
		int i;
		// Walks the world's level count from `LevelSelection`; keys are 1-based, so i = 0 writes
		// `LevelComplete_<world>_1`.
		for (i = 0; i < LevelSelection.LevelCount[currentWorld]; i++) {
			int stateTemp = PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + (i + 1), 0);
			if (stateTemp == 0)
				PlayerPrefs.SetInt("LevelComplete_" + currentWorld + "_" + (i + 1), -1);
		}
		PlayerPrefs.SetInt("isHadZbyz", 1);
		
	}

	/// <summary>
	/// Same as the parameterless version, but opens only a fixed prefix: "left" opens levels 1 to
	/// 11, any other string opens levels 1 to 23.
	/// </summary>
	public static void OpenAllPoints(string loc) {
		open_allpoints = false;
		int i;
		int leftLevelNum = loc == "left" ? 11 : 23;
		Debug.Log("levelNUM:" + leftLevelNum); 
		for (i = 0; i < leftLevelNum; i++) {
			int stateTemp = PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + (i + 1), 0);
			Debug.Log("stateTemp:" + stateTemp); 
			if (stateTemp == 0)
				PlayerPrefs.SetInt("LevelComplete_" + currentWorld + "_" + (i + 1), -1);
		}
		PlayerPrefs.SetInt("isHadZbyz", 1);
		
	}

	/// <summary>
	/// Opens levels 1 to `loc` of the current world; `loc` of 0 or less opens nothing but still
	/// sets the flag.
	/// </summary>
	public static void OpenAllPoints(int loc) {
		open_allpoints = false;
		int i;
		for (i = 0; i < loc; i++) {
			int stateTemp = PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + (i + 1), 0);
			if (stateTemp == 0)
				PlayerPrefs.SetInt("LevelComplete_" + currentWorld + "_" + (i + 1), -1);
		}
		PlayerPrefs.SetInt("isHadZbyz", 1);
	}

	/// <summary>
	/// Shows an alert with the given text on the next `OnGUI`. Callers set the button flags after
	/// this call, because it leaves them unchanged.
	/// </summary>
	public static void createAlerta(string text)
	{
		alerta_text = text;
		alerta_visible = true;
	}
	

	/// <summary>
	/// Hides the alert and clears every button mode back to the plain "next" button, so the next
	/// `createAlerta` starts from a clean state unless flags are set again.
	/// </summary>
	public virtual	void closeAlerta()
	{
		alerta_visible = false;
		alerta_buttons = false;
		alerta_buttons_Buy = false;
		mERA_buttons = false;
		mERA_buttons_Buy = false;
		mERA_buttons_openAll = false;
		mERA_buttons_buyIntents = false;
		mERA_buttons_buycoins = false;
		mERA_buttons_unlockworld = false;
		mERA_State = 0;
        isClose = true;
	}


	/// <summary>
	/// Draws the alert background and text, then a full-screen transparent `GUI.Window` whose
	/// callback holds the buttons. This keeps the buttons clickable after `OnGUI` has disabled the
	/// GUI behind the alert.
	/// </summary>
	public virtual void showAlerta()
	{
		if(alerta_visible)
		{
			GUI.enabled = true;
			buttonstyle.normal.background = (Texture2D)tex_alertbg;
			// The world-unlock alert uses a wider box (650 vs 604 base units) and a wider text
			// area.
			if(Convert.ToBoolean(mERA_buttons_unlockworld))
			   GUI.Box((Rect)rect_openNewWorld_alertBg, string.Empty, buttonstyle);
			else
			   GUI.Box(rect_alertBg, string.Empty, buttonstyle);

			if(Convert.ToBoolean(mERA_buttons_unlockworld))
				showLabel(Screen.width*0.27f, Screen.height*0.26f, Screen.width*0.48f, Screen.height*0.3f, 70, alerta_text);
			else
				showLabel(Screen.width*0.29f, Screen.height*0.26f, Screen.width*0.42f, Screen.height*0.3f, 70, alerta_text);
			// The style is cleared so the full-screen window itself draws no background.
			buttonstyle.normal.background = null;
			GUI.Window (0, new Rect(0,0,Screen.width,Screen.height),showAlertaWindow,string.Empty,buttonstyle);
		}
	}
	
	/// <summary>
	/// Window callback that draws the alert buttons. Branch order sets priority: without
	/// `alerta_buttons` only "next" is shown. Otherwise the checks run in order: buy-hint (no
	/// buttons), download choice, world unlock, buy lives, open all levels, buy coins, and finally
	/// a generic yes/no. Every button that acts also closes the alert.
	/// </summary>
	public virtual void showAlertaWindow(int windowID)
	{
		if(alerta_buttons==false)
		{
			buttonstyle.normal.background = (Texture2D)tex_next;
			if(GUI.Button(rect_next,"",buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				closeAlerta();
			}
		}
		else
		{
			// In this mode no button is drawn, so the alert is dismissed only by the Back key
			// handling in `Update`.
			if(alerta_buttons_Buy) {
				// do nothing				
			} else if(mERA_buttons) {
				buttonstyle.normal.background = (Texture2D)tex_1_era;
				if(GUI.Button(rect_ok,"",buttonstyle)) {
				
					// Example: `mERA_State` 3 loads the "OBB_DOWNLOAD2" scene and flags that
					// download to start automatically.
					if(mERA_State == 1) {
						Application.LoadLevel ("OBB_DOWNLOAD0");
						DownloadObb0.AutoDouwnLoad = true;
					} else if(mERA_State == 2) {
						Application.LoadLevel ("OBB_DOWNLOAD1");
						DownloadObb1.AutoDouwnLoad = true;
					} else if(mERA_State == 3) {
						Application.LoadLevel ("OBB_DOWNLOAD2");
						DownloadObb2.AutoDouwnLoad = true;
					} else if(mERA_State == 4) {
						Application.LoadLevel ("OBB_DOWNLOAD3");
						DownloadObb3.AutoDouwnLoad = true;						
					}
					alerta_result = true;
					closeAlerta();
				}
				buttonstyle.normal.background = (Texture2D)tex_2_eras;
				if(GUI.Button(rect_no,"",buttonstyle)) {
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					alerta_result = false;
					closeAlerta();
				}
			} else if(Convert.ToBoolean(mERA_buttons_unlockworld)) {
				buttonstyle.normal.background = (Texture2D)tex_addcoins;
				if(GUI.Button(rect_ok,"",buttonstyle)) {
					Debug.Log("pay 6RMB");
					alerta_result = true;
					closeAlerta();
				}
				buttonstyle.normal.background = (Texture2D)tex_backbutton;
				if(GUI.Button(rect_no,"",buttonstyle)) {
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					alerta_result = false;
					closeAlerta();
					Debug.Log("======7======");
				}
			} else {
				if(mERA_buttons_Buy) {
					// do nothing
				} else if(mERA_buttons_buyIntents) {
					buttonstyle.normal.background = (Texture2D)tex_addcoins;
					if(GUI.Button(rect_ok,"",buttonstyle)) {
						Debug.Log("buy intents   ok!!!!!!");
						InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
						alerta_result = true;
						closeAlerta();
					}
					buttonstyle.normal.background = (Texture2D)tex_2_eras;
					if(GUI.Button(rect_no,"",buttonstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Debug.Log("buy   cancel!!!!!!");
						alerta_result = false;
						closeAlerta();
						InAppPayments.ShowBuyLeft(false);
					}	
					
				} else if(mERA_buttons_openAll) {
					buttonstyle.normal.background = (Texture2D)tex_dialog_buy1;
					if(GUI.Button(rect_dialog_btn1,"",buttonstyle)) {
						Debug.Log("sale open all   ok!!!!!!");
						InAppPayments.OpenAllMission(0);
						alerta_result = true;
						closeAlerta();
					}
					buttonstyle.normal.background = (Texture2D)tex_dialog_close;
					if(GUI.Button(rect_dialog_close,"",buttonstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Debug.Log("open all   cancel!!!!!!");
						alerta_result = false;
						closeAlerta();
					}	
				} else if(Convert.ToBoolean(mERA_buttons_buycoins)) {

					buttonstyle.normal.background = (Texture2D)tex_addcoins;
					if(GUI.Button(rect_ok,"",buttonstyle)) {
						Debug.Log("buy coins  ok!!!!!!");
						alerta_result = true;
						// The first-purchase push flag is set only while `FirstPayPush` has never
						// been stored as non-zero.
						if(PlayerPrefs.GetInt("FirstPayPush", 0) == 0)
							InAppPayments.RMB20FirstPushing = true;
						InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
						closeAlerta();
					}
					buttonstyle.normal.background = (Texture2D)tex_2_eras;
					if(GUI.Button(rect_no,"",buttonstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Debug.Log("buy coins   cancel!!!!!!");
						alerta_result = false;
						// Cancel on the coin offer still opens the store, then hides the buy-lives
						// panel.
						InAppPayments.ShowStore();
						closeAlerta();
						InAppPayments.ShowBuyLeft(false);
					}	
					
				} else {
					buttonstyle.normal.background = (Texture2D)tex_1_era;
					if(GUI.Button(rect_ok,"",buttonstyle))
					{
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						alerta_result = true;
						closeAlerta();
					
					}
					buttonstyle.normal.background = (Texture2D)tex_2_eras;
					if(GUI.Button(rect_no,"",buttonstyle))
					{
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						alerta_result = false;
						closeAlerta();
					}	
				}

			}
		}
	}

	public virtual void Awake()
	{
	}

	/// <summary>
	/// Converts a rectangle given in base layout units to screen pixels. For example, on a screen
	/// twice the base width and height, (100, 50, 10, 10) becomes (200, 100, 20, 20). It needs
	/// `Start` to have set the scale factors first; before that they are 0.
	/// </summary>
	public static Rect GetRealRect(float x,float y,float width,float height){
		return new Rect(x * m_fScaleWidth, y * m_fScaleHeight, width * m_fScaleWidth, height * m_fScaleHeight); 
	}	
	
	/// <summary>
	/// Picks one of the localisation keys TIPS_WORDS0 to TIPS_WORDS4, since the integer
	/// `Random.Range` excludes its upper bound.
	/// </summary>
	public virtual string getTipWords()
	{
		return @"TIPS_WORDS" + UnityEngine.Random.Range(0, 5);
	}
	/// <summary>
	/// Picks a loading-screen texture name at random from index 0 to 5 of this list.
	/// </summary>
	public virtual string getImageName()
	{
		string[] imageNames = new string[] {"industrial_01",
			"fw_01",
			"fw_01",
			"industrial_01",
			"industrial_01",
			"modern_02",
			"modern_02"};
		return imageNames[UnityEngine.Random.Range(0, 6)];
	}
	
	
	/// <summary>
	/// Requests server time; `WaitForRequestGetServerTime` applies the lives regenerated since the
	/// last saved timestamp.
	/// </summary>
	public virtual void getServerDate(){
		WWW getWeb = new WWW(GlobalData.ServerDateURL);
		StartCoroutine(WaitForRequestGetServerTime(getWeb));
	}
	
	//返回游戏时
	public virtual void OnApplicationPause(bool pauseStatus) {

		if(pauseStatus == false){
			Debug.Log("############# " + pauseStatus);
			
			
			string datetime = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
			string old_datetime = PlayerPrefs.GetString("intentsLeftLastTime", string.Empty);;
			
			
			
			Debug.Log("datetime: "+datetime);
			Debug.Log("old_datetime: "+old_datetime);
			
			// With no saved timestamp there is nothing to measure from, so neither lives nor
			// countdown change.
			if(old_datetime == string.Empty)
				return;
			
			double passTime = DateTime.Parse(datetime).Subtract(DateTime.Parse(old_datetime)).TotalSeconds;
			int hadGetLeft = (int)(passTime / RecoveryOneIntentLeftTime);
			int curSurplusTime = (int)(passTime % RecoveryOneIntentLeftTime);
			if(hadGetLeft >= 1 ) { 
				
				// Reloaded from PlayerPrefs here so the addition starts from the persisted count,
				// not a stale static value.
				intents_left = PlayerPrefs.GetInt("intents_left", DefaultIntentsLeft);
				if(intents_left + hadGetLeft > DefaultIntentsLeft)
					intents_left = DefaultIntentsLeft;
				else
					intents_left += hadGetLeft;
				
				PlayerPrefs.SetInt("intents_left", intents_left);
				// The timestamp moves to now only when at least one life was added. Partial
				// intervals keep accumulating from the old time, and the leftover seconds are
				// handed to the countdown.
				PlayerPrefs.SetString("intentsLeftLastTime", datetime);
				PlayerPrefs.Save();
			}
			
			if(intents_left < DefaultIntentsLeft)
				AndroidManager.SurplusTime = RecoveryOneIntentLeftTime - curSurplusTime;
			
		}
		
	}
	
	/// <summary>
	/// Waits for the server-time request and, when it succeeded, applies regeneration between the
	/// time saved at `Start` and the server time. On error it records the device clock, but no
	/// lives are added in that case.
	/// </summary>
	public virtual IEnumerator WaitForRequestGetServerTime(WWW response){
		yield return response;
		bool canGetServerTime = false;
		if (response.error != null)
		{
			Debug.Log("Error:"+response.error);
			canGetServerTime = false;
			intents_left_last_time = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
		}
		else
		{
			intents_left_last_time = response.text; 
			canGetServerTime = true;
		}
		
		
		Debug.Log("current server time:"+intents_left_last_time);
		Debug.Log("old server time:"+old_intents_left_last_time);
		// Defaults to a full interval, so the countdown becomes 600-600 = 0 unless a time
		// difference was computed.
		int curSurplusTime = RecoveryOneIntentLeftTime;
		if(canGetServerTime && intents_left_last_time != string.Empty && old_intents_left_last_time != string.Empty) {
			
			double passTime = DateTime.Parse(intents_left_last_time).Subtract(DateTime.Parse(old_intents_left_last_time)).TotalSeconds;
			Debug.Log("pass time :"+passTime);
			int hadGetLeft = (int)(passTime / RecoveryOneIntentLeftTime);
			curSurplusTime = (int)(passTime % RecoveryOneIntentLeftTime);
			if(hadGetLeft >=1 ) {
				if(intents_left + hadGetLeft > DefaultIntentsLeft)
					intents_left = DefaultIntentsLeft;
				else
					intents_left  += hadGetLeft;
				Debug.Log("!!!!!!!!!!!!!!!will add " + hadGetLeft + " left....time:"+intents_left_last_time + " current left is " + intents_left);
				
				PlayerPrefs.SetInt("intents_left", intents_left);
				PlayerPrefs.SetString("intentsLeftLastTime", intents_left_last_time);
				PlayerPrefs.Save();
			}
		}
		// The countdown is seeded only when it is not already running (≤ 0), so it does not
		// overwrite a live timer.
		if(intents_left < DefaultIntentsLeft && AndroidManager.SurplusTime <= 0)
			AndroidManager.SurplusTime = RecoveryOneIntentLeftTime - curSurplusTime;
	}
	
	public virtual void LoadCurrentWorldOBB(int worldIndex)
    {
		
    }

    public virtual void UnLoadCurrentWorldOBB(int worldIndex)
    {
    	
    }
	/// <summary>
	/// Scene entry point. It computes layout scale, locale and expansion paths, restores audio,
	/// lives and gift state, and loads every texture and rectangle the draw methods use. It also
	/// runs first-launch setup once per process and reports the furthest reachable world and level
	/// to `AndroidManager`. Draw methods assume all of this has run.
	/// </summary>
	public virtual void Start()
	{
		Debug.Log("AppVersion:"+AndroidManager.GetInstance().getGameConfigVersion());
		Debug.Log("ChannelName:"+AndroidManager.GetInstance().getGameConfigChannel());
		// Scale factors must be set before any `GetRealRect` call below, because every rectangle
		// depends on them.
		m_fScaleWidth = UnityScript.Lang.UnityBuiltins.parseFloat( Screen.width)/ GlobalData.BaseWidth;
		m_fScaleHeight = UnityScript.Lang.UnityBuiltins.parseFloat( Screen.height) /  GlobalData.BaseHeight;	
		
		LocaleManager.loadCurrentLocale ();
	
		if (Application.persistentDataPath == GlobalData.PersistentDataPath0 || 
			Application.persistentDataPath == GlobalData.PersistentDataPath1)
			expPath = obbPathmnt;
		else
			expPath = obbPathmnt;
		
		// Each expansion file path is the mount directory plus its configured file name.
		mainpath0 = expPath + obb0;
		mainpath1 = expPath + obb1;
		mainpath2 = expPath + obb2;
		mainpath3 = expPath + obb3;
		
		// An expansion bundle is loaded only when its file exists and a previous download was
		// recorded as complete.
		if(File.Exists((string)mainpath0) && PlayerPrefs.GetInt("LoadComplete0", 0) == 1) 
		{
			StartCoroutine(DownloadObb0.OnLoadAssetBundle((string)mainpath0));
		}

		if(File.Exists((string)mainpath1) && PlayerPrefs.GetInt("LoadComplete1", 0) == 1)
		{
			StartCoroutine(DownloadObb0.OnLoadAssetBundle((string)mainpath1));
		}

		if(File.Exists((string)mainpath2) && PlayerPrefs.GetInt("LoadComplete2", 0) == 1)
		{
			StartCoroutine(DownloadObb0.OnLoadAssetBundle((string)mainpath2));
		}

		if(File.Exists((string)mainpath3) && PlayerPrefs.GetInt("LoadComplete3", 0) == 1)
		{
			StartCoroutine(DownloadObb0.OnLoadAssetBundle((string)mainpath3));
		}
		
		mile_separator = LocaleManager.getLiteral("mile_separator");
		
		Application.targetFrameRate = 30;
		
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
		}
		// A state above 0 means the scene was re-entered from a level, so menu music restarts at
		// once; at state 0 the music is started by `OnGUI`.
		if(state > 0)
			audio.Play();
		
		click_clip = (AudioClip)Resources.Load("Audio/click",typeof(AudioClip));
		error_clip = (AudioClip)Resources.Load("Audio/error",typeof(AudioClip));
		
		// In this configuration the audio preference is taken from the host setting instead of the
		// saved one.
		if(AndroidManager.GetInstance().ForceGetCurrentSMSCP() == 1)
			PlayerPrefs.SetInt("GameAudio", AndroidManager.GetInstance().getIsMusicEnable());
		
		audio_active = PlayerPrefs.GetInt("GameAudio", 1);
		if(audio_active == 0) {
			AudioListener.volume = 0;
			AudioListener.pause = true;
		} else {
			AudioListener.volume = 1;
			AudioListener.pause = false;
		}
		
		int i;
		int tmpStarsNumber;
		WorldHadStarsNumber = new int[LevelSelection.LevelCount.Length];
		
		// Example: with `FreeOpenWorldStars` of 60, a world where 72 stars were earned stores 3
		// and one with 40 stores 1.
		for(i = 0; i < WorldHadStarsNumber.Length; i++) {
			tmpStarsNumber = AndroidManager.GetInstance().getStarsNumberWithWorldId(i);
			if(tmpStarsNumber >= GlobalData.FreeOpenWorldStars)
				WorldHadStarsNumber[i] = 3;
			else 
				WorldHadStarsNumber[i] = 1;
		}
		old_intents_left_last_time = PlayerPrefs.GetString("intentsLeftLastTime", string.Empty);
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!" + old_intents_left_last_time);
		
		intents_left = PlayerPrefs.GetInt("intents_left", DefaultIntentsLeft);
		intents_left_infinite = PlayerPrefs.GetInt("intents_left_infinite", 0);
		// Writing the value back makes sure the key exists with the default on the first launch.
		PlayerPrefs.SetInt("intents_left", intents_left);
		PlayerPrefs.Save();
		// Only when lives are below the cap is server time fetched to credit regeneration.
		if(intents_left < DefaultIntentsLeft)
			getServerDate();
		intents_rect = GetRealRect(230, 6, 51, 51);
		tex_intent_no =  (Texture)Resources.Load("Buttons/vida_lost");
		tex_intent_yes =  (Texture)Resources.Load("Buttons/vida_on");
		
		
		
		
		butstyle = new GUIStyle();
		//top left bk
		tex_leftTopBg  = (Texture)Resources.Load("Textures/bg_lefttopbk");
		rect_leftTopBg = GetRealRect(0,0,576,80);
		//top right bk
		tex_rightTopBg  = (Texture)Resources.Load("Textures/bg_righttopbk");
		rect_rightTopBg = GetRealRect(832,0,470,75);
		
		tex_gold = (Texture)Resources.Load("Buttons/gold");
		tex_shopButton = (Texture)Resources.Load("Buttons/shop");
		rect_shopButton = GetRealRect(1150,2,113,70);
		
		
		tex_buyintentsleftbtn = (Texture)Resources.Load("Buttons/buytrain");
		
		rect_button_buyintentsleft = GetRealRect(420,6,128,70);
		
		
		tex_pRank_bg  = (Texture)Resources.Load("Textures/rankinglist");
		rect_pRank_bg = GetRealRect(140, 40, 1026.9f, 610.4f);
		
		isShowPlayerRank = false;
		
        tex_tllibaobg_18RMB = (Texture)Resources.Load("Textures/chaozhitili");
        tex_tllibaobg_30RMB = (Texture)Resources.Load("Textures/chaozhitili_30rmb");
		
		
		tex_shlibaobg  = (Texture)Resources.Load("Textures/changwang10RMB1");
		tex_shlibaobg_28RMB = (Texture)Resources.Load("Textures/shenhaolibao");
		rect_shlibaobg = GetRealRect(250,100,825,555);
		rect_buchong = GetRealRect(800,535,172,100);
		
		rect_quxiao = GetRealRect(360,535,172,100);
		
		tex_wxsharebtn = (Texture)Resources.Load("Buttons/wxshare");
		
		tex_gameInfo = (Texture)Resources.Load("Textures/infogame");
		tex_loginGame = (Texture)Resources.Load("Buttons/play_entergame");
		
		rect_gameInfo = GetRealRect(200,70,860,586);
		rect_loginGame = GetRealRect(1060,620,210,80);
		
		tex_xy = (Texture)Resources.Load("Buttons/xy");
		rect_xy = GetRealRect(490,630,120,55);
		tex_zc = (Texture)Resources.Load("Buttons/zc");
		rect_zc = GetRealRect(630,630,120,55);
		
		tex_mute = (Texture)Resources.Load("Buttons/mute");
		tex_unmute = (Texture)Resources.Load("Buttons/unmute");
		tex_facebook = (Texture)Resources.Load("Buttons/levelbg");
		tex_twitter = (Texture)Resources.Load("Buttons/levelbg");
		tex_gplus = (Texture)Resources.Load("Buttons/plus");
		tex_next = (Texture)Resources.Load("Buttons/next");
		tex_play = (Texture)Resources.Load("Buttons/play");
		tex_addcoins = (Texture)Resources.Load("Buttons/alert_buy1");
		tex_no = (Texture)Resources.Load("Buttons/no");
		tex_preview = (Texture)Resources.Load("Textures/final_demo");
		tex_candau  = (Texture)Resources.Load("Buttons/candau");
		tex_noresource = (Texture)Resources.Load("Buttons/noresource");
		
		tex_ready3 = (Texture)Resources.Load("Textures/ready_bg3");
		
		
		rect_bg3= GetRealRect(640,-86,640,190); 
		tex_alertbg = (Texture)Resources.Load("Textures/alert_bg");
		tex_about = (Texture)Resources.Load("Textures/about");
		tex_aboutBtn = (Texture)Resources.Load("Buttons/about");
		tex_help = (Texture)Resources.Load("Textures/help");
		tex_helpBtn = (Texture)Resources.Load("Buttons/help");
		tex_playbg = (Texture)Resources.Load("Buttons/playbg");
		tex_logo = (Texture)Resources.Load("Buttons/logo_tc");
		tex_rankBtn = (Texture)Resources.Load("Buttons/moreGame");

		tex_info = (Texture)Resources.Load("Buttons/gameInfo");
		
		//---------------- 加载游戏Tip 字 ------------
		gameTipsWords = getTipWords();
		tex_gameTipsBg = (Texture)Resources.Load("Textures/blackBackGround");
		rect_gameTipsBg = GetRealRect(0,460,1280,200);
	
		tex_renmetra = (Texture)Resources.Load("Textures/" + getImageName());
		tex_sentill = (Texture)Resources.Load("Textures/sentill");
		tex_welcome = (Texture)Resources.Load("Textures/industrial_01");
		
		tex_1_era = (Texture)Resources.Load("Buttons/1_era");
		tex_2_eras = (Texture)Resources.Load("Buttons/2_eras");
		tex_delock = (Texture)Resources.Load("Buttons/deblocking");
		tex_Ok = (Texture)Resources.Load("Buttons/play");
		tex_Cancle = (Texture)Resources.Load("Buttons/cancle");
		tex_get_free = (Texture)Resources.Load("Buttons/get_free");
		tex_unlock = (Texture)Resources.Load("Buttons/unlock_era");
		tex_recover = (Texture)Resources.Load("Buttons/recover");
		tex_coins = (Texture)Resources.Load("Buttons/gold");
		tex_new_levels = (Texture)Resources.Load("Buttons/new_levels");
		rect_levels = GetRealRect(0,0,1,1);
		
		rect_bg = GetRealRect(128,72,1024,672);
		rect_alertBg = GetRealRect(344,154,604,361);
		rect_openNewWorld_alertBg = GetRealRect(325,154,650,361);
		tex_worlds = new Texture[LevelSelection.LevelCount.Length];
		for(i=0; i<LevelSelection.LevelCount.Length; i++)
			tex_worlds[i] = (Texture)Resources.Load("Worlds/"+LevelSelection.LevelButton[i]);
		bw = Screen.height*0.15f;
		bm = Screen.height*0.015f;
		
		rect_button_mute = GetRealRect(11,601,108,108);
		rect_button_info= GetRealRect(11,482,108,108);
		
		bw = Screen.height*0.15f;
		bm = Screen.height*0.015f;
		
		rect_button_help = GetRealRect(1140,600,104,95);
		rect_button_about = GetRealRect(1000,600,104,95);
		rect_exchangecode = GetRealRect(860,600,104,95);
		
		rect_wxsharebtn = GetRealRect(500,620,199,57);

		rect_button_gplus = GetRealRect(924,601,108,108);
		rect_button_game_center = GetRealRect(804,601,108,108);
		rect_button_achievements = GetRealRect(11,11,108,108);
		rect_button_leaderboards = GetRealRect(11,130,108,108);
		rect_button_logout = GetRealRect(11,248,108,108);
		
		rect_renmetra = GetRealRect(0,40,1280,640);
		
		rect_welcome = GetRealRect(0,0,GlobalData.BaseWidth,GlobalData.BaseHeight);
		rect_full = GetRealRect(0,0,GlobalData.BaseWidth,GlobalData.BaseHeight);
		buttonstyle = new GUIStyle();
		buttonstyle.normal.textColor = Color.white;
		
		buttonstyle.alignment = TextAnchor.MiddleCenter;

		playbuttonstyle = new GUIStyle();
		playbuttonstyle.normal.textColor = Color.white;
		playbuttonstyle.normal.background = (Texture2D)tex_playbg;
		playbuttonstyle.alignment = TextAnchor.MiddleCenter;
		playbuttonstyle.fontSize = 60;
		rect_button_play = GetRealRect(500,400,300,120);
		
		logostyle = new GUIStyle();
		logostyle.normal.background = (Texture2D)tex_logo;
		rect_logo = GetRealRect(128,72,1024,256);
		
		tex_level_complete = (Texture)Resources.Load("Buttons/levelbg");
		tex_level_blocked = (Texture)Resources.Load("Buttons/levelblockbg");
		tex_level_blocked_grey = (Texture)Resources.Load("Buttons/levelblockbg_grey");
		tex_star = (Texture)Resources.Load("Buttons/star");
		tex_backbutton = (Texture)Resources.Load("Buttons/back");
		rect_preview = GetRealRect(161,72,958,576);
		rect_button_back = GetRealRect(518,570,173,95);
		rect_next = GetRealRect(582,432,115,115);
		rect_ok = GetRealRect(720,410,140,80);
		rect_no = GetRealRect(420,410,140,80);
		
		levelbuttonstyle = new GUIStyle();
		levelbuttonstyle.normal.textColor = Color.white;
		levelbuttonstyle.normal.background = (Texture2D)tex_level_complete;
		levelbuttonstyle.alignment = TextAnchor.UpperCenter;
		
		// `bh` and `bw` may still be zero or screen-based values here; `drawLevelSelection`
		// recomputes this padding every frame.
		levelbuttonstyle.padding.top = (int)(bh*0.3f);
		levelbuttonstyle.padding.right = (int)(bw*0.2f);
		
		// Page width of a carousel card: the screen minus five margins, divided by 1.8, so a card
		// is a bit over half the screen.
		bw_w = (Screen.width - bm*2 - bm*3)/1.8f;
		time_start = Time.realtimeSinceStartup; 
		Time.timeScale = 1;
		// Launch counter read every time but incremented only on the first pass in a process.
		int num_exec = PlayerPrefs.GetInt("NumExecutions");
		if(fistTime) {

			Debug.Log("fistTime in MainMenu");
			// The coin manager is created once per process and shared through `LevelSelection`.
			LevelSelection.coins_manager = new PointsManager("secret_key","PendingUpdate");
			num_exec++;
			PlayerPrefs.SetInt("NumExecutions",num_exec);
			PlayerPrefs.Save();
			
			Umeng.Analytics.StartWithAppKeyAndChannelId(GlobalData.UmengAppKey, AndroidManager.GetInstance().getGameConfigChannel());
			Umeng.Analytics.SetLogEnabled(false);
			
			
			// The analytics sign-in uses a hash of the device identifier, not the identifier
			// itself.
			Umeng.GA.ProfileSignIn(SystemInfo.deviceUniqueIdentifier.GetHashCode()+"");
			
			fistTime = false;
		} 
		
		// Per-day key such as "time_3_14"; it holds 1 once today's gift has been claimed. Month
		// and day only, so the same date in another year reuses the key.
		string date_today = "time_"+DateTime.Now.Month + "_" + DateTime.Now.Day;
		int today_has_displayed = PlayerPrefs.GetInt(date_today, 0);
		HadGetGiftTimes = PlayerPrefs.GetInt("GetGiftTimes", 0);
		
		
		tex_logingift_bg = (Texture)Resources.Load("Textures/logingift_bg");
		rect_logingift_bg = GetRealRect(0,150, 1280, 368);
		tex_getgift_btn = (Texture)Resources.Load("Buttons/logingift_getbtn");
		rect_getgift_btn = GetRealRect(533,440, 215, 86);
		tex_hadGetIcon = (Texture)Resources.Load("Textures/giftgot");
		rect_allGifts = GetRealRect(70, 283, 1127, 154);
		// The gift panel opens only while fewer than 7 gifts have been claimed and none was
		// claimed today.
		if(HadGetGiftTimes < 7 && today_has_displayed == 0) {
			
			IsShowDayGift = true;
			isBannerShow = true;
		}
		
		rect_hadGetIcon = new Rect[7];
		tex_gifticons = new Texture[7];
		int t = 0;
		// The icon for the next claimable day uses the "…1" variant, all others "…0". For example,
		// with 2 gifts claimed, icon 2 loads "Textures/gift_21".
		for(t = 0;t < tex_gifticons.Length;t++) {
			string curGiftIconPath = "Textures/gift_" + t;
			if(t == HadGetGiftTimes) 
				curGiftIconPath += "1";
			else
				curGiftIconPath += "0";
			tex_gifticons[t] = (Texture)Resources.Load(curGiftIconPath);
			rect_hadGetIcon[t] = GetRealRect(10 + t*182,270,168,169);
			
		}
		// Reports the furthest reachable world and its next level to `AndroidManager`.
		int newWorldId = getNewWorldId();
		int newLevelId = getNewLevel(newWorldId);
		AndroidManager.GetInstance().setCurrentWorld(newWorldId);
		AndroidManager.GetInstance().setCurrentLevel(newLevelId);
		AndroidManager.GetInstance().setCurrentPath(0);
		Debug.Log ("CP TYPE:" + AndroidManager.GetInstance ().ForceGetCurrentSMSCP ());
		
		rect_dialog_close = GetRealRect(880, 150, 77, 77);
		rect_dialog_btn1 = GetRealRect(550,390, 200, 110);
		
		tex_dialog_buy1 = (Texture)Resources.Load("Buttons/shop_buy");
		tex_dialog_close = (Texture)Resources.Load("Buttons/close");
			
		
		// Cleared here, so state 1 goes straight to the main menu instead of the entry bundle
		// offer.
		isShowEnterSHLiBao = false;
		
		Debug.Log("isShowEnterSHLiBao:"+isShowEnterSHLiBao);
	}
	
	/// <summary>
	/// Returns the highest world index i (from 1) whose previous world reached the star threshold
	/// or which was bought with coins. It returns 0 when none qualify. It does not require every
	/// earlier world to qualify.
	/// </summary>
	public virtual int getNewWorldId() {
		int newworld = 0;
		int i;
		for(i = 1; i < LevelSelection.LevelCount.Length; i++)
			if(WorldHadStarsNumber[i-1] == 3 || PlayerPrefs.GetInt("GoldPayERA"+i+"Open") == 1)
				newworld = i;
		return newworld;
	} 
	
	
	/// <summary>
	/// Returns the level after the highest completed one, as a 1-based number. For example, levels
	/// 1 to 5 completed gives 6, and none completed gives 1. At 24 or more it stays on the last
	/// completed level. Opened-but-unplayed levels (-1) do not count.
	/// </summary>
	public virtual int getNewLevel(int worldId) {
		int newlevel = 0;
		int i;
		for(i = 0; i < LevelSelection.LevelCount[worldId]; i++) {
			int complete = PlayerPrefs.GetInt("LevelComplete_" + worldId + "_" + (i+1), 0);
			if(complete >= 1)
				newlevel = i + 1;
		}
		if(newlevel == 0)
			newlevel = 1;
		else if(newlevel < 24)
			newlevel++;
		return newlevel;
	}
	
	/// <summary>
	/// Swaps yesterday's highlighted gift icon back to normal and highlights the next one. It needs
	/// `HadGetGiftTimes` between 1 and 6, which `getTodayGift` ensures by calling it only below 7.
	/// </summary>
	public virtual  void updateGiftIcon() {
		string preIconPath = "Textures/gift_" + (HadGetGiftTimes - 1) + "0";
		tex_gifticons[HadGetGiftTimes - 1] = (Texture)Resources.Load(preIconPath);
		string curIconPath = "Textures/gift_" + (HadGetGiftTimes) + "1";
		tex_gifticons[HadGetGiftTimes] = (Texture)Resources.Load(curIconPath);
	}
	
	/// <summary>
	/// Marks today as claimed and pays the coin amount for the current claim count. For example,
	/// the third claim (count 2) pays 14000. It then advances and saves the count and reports the
	/// bonus to analytics. It needs the count to be below 7 to stay inside the table.
	/// </summary>
	public virtual  void getTodayGift() {
		
		string date_today = "time_"+DateTime.Now.Month + "_" + DateTime.Now.Day;
		PlayerPrefs.SetInt(date_today, 1);
		
		Debug.Log("get gift times:" + HadGetGiftTimes);
		int[] GivenMoney = new int[] { 10000, 12000, 14000, 16000, 18000, 20000,25000};
		int giftCoins = GivenMoney[HadGetGiftTimes];
		
		InAppPayments.AddCoins(giftCoins);
		
		HadGetGiftTimes ++;
		PlayerPrefs.SetInt("GetGiftTimes", HadGetGiftTimes);
		
		PlayerPrefs.Save();
		
		Umeng.GA.Bonus (giftCoins, Umeng.GA.BonusSource.Source2);
		if(HadGetGiftTimes < 7)
			updateGiftIcon();
	}
	
	
	
	/// <summary>
	/// Opens the buy-lives alert; the hint text depends on the host's billing mode.
	/// </summary>
	public virtual void showBuyIntentWithButton() {
		
		if(AndroidManager.GetInstance().ForceGetCurrentSMSCP() == 1 )
			createAlerta(LocaleManager.getLiteral("BUY_INTENTS_HINTWORDS"));
		else
			createAlerta(LocaleManager.getLiteral("BUY_INTENTS_HINTWORDS_6RMB_10LEFT"));
		alerta_buttons = true;
		mERA_buttons_buyIntents = true;
		mERA_State = 1;
	}
	
	
	/// <summary>
	/// Opens the exit confirmation. `waiting_result` makes `drawMainMenu` act on the answer once
	/// the alert closes, and the gift panel is suppressed meanwhile.
	/// </summary>
	public virtual void showExitDilog() {
		Debug.Log("showExitDilog!");
		createAlerta(LocaleManager.getLiteral("LEAVE_GAME"));
		mERA_buttons_openAll = false;
		alerta_buttons = true;
		waiting_result = true;
		IsShowDayGift = false;
	}
	
	/// <summary>
	/// Shows the bundle offer from the menu entry (code 2); `OnGUI` keeps drawing it while
	/// `isShowSHLiBao` stays set.
	/// </summary>
	public virtual void showEnterSHLiBao () {
		isShowSHLiBao = true;
		isBannerShow_2 = true;
		ShowSHLiBaoCode = 2;
		showSHLiBao (string.Empty);
	}
	
	/// <summary>
	/// Shows the bundle offer on the way out (code 3), so cancelling it falls through to the exit
	/// confirmation.
	/// </summary>
	public virtual void showExitFrontSHLiBao () {
		isShowSHLiBao = true;
		isBannerShow_2 = true;
		ShowSHLiBaoCode = 3;
		showSHLiBao (string.Empty);
	}
	
	
	/// <summary>
	/// Draws the bundle offer. It shows a banner once per opening, uses one background when there
	/// is no network and another when there is, and has cancel and buy buttons. The `text` argument
	/// is not read.
	/// </summary>
	public virtual void showSHLiBao(string text) {
		
		
		if(isShowSHLiBao) {
			
			if(isBannerShow_2)  {
				
				AndroidManager.GetInstance().ShowBanner(2);
				
				Debug.Log(" isBannerShow_2==========!");
				isBannerShow_2 = false;
			}
			
			buttonstyle.normal.background = (Texture2D)((!AndroidManager.GetInstance().JudgIsNetWork())?tex_shlibaobg:tex_shlibaobg_28RMB);
			
			GUI.Box(rect_shlibaobg, string.Empty, buttonstyle);
			buttonstyle.normal.background = (Texture2D)tex_2_eras;
			if(GUI.Button(rect_quxiao, string.Empty, buttonstyle)) {
				Debug.Log("shen hao li bao no!!!!!! ShowSHLiBaoCode:"+ShowSHLiBaoCode);
				
				isShowSHLiBao = false;
				AndroidManager.GetInstance().CloseBanner();
				// What cancel does depends on the entry: from the store it reopens the store, from
				// the menu entry it stops the entry offer, and from exit it shows the leave
				// dialog.
				switch(ShowSHLiBaoCode) {
				case 1: {
					Debug.Log(" InAppPayments.ShowStore!");
					InAppPayments.ShowStore();
				}
					break;
				case 2: {
					if(isShowEnterSHLiBao)
						isShowEnterSHLiBao = false;
				}
					break;
				case 3: {
					isClose = true;
					createAlerta(LocaleManager.getLiteral("LEAVE_GAME"));
					
					alerta_buttons = true;
					waiting_result = true;
					IsShowDayGift = false;
				}
					break;
				default: {
					
				}
					break;
				}
				ShowSHLiBaoCode = 0;
				
				
			}
			buttonstyle.normal.background = (Texture2D)tex_addcoins;
			if(GUI.Button(rect_buchong, string.Empty, buttonstyle)) {
				Debug.Log("shen hao li bao buy!!!!!!");
				// The product id depends on the entry: 101 for the menu-entry offer, 102 for every
				// other entry.
				if(ShowSHLiBaoCode == 2)
					InAppPayments.BuySHLiBaoFunc(101, AndroidManager.GetInstance().JudgIsNetWork());
				else 
					InAppPayments.BuySHLiBaoFunc(102, AndroidManager.GetInstance().JudgIsNetWork());
				
				isShowSHLiBao = false;
				if(isShowEnterSHLiBao)
					isShowEnterSHLiBao = false;
			}
			
		}
	}
	
	
	/// <summary>
	/// Draws the seven-day gift strip with a "got" badge over each claimed day. The claim button
	/// pays today's gift through `getTodayGift` and closes the panel. The `time` argument is not
	/// read.
	/// </summary>
	public virtual  void showDayGift(float time) {
		
		GUI.DrawTexture(rect_logingift_bg, tex_logingift_bg);
		int i = 0;
		for(i = 0;i < rect_hadGetIcon.Length;i++) {
			GUI.DrawTexture(rect_hadGetIcon[i],tex_gifticons[i]);
			if(i < HadGetGiftTimes)
				GUI.DrawTexture(rect_hadGetIcon[i],tex_hadGetIcon);
		}
		
		
		
		buttonstyle.normal.background = (Texture2D)tex_getgift_btn;
		if(GUI.Button(rect_getgift_btn, string.Empty, buttonstyle)){
			
			AndroidManager.GetInstance().CloseBanner();
			
			// After all seven gifts are claimed the button only logs and the panel stays open.
			if(HadGetGiftTimes > 6) {
				Debug.Log("get gift....end");	
			} else { 
				Debug.Log("get gift....");
				int points = LevelSelection.coins_manager.GetPoints();
				Debug.Log("current coins is " + points);
				getTodayGift();
				points = LevelSelection.coins_manager.GetPoints();
				Debug.Log("after get gift ,coins is " + points);
				IsShowDayGift = false;
			}
			
		}
		
		
	}
	
	
	
	
	
	public static int GetMainMenuState()
	{
		return state;
	}
	
	int frames = 0;
	float updateInterval;
	int fps = 0;
	double lastInterval;
	
	bool oneTimeLoadGCData = false;
	
	/// <summary>
	/// Counts frames to sample FPS once per `updateInterval`. It starts a rank request when a
	/// player name arrives, and handles Back/Escape. In the carousel it turns a finished drag into
	/// a one-page snap.
	/// </summary>
	public virtual	void Update () {
		frames++;
		
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow >= lastInterval + updateInterval )
		{
			fps = frames;
			frames = 0;
			lastInterval = timeNow;
		}
		
		
		// A non-empty name means a ranking request is pending; clearing it afterwards makes the
		// request run once.
		if(AndroidManager.GetInstance().TempMyPlayerName != string.Empty) {
			MyPlayerName = AndroidManager.GetInstance().TempMyPlayerName;
			
			StartCoroutine(getRankInfo());
			AndroidManager.GetInstance().TempMyPlayerName = string.Empty;
		}
		
		// Back key: an open alert is closed first. An open store closes next. Otherwise the
		// current screen steps back (grid to carousel, carousel to menu, purchase to grid), or the
		// game exits from the main menu. Each step is ignored within one second of the last
		// transition.
		if((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) && Input.GetKeyUp(KeyCode.Escape)) {
			bool alerta_was_visible = alerta_visible;
			if(alerta_visible) closeAlerta();
			if(InAppPayments.StoreState()) {
				Debug.Log ("1");
				AndroidManager.GetInstance().CloseBanner();
				InAppPayments.CloseStore();
			}
			else if(state == 2)
			{
				if(Time.realtimeSinceStartup - time_start <= 1){
					
				} else {
					// Exit is skipped when this same key press only dismissed an alert.
					if(!alerta_was_visible) {
						Debug.Log ("exit dialog");
						InAppPayments.ExitGame();
					}
				}
			}
			else if(state == 3)
			{
				if(Time.realtimeSinceStartup - time_start <= 1){
					
				} else {
					Debug.Log ("2");
					AndroidManager.GetInstance().CloseBanner();
					state = 2;
					last_state = 3;
					time_start = Time.realtimeSinceStartup;
					
				}
			}
			else if(state == 4)
			{
				if(Time.realtimeSinceStartup - time_start <= 1){
					
				} else {
					Debug.Log ("3");
					AndroidManager.GetInstance().CloseBanner();
					state = 3;
					last_state = 4;
					time_start = Time.realtimeSinceStartup;
				}
			}
			else if(state == 7) //comprar desbloqueo coins
			{
				if(Time.realtimeSinceStartup - time_start <= 1){
					
				} else {
					Debug.Log ("1");
					state = 4;
					last_state = 7;
					time_start = Time.realtimeSinceStartup;
				}				
			}
			
			// Returning here skips carousel input on the frame the key was handled.
			return;
		}
		
		if(state == 3)
		{
			if(Input.GetMouseButtonDown(0)) {
				scrolling = true;
				scrollStart = Input.mousePosition.x;
			}
			
			if(scrolling) {
				if(Input.GetMouseButton(0)) {
					scrollCurrent = Input.mousePosition.x - scrollStart;
				} else {
					scrolling = false;
					scrollOffset += scrollCurrent;
					scrollCurrent = 0;
					// Snapping example: page width 500, last page 0, release at offset -150 gives
					// cw = -0.3. That is more than a tenth of a page left, so cw becomes -1 and
					// `scrollDest` is -500. A drag of -30 (cw -0.06) snaps back to 0.
					float cw = scrollOffset/(bw_w+bm);
					if(cw-lastCw < -0.1f)
						cw = lastCw-1f;
					else if(cw-lastCw < 0f)
						cw = lastCw;
					if(cw-lastCw > 0.1f)
						cw = lastCw + 1;
					else if(cw-lastCw > 0f)
						cw = lastCw;
					// Clamps to the first (0) and last (-(worlds-1)) pages.
					if(cw > 0)
						cw = 0;
					if(cw < -(LevelSelection.LevelCount.Length-1))
						cw = -(LevelSelection.LevelCount.Length-1);	
					lastCw = cw;
					scrollDest = cw*(bw_w+bm);
				} 
			}
			
			
		}
	}
	
	public virtual	void OnDestroy ()
	{
	}
	
	public virtual	void showTopRightBk() {
		
		buttonstyle.normal.background = (Texture2D)tex_rightTopBg;
		GUI.Box(rect_rightTopBg,string.Empty,buttonstyle);
		
	}
	
	public virtual	void showTopLeftBk() {
		buttonstyle.normal.background = (Texture2D)tex_leftTopBg;
		GUI.Box(rect_leftTopBg,string.Empty,buttonstyle);
		showIntents();
		
	}
	/// <summary>
	/// Shows the time until the next life as minutes:seconds. For example, 125 seconds shows
	/// "2:05". When the countdown reaches zero it adds a life, restarts the countdown if still
	/// below the cap, saves the count and fetches server time to move the saved timestamp.
	/// </summary>
	public virtual  void intentsTimer() {
		
		if(MainMenu.intents_left < DefaultIntentsLeft  && AndroidManager.SurplusTime >= 0) {
			int min = (int)Mathf.Floor(AndroidManager.SurplusTime / 60);
			int sec = (int)Mathf.Floor(AndroidManager.SurplusTime - (min * 60));
			String showTimer = "" + (min) + ":" + (sec < 10 ? "0" : "") +(sec);
			default_anchor = TextAnchor.MiddleLeft;
			showLabel(Screen.width*0.2f, Screen.width*0.007f, Screen.width*0.2f, Screen.width*0.04f, 50,LocaleManager.getLiteral("INTENTS_ADD_WORDS","nivel", showTimer)); 
			if(AndroidManager.SurplusTime <= 0) {
				intents_left ++;
				if(intents_left < DefaultIntentsLeft)
					AndroidManager.SurplusTime = RecoveryOneIntentLeftTime;
				WWW getWeb = new WWW(GlobalData.ServerDateURL);
				StartCoroutine(WaitForAddLeftServerTime(getWeb));
				PlayerPrefs.SetInt("intents_left", intents_left);
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// Stores the new regeneration timestamp. It uses server time when available, otherwise the
	/// previous timestamp plus one interval, so offline regeneration keeps counting from a
	/// consistent point.
	/// </summary>
	public virtual IEnumerator WaitForAddLeftServerTime(WWW response){
		yield return response;
		if (response.error != null)
		{
			intents_left_last_time = DateTime.Parse(intents_left_last_time).AddSeconds(RecoveryOneIntentLeftTime).ToString();
		}
		else
		{
			intents_left_last_time = response.text;
			
		}
		
		PlayerPrefs.SetString("intentsLeftLastTime", intents_left_last_time);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Draws the lives icon and count (or the unlimited text) and the buy-lives button. The icon
	/// moves left to make room for the countdown while it is running.
	/// </summary>
	public virtual void showIntents() {
		intentsTimer();
		float left = Screen.width*0.13f;
		if(AndroidManager.SurplusTime > 0) {
			intents_rect =  GetRealRect(90,6,51,51);
			left = Screen.width*0.02f;
		} else
			intents_rect =  GetRealRect(230,6,51,51);
		GUI.DrawTexture(intents_rect,tex_intent_yes,ScaleMode.StretchToFill,true);
		default_anchor = TextAnchor.MiddleLeft;
		String showleftWord = null;
		if(intents_left_infinite == 1)
			showleftWord = LocaleManager.getLiteral("INTENTS_LEFT_INFINITE");
		else
			showleftWord = LocaleManager.getLiteral("INTENTS_WORD","nivel","" + intents_left);
		showLabel(left, Screen.width*0.007f, Screen.width*0.2f, Screen.width*0.04f, 50, showleftWord); 
		
		buttonstyle.normal.background = (Texture2D)tex_buyintentsleftbtn;
		
		if(GUI.Button(rect_button_buyintentsleft,string.Empty,buttonstyle)) {
			InAppPayments.ShowBuyLeft(false);
			Debug.Log("1111111");
		}
	}
	
	/// <summary>
	/// Draws the top-right coin bar with the formatted balance and a store button; it does nothing
	/// when coins are disabled.
	/// </summary>
	public virtual	void showCoins()
	{
		if(!LevelSelection.usesCoins) return;	
		
		
		showTopRightBk();
		GUI.DrawTexture(GetRealRect(845,4,64,64),tex_gold,ScaleMode.StretchToFill,true);
		int coins = LevelSelection.coins_manager.GetPoints();
		default_anchor = TextAnchor.UpperLeft;
		
		showLabel(Screen.width*0.73f, Screen.height*0.019f, Screen.width*0.2f, Screen.height*0.2f, 50, formatNumber("" +coins)); 
		
		butstyle.normal.background = (Texture2D)tex_shopButton;
		if(GUI.Button(rect_shopButton,"",butstyle)){
			AudioSource.PlayClipAtPoint(click_clip,this.transform.position);
			InAppPayments.ShowStore();
		}
		
	}
	
	
	
	
	/// <summary>
	/// Draws the screen chosen by `state`. Overlays take over whole frames first: the store, a pay
	/// result, the ranking, the bundle offer. Transitions use t, the seconds since `time_start`. In
	/// the first half second the old screen slides out and fades, then the new screen fades in by t
	/// = 1. For example, at t = 0.25 the old screen is at half opacity and has moved half a screen.
	/// </summary>
	public virtual void OnGUI()
	{
		float t = Time.realtimeSinceStartup - time_start;
		
		// Local alpha for this frame, separate from the credits field of the same name.
		float anim_alpha = 1;
		
		if(InAppPayments.isShow()) {
			showCoins();
			return;
		
		}
		if(InAppPayments.PayResultSuccess){
			
			return;
		}
		
		if(isShowPlayerRank) {
			showRank();
			return;
		}
		
		if(isShowSHLiBao) {
			
			showSHLiBao(string.Empty);
			return;
		}
		
		// Everything behind an open alert is drawn disabled so its buttons ignore clicks; the GUI
		// is re-enabled before `showAlerta`.
		if(alerta_visible) GUI.enabled = false;
		
		if(state == 0) 
		{
			
			
			drawInfoLayer();
			
			// Music starts at a sample delay when it is not already playing.
			if(!audio.isPlaying) audio.Play(65000);
		} 
		else if(state == 1) {
			
			if(IsShowDayGift) {
				if(isBannerShow) {
					AndroidManager.GetInstance().ShowBanner(1);
					Debug.Log("showBanner?????????");
					isBannerShow = false;
				}
				showDayGift(t);
				return;
			}
			
			if(isShowEnterSHLiBao) {
				
				showEnterSHLiBao();
				
			} else {
			
				drawMainMenu();
				showCoins();
				// Records that the menu has been reached at least once, then moves on to the
				// normal menu state.
				if(PlayerPrefs.GetInt("firstStart") != 1) 
					PlayerPrefs.SetInt("firstStart",1);
				last_state = 1;
				state = 2;
			}
		} 
		else if(state == 2) 
		{
			float alpha = 1;
			if(last_state == 3)
			{
				if(t < 0.5f)
				{
					alpha = 1-t*2;
					Vector3 offset = new Vector3(Mathf.SmoothStep(0, Screen.width, t*2), 0, 0);
					GUI.matrix = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
					drawWorldSelection(alpha);
				}
				if(t < 1)
					alpha = (t-0.5f)*2;
				else
					alpha = 1;
			}
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.matrix = Matrix4x4.identity;
			drawMainMenu();
		} 
		else if(state == 3) 
		{
			if(t < 0.5f)
			{
				anim_alpha = 1-t*2;
				if(last_state == 2) {
					Vector3 offset = new Vector3(Mathf.SmoothStep(0, -Screen.width, t*2), 0, 0);
					GUI.matrix = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
					drawMainMenu();
				} else if(last_state == 4) {
					Vector3 offset = new Vector3(Mathf.SmoothStep(0, Screen.width, t*2), 0, 0);
					GUI.matrix = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
					StartCoroutine(drawLevelSelection());
				}
			}
			// After a step back from the grid (`last_state` 4) the fade-in formula applies; with
			// `last_state` 3 the carousel is drawn fully opaque.
			if(t < 1 && last_state != 3)
				anim_alpha = (t-0.5f)*2;
			else
				anim_alpha = 1;
			GUI.color = new Color(1, 1, 1, anim_alpha);
			GUI.matrix = Matrix4x4.identity;
			drawWorldSelection(anim_alpha);
		}
		else if(state == 4) {
			
			anim_alpha = 1;
			if(last_state == 3) {
				if(t < 0.5f)
				{
					anim_alpha = 1-t*2;
					Vector3 offset = new Vector3(Mathf.SmoothStep(0, -Screen.width, t*2), 0, 0);
					GUI.matrix = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
					GUI.color = new Color(1, 1, 1, anim_alpha);
					drawWorldSelection(anim_alpha);
				}
				if(t < 1)
					anim_alpha = (t-0.5f)*2;
				else {
					anim_alpha = 1;
					showCoins();
					showTopLeftBk();
				}
			} else if(t < 1.5f)
				anim_alpha = t*2;
			else {
				anim_alpha = 1;	
				showCoins();
				showTopLeftBk();
			}
			
			GUI.color = new Color(1, 1, 1, anim_alpha);
			GUI.matrix = Matrix4x4.identity;
			StartCoroutine(drawLevelSelection());
		} 
		else if(state == 5) {
			buttonstyle.normal.background = (Texture2D)tex_preview;
			if(GUI.Button(rect_preview,"",buttonstyle))
			{
				// In the lite build the preview sends the player to the store; otherwise it
				// returns to the main menu with a fresh transition.
				state = 2;
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				if(GlobalData.isLite) {
					LevelSelection.goToAppStore();

				} else {
					state = 2;
					last_state = 2;
					time_start = Time.realtimeSinceStartup;
				}
			}
			GUI.color = new Color(1, 1, 1, anim_alpha);
			buttonstyle.normal.background = (Texture2D)tex_backbutton;
			if(GUI.Button(rect_button_back,"",buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 2;
				last_state = 2;
				time_start = Time.realtimeSinceStartup;
			}
		}
		else if(state == 6) {
			buttonstyle.normal.background = (Texture2D)tex_preview;
			if(GUI.Button(rect_preview,"",buttonstyle))
			{
				state = 2;
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				if(GlobalData.isLite) {
					LevelSelection.goToAppStore();
				} else {
					state = 2;
					last_state = 2;
					time_start = Time.realtimeSinceStartup;
				}
			}
			showLabel(rect_preview.xMin+rect_preview.width*0.1f, rect_preview.yMin+rect_preview.height*0.1f, 
			          rect_preview.width*0.8f, rect_preview.height*0.25f, 24, LocaleManager.getLiteral("VERSION_NOT_GENUINE"));
			
			GUI.color = new Color(1, 1, 1, anim_alpha);
			buttonstyle.normal.background = (Texture2D)tex_backbutton;
			if(GUI.Button(rect_button_back,"",buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 2;
				last_state = 2;
				time_start = Time.realtimeSinceStartup;
			}
		}
		else if(state == 7) {
			drawCoinsPurchase();
		}
		else if(state == 8) { // unlock world proposal
			drawProposeUnlock();
		}
		else if(state == 9) {
			drawCredits();
		}
		else if(state == 10) { // ending credits
			startCredits();
		}
		else if(state == 11) {
			showHelp();
		}
		else if(state == 12) { // about
			showAbout();
		}
		// State 4 draws the coin bar itself once its transition ends, so it is skipped here.
		if(state >= 2 && state != 4)
			showCoins();
		GUI.enabled = true;
		showAlerta();
		// Full-preview overlay, closed by tapping it.
		if(show_preview_full) {
			buttonstyle.normal.background = (Texture2D)tex_preview;
			if(GUI.Button(rect_preview,"",buttonstyle))
				show_preview_full = false;
			showLabel(rect_preview.xMin+rect_preview.width*0.1f, rect_preview.yMin+rect_preview.height*0.1f, 
			          rect_preview.width*0.8f, rect_preview.height*0.2f, 24, LocaleManager.getLiteral("PREVIEW_FULL"));
		}
		
	}
	
	
	/// <summary>
	/// Draws one credits heading above the middle of the screen and its line below, with the
	/// heading in orange. The alpha is driven by the iTween callbacks. The back button returns to
	/// the main menu.
	/// </summary>
	public virtual void drawCredits() {
		GUI.Button(rect_logo,"",logostyle);
		GUI.color = new Color(1, 1, 1, 1);
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		if(GUI.Button(rect_button_back,"",buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 9;
			time_start = Time.realtimeSinceStartup;
		}
		Color color = GUI.color;
		color.a = anim_alpha;
		GUI.color = color;
		
		default_color = new Color(1, 0.48f, 0.03f);
		
		default_anchor = TextAnchor.LowerCenter;	
		showLabel(0, 0, Screen.width, Screen.height/2, 42, LocaleManager.getLiteral(titles[current]));
		
		default_color = Color.white;
		
		default_anchor = TextAnchor.UpperCenter;
		
		showLabel(0, Screen.height/2, Screen.width, Screen.height/2, 42, LocaleManager.getLiteral(credits[current]));
	}
	
	/// <summary>
	/// iTween update callback: switches to the next credit entry and stores the tweened position.
	/// </summary>
	public virtual	void startAnimUpdate(float size) {
		current = next;
		anim_pos = size;
	}
	
	public virtual	void start2AnimAlpha(){
		anim_alpha = 0;
	}
	
	public virtual	void startAnimAlpha(float size) {
		anim_alpha = size;
	}
	
	/// <summary>
	/// Runs at the end of each credits tween. It advances `next`, wrapping to the first entry after
	/// the last. Then it schedules another slide and fade after a 3-second hold, so the credits
	/// loop until the player leaves.
	/// </summary>
	public virtual	void startAnimComplete(){
		next = (current+1);
		if(next >= credits.Length)
			next = 0;
			iTween.ValueTo(gameObject,new Hashtable{{"from", 1f},
							{"to", 0},
		    				{"onupdate", "startAnimUpdate"},
							{"oncomplete", "startAnimComplete"},
							{"onstart", "start2AnimAlpha"},
		    				{"time", 2f},
		    				{"delay", 3f},
		    				{"easetype", "easeOutElastic"}});  		
			iTween.ValueTo(gameObject,new Hashtable{{"from", 0f},
							{"to", 1f},
		    				{"onupdate", "startAnimAlpha"},
							{"onstart", "start2AnimAlpha"},
		    				{"time", 1f},
		    				{"delay", 3f},
		    				{"easetype", "easeOutQuad"}});
	}
	
	/// <summary>
	/// Starts the credits: moves to state 9, resets to the first entry, and starts the first slide
	/// and fade tweens, whose completion chains further entries.
	/// </summary>
	public virtual	void startCredits(){
		state = 9;
		last_state = 1;
		credits_time = Time.time;
		current = 0;
		next = 0;
		anim_pos = 1;
		
		iTween.ValueTo(gameObject,new Hashtable{{"from", 1f},
						{"to", 0},
	    				{"onupdate", "startAnimUpdate"},
						{"onstart", "start2AnimAlpha"},
	    				{"oncomplete", "startAnimComplete"},
	    				{"time", 2f},
	    				{"delay", 0f},
	    				{"easetype", "easeOutElastic"}});  		
		anim_alpha = 0;
		iTween.ValueTo(gameObject,new Hashtable{{"from", 0f},
						{"to", 1f},
						{"onstart", "start2AnimAlpha"},
	    				{"onupdate", "startAnimAlpha"},
	    				{"time", 1f},
	    				{"delay", 0.5f},
	    				{"easetype", "easeOutQuad"}});
	}
	
	public static void showPaySuccessUI(){
		
	}
	
	
	/// <summary>
	/// Posts the hashed device id, player name and total earned stars to the ranking service while
	/// a wait view shows. On success it opens the ranking overlay and saves the name. The response
	/// text is passed to `ParseJson` whether or not the request failed.
	/// </summary>
	public static IEnumerator getRankInfo() {

		InAppPayments.ShowWaitView();

			string url = GlobalData.RankURL;
			WWWForm form = new WWWForm();
			form.AddField("imie", SystemInfo.deviceUniqueIdentifier.GetHashCode());
			form.AddField("name", MyPlayerName);
			form.AddField("score", AndroidManager.GetInstance().countTotalEarnedStars());
			WWW response = new WWW(url, form);
			
			yield return response;
			
			
			if(response.error != null) {
				AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("GETRANKDATA_FAIL"));
			} else {
				isShowPlayerRank = true;
				PlayerPrefs.SetString("MYNAME", MyPlayerName);
				PlayerPrefs.Save();

				
			}
			InAppPayments.UnShowWaitView();
			AndroidManager.GetInstance().ParseJson(response.text);
	}
	
	/// <summary>
	/// Draws the ranking overlay from the parsed response, but only when the result code is "0".
	/// The "toplist" rows show name and score, the "rangelist" rows rank, name and score. Column 0
	/// flags the player's own row, which is drawn yellow. Rows are 0.102 screen heights apart.
	/// </summary>
	public virtual void showRank() {
			GUI.DrawTexture(rect_pRank_bg, tex_pRank_bg);
			buttonstyle.normal.background = (Texture2D)tex_backbutton;
			if(GUI.Button(GetRealRect(10, 640, 173, 95),"",buttonstyle)){
				isShowPlayerRank = false;
			}
			
			if(AndroidManager.GetInstance().getRankInfoResultCode() == "0") {
				
				string rank = "";
				string name = "";
				string score = "";
				string me = "0";
				string listname = "";
				int listcount;
				
				listname = "toplist";
				listcount = AndroidManager.GetInstance().getPlayersCount(listname);
				int row;
				for(row = 0; row < listcount; row++) {
					me = AndroidManager.GetInstance().getPlayerInfo(listname, row, 0);
					name = AndroidManager.GetInstance().getPlayerInfo(listname, row, 2);
					score = AndroidManager.GetInstance().getPlayerInfo(listname, row, 3);
					// The colour is set before every label because `showLabel` resets it to white
					// after each call.
					default_color = (me == "1") ? Color.yellow : Color.white;
					showLabel(Screen.width*0.22f, Screen.height*(0.35f+row*0.102f), Screen.width*0.13f, Screen.height*0.05f, 40, name); 
					default_color = (me == "1") ? Color.yellow : Color.white;
					showLabel(Screen.width*0.32f, Screen.height*(0.352f+row*0.102f), Screen.width*0.1f, Screen.height*0.05f, 40, score);
				}
				listname = "rangelist";
				listcount = AndroidManager.GetInstance().getPlayersCount(listname);
				for(row = 0; row < listcount; row++) {
					me = AndroidManager.GetInstance().getPlayerInfo(listname, row, 0);
					rank = AndroidManager.GetInstance().getPlayerInfo(listname, row, 1);
					name = AndroidManager.GetInstance().getPlayerInfo(listname, row, 2);
					score = AndroidManager.GetInstance().getPlayerInfo(listname, row, 3);
					default_color = (me == "1") ? Color.yellow : Color.white;
					showLabel(Screen.width*0.5f, Screen.height*(0.35f+row*0.102f), Screen.width*0.1f, Screen.height*0.05f, 40, rank); 
					default_color = (me == "1") ? Color.yellow : Color.white;
					showLabel(Screen.width*0.62f, Screen.height*(0.35f+row*0.102f), Screen.width*0.13f, Screen.height*0.05f, 40, name);
					default_color = (me == "1") ? Color.yellow : Color.white;
					showLabel(Screen.width*0.72f, Screen.height*(0.352f+row*0.102f), Screen.width*0.1f, Screen.height*0.05f, 40, score);
				}
			}
	}
	/// <summary>
	/// State 0 screen: the game info panel with a login button. `LoginGameForJava` moves on to
	/// state 1 once login completes.
	/// </summary>
	public virtual void drawInfoLayer() {
		GUI.DrawTexture(rect_gameInfo,tex_gameInfo);
		buttonstyle.normal.background = (Texture2D)tex_loginGame;
		if(GUI.Button(rect_loginGame,string.Empty,buttonstyle))
			AndroidManager.GetInstance ().LoginByJava ();
	}
	
	/// <summary>
	/// Callback for the login result that moves from the info screen to state 1; the string is only
	/// logged.
	/// </summary>
	public virtual void LoginGameForJava(string str) {
		
		state =1;
		last_state = 0;
		Debug.Log("frist??????????"+str);
	}
	
	/// <summary>
	/// Draws the title menu: mute, about, help, play and two info buttons, plus an optional share
	/// button. The buttons act only in state 2. In the single state-1 frame, a click instead
	/// switches to state 2. It also finishes the exit confirmation once its alert has closed.
	/// </summary>
	public virtual	void drawMainMenu()
	{
		buttonstyle.normal.background = (Texture2D)(audio_active == 0 ? tex_mute : tex_unmute);
		
		if(GUI.Button(rect_button_mute,"",buttonstyle))
			if(state == 2)
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				if(audio_active == 0)
					audio_active = 1;
				else
					audio_active = 0;
				PlayerPrefs.SetInt("GameAudio",audio_active);
				PlayerPrefs.Save();
				if(audio_active == 0)
				{
					AudioListener.volume = 0;
					AudioListener.pause = true;
				} else {
					AudioListener.volume = 1;
					AudioListener.pause = false;
				}
			}
		buttonstyle.normal.background = (Texture2D)tex_aboutBtn;
		if(GUI.Button(rect_button_about,"",buttonstyle)) {
			if(state == 2) {
				print("Draw Info!");
				state = 12;
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
			} else {
				last_state = 1;
				state = 2;
				time_start = Time.realtimeSinceStartup;
			}
		}
		
		// A zero-size label draws nothing visible; its effect is resetting the default anchor and
		// colour.
		showLabel(0,0,0,0, 30, string.Empty);
		buttonstyle.normal.background = (Texture2D)tex_helpBtn;
		if(GUI.Button(rect_button_help,"",buttonstyle)) {
			if(state == 2) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 11;
			} else {
				last_state = 1;
				state = 2;
				time_start = Time.realtimeSinceStartup;
			}
		}
		
		showLabel(0,0,0,0, 30, string.Empty);
		// Both the play button and the logo open the world carousel.
		if(GUI.Button(rect_button_play,"",playbuttonstyle) || GUI.Button(rect_logo,"",logostyle)) {
			
			AndroidManager.GetInstance().ShowBanner(1);
			
			Debug.Log("======000======");
			if(state == 2)
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 3;
				last_state = 2;
				
			}else{
				last_state=1;
				state=2;
			}
			time_start = Time.realtimeSinceStartup;
		}

		buttonstyle.normal.background = (Texture2D)tex_xy;
		if(GUI.Button(rect_xy, string.Empty, buttonstyle)){
			AndroidManager.GetInstance ().XY ();
			Debug.Log("=============jg================");
		}

		buttonstyle.normal.background = (Texture2D)tex_zc;
		if(GUI.Button(rect_zc, string.Empty, buttonstyle)){
			AndroidManager.GetInstance ().ZC ();
			Debug.Log ("=============jg================");
		}
		
		if(GlobalData.WXShareEnable) {
			buttonstyle.normal.background = (Texture2D)tex_wxsharebtn;		
			if(GUI.Button(rect_wxsharebtn, string.Empty, buttonstyle))
				InAppPayments.GoWXShareFunc();
		}
		// Confirmed exit quits once. A declined exit clears the wait and, on the main menu,
		// reopens today's gift panel if it has not been claimed today.
		if(waiting_result && !alerta_visible) {
			if(alerta_result && isClose)
            {
				InAppPayments.ExitGame();
                isClose = false;
            }
			else { // exit aborted
				waiting_result = false;
				
				if(GetMainMenuState() == 2) {
					
					DateTime today;
					today = DateTime.Now;
					
					string date_today = "time_"+today.Month + "_" + today.Day;
					int today_has_displayed = PlayerPrefs.GetInt(date_today, 0);
					if(today_has_displayed == 0 ) {
						IsShowDayGift = true;
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Draws every world card in a horizontal row, offset by the settled scroll, the live drag and
	/// screen centring. Unavailable worlds (0 levels) are greyed. A card click enters its level
	/// grid once the carousel is at rest, or prompts a download when that world's expansion is
	/// missing. The back button returns to the menu.
	/// </summary>
	public virtual void drawWorldSelection(float alpha) {
		int i;
		Rect r;
		float x=0,y;
		bw = 0.9f*bw_w;
		// Card height keeps the aspect ratio of the first world texture.
		bh = 0.9f*bw*tex_worlds[0].height/tex_worlds[0].width;
		if(state == 3)
		{
			if(!scrolling) {
				// Eases towards the snap target by deltaTime × 5 of the remaining distance per
				// frame, about a sixth per frame at 30 fps, and stops within one pixel.
				if(Mathf.Abs(scrollDest - scrollOffset) > 1)
					scrollOffset += (Time.deltaTime*50*(scrollDest - scrollOffset)/10);
			}
			x = scrollOffset + scrollCurrent + Screen.width/2 - bw/2;
		}
		
		for(i=0; i<LevelSelection.LevelCount.Length; i++) {
			if(LevelSelection.LevelCount[i] == 0)
				GUI.color = new Color(0.7f, 0.7f, 0.7f, alpha*0.6f);
			else
				GUI.color = new Color(1, 1, 1, alpha);
			y = (Screen.height - bh)/2-bh*0.05f;

			bool world_completed = i == 0;
			if(i > 0) {
				int j = i - 1;
				// Walks back past unavailable worlds to find the last playable world before this
				// one.
				while(LevelSelection.LevelCount[j] == 0)
					j--;
				world_completed = PlayerPrefs.GetInt("LevelComplete_"+j+"_"+LevelSelection.LevelCount[j],0) > 0;
			}
			
			r = new Rect(i*(bm+bw)+x, y, bw, bh);

			buttonstyle.normal.background = (Texture2D)tex_worlds[i];
			if(GUI.Button(r,"",buttonstyle)) {
				Debug.Log ("please wait........");
				AndroidManager.GetInstance().CloseBanner();
				AndroidManager.GetInstance().ShowBanner(1);
				// The last card ignores clicks.
				if(i == (LevelSelection.LevelCount.Length-1)) return;

				// Clicks register only when no drag is in progress and the carousel has settled on
				// a page.
				if(scrollCurrent == 0 && Mathf.Abs(scrollDest - scrollOffset) < 1) {
					if(LevelSelection.LevelCount[i] > 0) {
						// Worlds `DownloadStartIndex`+1 to +3 each need their expansion file
						// present and marked complete. If not, the alert offers the matching
						// download (`mERA_State` 2 to 4) instead of opening the world.
						if(!File.Exists((string)mainpath1) || PlayerPrefs.GetInt("LoadComplete1") != 1) {
							 // download era 1
							if(i == LevelSelection.DownloadStartIndex+1) {
								createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
								alerta_buttons = true;
								mERA_buttons = true;
								mERA_State = 2;

								return;
							}
						}
						if(!File.Exists((string)mainpath2) || PlayerPrefs.GetInt("LoadComplete2") != 1) {
							// download era 2
							if(i == LevelSelection.DownloadStartIndex+2) {
								createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
								alerta_buttons = true;
								mERA_buttons = true;
								mERA_State = 3;

								return;
							}
						}
						if(!File.Exists((string)mainpath3) || PlayerPrefs.GetInt("LoadComplete3") != 1) {
							
							// download era 3
							if(i == LevelSelection.DownloadStartIndex+3) {
								createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
								alerta_buttons = true;
								mERA_buttons = true;
								mERA_State = 4;
								return;
							}
						}

						if(i <= 0) {
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							currentWorld = i;
							state = 4;
							last_state = 3;
							time_start = Time.realtimeSinceStartup;
							world_selected_to_purchase = i;
							LoadCurrentWorldOBB(currentWorld);
							
						} else {	
							
							AudioSource.PlayClipAtPoint(click_clip, transform.position);
							currentWorld = i;
							state = 4;
							last_state = 3;
							time_start = Time.realtimeSinceStartup;
							world_selected_to_purchase = i;
							LoadCurrentWorldOBB(currentWorld);
						}
						
					} else {
						AudioSource.PlayClipAtPoint(error_clip,transform.position);
						createAlerta(LocaleManager.getLiteral("NEW_LEVELS"));
					}
				}
			}
			if(state == 3) {
				default_anchor = TextAnchor.LowerCenter;
				showLabel(r.x+r.width*0.05f, r.y, r.width*0.8f, r.height*1.15f, 60, LocaleManager.getLiteral("NAME_WORLD_"+(i+1))); 
			}
			if(LevelSelection.LevelsNew[i] > 0 && i < LevelSelection.LevelCount.Length-1) {
				rect_levels.x = r.x;
				rect_levels.y = r.y;
				rect_levels.width = r.width*0.3f;
				rect_levels.height = rect_levels.width;
				GUI.DrawTexture(rect_levels, tex_new_levels);
			}
			// Worlds whose expansion is not yet complete get a "no resource" overlay on their
			// card.
			if(i > 0 && i < LevelSelection.LevelCount.Length-1) {
				r = new Rect(r.x-r.width*0.18f, r.y*0.99f, tex_candau.width*bh*2/tex_candau.height, bh*1.08f);
				if((PlayerPrefs.GetInt("LoadComplete1") != 1) && i == LevelSelection.DownloadStartIndex + 1) 
		   		  GUI.DrawTexture (r, tex_noresource);
		   		if((PlayerPrefs.GetInt("LoadComplete2") != 1) && i == LevelSelection.DownloadStartIndex + 2) 
		   		  GUI.DrawTexture (r, tex_noresource);
		   		if((PlayerPrefs.GetInt("LoadComplete3") != 1) && i == LevelSelection.DownloadStartIndex + 3) 
				  GUI.DrawTexture (r, tex_noresource);
			}
		}
		// Resets any slide transform applied by `OnGUI` so the back button is drawn in place.
		if(state == 3)
			GUI.matrix = Matrix4x4.TRS (new Vector3(0 , 0 , 0), Quaternion.identity, Vector3.one);
		GUI.color = new Color(1, 1, 1, alpha);
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		float backw = Screen.width * 0.09f;
		float backm = Screen.height*0.03f;
		Rect backRect =  new Rect(backm, Screen.height-backm-backw*0.9f, backw*1.5f, backw);
		
		if(GUI.Button(backRect,"",buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 3;
			time_start = Time.realtimeSinceStartup;
			Debug.Log ("======4======");
			AndroidManager.GetInstance().CloseBanner();
		}
	}

	/// <summary>
	/// Returns true for every index.
	/// </summary>
	public virtual bool isWorldUnlocked(int num) {
		return true;
	}
	
	/// <summary>
	/// Returns the highest 1-based level in the current world marked -1 (opened but not played).
	/// For example, with states [3, -1, -1, 0] it returns 3, and 0 when none are -1.
	/// </summary>
	public static int GetUnlockedLevelNum() {
		int num, unlocked_level_num = 0;
		for(num = 0; num < LevelSelection.LevelCount[currentWorld]; num++) {
			int stateTemp = PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + (num + 1), 0); 
			if(stateTemp < 0)
				unlocked_level_num = num + 1;
		}
		return unlocked_level_num;
	}

	/// <summary>
	/// Writes 1 (completed, no stars) for the key numbered `level`-1 in the current world; for
	/// example, `unLockLevel(5)` writes `LevelComplete_&lt;world&gt;_4`.
	/// </summary>
	public virtual	void unLockLevel(int level) {
		PlayerPrefs.SetInt("LevelComplete_" + currentWorld + "_" + (level-1), 1);
	}

	/// <summary>
	/// Draws the level grid for `currentWorld`. It runs as a coroutine started from `OnGUI` each
	/// frame, so everything up to its first yield happens in that frame. Each level is shown as
	/// playable, waiting on the previous level, short of stars, or beyond the unlocked count. The
	/// sum of stars from earlier levels decides star gates. After a level is picked it fades out
	/// and loads the scene.
	/// </summary>
	public virtual	IEnumerator drawLevelSelection()
	{
		world_unlocked = isWorldUnlocked(currentWorld); 
		
		levelbuttonstyle.padding.top = (int)(bh*0.3f);
		levelbuttonstyle.padding.right = (int)(bw*0.2f);
		
		int i;
		bw = Screen.width*0.15f;
		bh = bw*tex_level_complete.height/tex_level_complete.width;
		bm = Screen.width*0.005f;
		// Margins that would centre six columns by four rows of these cells; the button rectangles
		// below use a fixed base layout instead.
		bm2 = (Screen.width - 6*bw - 5*bm)/2;
		bm3 = (Screen.height - 4*bh - 3*bm)*0.8f;
		int complete = 0;
		
		string snum = null;
		
		bool last_level_completed = true;
		int sum_stars = 0;
		for(i=0; i<LevelSelection.LevelCount[currentWorld]; i++)
		{
			if(is_changingScene) break;
			
			// Six columns in base units. For example, i = 7 gives column 1 and row 1, so x = 323
			// and y = 270.
			rect_level = GetRealRect(i%6*160+163, i/6*108+162, 154, 100);
			if(i < LevelSelection.LevelsUnlocked[currentWorld])
			{
				complete = PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + (i+1), 0);
				// An unplayed level after an uncompleted one is shown locked;
				// `last_level_completed` starts true, so level 1 is never locked this way.
				if(complete == 0 && !last_level_completed) {
					levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked;
					if(sum_stars < LevelSelection.LevelStarsNeeded[currentWorld][i])
						levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
						
					if(GUI.Button(rect_level,"",levelbuttonstyle) && !alerta_visible) {
						
						// With the shop UI enabled this offers opening all levels. Otherwise a tip
						// is shown and, three seconds later, the open-all purchase runs. The yield
						// ends this frame's grid drawing early.
						if(AndroidManager.GameUIState_showUI) {
							Debug.Log("开启全部关卡");
							alerta_buttons = true;
							mERA_buttons_openAll = true;
							createAlerta(LocaleManager.getLiteral("OPENALL_HINTWORDS"));
						} else {
							InAppPayments.ShowSystemTips(LocaleManager.getLiteral("NOUI_TIPS_OPENLEVEL"));
							yield return new WaitForSeconds(3);
							InAppPayments.OpenAllMission(301);
							yield break;
						}
												
					}
					if(LevelSelection.LevelStarsNeeded[currentWorld][i] > 0) {
						rect_star = new Rect(rect_level.xMin+bw*0.58f, rect_level.yMax-bw*0.22f, bw*0.13f, bw*0.13f);
						levelbuttonstyle.normal.background = (Texture2D)tex_star;
						GUI.Button(rect_star,"",levelbuttonstyle);

						if(state == 4) {
							default_anchor = TextAnchor.MiddleLeft;
							showLabel(rect_level.xMin+bw*0.13f, rect_level.yMax-bw*0.22f, rect_level.width, bw*0.15f, 25, LocaleManager.getLiteral("STARS_NEEDED_2", "stars", "" + LevelSelection.LevelStarsNeeded[currentWorld][i]));
						}
					}
				} else {
					levelbuttonstyle.normal.background = (Texture2D)tex_level_complete;
					snum = "" + (i+1);
					
					// Unplayed but reachable with too few stars: drawn grey, and a click only
					// explains the star requirement.
					if(complete == 0 && sum_stars < LevelSelection.LevelStarsNeeded[currentWorld][i]) {
						levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
						if(GUI.Button(rect_level,"",levelbuttonstyle)) {
							AudioSource.PlayClipAtPoint(error_clip,transform.position);
							createAlerta(LocaleManager.getLiteral("NOT_ENOUGH_STARS"));
							alerta_buttons = true;
							alerta_buttons_Buy = true;
						}

						rect_star = new Rect(rect_level.xMin+bw*0.1f, rect_level.yMax-bw*0.15f, bw*0.15f, bw*0.15f);
						levelbuttonstyle.normal.background = (Texture2D)tex_star;
						GUI.Button(rect_star,"",levelbuttonstyle);
						if(state == 4) {
							default_anchor = TextAnchor.MiddleLeft;
							showLabel(rect_level.xMin+bw*0.25f, rect_level.yMax-bw*0.15f, rect_level.width, bw*0.15f, 14, LocaleManager.getLiteral("STARS_NEEDED", "stars", "" + LevelSelection.LevelStarsNeeded[currentWorld][i]));
						}
					} else {
						// Picking a playable level records it and starts the two-second fade
						// handled at the end of this method.
						if(GUI.Button(rect_level,"",levelbuttonstyle) && !alerta_visible)
						{
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							currentLevel = i + 1; 
							last_state = 4;
							next_level = i + 1;
							next_level_time = Time.realtimeSinceStartup;
							AndroidManager.GetInstance().CloseBanner();
							AndroidManager.GetInstance().ShowAllAd();
						}
						if(state == 4) {
							showLabel(rect_level.left+rect_level.width*0.02f, rect_level.top, 
							          rect_level.width*0.8f, rect_level.height, 55, snum);
						}
					}
					
					// A stored value of n draws n-1 stars stacked up the cell's right edge.
					for(int j = 0; j < complete - 1; j++) {
						rect_star = new Rect(rect_level.xMax-bw*0.21f, rect_level.y+rect_level.height*0.55f-bw*0.12f*j, bw*0.15f, bw*0.15f);
						levelbuttonstyle.normal.background = (Texture2D)tex_star;
						GUI.Button(rect_star,"",levelbuttonstyle);
					}
				}
			} else {
				// Levels beyond the unlocked count are half transparent. On phones, a click offers
				// an unlock with coins when the balance covers the price, otherwise the coin
				// purchase screen; on other platforms it opens the app store.
				Color old_color = GUI.color;
				GUI.color = new Color(1, 1, 1, 0.5f*old_color.a);
				levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked;
				if(sum_stars < LevelSelection.LevelStarsNeeded[currentWorld][i])
					levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
				

				if(GUI.Button(rect_level,"",levelbuttonstyle) && !alerta_visible)
				{
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price) { 
							alerta_buttons = true;
							alerta_waiting = true;
							createAlerta(LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", string.Empty+LevelSelection.coins_manager.GetPoints(), "price", string.Empty+LevelSelection.era_unlock_price));
						} else {
							// user may buy extra coins
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							last_state = 4;
							state = 7;
							time_start = Time.realtimeSinceStartup;
						}
					} else
						LevelSelection.goToAppStore();
				}
				if(LevelSelection.LevelStarsNeeded[currentWorld][i] > 0) {
					rect_star = new Rect(rect_level.xMin+bw*0.1f, rect_level.yMax-bw*0.15f, bw*0.15f, bw*0.15f);
					levelbuttonstyle.normal.background = (Texture2D)tex_star;
					GUI.Button(rect_star,"",levelbuttonstyle);
					default_anchor = TextAnchor.MiddleLeft;
					if(state == 4)
						showLabel(rect_level.xMin+bw*0.25f, rect_level.yMax-bw*0.15f, rect_level.width, bw*0.15f, 14, LocaleManager.getLiteral("STARS_NEEDED", "stars", "" + LevelSelection.LevelStarsNeeded[currentWorld][i]));
				}
				GUI.color = old_color;
			}
			
			// Stars are summed as |value|-1 over reached levels. For example, values 3 and 2 give
			// 2 + 1 = 3 stars for gating level 3; a -1 level adds 0.
			if(complete == 0)
				last_level_completed = false;
			else {
				last_level_completed = true;
				complete = complete >= 0 ? complete : complete*-1;
				sum_stars += complete-1;
			}
		}
		if(state == 4) {
			default_anchor = TextAnchor.UpperRight;
			showLabel(Screen.width*0.4f, Screen.height*(0.13f), Screen.width*0.2f, Screen.height*0.1f, 70, LocaleManager.getLiteral("NAME_WORLD_"+(currentWorld+1))); 
			default_anchor = TextAnchor.UpperRight;
			showLabel(Screen.width*0.52f, Screen.height*(0.147f), Screen.width*0.25f, Screen.height*0.1f, 50, LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty+sum_stars)); 
			rect_star = new Rect(Screen.width*0.78f+Screen.height*0.03f, Screen.height*0.14f, bw*0.2f, bw*0.2f);
			levelbuttonstyle.normal.background = (Texture2D)tex_star;
			GUI.Button(rect_star,"",levelbuttonstyle);
		}
		
		
		float backw = Screen.width * 0.09f;
		float backm = Screen.height*0.03f;
		Rect backRect =  new Rect(backm, Screen.height-backm-backw*0.9f, backw*1.5f, backw);
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		if(GUI.Button(backRect,"",buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 3;
			last_state = 4;
			time_start = Time.realtimeSinceStartup;
			Debug.Log ("======5======");
		}
		
		// Level start: for two seconds the volume fades as 1-dif when audio is on. Then level 1 of
		// worlds 0 to 3 loads its intro scene, and other levels load directly once, guarded by
		// `all_black`. A full-screen image and a random tip cover the screen meanwhile.
		if(next_level > 0) {
			
			float dif = Time.realtimeSinceStartup - next_level_time;
			if(dif < 2) {
				all_black = false;
				if(audio_active == 1)
					AudioListener.volume = 1-dif;
			} else {

				if(currentLevel == 1 && currentWorld <= 3) {
					Application.LoadLevel(LevelSelection.LevelPath[currentWorld]+"intro");
				} else if(!alerta_visible && !all_black)
					preloadLevel();
				all_black = true;
			}
			buttonstyle.normal.background = (Texture2D)tex_renmetra;

			is_changingScene = true;
			if(GUI.Button(rect_full,"",buttonstyle))
			{}
			
			buttonstyle.normal.background = (Texture2D)tex_gameTipsBg;
			GUI.Box(rect_gameTipsBg,string.Empty,buttonstyle);
			showLabel(0, Screen.height * 0.73f, Screen.width, Screen.height * 0.1f, 70, LocaleManager.getLiteral(gameTipsWords)); 
		}
	}
	
	/// <summary>
	/// Draws text with a dark outline at a size scaled to screen width. The rectangle is divided by
	/// `scale` and drawn under a scale matrix, so x, y, w, h stay in pixels. For example, fs 40 on
	/// a 1600-pixel-wide screen gives scale 1. Black copies are drawn at (+2,+2), (-1,0), (+1,0),
	/// (0,-1), (0,+1) times the small step `bk`, then the coloured text at (-0.2,-0.2).
	/// </summary>
	public static void showLabel(float x, float y, float w, float h, float fs, string text) {
		if(textstyle == null) {
			textstyle = new GUIStyle();
			textstyle.fontSize = (int)fs;
			textstyle.font = (Font)Resources.Load("Fonts/myfont");
			textstyle.normal.textColor = Color.white;
			textstyle.wordWrap = true;
		}
		textstyle.alignment = default_anchor;
		float scale = fs/80*((float)Screen.width/800);
		Rect r = new Rect(x/scale, y/scale, w/scale, h/scale);
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0 , 0 , 0), Quaternion.identity, Vector3.one*scale);
		float bk = 0.001f/scale*Screen.width;
		textstyle.normal.textColor = new Color(0, 0, 0, 1);
		r.x+=2*bk;
		r.y+=2*bk;
		GUI.Label(r, text, textstyle);
		r.x-=3*bk;r.y-=2*bk;
		GUI.Label(r, text, textstyle);
		r.x+=bk*2;
		GUI.Label(r, text, textstyle);
		r.x-=bk;r.y-=bk;
		GUI.Label(r, text, textstyle);
		r.y+=bk*2;
		GUI.Label(r, text, textstyle);
		textstyle.normal.textColor = default_color;
		r.y-=bk;
		r.y-=bk*0.2f;
		r.x-=bk*0.2f;
		GUI.Label(r, text, textstyle);
		
		// Restores the caller's matrix and the default anchor and colour, so each styled label
		// needs its settings set again.
		GUI.matrix = matrix;
		default_anchor = TextAnchor.MiddleCenter;	
		default_color = Color.white;
	}
	
	
	public virtual void preloadLevel() {
		loadLevel();
	}
	
	/// <summary>
	/// Loads the scene for `currentLevel` from the world's level-number table, zero-padded to two
	/// digits. For example, 7 gives "&lt;path&gt;07" and 12 gives "&lt;path&gt;12".
	/// </summary>
	public static void loadLevel() {
		string fullpath = string.Empty;
		int num = LevelSelection.LevelNumbers[currentWorld][currentLevel - 1];
		Debug.Log("loadLevel~~~currentLevel:"+currentLevel);
		if(num < 10) 
			fullpath += "0";
		fullpath += num;
		
		Application.LoadLevel(LevelSelection.LevelPath[currentWorld]+fullpath);
	}
	
	
	/// <summary>
	/// Moves on after a level. At the end of a world, or past the unlocked count, it sets which
	/// menu screen to show (grid, carousel, next world or ending credits) and loads the intro
	/// scene. Otherwise it advances `currentLevel` and loads it directly unless the star gate
	/// blocks an unplayed level.
	/// </summary>
	public static void loadNextLevel(){
		if(currentLevel >= LevelSelection.LevelCount[currentWorld] || (!world_unlocked && currentLevel >= LevelSelection.LevelsUnlocked[currentWorld])) { 
			
			if(!world_unlocked && currentLevel >= LevelSelection.LevelsUnlocked[currentWorld]) {
				state = 4;
				last_state = 4;
			} else {
				state = 3;
				last_state = 3;
				if(currentWorld >= LevelSelection.LevelCount.Length-1) {
					// ending credits
					state = 10;
					last_state = 2; // to prevent crossfade transition bugs
				} else if(LevelSelection.LevelCount[currentWorld+1] == 0) { // unavailable era
					state = 3;
					last_state = 3; 
				} else {
					currentWorld++;
					// Places the carousel on the new world's page so the menu opens there.
					scrollDest = -currentWorld*(bw_w+bm);
					unlocking_level = currentWorld;
					time_start = Time.realtimeSinceStartup;
				}
			}
			
			Application.LoadLevel("intro_level");
			
		} else {
			currentLevel++;

			// if the have not stars for the next level maybe it is charged and they have
			int starsNumber = AndroidManager.GetInstance().countCurrentWorldEarnedStars();
			// `LevelStarsNeeded` is 0-based while `currentLevel` is 1-based, hence the -1.
			if(LevelSelection.LevelStarsNeeded[currentWorld][currentLevel-1] > starsNumber) {
				if(PlayerPrefs.GetInt("LevelComplete_" + currentWorld + "_" + currentLevel, 0) > 0)
					loadLevel();
				else
					Application.LoadLevel("intro_level"); // show info
			} else 
				loadLevel();
		}
	}
	
	/// <summary>
	/// Coin purchase screen. If the balance already covers the unlock price it returns straight to
	/// the grid. Otherwise it shows balance and price and offers an unlock button, which returns to
	/// the grid for the selected world, and a back button.
	/// </summary>
	public virtual	void drawCoinsPurchase() {
		
		if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price) {
			state = 4;
			last_state = 3;
		} else {
			default_anchor = TextAnchor.UpperCenter;
			showLabel(Screen.width*0.22f, Screen.height*(0.1f), Screen.width*0.5f, Screen.height*0.1f, 25, LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty+LevelSelection.coins_manager.GetPoints())); 
			rect_star = new Rect(Screen.width*0.6f, Screen.height*(0.1f), bw*0.2f, bw*0.2f);
			levelbuttonstyle.normal.background = (Texture2D)tex_coins;
			GUI.Button(rect_star,"",levelbuttonstyle);
			default_anchor = TextAnchor.UpperCenter;
			showLabel(Screen.width*0.2f, Screen.height*(0.2f), Screen.width*0.6f, Screen.height*0.3f, 20, LocaleManager.getLiteral("YOU_NEED_COINS", "coins", string.Empty+LevelSelection.era_unlock_price)); 
			default_anchor = TextAnchor.UpperCenter;
			showLabel(Screen.width*0.2f, Screen.height*(0.6f), Screen.width*0.6f, Screen.height*0.3f, 25, LocaleManager.getLiteral("UNLOCK_GOOGLE_PLAY")); 
			levelbuttonstyle.normal.background = (Texture2D)tex_unlock;
			if(GUI.Button(new Rect(Screen.width*0.3f, Screen.height*(0.7f), Screen.width*0.4f, Screen.width*0.4f*tex_get_free.height/tex_get_free.width),"",levelbuttonstyle)) {
				currentWorld = world_selected_to_purchase;
				state = 4;
				last_state = 3;
				time_start = Time.realtimeSinceStartup;
				
				waiting_result = false;
			}
			showLabel(Screen.width*0.3f, Screen.height*(0.7f), Screen.width*0.4f, Screen.width*0.4f*tex_get_free.height/tex_get_free.width, 46, LocaleManager.getLiteral("UNLOCK_ERA")); 
			buttonstyle.normal.background = (Texture2D)tex_backbutton;
			if(GUI.Button(rect_button_back,"",buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 4;
				last_state = 7;
				time_start = Time.realtimeSinceStartup;
				
			}
		}
	}
	
	/// <summary>
	/// Offers unlocking the next era with coins. Unlock asks for confirmation when affordable,
	/// otherwise opens the coin purchase screen. Back skips to the next world in the carousel and
	/// places the scroll so it slides there.
	/// </summary>
	public virtual void drawProposeUnlock() {
		
		default_anchor = TextAnchor.UpperCenter;
		showLabel(Screen.width*0.22f, Screen.height*(0.2f), Screen.width*0.5f, Screen.height*0.2f, 30, LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty+LevelSelection.coins_manager.GetPoints())); 
		rect_star = new Rect(Screen.width*0.57f, Screen.height*(0.2f), bw*0.4f, bw*0.4f);
		levelbuttonstyle.normal.background = (Texture2D)tex_coins;
		GUI.Button(rect_star,"",levelbuttonstyle);
		default_anchor = TextAnchor.UpperCenter;
		showLabel(Screen.width*0.2f, Screen.height*(0.4f), Screen.width*0.6f, Screen.height*0.3f, 20, LocaleManager.getLiteral("YOU_CAN_UNLOCK", "price", string.Empty+LevelSelection.era_unlock_price)); 
		levelbuttonstyle.normal.background = (Texture2D)tex_unlock;
		if(GUI.Button(new Rect(Screen.width*0.25f, Screen.height*(0.56f), Screen.width*0.5f, Screen.width*0.5f*tex_unlock.height/tex_unlock.width),"",levelbuttonstyle)) {
			
			if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price) { 
				alerta_buttons = true;
				alerta_waiting = true;
				createAlerta(LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", string.Empty+LevelSelection.coins_manager.GetPoints(), "price", string.Empty+LevelSelection.era_unlock_price)); 
			} else {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				last_state = 4;
				state = 7;
				time_start = Time.realtimeSinceStartup;
			}
		}
		showLabel(Screen.width*0.25f, Screen.height*(0.56f), Screen.width*0.5f, Screen.width*0.5f*tex_unlock.height/tex_unlock.width, 46, LocaleManager.getLiteral("UNLOCK_ERA")); 
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		if(GUI.Button(rect_button_back,"",buttonstyle))
		{
			Debug.Log("back button!!!");
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			time_start = Time.realtimeSinceStartup;
			state = 3;
			last_state = 3;
			// Both scroll fields start at the current world's page, so the carousel animates from
			// there to the next page.
			scrollOffset = -(float)currentWorld*(bw_w+bm);
			scrollCurrent = -(float)currentWorld*(bw_w+bm);
			currentWorld++;
			scrollDest = -currentWorld*(bw_w+bm);
			unlocking_level = currentWorld;
		}
	}
	
	
	
	/// <summary>
	/// Help page; back returns to the main menu with a transition.
	/// </summary>
	public virtual	void showHelp()
	{
		GUI.DrawTexture(GetRealRect(260,130,760,500),tex_help);
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		
		Rect backRect = GetRealRect(540,520,173,95);
		if(GUI.Button(backRect,"",buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 2;
			time_start = Time.realtimeSinceStartup;		
		}
	}
	public virtual	void showAbout()
	{
		GUI.DrawTexture(GetRealRect(260,130,760,500),tex_about);
		
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		Rect backRect = GetRealRect(540,520,173,95);
		if(GUI.Button(backRect,"",buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 2;
			time_start = Time.realtimeSinceStartup;		
		}
	}
	
	/// <summary>
	/// Draws the header strip tinted black at 55% of the given alpha, then restores white at that
	/// alpha for the following draws.
	/// </summary>
	public virtual	void showBG3(float alpha)
	{
		GUI.color = new Color(0, 0, 0, 0.55f*alpha);
		buttonstyle.normal.background = (Texture2D)tex_ready3;
		GUI.DrawTexture(rect_bg3, tex_ready3, ScaleMode.StretchToFill);
		
		GUI.color = new Color(1, 1, 1, alpha);
	}
	
	public virtual	void Main ()
	{
		
	}
}

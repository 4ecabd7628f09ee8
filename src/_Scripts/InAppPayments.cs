/*
 * Runs the in-game coin store and the stamina ("intents") purchase overlay, and passes purchases
 * to Android-side code through AndroidManager. A purchase starts in requestPurchase, which maps a
 * product name to a numeric index for MyGetJavaFunc and records that name in skuCode and in the
 * PlayerPrefs key "payPrice". The platform later calls GetPayResult with a "STATE|code" string,
 * which routes to the complete, cancel, fail or restore callbacks; completions reach
 * inAppbillingCallback, which grants coins, intents or unlocks. Static flags (is_enabled,
 * isShowBuyLeft, PayResultSuccess, response_received) decide what OnGUI draws and disable buttons
 * while a request is outstanding. Start allocates the static texture and rect arrays, so it must
 * run before loadItems or OnGUI use them.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;

[Serializable()]
public class InAppPayments : MonoBehaviour
{
    /// <summary>
    /// Checked in GetPayResult: when set, a failed payment reopens the coin store by setting
    /// is_enabled.
    /// </summary>
    [NonSerialized()]
    public static bool RMB20FirstPushing = false;
    /// <summary>
    /// While true, OnGUI draws only the pay-success panel. Every successful branch of
    /// inAppbillingCallback sets it, and the panel's back button clears it.
    /// </summary>
    [NonSerialized()]
    public static bool PayResultSuccess = false;
    /// <summary>
    /// Last whole second of Time.realtimeSinceStartup at which Update counted
    /// AndroidManager.SurplusTime down, so the countdown moves at most once per second.
    /// </summary>
    public int previousTime = 0;
    /// <summary>
    /// GetPayResult compares state names as strings, not these ints. The cancel and fail values 2
    /// and 3 match the numbers passed to WorldUpdater.buyStateCallback.
    /// </summary>
    [NonSerialized()]
    public const int STATE_COMPLETE_OK = 0;
    [NonSerialized()]
    public const int STATE_PENDING = 1;
    [NonSerialized()]
    public const int STATE_COMPLETE_CANCEL = 2;
    [NonSerialized()]
    public const int STATE_COMPLETE_FAIL = 3;
    [NonSerialized()]
    public const int STATE_COMPLETE_RESTORE = 4;
    /// <summary>
    /// When true, the store's back button loads "intro_level" and then clears this flag.
    /// </summary>
    [NonSerialized()]
    public static bool IsSHGift = false;
    /// <summary>
    /// Product names. requestPurchase and inAppbillingCallback compare against these values, so
    /// changing a string changes which branch a product takes in both places.
    /// </summary>
    [NonSerialized()]
    public static string buy_coins_0 = "coins_0";
    [NonSerialized()]
    public static string buy_coins_1 = "coins_1";
    [NonSerialized()]
    public static string buy_coins_2 = "coins_2";
    [NonSerialized()]
    public static string buy_coins_3 = "coins_3";
    [NonSerialized()]
    public static string buy_coins_4 = "coins_4";
    [NonSerialized()]
    public static string buy_coins_5 = "coins_5";
    [NonSerialized()]
    public static string buy_coins_6 = "coins_6";
    [NonSerialized()]
    public static string buy_coins_7 = "coins_7";
    [NonSerialized()]
    public static string buy_coins_8 = "coins_8";
    [NonSerialized()]
    public static string buy_coins_9 = "coins_9";
    [NonSerialized()]
    public static string buy_coins_10 = "coins_10";
    [NonSerialized()]
    public static string buy_coins_11 = "coins_11";
    /// <summary>
    /// Shows or hides the coin store. ShowStore sets it, CloseStore clears it, and ShowBuyLeft
    /// clears it so the two overlays never open at once through those calls.
    /// </summary>
    [NonSerialized()]
    private static bool is_enabled = false;
    private Texture tex_buybutton = null;
    private Texture tex_backbutton = null;
    private Texture tex_background = null;
    /// <summary>
    /// One GUIStyle reused by every box and button; its normal.background is reassigned right
    /// before each draw call.
    /// </summary>
    private GUIStyle butstyle;
    private Rect rect_button_back;
    /// <summary>
    /// Set to 1 when a request starts and again on cancel or fail; 1 matches STATE_PENDING.
    /// </summary>
    [NonSerialized()]
    public static int responseCode = 1;
    /// <summary>
    /// Name of the product currently in flight. It is empty when no request is pending or the name
    /// was unknown, and the cancel and fail callbacks notify WorldUpdater only when it is
    /// non-empty.
    /// </summary>
    [NonSerialized()]
    public static string skuCode = string.Empty;
    /// <summary>
    /// Indexed in parallel with ProductsList. Start allocates these arrays and loadItems fills
    /// them.
    /// </summary>
    [NonSerialized()]
    private static Texture[] iconTextures = null;
    [NonSerialized()]
    private static Rect[] rectItems = null;
    [NonSerialized()]
    private static Rect[] rectBtns = null;
    /// <summary>
    /// Stores the type argument of the gift-pack purchase helpers as a string; in this class it is
    /// only logged.
    /// </summary>
    [NonSerialized()]
    private static string LiBaoType = string.Empty;
    /// <summary>
    /// False from requestPurchase until a complete, cancel or error callback. While false, the
    /// store and buy-left panels draw with GUI.enabled off, so no second purchase can be clicked.
    /// </summary>
    [NonSerialized()]
    private static bool response_received = true;
    /// <summary>
    /// Five store entries for coins_0 through coins_4. Their order sets the store column and button
    /// index used in OnGUI and loadItems, and getInAppProduct can find only these five.
    /// </summary>
    [NonSerialized()]
    public static InAppProduct[] ProductsList = new InAppProduct[] { new InAppProduct(1, buy_coins_0, "0_coins", "0_coins_desc", "1 元", "shop_rmb1", false), new InAppProduct(2, buy_coins_1, "1_coins", "1_coins_desc", "8 元", "shop_rmb8", false), new InAppProduct(3, buy_coins_2, "2_coins", "2_coins_desc", "28 元", "shop_rmb28", false), new InAppProduct(4, buy_coins_3, "3_coins", "3_coins_desc", "68 元", "shop_rmb68", false), new InAppProduct(5, buy_coins_4, "4_coins", "4_coins_desc", "168 元", "shop_rmb168", false) };
    private Texture tex_successbg;
    private Rect rect_successbg;
    private Texture tex_buttonBack;
    private Rect rect_buttonBack;
    private Texture tex_callphone;
    private Rect rect_callphone;
    [NonSerialized()]
    private static bool isBuyHotSell = false;
    [NonSerialized()]
    private static bool isShowBuyLeft = false;
    /// <summary>
    /// Remembers whether the buy-left panel was opened from gameplay; CloseBuyLeft uses it to
    /// decide whether to change WorldUpdater.state.
    /// </summary>
    [NonSerialized()]
    private static bool isInGame = false;
    private Texture tex_gameTipsBg;
    private Texture tex_zbyz_wait;
    /// <summary>
    /// Buy-left panel layout: three item panels but only two buy buttons (for panels 1 and 2), plus
    /// a separate wait button.
    /// </summary>
    [NonSerialized()]
    private static Texture[] iconIntentTextures = null;
    [NonSerialized()]
    private static Rect[] rectIntentItems = null;
    [NonSerialized()]
    private static Rect[] rectIntentBtns = null;
    [NonSerialized()]
    private static Rect rectIntentBtnWait;

    /// <summary>
    /// Grants one intent through AddIntentsLeft, which also persists the new count.
    /// </summary>
    public void GetTheAD()
    {
        InAppPayments.AddIntentsLeft(1);
        Debug.Log("点击广告给道具");
    }

    public static void UseExchangeCodeFunc()
    {
        AndroidManager.GetInstance().CallJavaFunc("showExchangeCodeAlert", "Exchangecode");
    }

    public static void SubmitPlayerNameFunc()
    {
        AndroidManager.GetInstance().CallJavaFunc("showSubmitPlayerNameAlert", "SubmitPlayerNameFunc");
    }

    /// <summary>
    /// Each gift-pack helper records its type argument and then starts a fixed product: this one
    /// coins_4, the next ones coins_10, coins_8, coins_9, coins_7 and coins_6.
    /// </summary>
    public static void BuySHLiBaoFunc(int type, bool isNet)
    {
        InAppPayments.LiBaoType = string.Empty + (type).ToString();
        Debug.Log("type:" + InAppPayments.LiBaoType);
        InAppPayments.requestPurchase(InAppPayments.buy_coins_4);
    }

    public static void BuyTiLiLiBao18(int type)
    {
        InAppPayments.LiBaoType = string.Empty + (type).ToString();
        Debug.Log("type:" + InAppPayments.LiBaoType);
        InAppPayments.requestPurchase(InAppPayments.buy_coins_10);
    }

    public static void BuyTiLiLiBao6(int type)
    {
        InAppPayments.LiBaoType = string.Empty + (type).ToString();
        Debug.Log("type:" + InAppPayments.LiBaoType);
        InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
    }

    /// <summary>
    /// Buys the unlimited pack (coins_9) only while MainMenu.intents_left_infinite is 0; once it is
    /// owned, a localized toast is shown and no purchase starts.
    /// </summary>
    public static void BuyTiLiInfiniteLiBao(int type)
    {
        if (MainMenu.intents_left_infinite == 0)
        {
            InAppPayments.LiBaoType = string.Empty + (type).ToString();
            Debug.Log("type:" + InAppPayments.LiBaoType);
            InAppPayments.requestPurchase(InAppPayments.buy_coins_9);
        }
        else
        {
            string langBuyInfitinte = LocaleManager.getLiteral("INTENTS_LEFT_INFINITE_MSG");
            AndroidManager.GetInstance().ShowToast(langBuyInfitinte);
        }
    }

    public static void OpenAllMission(int type)
    {
        InAppPayments.LiBaoType = string.Empty + (type).ToString();
        Debug.Log("type:" + InAppPayments.LiBaoType);
        InAppPayments.requestPurchase(InAppPayments.buy_coins_7);
    }

    public static void SkipMission(int type)
    {
        InAppPayments.LiBaoType = string.Empty + (type).ToString();
        Debug.Log("type:" + InAppPayments.LiBaoType);
        InAppPayments.requestPurchase(InAppPayments.buy_coins_6);
    }

    public static void GoWXShareFunc()
    {
        AndroidManager.GetInstance().CallJavaFunc("shareWX", string.Empty);
    }

    public static void ShowWaitView()
    {
        AndroidManager.GetInstance().CallJavaFunc("showWaitView", string.Empty);
    }

    public static void UnShowWaitView()
    {
        AndroidManager.GetInstance().CallJavaFunc("closeWaitView", string.Empty);
    }

    public static void PauseGame()
    {
        AndroidManager.GetInstance().CallJavaFunc("PauseGame", "Pause game with baidu sdk");
    }

    public static void ExitGame8k()
    {
        AndroidManager.GetInstance().CallJavaFunc("ExitGame", "Exit Game");
    }

    public static void ExitGame()
    {
        AndroidManager.GetInstance().CallJavaFunc("ExitGame", "Exit Game");
    }

    public static void MoreGames()
    {
        AndroidManager.GetInstance().CallJavaFunc("MoreGames", "More Games");
    }

    /// <summary>
    /// Passes msg straight to the Android "showToast" call.
    /// </summary>
    public static void ShowSystemTips(string msg)
    {
        AndroidManager.GetInstance().CallJavaFunc("showToast", msg);
    }

    /// <summary>
    /// Parses AndroidManager.ExchangeCodeResult. A value containing a comma is "coins,intents": for
    /// example "100,5" grants 100 coins and 5 intents and builds a toast naming both, leaving out
    /// any part that is 0. Any other value is read as a status code: 0, -1 and -2 each show a
    /// different error toast, and other values show nothing.
    /// </summary>
    public void exchangeCodeFuncCallBack()
    {
        int dotIndex = AndroidManager.GetInstance().ExchangeCodeResult.IndexOf(",");
        if (dotIndex != -1)
        {
            // Only the first two comma-separated fields are read; any extra fields are ignored.
            string[] strArray = AndroidManager.GetInstance().ExchangeCodeResult.Split(",".ToCharArray());
            int coin = UnityBuiltins.parseInt(strArray[0]);
            int intents = UnityBuiltins.parseInt(strArray[1]);
            Debug.Log("get get coin:" + coin + " leftNum:" + intents);
            InAppPayments.AddCoins(coin);
            InAppPayments.AddIntentsLeft(intents);
            string msgToast = "兑换成功";
            if (coin > 0)
            {
                msgToast = msgToast + "，获得" + coin + "金币";
            }
            if (intents > 0)
            {
                msgToast = msgToast + "，获得" + intents + "点体力";
            }
            // Reports the exchanged coins and intents as analytics bonus events.
            Umeng.GA.Bonus((double)coin, Umeng.GA.BonusSource.Source3);
            Umeng.GA.Bonus("006", intents, (double)1.5f, Umeng.GA.BonusSource.Source3);
            AndroidManager.GetInstance().CallJavaFunc("showToast", msgToast);
        }
        else
        {
            int result = UnityBuiltins.parseInt(AndroidManager.GetInstance().ExchangeCodeResult);
            if (result == 0)
            {
                AndroidManager.GetInstance().CallJavaFunc("showToast", "兑换失败，无效的兑换码");
            }
            else if (result == -1)
            {
                AndroidManager.GetInstance().CallJavaFunc("showToast", "网络错误");
            }
            else if (result == -2)
            {
                AndroidManager.GetInstance().CallJavaFunc("showToast", "网络故障");
            }
            Debug.Log("get get exchangeCodeFuncCallBack:" + result);
        }
        // Resets to the "-3" sentinel. GetPayResult calls this method only when the value differs
        // from "-3", so without the reset the same code would be granted again on every later pay
        // result.
        AndroidManager.GetInstance().ExchangeCodeResult = "-3";
    }

    /// <summary>
    /// Starts a purchase. It marks the request outstanding, stores the name in skuCode and in
    /// PlayerPrefs "payPrice" (which GetPayResult reads back for STATE_COMPLETE_PAY), and passes
    /// the product's index to AndroidManager.MyGetJavaFunc. The index is not the ProductsList
    /// position: coins_6 sends 5, coins_8 sends 7, and coins_10 and coins_11 both send 8.
    /// </summary>
    public static void requestPurchase(string name)
    {
        Debug.Log("This is Unity3d Purchase !!");
        response_received = false;
        responseCode = 1;
        PlayerPrefs.SetString("payPrice", name);
        skuCode = name;
        if (name == buy_coins_0)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(0);
        }
        else if (name == buy_coins_1)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(1);
        }
        else if (name == buy_coins_2)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(2);
        }
        else if (name == buy_coins_3)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(3);
        }
        else if (name == buy_coins_4)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(4);
        }
        else if (name == buy_coins_6)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(5);
        }
        else if (name == buy_coins_7)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(6);
        }
        else if (name == buy_coins_8)
        {
            AndroidManager.GetInstance().MyGetJavaFunc(7);
        }
        else if (name != buy_coins_9)
        {
            if (name == buy_coins_10)
            {
                AndroidManager.GetInstance().MyGetJavaFunc(8);
            }
            else if (name == buy_coins_11)
            {
                AndroidManager.GetInstance().MyGetJavaFunc(8);
            }
            else
            {
                skuCode = string.Empty;
                Debug.Log("Purchase Name is Wrong: " + name);
            }
        }
    }

    /// <summary>
    /// Marks the response received and grants the product through inAppbillingCallback with result
    /// 0.
    /// </summary>
    public void purchaseCompleteCallback(string productId)
    {
        response_received = true;
        InAppPayments.inAppbillingCallback(productId, 0);
    }

    /// <summary>
    /// Ends the pending state and, if a product was in flight, tells WorldUpdater the buy was
    /// cancelled (2).
    /// </summary>
    public void purchaseCancelledCallback(string productId)
    {
        response_received = true;
        responseCode = 1;
        if (skuCode != string.Empty)
        {
            WorldUpdater.buyStateCallback(2);
        }
    }

    /// <summary>
    /// Same as the cancel path but reports 3, matching STATE_COMPLETE_FAIL.
    /// </summary>
    public void purchaseErrorCallback(string productId)
    {
        response_received = true;
        responseCode = 1;
        if (skuCode != string.Empty)
        {
            WorldUpdater.buyStateCallback(3);
        }
    }

    /// <summary>
    /// Forwards result 1, for which inAppbillingCallback grants nothing and only refreshes the coin
    /// count.
    /// </summary>
    public void purchaseRestoreCallbackSingleProduct(string product)
    {
        InAppPayments.inAppbillingCallback(product, 1);
    }

    /// <summary>
    /// Expects a JSON array of product names. Each element is coerced to a string and granted with
    /// result 0, so each restored name is awarded again like a new purchase.
    /// </summary>
    public void purchaseRestoreCallback(string productList)
    {
        object products = global::JSONParse.JSONParse(productList);
        if (!(products is UnityScript.Lang.Array))
        {
            products = RuntimeServices.Coerce(products, typeof(UnityScript.Lang.Array));
        }
        UnityScript.Lang.Array prods = (UnityScript.Lang.Array)products;
        int i = 0;
        while (i < prods.Count)
        {
            object prod = prods[i];
            if (!(prod is string))
            {
                prod = RuntimeServices.Coerce(prod, typeof(string));
            }
            InAppPayments.inAppbillingCallback((string)prod, 0);
            i++;
        }
    }

    public void productsLoadedCallback()
    {
    }

    /// <summary>
    /// Linear search of ProductsList by name_id. It returns the first match, or null when nothing
    /// matches, which includes coins_5 through coins_11 since they are not in the list.
    /// </summary>
    public static InAppProduct getInAppProduct(string productId)
    {
        int index = 0;
        InAppProduct[] productsList = InAppPayments.ProductsList;
        int length = (productsList).Length;
        InAppProduct result;
        InAppProduct product;
        while (true)
        {
            if (index < length)
            {
                product = productsList[index];
                if (product.name_id != productId)
                {
                    index++;
                    continue;
                }
                result = product;
            }
            else
            {
                result = null;
            }
            break;
        }
        return result;
    }

    public static void AddCoins(int coins)
    {
        LevelSelection.coins_manager.AwardPoints(coins);
    }

    /// <summary>
    /// Adds to MainMenu.intents_left, writes the new value and the current local time ("yyyy-MM-dd
    /// H:mm:ss") to PlayerPrefs, and saves at once. A negative argument lowers the count the same
    /// way.
    /// </summary>
    public static void AddIntentsLeft(int intntes)
    {
        MainMenu.intents_left += intntes;
        Debug.Log("############# intents_left " + MainMenu.intents_left);
        PlayerPrefs.SetInt("intents_left", MainMenu.intents_left);
        MainMenu.intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
        PlayerPrefs.SetString("intentsLeftLastTime", MainMenu.intents_left_last_time);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants a completed purchase. Result 0 runs the branch matching code: a coin award, a skip
    /// flag, unlocking all points, or intents. Result 1 and unknown codes grant nothing. In every
    /// case the coin total is copied into WorldUpdater.CountMyCoinsNumber at the end so the display
    /// stays in step.
    /// </summary>
    public static void inAppbillingCallback(string code, int result)
    {
        if (result == 0)
        {
            if (code == buy_coins_0)
            {
                // The first item is a one-time offer: after the flag is set and persisted,
                // loadItems runs again and OnGUI's first button shows a toast instead of buying.
                isBuyHotSell = true;
                loadItems();
                PlayerPrefs.SetInt("HadBuyHotSell", 1);
                Debug.Log("Awarding 2000 coins");
                LevelSelection.coins_manager.AwardPoints(4000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)1, AndroidManager.UmengPaySource, (double)2000);
            }
            else if (code == buy_coins_1)
            {
                Debug.Log("Awarding 10000 coins");
                LevelSelection.coins_manager.AwardPoints(10000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)6, AndroidManager.UmengPaySource, (double)10000);
            }
            else if (code == buy_coins_2)
            {
                Debug.Log("Awarding 20000 coins");
                LevelSelection.coins_manager.AwardPoints(100000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)10, AndroidManager.UmengPaySource, (double)20000);
            }
            else if (code == buy_coins_3)
            {
                Debug.Log("Awarding 100000 coins");
                LevelSelection.coins_manager.AwardPoints(300000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)28, AndroidManager.UmengPaySource, (double)50000);
            }
            else if (code == buy_coins_4)
            {
                Debug.Log("Awarding 100000 coins");
                LevelSelection.coins_manager.AwardPoints(1000000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)28, AndroidManager.UmengPaySource, (double)100000);
            }
            else if (code == buy_coins_6)
            {
                Debug.Log("skip ........");
                // Skipping is not done here; WorldUpdater.Purches_skipSuccess is set for other
                // code to act on.
                WorldUpdater.Purches_skipSuccess = true;
                PayResultSuccess = true;
                Umeng.GA.Pay((double)3, AndroidManager.UmengPaySource, "007", 1, (double)1);
            }
            else if (code == buy_coins_7)
            {
                Debug.Log("open all.....");
                MainMenu.OpenAllPoints();
                PayResultSuccess = true;
                Umeng.GA.Pay((double)18, AndroidManager.UmengPaySource, "008", 1, (double)1);
            }
            else if (code == buy_coins_8)
            {
                Debug.Log("10 left");
                // The stamina packs also set MainMenu.isCanEnterPlay so play can resume after
                // buying from the buy-left panel.
                MainMenu.isCanEnterPlay = true;
                InAppPayments.AddIntentsLeft(10);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)6, AndroidManager.UmengPaySource, "010", 1, (double)1);
            }
            else if (code == buy_coins_9)
            {
                Debug.Log("infinite left");
                MainMenu.isCanEnterPlay = true;
                InAppPayments.AddIntentsLeft(60);
                // Marks the unlimited pack owned in memory and in PlayerPrefs;
                // BuyTiLiInfiniteLiBao checks this value to block a second purchase.
                MainMenu.intents_left_infinite = 1;
                LevelSelection.coins_manager.AwardPoints(10000);
                PlayerPrefs.SetInt("intents_left_infinite", 1);
                PlayerPrefs.Save();
                PayResultSuccess = true;
                Umeng.GA.Pay((double)20, AndroidManager.UmengPaySource, "009", 1, (double)1);
            }
            else if (code == buy_coins_10)
            {
                Debug.Log("30 left 10000 coins");
                InAppPayments.AddIntentsLeft(30);
                LevelSelection.coins_manager.AwardPoints(10000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)28, AndroidManager.UmengPaySource, (double)20000);
            }
            else if (code == buy_coins_11)
            {
                Debug.Log("30 left 10000 coins");
                InAppPayments.AddIntentsLeft(30);
                LevelSelection.coins_manager.AwardPoints(10000);
                PayResultSuccess = true;
                Umeng.GA.Pay((double)28, AndroidManager.UmengPaySource, (double)10000);
            }
        }
        else if (result == 1)
        {
        }
        WorldUpdater.CountMyCoinsNumber = LevelSelection.coins_manager.GetPoints();
    }

    /// <summary>
    /// Draws the pay-success panel in screen-relative positions. Its back button clears
    /// PayResultSuccess, which lets OnGUI return to the normal panels, and reloads
    /// WorldUpdater.curPointState from the PlayerPrefs key
    /// "LevelComplete_&lt;world&gt;_&lt;level&gt;" of the current level.
    /// </summary>
    public void ShowPaySuccessUI()
    {
        Debug.Log("show pay success ui");
        this.butstyle.normal.background = (Texture2D)tex_successbg;
        GUI.Box(this.rect_successbg, string.Empty, this.butstyle);
        MainMenu.showLabel(Screen.width * 0.21f, Screen.height * 0.12f, Screen.width * 0.6f, Screen.height * 0.3f, 90, LocaleManager.getLiteral("PAY_SUCCESSWORDS"));
        MainMenu.showLabel(Screen.width * 0.13f, Screen.height * 0.31f, Screen.width * 0.4f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT0"));
        MainMenu.showLabel(Screen.width * 0.137f, Screen.height * 0.43f, Screen.width * 0.4f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT1"));
        MainMenu.showLabel(Screen.width * 0.13f, Screen.height * 0.5f, Screen.width * 0.7f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT2"));
        this.butstyle.normal.background = (Texture2D)tex_buttonBack;
        if (GUI.Button(this.rect_buttonBack, string.Empty, this.butstyle))
        {
            Debug.Log("back ......");
            AndroidManager.GetInstance().sendResultInfo(string.Empty);
            PayResultSuccess = false;
            WorldUpdater.curPointState = PlayerPrefs.GetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, 0);
        }
        this.butstyle.normal.background = (Texture2D)tex_callphone;
        if (GUI.Button(this.rect_callphone, string.Empty, this.butstyle))
        {
            Debug.Log("call phone.....");
            AndroidManager.GetInstance().CallJavaFunc("callPhone", "010-00000000");
        }
    }

    /// <summary>
    /// Runs every GUI event. The success panel replaces everything else while PayResultSuccess is
    /// true; otherwise the buy-left panel is drawn (it checks its own flag) and then the coin store
    /// if is_enabled. Both can draw in the same frame if both flags are set directly.
    /// </summary>
    public void OnGUI()
    {
        GUI.depth = 100;
        if (PayResultSuccess)
        {
            ShowPaySuccessUI();
        }
        else
        {
            DrawBuyLeft();
            if (StoreState())
            {
                GUI.color = new Color(0, 0, 0, 0.7f);
                GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.tex_background, ScaleMode.StretchToFill);
                GUI.color = Color.white;
                // Disables every control drawn after this point until GUI.enabled is set back to
                // true below, so the purchase buttons stay inert while a request is pending.
                if (!response_received)
                {
                    GUI.enabled = false;
                }
                int i = 0;
                while (i < (InAppPayments.ProductsList).Length)
                {
                    // An item whose texture failed to load (Resources.Load returned null) draws
                    // neither panel nor button, so it cannot be bought.
                    if (InAppPayments.iconTextures[i] != null)
                    {
                        this.butstyle.normal.background = (Texture2D)InAppPayments.iconTextures[i];
                        GUI.Box(InAppPayments.rectItems[i], string.Empty, this.butstyle);
                        this.butstyle.normal.background = (Texture2D)this.tex_buybutton;
                        if (GUI.Button(InAppPayments.rectBtns[i], string.Empty, this.butstyle))
                        {
                            Debug.Log("rectBtns:" + i);
                            // Button index i maps to buy_coins_i for the five store columns.
                            if (i == 0)
                            {
                                if (isBuyHotSell)
                                {
                                    string langBuyHotSell = LocaleManager.getLiteral("INTENTS_LEFT_MSG");
                                    AndroidManager.GetInstance().ShowToast(langBuyHotSell);
                                }
                                else
                                {
                                    InAppPayments.requestPurchase(InAppPayments.buy_coins_0);
                                }
                            }
                            else if (i == 1)
                            {
                                InAppPayments.requestPurchase(InAppPayments.buy_coins_1);
                            }
                            else if (i == 2)
                            {
                                InAppPayments.requestPurchase(InAppPayments.buy_coins_2);
                            }
                            else if (i == 3)
                            {
                                InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
                            }
                            else if (i == 4)
                            {
                                InAppPayments.requestPurchase(InAppPayments.buy_coins_4);
                            }
                        }
                    }
                    i++;
                }
                GUI.enabled = true;
                this.butstyle.normal.background = (Texture2D)this.tex_backbutton;
                // The back button is drawn after GUI.enabled is restored, so the store can still
                // be closed while a purchase is pending.
                if (GUI.Button(this.rect_button_back, string.Empty, this.butstyle))
                {
                    CloseStore();
                    Debug.Log("======1======");
                    AndroidManager.GetInstance().ShowAD(1);
                    if (InAppPayments.IsSHGift)
                    {
                        UnityEngine.Application.LoadLevel("intro_level");
                        InAppPayments.IsSHGift = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when either the coin store or the buy-left panel is open.
    /// </summary>
    public static bool isShow()
    {
        return (InAppPayments.is_enabled || InAppPayments.isShowBuyLeft) ? true : false;
    }

    public static bool BuyLeftState()
    {
        return InAppPayments.isShowBuyLeft;
    }

    /// <summary>
    /// Loads the textures, restores the one-time-offer flag, and allocates the static arrays sized
    /// to ProductsList before loadItems fills them; the arrays are static, so a later Start on
    /// another instance replaces them.
    /// </summary>
    public void Start()
    {
        InAppPayments.restorePurchases();
        this.butstyle = new UnityEngine.GUIStyle();
        this.tex_buybutton = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Buttons/shop_buy")));
        this.tex_backbutton = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Buttons/back")));
        this.tex_background = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/blackBackGround")));
        this.tex_gameTipsBg = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/blackBackGround")));
        this.tex_zbyz_wait = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Buttons/dengyihui")));
        this.tex_successbg = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/pause_bg")));
        // GetRealRect receives coordinates in the game's reference layout rather than raw pixels.
        this.rect_successbg = MainMenu.GetRealRect(204, 150, 870, 450);
        this.tex_buttonBack = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Buttons/back")));
        this.rect_buttonBack = MainMenu.GetRealRect(540, 470, 172, 115);
        this.tex_callphone = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Buttons/callphone")));
        this.rect_callphone = MainMenu.GetRealRect(820, 270, 130, 130);
        InAppPayments.isBuyHotSell = (PlayerPrefs.GetInt("HadBuyHotSell", 0) == 1);
        InAppPayments.iconTextures = new Texture[(InAppPayments.ProductsList).Length];
        InAppPayments.rectItems = new Rect[(InAppPayments.ProductsList).Length];
        InAppPayments.rectBtns = new Rect[(InAppPayments.ProductsList).Length];
        InAppPayments.loadItems();
        InAppPayments.LoadItemsBuyLeft();
        this.rect_button_back = MainMenu.GetRealRect(26, 619, 113, 69);
    }

    /// <summary>
    /// Lays out the store columns 220 units apart starting at x=100: for example column 2 sits at
    /// x=540 and its buy button 48 units in, at x=588. Icons load from "Textures/" plus each
    /// product's icon name.
    /// </summary>
    public static void loadItems()
    {
        int i = 0;
        int startX = 100;
        int spaceX = 220;
        while (i < (ProductsList).Length)
        {
            rectItems[i] = MainMenu.GetRealRect(spaceX * (i) + startX, 20, 210, 615);
            rectBtns[i] = MainMenu.GetRealRect(spaceX * (i) + startX + 48, 530, 112, 69);//购买按钮
            iconTextures[i] = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/" + ProductsList[i].icon)));
            i++;
        }
    }

    /// <summary>
    /// Builds three 255-wide panels 280 units apart from x=230 (230, 510, 790). Buy buttons go only
    /// under panels 1 and 2, at panel x plus 70 (580 and 860), stored at index i-1. The wait button
    /// sits under panel 0 at x=280.
    /// </summary>
    public static void LoadItemsBuyLeft()
    {
        InAppPayments.iconIntentTextures = new UnityEngine.Texture[3];
        InAppPayments.rectIntentItems = new UnityEngine.Rect[3];
        InAppPayments.rectIntentBtns = new UnityEngine.Rect[2];
        int i = 0;
        int startX = 230;
        int spaceX = 280;
        while (i < 3)
        {
            InAppPayments.rectIntentItems[i] = MainMenu.GetRealRect(spaceX * i + startX, 100, 255, 558);
            if (i == 2)
            {
                if (AndroidManager.GetInstance().ForceGetCurrentSMSCP() == 1)
                {
                    InAppPayments.iconIntentTextures[2] = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/tllibao4")));
                }
                else
                {
                    InAppPayments.iconIntentTextures[2] = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/tllibao4")));
                }
            }
            else
            {
                InAppPayments.iconIntentTextures[i] = ((UnityEngine.Texture)(global::UnityEngine.Resources.Load("Textures/tllibao" + i)));
            }
            if (i > 0)
            {
                InAppPayments.rectIntentBtns[i - 1] = MainMenu.GetRealRect(spaceX * i + startX + 70, 540, 112, 69);
            }
            i++;
        }
        InAppPayments.rectIntentBtnWait = MainMenu.GetRealRect(startX + 50, 540, 148, 57);
    }

    /// <summary>
    /// Opens the buy-left panel and closes the coin store; inGame is kept for CloseBuyLeft.
    /// </summary>
    public static void ShowBuyLeft(bool inGame)
    {
        InAppPayments.isInGame = inGame;
        InAppPayments.isShowBuyLeft = true;
        InAppPayments.is_enabled = false;
    }

    /// <summary>
    /// Closes the buy-left panel. When it was opened from gameplay and no intents remain,
    /// WorldUpdater.state is set to 3.
    /// </summary>
    public static void CloseBuyLeft()
    {
        InAppPayments.isShowBuyLeft = false;
        if ((InAppPayments.isInGame) && (MainMenu.intents_left <= 0))
        {
            WorldUpdater.state = 3;
        }
    }

    public static void ShowStore()
    {
        InAppPayments.isShowBuyLeft = false;
        InAppPayments.is_enabled = true;
    }

    public static bool StoreState()
    {
        return InAppPayments.is_enabled;
    }

    public static void CloseStore()
    {
        InAppPayments.is_enabled = false;
    }

    /// <summary>
    /// Draws the buy-left panel while isShowBuyLeft is set. Button 0 buys coins_8. Button 1 buys
    /// coins_10 or coins_11, depending on AndroidManager.ForceGetCurrentSMSCP(). The back and wait
    /// buttons both close the panel, but only back also shows an ad.
    /// </summary>
    public void DrawBuyLeft()
    {
        if (InAppPayments.BuyLeftState())
        {
            GUI.color = new Color(0, 0, 0, 0.7f);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.tex_gameTipsBg, ScaleMode.StretchToFill);
            GUI.color = Color.white;
            if (!response_received)
            {
                GUI.enabled = false;
            }
            int i = 0;
            while (i < 3)
            {
                this.butstyle.normal.background = (Texture2D)InAppPayments.iconIntentTextures[i];
                GUI.Box(InAppPayments.rectIntentItems[i], string.Empty, this.butstyle);
                i++;
            }
            i = 0;
            while (i < 2)
            {
                this.butstyle.normal.background = (Texture2D)this.tex_buybutton;
                if (GUI.Button(InAppPayments.rectIntentBtns[i], string.Empty, this.butstyle))
                {
                    Debug.Log("rectIntentBtns:" + i);
                    if (i == 0)
                    {
                        InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
                    }
                    else if (i == 1)
                    {
                        if (AndroidManager.GetInstance().ForceGetCurrentSMSCP() == 1)
                        {
                            InAppPayments.requestPurchase(InAppPayments.buy_coins_10);
                        }
                        else
                        {
                            InAppPayments.requestPurchase(InAppPayments.buy_coins_11);
                        }
                    }
                }
                i++;
            }
            this.butstyle.normal.background = (Texture2D)this.tex_backbutton;
            if (GUI.Button(this.rect_button_back, string.Empty, this.butstyle))
            {
                InAppPayments.CloseBuyLeft();
                Debug.Log("======8======");
                AndroidManager.GetInstance().ShowAD(2);
            }
            this.butstyle.normal.background = (Texture2D)this.tex_zbyz_wait;
            if (GUI.Button(InAppPayments.rectIntentBtnWait, string.Empty, this.butstyle))
            {
                InAppPayments.CloseBuyLeft();
            }
            string content = null;
            // Shows the countdown only while intents are below the default and SurplusTime is
            // non-negative. For example 125 seconds gives minute 2 and second 5, formatted "2:05"
            // with the zero padding; otherwise "0:00".
            if ((MainMenu.intents_left < MainMenu.DefaultIntentsLeft) && (AndroidManager.SurplusTime >= 0))
            {
                int minute = (int)System.Math.Floor((float)(AndroidManager.SurplusTime / 60));
                int second = (int)System.Math.Floor((float)(AndroidManager.SurplusTime - (minute * 60)));
                content = string.Empty + minute + ":" + ((second < 10) ? "0" : string.Empty) + second;
            }
            else
            {
                content = "0:00";
            }
            MainMenu.showLabel(Screen.width * 0.19f, Screen.width * 0.27f, Screen.width * 0.2f, Screen.width * 0.04f, 50, content);
            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Counts AndroidManager.SurplusTime down by one each time the whole-second part of real time
    /// advances, clamped at 0. This is skipped when GlobalData.isAmazon is set.
    /// </summary>
    public void Update()
    {
        if ((!GlobalData.isAmazon) && ((int)(System.Math.Floor(Time.realtimeSinceStartup)) > previousTime))
        {
            previousTime = (int)(System.Math.Floor(Time.realtimeSinceStartup));
            AndroidManager.SurplusTime = System.Math.Max(AndroidManager.SurplusTime - 1, 0);
        }
    }

    /// <summary>
    /// Receives "STATE|code" from the platform. The string needs at least one '|' or reading
    /// strArray[1] throws. Each terminal state runs its callback, resets AndroidManager.Resulte to
    /// "STATE_PENDING", clears skuCode and, except for restore, sets "payPrice" to "one", which
    /// matches no product name. A pending exchange-code result is processed after any state.
    /// </summary>
    public void GetPayResult(string result)
    {
        Debug.Log("result:" + result);
        string[] strArray = result.Split("|"[0]);
        string resultType = strArray[0];
        string resultCode = strArray[1];
        Debug.Log("res----------:" + resultType);
        if (resultType == "STATE_PENDING")
        {
            responseCode = 1;
        }
        if (resultType == "STATE_COMPLETE_OK")
        {
            PlayerPrefs.SetString("isBuy", "yes");
            purchaseCompleteCallback(skuCode);
            AndroidManager.GetInstance().Resulte = "STATE_PENDING";
            skuCode = string.Empty;
            PlayerPrefs.SetString("isShowAD", "AD");
            PlayerPrefs.SetString("payPrice", "one");
            Debug.Log("Unity STATE_COMPLETE_OK !!");
        }
        else if (resultType == "STATE_COMPLETE_PAY")
        {
            Debug.Log("Unity  STATE_COMPLETE_PAY !!");
            skuCode = PlayerPrefs.GetString("payPrice");
            Debug.Log(skuCode);
            purchaseCompleteCallback(skuCode);
            AndroidManager.GetInstance().Resulte = "STATE_PENDING";
            skuCode = string.Empty;
            PlayerPrefs.SetString("payPrice", "one");
        }
        else if (resultType == "STATE_COMPLETE_CANCEL")
        {
            // The callback must run before skuCode is cleared, because it notifies WorldUpdater
            // only when skuCode is non-empty.
            purchaseCancelledCallback(skuCode);
            AndroidManager.GetInstance().Resulte = "STATE_PENDING";
            skuCode = string.Empty;
            PlayerPrefs.SetString("payPrice", "one");
            AndroidManager.GetInstance().ShowAD(2);
            Debug.Log("Unity STATE_COMPLETE_CANCEL !!");
        }
        else if (resultType == "STATE_COMPLETE_FAIL")
        {
            purchaseErrorCallback(skuCode);
            AndroidManager.GetInstance().Resulte = "STATE_PENDING";
            skuCode = string.Empty;
            PlayerPrefs.SetString("payPrice", "one");
            AndroidManager.GetInstance().ShowAD(2);
            Debug.Log("Unity STATE_COMPLETE_FAIL !!");
            if (InAppPayments.RMB20FirstPushing)
            {
                is_enabled = true;
            }
        }
        else if (resultType == "STATE_COMPLETE_RESTORE")
        {
            // Passes skuCode, a product name, to a method that parses its argument as a JSON
            // array.
            purchaseRestoreCallback(skuCode);
            AndroidManager.GetInstance().Resulte = "STATE_PENDING";
            skuCode = string.Empty;
            Debug.Log("Unity STATE_COMPLETE_RESTORE !!");
        }
        if (AndroidManager.GetInstance().ExchangeCodeResult != "-3")
        {
            exchangeCodeFuncCallBack();
        }
    }

    /// <summary>
    /// Same lookup as getInAppProduct: it returns the first ProductsList entry with this name_id,
    /// or null.
    /// </summary>
    public static InAppProduct getProductByNameID(string name_id)
    {
        int i = 0;
        while (i < (InAppPayments.ProductsList).Length)
        {
            if (InAppPayments.ProductsList[i].name_id == name_id)
            {
                return InAppPayments.ProductsList[i];
            }
            i++;
        }
        return null;

    }

    public static void restorePurchases()
    {
    }
}

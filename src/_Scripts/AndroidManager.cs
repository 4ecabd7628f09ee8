/*
 * Each method that needs Java calls a method of the same name on the current activity. The
 * activity is fetched once and then reused. GetInstance finds or creates the one object named
 * "AndroidManager", which is the object Java's replies reach. Java's replies set public fields
 * that other scripts read later; for the exchange code, the reply also tells InAppPayments. Star
 * totals are summed from PlayerPrefs. The rank getters only read what the last ParseJson stored,
 * so ParseJson must run first.
 */
using UnityEngine;
using System.Collections;

// The bridge to the Android activity: what only Java can do it asks the current activity; Java answers through
// UnitySendMessage("AndroidManager", ...). Stars and the rank reply it works out itself.
public class AndroidManager : MonoBehaviour
{
    public static int SurplusTime = 0;
    public static Umeng.GA.PaySource UmengPaySource = Umeng.GA.PaySource.ChinaMobile;
    public static bool GameUIState_showUI = true;
    /// <summary>
    /// Holds "-3" until the first GetExchangeCodeResult replaces it.
    /// </summary>
    public string ExchangeCodeResult = "-3";
    public string Resulte = "STATE_PENDING";
    public string TempMyPlayerName = string.Empty;
    /// <summary>
    /// Set by the first GetInstance and returned by every later call.
    /// </summary>
    private static AndroidManager instance;
    /// <summary>
    /// Maps getPlayerInfo's col to a row key: 0 "me", 1 "rank", 2 "name", 3 "score".
    /// </summary>
    private static readonly string[] rankColumns = new string[] { "me", "rank", "name", "score" };
    private AndroidJavaObject activity;
    private Hashtable rankInfo;

    /// <summary>
    /// Looks up the scene object by name before creating one, so an "AndroidManager" already in the
    /// scene is reused. Only an object created here is made DontDestroyOnLoad. A found object that
    /// lacks the component gets one added.
    /// </summary>
    public static AndroidManager GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = GameObject.Find("AndroidManager");
            if (obj == null)
            {
                obj = new GameObject("AndroidManager");
                DontDestroyOnLoad(obj);
            }
            instance = obj.GetComponent<AndroidManager>();
            if (instance == null)
            {
                instance = obj.AddComponent<AndroidManager>();
            }
        }
        return instance;
    }

    /// <summary>
    /// Looks the activity up through UnityPlayer.currentActivity on the first call only; every
    /// later call gets the cached object.
    /// </summary>
    private AndroidJavaObject Activity()
    {
        if (activity == null)
        {
            activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    public void CallJavaFunc(string strMethod, string str)
    {
        Activity().Call(strMethod, str);
    }

    public void MyGetJavaFunc(int payPoint)
    {
        Activity().Call("MyGetJavaFunc", payPoint);
    }

    public void ShowToast(string msg)
    {
        Activity().Call("showToast", msg);
    }

    public void sendResultInfo(string info)
    {
        Activity().Call("sendResultInfo", info);
    }

    public void ShowAD(int type)
    {
        Activity().Call("ShowAD", type);
    }

    public void ShowAllAd()
    {
        Activity().Call("ShowAllAd");
    }

    public void ShowBanner(int type)
    {
        Activity().Call("ShowBanner", type);
    }

    public void CloseBanner()
    {
        Activity().Call("CloseBanner");
    }

    public int ForceGetCurrentSMSCP()
    {
        return Activity().Call<int>("ForceGetCurrentSMSCP");
    }

    public bool JudgIsNetWork()
    {
        return Activity().Call<bool>("JudgIsNetWork");
    }

    public string getGameConfigVersion()
    {
        return Activity().Call<string>("getGameConfigVersion");
    }

    public string getGameConfigChannel()
    {
        return Activity().Call<string>("getGameConfigChannel");
    }

    public int getIsMusicEnable()
    {
        return Activity().Call<int>("getIsMusicEnable");
    }

    public void setCurrentWorld(int world)
    {
        Activity().Call("setCurrentWorld", world);
    }

    public void setCurrentLevel(int level)
    {
        Activity().Call("setCurrentLevel", level);
    }

    public void setCurrentPath(int path)
    {
        Activity().Call("setCurrentPath", path);
    }

    public void LoginByJava()
    {
        Activity().Call("LoginByJava");
    }

    public void XY()
    {
        Activity().Call("XY");
    }

    public void ZC()
    {
        Activity().Call("ZC");
    }

    // From Java: the name typed in its dialog; MainMenu/WorldUpdater post it to the rank on their next Update.
    public void GetPlayerName(string name)
    {
        TempMyPlayerName = name;
    }

    // From Java: the exchange-code result, "coins,lives" or a failure ("0", "-1", "-2").
    public void GetExchangeCodeResult(string result)
    {
        // Stored before InAppPayments is called, so exchangeCodeFuncCallBack reads the new result.
        // With no "InAppPayments" object in the scene, the result is only stored.
        ExchangeCodeResult = result;
        GameObject payments = GameObject.Find("InAppPayments");
        if (payments != null)
        {
            payments.GetComponent<InAppPayments>().exchangeCodeFuncCallBack();
        }
    }

    // LevelComplete_w_l: 0 not played, -1 opened by purchase, 1 + stars once finished.
    public int getStarsNumberWithWorldId(int worldId)
    {
        int stars = 0;
        for (int level = 1; level <= LevelSelection.LevelCount[worldId]; level++)
        {
            // Stored value minus one, floored at zero. 0 (not played) and -1 (bought) give 0
            // stars, and 4 gives 3. A world whose LevelCount is 0 adds nothing.
            stars += System.Math.Max(PlayerPrefs.GetInt("LevelComplete_" + worldId + "_" + level, 0) - 1, 0);
        }
        return stars;
    }

    public int countCurrentWorldEarnedStars()
    {
        // Counts the world that MainMenu.currentWorld holds.
        return getStarsNumberWithWorldId(MainMenu.currentWorld);
    }

    public int countTotalEarnedStars()
    {
        int stars = 0;
        // Walks every entry of LevelCount, not just the worlds that are out, but an entry of 0
        // adds 0.
        for (int world = 0; world < LevelSelection.LevelCount.Length; world++)
        {
            stars += getStarsNumberWithWorldId(world);
        }
        return stars;
    }

    // The rank reply: {"code":0, "toplist":[row...], "rangelist":[row...]}, row {"me":0|1, "rank", "name", "score"}.
    public void ParseJson(string json)
    {
        // A reply whose top level is not a JSON object leaves rankInfo null, and the getters then
        // give "" and 0.
        rankInfo = global::JSONParse.JSONParse(json) as Hashtable;
    }

    public string getRankInfoResultCode()
    {
        // "" before any ParseJson or when the reply has no "code".
        return (rankInfo != null && rankInfo["code"] != null) ? rankInfo["code"].ToString() : string.Empty;
    }

    public int getPlayersCount(string list)
    {
        // 0 when the named list is absent or not an array.
        UnityScript.Lang.Array rows = (rankInfo != null) ? rankInfo[list] as UnityScript.Lang.Array : null;
        return (rows != null) ? rows.Count : 0;
    }

    public string getPlayerInfo(string list, int row, int col)
    {
        // Checks nothing, so call it only after ParseJson, with row below getPlayersCount(list)
        // and col from 0 to 3.
        object value = ((Hashtable)((UnityScript.Lang.Array)rankInfo[list])[row])[rankColumns[col]];
        return (value != null) ? value.ToString() : string.Empty;
    }
}

// Stands in for the Java side of the game: its activity (com.unity3d.player.UnityPlayer.currentActivity) with the
// pay, ad, login and dialog SDKs. It logs each command ("[android] showToast: ..."), keeps them in Calls, answers the
// queries from the settings below, and answers through UnitySendMessage (Engine.SendMessage) on the next frame.
// A pay point is always answered unpaid unless a test calls SetPaid(true); every exchange code is refused.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidSide
{
    public const string ActivityClass = "com.renmetra.trainbrain.TrainBrainActivity";
    public static bool NetworkOn = true;
    public static int SmsProvider = 0;      // ForceGetCurrentSMSCP; 1 makes the menu take its sound setting from MusicOn
    public static string Version = "1.0";
    public static string Channel = "local";
    public static int MusicOn = 1;
    static bool paid;
    static List<string> calls;

    static readonly HashSet<string> commands = new HashSet<string> {
        "showToast", "sendResultInfo", "ShowAD", "ShowAllAd", "ShowBanner", "CloseBanner", "setCurrentWorld", "setCurrentLevel",
        "setCurrentPath", "LoginByJava", "XY", "ZC", "MyGetJavaFunc", "showExchangeCodeAlert", "showSubmitPlayerNameAlert",
        "shareWX", "showWaitView", "closeWaitView", "PauseGame", "ExitGame", "MoreGames", "callPhone", "goToAppStore" };

    // The commands the game sent, as logged without "[android] ", e.g. "showToast: text", "MyGetJavaFunc: 5".
    public static List<string> Calls
    {
        get { return calls ?? (calls = new List<string>()); }
    }

    // For a test only: the pay points answer STATE_COMPLETE_OK from now on (false: STATE_COMPLETE_FAIL again).
    public static void SetPaid(bool answerPaid)
    {
        paid = answerPaid;
    }

    // The player types a name in the Java name dialog: it goes to AndroidManager.
    public static void TypeName(string name)
    {
        Debug.Log("[android] name dialog: " + name);
        Answer("AndroidManager", "GetPlayerName", name);
    }

    // The player types a code in the Java exchange dialog: the stand-in knows no code, so it answers "0" (invalid).
    public static void TypeExchangeCode(string code)
    {
        Debug.Log("[android] exchange code dialog: " + code);
        Answer("AndroidManager", "GetExchangeCodeResult", "0");
    }

    public static object GetStatic(string className, string fieldName)
    {
        if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            return new AndroidJavaObject(ActivityClass);
        Debug.Log("[android] NoSuchFieldError: " + className + "." + fieldName);
        return null;
    }

    public static object Call(string className, string method, object[] args)
    {
        if (className == ActivityClass)
        {
            switch (method)
            {
                case "JudgIsNetWork": return NetworkOn;
                case "ForceGetCurrentSMSCP": return SmsProvider;
                case "getGameConfigVersion": return Version;
                case "getGameConfigChannel": return Channel;
                case "getIsMusicEnable": return MusicOn;
            }
            if (commands.Contains(method))
            {
                Log(method + (args.Length > 0 ? ": " + string.Join(", ", args) : string.Empty));
                if (method == "LoginByJava")
                    Answer("Main Camera", "LoginGameForJava", "ok");
                else if (method == "MyGetJavaFunc")
                    Answer("InAppPayments", "GetPayResult", (paid ? "STATE_COMPLETE_OK|" : "STATE_COMPLETE_FAIL|") + args[0]);
                return null;
            }
        }
        Debug.Log("[android] NoSuchMethodError: " + className + "." + method);
        return null;
    }

    static void Log(string line)
    {
        Calls.Add(line);
        Debug.Log("[android] " + line);
    }

    static void Answer(string objectName, string method, string arg)
    {
        Engine.Post(() => Engine.SendMessage(objectName, method, arg));
    }
}

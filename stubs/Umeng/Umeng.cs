// Stands in for the Umeng analytics SDK for Unity (Umeng.Analytics, Umeng.GA): each call logs one line, "[umeng] ...".
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// Only a log line is written here: no analytics session starts and nothing goes to Umeng's
        /// servers, as it would in the SDK.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Log("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Log("SetLogEnabled", value);
        }

        protected static void Log(string method, params object[] args)
        {
            Debug.Log("[umeng] " + method + ": " + string.Join(", ", args));
        }
    }

    public class GA : Analytics
    {
        public enum PaySource { ChinaMobile = 5 }

        public enum BonusSource { Player = 1, Source2, Source3 }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Log("Pay", cash, source, coin);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Log("Pay", cash, source, item, amount, price);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Log("Bonus", coin, source);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Log("Bonus", item, amount, price, source);
        }

        public static void Use(string item, int amount, double price)
        {
            Log("Use", item, amount, price);
        }

        public static void StartLevel(string level)
        {
            Log("StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Log("FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            Log("FailLevel", level);
        }

        public static void ProfileSignIn(string userId)
        {
            Log("ProfileSignIn", userId);
        }
    }
}

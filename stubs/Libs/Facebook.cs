// Stand-in for the Facebook SDK for Unity (Facebook.Unity): app events are printed.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string s = "FB event: " + logEvent;
            if (valueToSum != null) s += " value=" + valueToSum;
            if (parameters != null) foreach (var p in parameters) s += " " + p.Key + "=" + p.Value;
            UnityEngine.Debug.Log(s);
        }
    }
}

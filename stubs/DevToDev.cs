// Stand-in for the DevToDev analytics plug-in (DevToDev); only the members the game calls. Events are printed while the log is on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public class CustomEventParams
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void AddParam(string key, long value) { values[key] = value; }
        public void AddParam(string key, double value) { values[key] = value; }

        public override string ToString() =>
            "{" + string.Join(", ", values.Select(p => p.Key + ": " + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
    }

    public static class Analytics
    {
        static bool log;

        public static void SetActiveLog(bool isActive) { log = isActive; }

        public static void Tutorial(int step) => Print("tutorial step " + step);

        public static void CustomEvent(string eventName) => Print("event '" + eventName + "'");

        public static void CustomEvent(string eventName, CustomEventParams eventParams) => Print("event '" + eventName + "' " + eventParams);

        /// <summary>
        /// Unlike DevToDev, nothing is sent to an analytics server: an event is only printed, and
        /// only while logging is on.
        /// </summary>
        static void Print(string line)
        {
            if (log) Debug.Log("DevToDev: " + line);
        }
    }
}

// Stand-in for Firebase Analytics (outside code, the analytics service is not rebuilt): keeps and logs each event sent.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>One event as it was sent: its name and, if given, one parameter and its value.</summary>
    public class LoggedEvent
    {
        public LoggedEvent(string name, string parameterName, object parameterValue)
        {
            Name = name;
            ParameterName = parameterName;
            ParameterValue = parameterValue;
        }

        public string Name { get; private set; }

        /// <summary>Null for an event sent without a parameter.</summary>
        public string ParameterName { get; private set; }

        /// <summary>The value as sent (a whole number); null without a parameter.</summary>
        public object ParameterValue { get; private set; }

        public override string ToString()
        {
            return ParameterName == null ? Name : Name + " (" + ParameterName + " = " + ParameterValue + ")";
        }
    }

    /// <summary>
    /// Sends analytics events. Each event is added to LoggedEvents (in order) and written to the
    /// log; a test may read or clear the list.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

        public static void LogEvent(string name)
        {
            Keep(new LoggedEvent(name, null, null));
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Keep(new LoggedEvent(name, parameterName, (long)parameterValue));
        }

        private static void Keep(LoggedEvent e)
        {
            LoggedEvents.Add(e);
            Debug.Log("Analytics event: " + e);
        }
    }
}

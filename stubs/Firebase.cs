// Stand-in for Firebase Analytics (Firebase.Analytics): events are written to the log instead of being sent.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public static void LogEvent(string name) { UnityEngine.Debug.Log("(Analytics) " + name); }
    }
}

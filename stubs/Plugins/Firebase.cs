// Stand-in for Firebase Analytics: src names only the namespace; an event is written to standard output.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Console.WriteLine("Firebase event: " + name); }
    }
}

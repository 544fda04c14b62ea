// A stand-in of the platform's sign-in and achievement service, not the service itself:
// signing in always succeeds, and reported achievements are kept in memory for the run.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        static readonly List<Achievement> reported = new List<Achievement>();
        public static ILocalUser localUser { get; private set; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported.RemoveAll(a => a.id == achievementID);
            reported.Add(new Achievement { id = achievementID, percentCompleted = progress });
            callback(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) => callback(reported.ToArray());

        internal static void Reset()
        {
            reported.Clear();
            localUser = new LocalUser();
        }
    }
}

// Stand-in for Game Center through Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in, reported scores kept and printed `[gamecenter] …`.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        bool signedIn;

        public bool authenticated
        {
            get { return signedIn; }
        }

        // The player is signed in at once.
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Console.Out.WriteLine("[gamecenter] signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static LocalUser user = new LocalUser();
        // The latest score reported to each board, in the order the boards were first reported to.
        static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        // A new game (Engine.Reset) starts signed out with no scores.
        static Social()
        {
            Engine.ResetHooks += () =>
            {
                user = new LocalUser();
                scores.Clear();
            };
        }

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Console.Out.WriteLine("[gamecenter] score " + score + " for " + board + " not sent: not signed in");
                callback(false);
                return;
            }
            int at = scores.FindIndex(s => s.Key == board);
            KeyValuePair<string, long> entry = new KeyValuePair<string, long>(board, score);
            if (at >= 0) scores[at] = entry; else scores.Add(entry);
            Console.Out.WriteLine("[gamecenter] score " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, long> s in scores)
            {
                parts.Add(s.Key + " " + s.Value);
            }
            Console.Out.WriteLine("[gamecenter] leaderboard: " + (parts.Count == 0 ? "no scores" : string.Join(", ", parts)));
        }
    }
}

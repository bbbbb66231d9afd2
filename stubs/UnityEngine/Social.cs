// Plain stand-in of the Unity engine (stubs/UnityEngine): Social and UnityEngine.SocialPlatforms, for
// the game-center sign-in service. The local user signs in at once, its friends are the ids the scene
// file lists, and reported scores and achievement progress are printed.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        IUserProfile[] friends { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Profile : IUserProfile
        {
            public string id { get; set; } = "";
            public Texture2D image { get { return null; } }
        }

        class LocalUser : Profile, ILocalUser
        {
            public bool authenticated { get; private set; }
            public IUserProfile[] friends { get; private set; } = new IUserProfile[0];
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                friends = Engine.friends.ConvertAll(f => (IUserProfile)new Profile { id = f }).ToArray();
                if (callback != null) callback(true);
            }
        }

        static LocalUser user = new LocalUser();

        internal static void Reset() { user = new LocalUser(); }

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Print("social", "progress " + achievementID + " = " + progress.ToString(CultureInfo.InvariantCulture));
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Print("social", "score " + board + " = " + score);
            if (callback != null) callback(true);
        }
    }
}

// Sign-in stand-in for Facebook.Unity (no Facebook): logging in always succeeds locally and
// answers with a non-empty raw result; logging out forgets it.
using System;
using System.Collections.Generic;
using StandIn;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public static class FB
    {
        class Result : IResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public string RawResult { get; set; }
        }

        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// The body is empty, so onInitComplete is never called; Facebook.Unity's Init calls it
        /// once the SDK has initialized.
        /// </summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
        {
            IsLoggedIn = true;
            Host.Print("Sign-in stand-in: logged in with " + string.Join(", ", permissions));
            callback?.Invoke(new Result { RawResult = "{\"granted_permissions\":\"" + string.Join(",", permissions) + "\"}" });
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            Host.Print("Sign-in stand-in: logged out");
        }
    }
}

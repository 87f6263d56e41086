// Ad service stand-in for UnityEngine.Advertisements (no ad network): Initialize records the
// game id, a video is always ready, and Show reports it watched to the end.
using System;
using StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static string gameId;

        public static void Initialize(string id)
        {
            gameId = id;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Host.Print("Ad stand-in: " + placementId + " watched to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

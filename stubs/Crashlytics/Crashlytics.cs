// Stand-in for Fabric's Fabric.Crashlytics.Crashlytics (third-party library; not rebuilt, plain working replacement written from the game's calls).
namespace Fabric.Crashlytics
{
    /// <summary>Crash-report breadcrumbs without a server: each Log writes "[Crashlytics] msg" through Debug.Log.</summary>
    public class Crashlytics
    {
        public static void Log(string message)
        {
            UnityEngine.Debug.Log("[Crashlytics] " + message);
        }
    }
}

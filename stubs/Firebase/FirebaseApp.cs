// Stand-in for the Firebase Unity SDK's Firebase.FirebaseApp and Firebase.DependencyStatus (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// Always reports Available. The task is already complete, so a ContinueWith on it runs on a
        /// thread-pool thread, as with the real SDK.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

// Stand-in for the Google Mobile Ads SDK's asynchronous ad service (third-party library; not rebuilt, plain working replacement: no network, every ad loads and shows).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Delivers the ads' events one frame later, at the end of a frame (UnityEngine.Host.AfterUpdate),
    /// like an asynchronous SDK calling back into the game: an event queued during frame N (or
    /// between frame N and the next) is raised in frame N+1 (by Time.frameCount). Decides which ad
    /// units fail to load from the setting ADS_FAIL (comma-separated ad unit ids, or "all").
    /// Everything pending is dropped on Host.OnReset.
    /// </summary>
    internal static class AdService
    {
        private class Pending
        {
            public object owner;
            public long due;
            public Action action;
            public bool cancelled;
        }

        private static List<Pending> queue = new List<Pending>();

        static AdService()
        {
            Host.AfterUpdate += Update;
            Host.OnReset += Clear;
        }

        /// <summary>Runs action on the frame that is frameDelay frames after this one.</summary>
        internal static void Later(object owner, int frameDelay, Action action)
        {
            queue.Add(new Pending { owner = owner, due = Time.frameCount + frameDelay, action = action });
        }

        /// <summary>Forgets the pending events of a destroyed ad (also those due later in this frame).</summary>
        internal static void Drop(object owner)
        {
            foreach (Pending p in queue)
                if (ReferenceEquals(p.owner, owner)) p.cancelled = true;
        }

        /// <summary>Loads an ad: next frame, the loaded or the failed callback.</summary>
        internal static void Load(object owner, string adUnitId, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            bool fails = Fails(adUnitId);
            Later(owner, 1, () =>
            {
                if (fails) failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                else loaded();
            });
        }

        internal static bool Fails(string adUnitId)
        {
            string setting = Environment.GetEnvironmentVariable("ADS_FAIL");
            if (string.IsNullOrEmpty(setting)) return false;
            foreach (string part in setting.Split(','))
            {
                string id = part.Trim();
                if (id.Equals("all", StringComparison.OrdinalIgnoreCase)) return true;
                if (id.Length > 0 && id == adUnitId) return true;
            }
            return false;
        }

        private static void Update()
        {
            // Events are raised in the order they were queued; the entries stay in the queue while
            // they run, so a Destroy() or reset from an earlier handler can still cancel them.
            Pending[] now = queue.ToArray();
            foreach (Pending p in now)
            {
                if (p.cancelled || p.due > Time.frameCount) continue;
                p.cancelled = true;
                // An error in the game's handler is logged (as Unity logs it) and the other
                // events still run.
                try { p.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            queue.RemoveAll(p => p.cancelled);
        }

        private static void Clear()
        {
            foreach (Pending p in queue) p.cancelled = true;
            queue = new List<Pending>();
        }
    }
}

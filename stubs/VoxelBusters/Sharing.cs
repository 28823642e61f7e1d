// Stand-in for VoxelBusters Native Plugins sharing and rate-my-app (VoxelBusters.NativePlugins): the share sheet and review request are printed and close at once.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED }

    public class ShareSheet
    {
        internal bool screenShot;
        public string Text { get; set; }
        public string URL { get; set; }
        public void AttachScreenShot() => screenShot = true;
    }

    public class Sharing
    {
        public void ShowView(ShareSheet view, Action<eShareResult> onCompletion)
        {
            EngineHost.Log("SHARE: " + view.Text + (string.IsNullOrEmpty(view.URL) ? "" : " " + view.URL) + (view.screenShot ? " [screenshot]" : ""));
            onCompletion?.Invoke(eShareResult.CLOSED);
        }
    }

    public class RateMyApp
    {
        public void AskForReviewNow() => EngineHost.Log("RATE MY APP: review requested");
    }

    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
    }
}

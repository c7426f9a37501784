// Stand-in for Unity Ads: a placeholder ad network that fills every unit it is asked to load.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum UnityAdsLoadError { }

    public enum UnityAdsShowError { NOT_READY }

    public enum UnityAdsShowCompletionState { COMPLETED }

    public interface IUnityAdsLoadListener
    {
        void OnUnityAdsAdLoaded(string placementId);
        void OnUnityAdsFailedToLoad(string placementId, UnityAdsLoadError error, string message);
    }

    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowFailure(string placementId, UnityAdsShowError error, string message);
        void OnUnityAdsShowStart(string placementId);
        void OnUnityAdsShowClick(string placementId);
        void OnUnityAdsShowComplete(string placementId, UnityAdsShowCompletionState showCompletionState);
    }

    public static class Advertisement
    {
        static readonly HashSet<string> loaded = new HashSet<string>();

        static Advertisement() { Engine.Resetting += loaded.Clear; }

        public static void Load(string placementId, IUnityAdsLoadListener loadListener)
        {
            loaded.Add(placementId);
            // Every load succeeds at once, inside this call. Unity Ads, by contrast, loads over
            // the network and may report a failure.
            loadListener.OnUnityAdsAdLoaded(placementId);
        }

        // A shown ad is used up; the unit must be loaded again before the next show.
        public static void Show(string placementId, IUnityAdsShowListener showListener)
        {
            if (!loaded.Remove(placementId))
            {
                showListener.OnUnityAdsShowFailure(placementId, UnityAdsShowError.NOT_READY, "Ad unit " + placementId + " is not loaded");
                return;
            }
            showListener.OnUnityAdsShowStart(placementId);
            showListener.OnUnityAdsShowComplete(placementId, UnityAdsShowCompletionState.COMPLETED);
        }
    }
}

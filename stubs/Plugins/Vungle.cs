// Stand-in of the video-ad service plug-in: no ads are shown. playAd raises onAdStartedEvent at
// once and onAdFinishedEvent, as a completed view, on the next frame.
using System;
using System.Collections;
using UnityEngine;

public class AdFinishedEventArgs
{
	public double TimeWatched { get; set; }
	public double TotalDuration { get; set; }
	public bool WasCallToActionClicked { get; set; }
	public bool IsCompletedView { get; set; }
}

public class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	// The stand-in never raises these two; the callers only subscribe.
#pragma warning disable 0067
	public static event Action<bool> adPlayableEvent;
	public static event Action<string> onLogEvent;
#pragma warning restore 0067

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		if (onAdStartedEvent != null) {
			onAdStartedEvent();
		}
		VungleAdPlayer player = new GameObject("VungleAdPlayer").AddComponent<VungleAdPlayer>();
		player.StartCoroutine(player.Finish());
	}

	/// <summary>
	/// Hidden helper: raises onAdFinishedEvent one frame after playAd, then removes itself.
	/// </summary>
	private class VungleAdPlayer : MonoBehaviour
	{
		public IEnumerator Finish()
		{
			yield return null;
			if (onAdFinishedEvent != null) {
				onAdFinishedEvent(new AdFinishedEventArgs {
					TimeWatched = 15,
					TotalDuration = 15,
					WasCallToActionClicked = false,
					IsCompletedView = true,
				});
			}
			Destroy(gameObject);
		}
	}
}

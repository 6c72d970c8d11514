/*
 * Initializes the Vungle ad SDK in Start and subscribes its event handlers. The 500-coin button
 * plays an ad and sets the static VungleStart flag. When an ad-finished event arrives while the
 * flag is set, 500 coins are added and the flag is cleared. DebugLog has an empty body, so every
 * log message is discarded.
 */
using UnityEngine;

public class VungleCommon : MonoBehaviour
{
	string logTag = "VungleSample-UNITY-";

	void Start () {
		Vungle.init ("YOUR_ANDROID_APP_ID", "YOUR_IOS_APP_ID", "YOUR_WINDOWS_APP_ID");
        initializeEventHandlers();
	}
		public void initializeEventHandlers()
		{
			Vungle.onAdStartedEvent += () => DebugLog ("Ad event is starting!  Pause your game  animation or sound here.");
			
			Vungle.onAdFinishedEvent += (AdFinishedEventArgs args) => {
				DebugLog ("Ad finished - watched time:" + args.TimeWatched + ", total duration:" + args.TotalDuration + ", was call to action clicked:"
				          + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);

				// Because the flag is static and cleared on first use, the coins are added only
				// once per button press, even if several instances subscribed this handler.
				if (VungleStart) {
                    SaveManager.addCoinCount(500);
                    VungleStart = false;
                }
			};
			
			Vungle.adPlayableEvent += (bool adPlayable) => DebugLog ("Ad's playable state has been changed! Now: " + adPlayable);
			Vungle.onLogEvent += (string log) => DebugLog ("Log: " + log);
		}

		private static bool VungleStart = false;

		void DebugLog(string message)
		{
		}	

		// Update is called once per frame
		void Update()
		{
		}

		public void OnClick500CoinMovieButton()
		{
			bool incentivized = false;
			string user = string.Empty;
			int orientation = 6;
	
			Vungle.playAd(incentivized, user, orientation);

			// The flag is set after playAd returns; a finish event only grants coins if it arrives
			// after this line.
			VungleStart = true;
		}
}

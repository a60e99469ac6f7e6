// Stand-in for the ConsoliAds ad SDK: shows no ads, only records which interstitial placements
// were asked for.
using System.Collections.Generic;

public class ConsoliAds {
	private static ConsoliAds instance;

	/// <summary>
	/// The placements asked for, in order.
	/// </summary>
	public readonly List<int> shownPlacements = new List<int> ();

	/// <summary>
	/// The one instance for the run, made on first use.
	/// </summary>
	public static ConsoliAds Instance {
		get {
			if (instance == null)
				instance = new ConsoliAds ();
			return instance;
		}
	}

	public void ShowInterstitial (int placement) {
		shownPlacements.Add (placement);
	}
}

// Stand-in for the Heyzap ad SDK: no ads are served; starting it and showing an interstitial are printed.
public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(int flags) { System.Console.WriteLine("Heyzap: started"); }
}

public static class HZInterstitialAd {
	/// <summary>
	/// Only prints, where the SDK would display an ad.
	/// </summary>
	public static void show() { System.Console.WriteLine("Heyzap: interstitial shown"); }
}

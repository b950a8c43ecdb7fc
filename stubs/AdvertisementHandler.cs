// Stand-in for the ad service: it shows nothing and only counts how often ads were asked for.
public static class AdvertisementHandler {
	public static int adsAsked;

	public static void ShowAds() {
		adsAsked++;
	}
}

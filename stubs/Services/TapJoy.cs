// Stand-in for TapJoy, the wrapper over an outside ad and offer-wall service: no service here, so every call does nothing.
public class TapJoy
{
	public static void ShowTapJoyBanner(bool value) { }
	public static void HideTapJoyBanner() { }
	public static void SetDisplayAdContentSize(int size) { }
	public static void RefreshDisplayAd(bool auto) { }
	public static void GetDisplayAd() { }
	public static void HideDisplayAd() { }
	public static void GetTapPoints() { }
	public static void ShowOffers() { }
}

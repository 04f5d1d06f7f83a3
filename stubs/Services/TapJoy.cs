// Stand-in for TapJoy, the wrapper over an outside ad and offer-wall service: no service here; the banner and offer-wall calls print what they are asked, the rest do nothing.
public class TapJoy
{
	public static void ShowTapJoyBanner(bool value) { UnityEngine.Debug.Log("TapJoy.ShowTapJoyBanner"); }
	public static void HideTapJoyBanner() { UnityEngine.Debug.Log("TapJoy.HideTapJoyBanner"); }
	public static void SetDisplayAdContentSize(int size) { }
	public static void RefreshDisplayAd(bool auto) { }
	public static void GetDisplayAd() { }
	public static void HideDisplayAd() { }
	public static void GetTapPoints() { }
	public static void ShowOffers() { UnityEngine.Debug.Log("TapJoy.ShowOffers"); }
}

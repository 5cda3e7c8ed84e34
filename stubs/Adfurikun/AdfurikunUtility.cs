// Stand-in for the Adfurikun ad plugin: no ad network; it prints which ad would show or hide.
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	public enum AdSize { AdSize_Standard, AdSize_Smart }

	public float androidDensity = 1f;

	/// <summary>
	/// This stub only logs; appId, transition and show are ignored. The plugin itself would request
	/// and place a real banner.
	/// </summary>
	public void addCustomSizeAd(string appId, float x, float y, AdSize size, AdfurikunBannerAd.AndroidTransition transition, bool show)
	{
		Debug.Log("[Ad] Adfurikun custom banner added: " + size + " at (" + x + ", " + y + ")");
	}

	public void showBannerAd(int index) { Debug.Log("[Ad] Adfurikun banner " + index + " shown"); }
	public void hideBannerAd(int index) { Debug.Log("[Ad] Adfurikun banner " + index + " hidden"); }
	public void showCustomSizeAd(int index) { Debug.Log("[Ad] Adfurikun custom banner " + index + " shown"); }
	public void hideCustomSizeAd(int index) { Debug.Log("[Ad] Adfurikun custom banner " + index + " hidden"); }

	public void showIntersAd(GameObject listener, int index)
	{
		Debug.Log("[Ad] Adfurikun interstitial " + index + " shown");
	}
}

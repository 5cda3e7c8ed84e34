// Stand-in for the Adfurikun ad plugin's banner type: only the transition names the game passes.
public class AdfurikunBannerAd
{
	public enum AndroidTransition { None, Alpha }
}

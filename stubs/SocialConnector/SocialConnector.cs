// Stand-in for the SocialConnector sharing plugin: prints what would be shared.
using UnityEngine;

public class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("[Share] text: " + text);
		Debug.Log("[Share] url: " + url);
		Debug.Log("[Share] image: " + textureUrl);
	}
}

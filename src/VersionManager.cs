using UnityEngine;
using System.Collections;

public class VersionManager : SingletonMonoBehaviour<VersionManager>
{
	public string thisVersion;
	public UnityEngine.UI.Text versionText;
	public GameObject btnUpdate;

	[ReadOnly]
	public string latestVersion = "1.0.0";

	string MivanixServerPath = "https://www.mivanix.co.jp/ojipockle/Version/";

	void Start()
	{
		versionText.text = "ver." + thisVersion;

		if(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		StartCoroutine (CompareVersion ());
	}

	IEnumerator CompareVersion()
	{
		yield return StartCoroutine (CheckVersion ());

		int intThisVersion = ConvertCompareInteger (thisVersion);
		int intLatestVersion = ConvertCompareInteger (latestVersion);	

		//最新バージョンがアプリバージョンより新しかったら
		btnUpdate.SetActive(intThisVersion < intLatestVersion);

		yield break;
	}

	IEnumerator CheckVersion ()
	{
		string csvFilePath = string.Empty;
		#if UNITY_EDITOR
		csvFilePath = "Version_Android.csv";
		#elif UNITY_IOS
        csvFilePath = "Version_Android.csv";
        #elif UNITY_ANDROID
        csvFilePath = "Version_Android.csv";
		#endif
		
		using (WWW www = new WWW (MivanixServerPath + csvFilePath))
        {
            yield return www;
            if (www.error == null)
            {
                latestVersion = www.text;
            }
        }
		yield break;
	}

	int ConvertCompareInteger(string bundleVersion)
	{
		char[] delimString = { '.' };
		string[] version = bundleVersion.Split (delimString);
		// Each part weighs a thousand times the next, so 1.2.10 stays below 1.3.0.
		return int.Parse (version [0]) * 1000000 + int.Parse (version [1]) * 1000 + int.Parse (version [2]);
	}
	
	public void OpenStorePage()
	{
		#if UNITY_ANDROID
		Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mivanix.ojipockle"); ;
		#elif UNITY_IPHONE
        Application.OpenURL("https://itunes.apple.com/jp/app/id1218880176"); 
		#endif
	}
}

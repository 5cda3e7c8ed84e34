// Stand-in for the UniWebView plugin: loads its url from the content-server stand-in (a plain HTTP GET) and reports the result; no page is drawn.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
#pragma warning disable CS0067 // asked by the native close button, which the stand-in does not have
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
#pragma warning restore CS0067
	public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

	public string url;

	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

	readonly List<string> history = new List<string>();
	string loadingUrl;
	string loadedPage;
	bool shown;

	public void Load()
	{
		if (history.Count == 0 || history[history.Count - 1] != url) history.Add(url);
		Fetch(url);
	}

	public void Reload()
	{
		Debug.Log("[WebView] reload");
		Fetch(url);
	}

	public void GoBack()
	{
		if (history.Count < 2)
		{
			Debug.Log("[WebView] back: no earlier page");
			return;
		}
		history.RemoveAt(history.Count - 1);
		url = history[history.Count - 1];
		Debug.Log("[WebView] back");
		Fetch(url);
	}

	public void Show()
	{
		UniWebViewEdgeInsets insets = InsetsForScreenOreitation != null
			? InsetsForScreenOreitation(this, Screen.width >= Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait)
			: new UniWebViewEdgeInsets(0, 0, 0, 0);
		shown = true;
		Debug.Log("[WebView] show " + url + " (insets top " + insets.top + ", left " + insets.left + ", bottom " + insets.bottom + ", right " + insets.right + ")");
	}

	public void Hide()
	{
		shown = false;
		Debug.Log("[WebView] hide");
	}

	// The player's `link` command: a tap on a link of the shown page. A "uniwebview://..." link
	// reaches the game as a message; a link the shown page does not hold can't be tapped.
	public void SendPageMessage(string rawMessage)
	{
		if (!shown || loadedPage == null || !loadedPage.Contains("\"" + rawMessage + "\""))
			throw new ArgumentException("the shown page has no link " + rawMessage);
		Debug.Log("[WebView] page message " + rawMessage);
		if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}

	// The page is fetched on the next frame, in one blocking GET like the engine's WWW; a newer
	// load or reload before then replaces it, so only the last one reports.
	void Fetch(string pageUrl)
	{
		Debug.Log("[WebView] load " + pageUrl);
		loadingUrl = pageUrl;
	}

	void Update()
	{
		if (loadingUrl == null) return;
		string page = loadingUrl;
		loadingUrl = null;

		bool success = false;
		string error = null;
		try
		{
			string mapped = WWW.MapUrl(page);
			if (mapped == null)
			{
				error = "cannot reach " + page + " (no content server set)";
			}
			else
			{
				using (HttpResponseMessage response = http.GetAsync(mapped).GetAwaiter().GetResult())
				{
					success = response.IsSuccessStatusCode;
					loadedPage = success ? response.Content.ReadAsStringAsync().GetAwaiter().GetResult() : null;
					if (!success) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
		}
		catch (Exception e)
		{
			error = e.GetBaseException().Message;
		}

		Debug.Log(success ? "[WebView] loaded " + page : "[WebView] load failed: " + error);
		if (OnLoadComplete != null) OnLoadComplete(this, success, error);
	}
}

/*
 * Loads and shows AdMob ads in a Unity scene: a banner at the top right, a smart banner at the
 * bottom and an interstitial. Awake starts loading the interstitial. ShowInterstitial displays it
 * only once it has loaded. When it closes, its closed handler destroys it and requests a new one.
 * Each banner is built and loaded by its Show method when its field is null, and destroyed and set
 * back to null by its Hide method. All three kinds of ad use the same request settings, and the
 * event handlers only write to the log.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    /// <summary>
    /// Null whenever no normal banner exists, so ShowBanner and HideBanner use this null as the
    /// hidden state and do nothing when called twice in a row.
    /// </summary>
    private BannerView bannerView;
    private BannerView smartBannerView;
    /// <summary>
    /// Assigned first in Awake, so ShowInterstitial depends on Awake having already run on this
    /// object.
    /// </summary>
    private InterstitialAd interstitial;

    void Awake(){
      //広告取得
      this.RequestInterstitial ();
    }

    // NormalBanner
    public void RequestBanner(){
      string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
      bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopRight);
      // Both banners share these handlers, so their log lines do not say which of the two views
      // raised the event.
      bannerView.AdLoaded += HandleAdLoaded;
      bannerView.AdFailedToLoad += HandleAdFailedToLoad;
      bannerView.AdOpened += HandleAdOpened;
      bannerView.AdClosing += HandleAdClosing;
      bannerView.AdClosed += HandleAdClosed;
      bannerView.AdLeftApplication += HandleAdLeftApplication;
      bannerView.LoadAd (this.createAdRequest());
    }

    //広告表示
    public void ShowBanner(){
      if (bannerView == null) {
        this.RequestBanner ();
      }
    }

    //広告非表示
    public void HideBanner(){
      if (bannerView != null) {
        // After Destroy, clearing the field lets the next ShowBanner build and load a new view.
        bannerView.Destroy ();
        bannerView = null;
      }
    }

    //SmartBanner
    public void RequestSmartBanner(){
      string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/SMART_BANNER_AD_UNIT_ID";
      smartBannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
      smartBannerView.AdLoaded += HandleAdLoaded;
      smartBannerView.AdFailedToLoad += HandleAdFailedToLoad;
      smartBannerView.AdOpened += HandleAdOpened;
      smartBannerView.AdClosing += HandleAdClosing;
      smartBannerView.AdClosed += HandleAdClosed;
      smartBannerView.AdLeftApplication += HandleAdLeftApplication;
      smartBannerView.LoadAd (this.createAdRequest());
    }

    //広告表示
    public void ShowSmartBanner(){
      if (smartBannerView == null) {
        this.RequestSmartBanner ();
      }
    }

    //広告非表示
    public void HideSmartBanner(){
      if (smartBannerView != null) {
        smartBannerView.Destroy ();
        // Clearing the field after Destroy lets the next ShowSmartBanner build and load a new
        // view.
        smartBannerView = null;
      }
    }

    //インタースティシャル広告取得
    private void RequestInterstitial(){
      string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
      // A new InterstitialAd is built on every request. HandleInterstitialClosed destroys the
      // shown one and calls this after each close so another ad starts loading.
      interstitial = new InterstitialAd(adUnitId);
      interstitial.AdLoaded += HandleInterstitialLoaded;
      interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
      interstitial.AdOpened += HandleInterstitialOpened;
      interstitial.AdClosing += HandleInterstitialClosing;
      interstitial.AdClosed += HandleInterstitialClosed;
      interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
      // Load the interstitial with the request.
      interstitial.LoadAd (this.createAdRequest());
    }

    // AdRequestの仕様
    private AdRequest createAdRequest(){
      // Each banner and interstitial request is built here, so a change to these test devices,
      // keyword or targeting settings applies to all three kinds of ad.
      return new AdRequest.Builder ()
        .AddTestDevice (AdRequest.TestDeviceSimulator)
        .AddTestDevice ("0123456789ABCDEF0123456789ABCDEF")
        .AddKeyword ("game")
        .SetGender (Gender.Male)
        .SetBirthday (new DateTime (1985, 1, 1))
        .TagForChildDirectedTreatment (false)
        .AddExtra ("color_bg", "9B30FF")
        .Build ();
    }

    //インタースティシャル広告表示
   public void ShowInterstitial(){
      // If the ad has not loaded yet, the call only logs, and no show is queued for later.
      if (interstitial.IsLoaded ()) {
        interstitial.Show ();
      } else {
        MonoBehaviour.print("Interstitial is not ready yet.");
      }
    }

// NormalBannerのイベント
    public void HandleAdLoaded(object sender, EventArgs args)
    {
      MonoBehaviour.print("AdMobバナー用意ができました");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
      MonoBehaviour.print("AdMobバナー問題発生: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
      MonoBehaviour.print("AdMobバナー開いたよ");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
      MonoBehaviour.print("AdMobバナー閉じるよ");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
      MonoBehaviour.print("AdMobバナー閉じたよ");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
      MonoBehaviour.print("HandleAdLeftApplication event received");
    }

// インタースティシャルのイベント
    public void HandleInterstitialLoaded(object sender, EventArgs args){
      MonoBehaviour.print("AdMobインタースティシャル用意ができました");
    }

    /// <summary>
    /// A failed load is only logged, and RequestInterstitial is not called again from here.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args){
      MonoBehaviour.print("AdMobインタースティシャル問題発生: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args){
      MonoBehaviour.print("AdMobインタースティシャル開いたよ");
    }

    void HandleInterstitialClosing(object sender, EventArgs args){
      MonoBehaviour.print("AdMobインタースティシャル閉じるよ");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args){
      MonoBehaviour.print("AdMobインタースティシャル閉じたよ");
      // The shown ad is released before the next one is made.
      interstitial.Destroy ();
      // 再度広告取得
      this.RequestInterstitial ();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args){
      MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
}

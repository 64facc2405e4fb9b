// Stand-in for the Appodeal plug-in's common part: the ad listeners the game implements and the
// client interface the API calls (IPermissionGrantedListener ships in src/).
namespace AppodealAds.Unity.Common {
    public interface IBannerAdListener {
        void onBannerLoaded();
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
        void onBannerExpired();
    }

    public interface IInterstitialAdListener {
        void onInterstitialLoaded();
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IAppodealAdsClient {
        void initialize(string appKey, int adTypes, bool hasConsent);
        bool isLoaded(int adTypes);
        void show(int adTypes);
        void hide(int adTypes);
        void cache(int adTypes);
        void setAutoCache(int adTypes, bool autoCache);
        void setTabletBanners(bool value);
        void setSmartBanners(bool value);
        void setChildDirectedTreatment(bool value);
        void muteVideosIfCallsMuted(bool value);
        void setBannerCallbacks(IBannerAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void disableLocationPermissionCheck();
        void disableWriteExternalStoragePermissionCheck();
        void requestAndroidMPermissions(IPermissionGrantedListener listener);
        void onResume();
    }
}

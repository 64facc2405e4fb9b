// Stand-in for the Appodeal plug-in's API: each call is handed on to the ad client that
// AppodealAdsClientFactory makes, fetched once when first needed.
namespace AppodealAds.Unity.Api {
    using AppodealAds.Unity.Common;

    public static class Appodeal {
        public const int INTERSTITIAL = 1;
        public const int BANNER_BOTTOM = 2;

        private static IAppodealAdsClient client;

        private static IAppodealAdsClient getInstance() {
            if (client == null) {
                client = AppodealAdsClientFactory.GetAppodealAdsClient();
            }
            return client;
        }

        public static void initialize(string appKey, int adTypes, bool hasConsent) {
            getInstance().initialize(appKey, adTypes, hasConsent);
        }

        public static bool isLoaded(int adTypes) {
            return getInstance().isLoaded(adTypes);
        }

        public static void show(int adTypes) {
            getInstance().show(adTypes);
        }

        public static void hide(int adTypes) {
            getInstance().hide(adTypes);
        }

        public static void cache(int adTypes) {
            getInstance().cache(adTypes);
        }

        public static void setAutoCache(int adTypes, bool autoCache) {
            getInstance().setAutoCache(adTypes, autoCache);
        }

        public static void setTabletBanners(bool value) {
            getInstance().setTabletBanners(value);
        }

        public static void setSmartBanners(bool value) {
            getInstance().setSmartBanners(value);
        }

        public static void setChildDirectedTreatment(bool value) {
            getInstance().setChildDirectedTreatment(value);
        }

        public static void muteVideosIfCallsMuted(bool value) {
            getInstance().muteVideosIfCallsMuted(value);
        }

        public static void setBannerCallbacks(IBannerAdListener listener) {
            getInstance().setBannerCallbacks(listener);
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) {
            getInstance().setInterstitialCallbacks(listener);
        }

        public static void disableLocationPermissionCheck() {
            getInstance().disableLocationPermissionCheck();
        }

        public static void disableWriteExternalStoragePermissionCheck() {
            getInstance().disableWriteExternalStoragePermissionCheck();
        }

        public static void requestAndroidMPermissions(IPermissionGrantedListener listener) {
            getInstance().requestAndroidMPermissions(listener);
        }

        public static void onResume() {
            getInstance().onResume();
        }
    }
}

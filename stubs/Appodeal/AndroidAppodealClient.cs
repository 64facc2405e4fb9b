// Stand-in for the Appodeal ad network on Android: the bottom banner loads as soon as it is
// initialized, is shown and hidden on request, and permissions are granted at once. Each call
// logs one line.
namespace AppodealAds.Unity.Android {
    using AppodealAds.Unity.Api;
    using AppodealAds.Unity.Common;
    using UnityEngine;

    public class AndroidAppodealClient : IAppodealAdsClient {
        private IBannerAdListener _bannerListener;
        private bool _bannerLoaded;

        public void initialize(string appKey, int adTypes, bool hasConsent) {
            if ((adTypes & Appodeal.BANNER_BOTTOM) == 0) {
                Debug.Log("Appodeal: initialized");
                return;
            }
            Debug.Log("Appodeal: initialized, banner loaded");
            // Unlike the real network, which loads the banner later, the stub marks it loaded at
            // once and calls back only a listener set before initialize.
            _bannerLoaded = true;
            if (_bannerListener != null) {
                _bannerListener.onBannerLoaded();
            }
        }

        public bool isLoaded(int adTypes) {
            bool loaded = adTypes == Appodeal.BANNER_BOTTOM && _bannerLoaded;
            Debug.Log("Appodeal: loaded " + loaded);
            return loaded;
        }

        public void show(int adTypes) {
            if (adTypes != Appodeal.BANNER_BOTTOM || !_bannerLoaded) {
                Debug.Log("Appodeal: nothing to show");
                return;
            }
            Debug.Log("Appodeal: banner shown");
            if (_bannerListener != null) {
                _bannerListener.onBannerShown();
            }
        }

        public void hide(int adTypes) {
            Debug.Log(adTypes == Appodeal.BANNER_BOTTOM ? "Appodeal: banner hidden" : "Appodeal: nothing to hide");
        }

        public void cache(int adTypes) {
            Debug.Log("Appodeal: cache " + adTypes);
        }

        public void setAutoCache(int adTypes, bool autoCache) {
            Debug.Log("Appodeal: auto cache " + autoCache);
        }

        public void setTabletBanners(bool value) {
            Debug.Log("Appodeal: tablet banners " + value);
        }

        public void setSmartBanners(bool value) {
            Debug.Log("Appodeal: smart banners " + value);
        }

        public void setChildDirectedTreatment(bool value) {
            Debug.Log("Appodeal: child directed " + value);
        }

        public void muteVideosIfCallsMuted(bool value) {
            Debug.Log("Appodeal: mute videos " + value);
        }

        public void setBannerCallbacks(IBannerAdListener listener) {
            Debug.Log("Appodeal: banner callbacks set");
            _bannerListener = listener;
        }

        /// <summary>
        /// The listener is dropped, so interstitial callbacks never fire.
        /// </summary>
        public void setInterstitialCallbacks(IInterstitialAdListener listener) {
            Debug.Log("Appodeal: interstitial callbacks set");
        }

        public void disableLocationPermissionCheck() {
            Debug.Log("Appodeal: location check off");
        }

        public void disableWriteExternalStoragePermissionCheck() {
            Debug.Log("Appodeal: storage check off");
        }

        /// <summary>
        /// No permission prompt appears; both answers go to the listener straight away.
        /// </summary>
        public void requestAndroidMPermissions(IPermissionGrantedListener listener) {
            Debug.Log("Appodeal: permissions granted");
            listener.writeExternalStorageResponse(0);
            listener.accessCoarseLocationResponse(0);
        }

        public void onResume() {
            Debug.Log("Appodeal: resumed");
        }
    }
}

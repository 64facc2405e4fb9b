/*
 * Shows a bottom banner ad through a table of providers. Initialize runs once, skips provider
 * setup when GameStateAsset.NoAds is set, and otherwise configures the provider at _adDataIndex.
 * Appodeal callbacks feed back into the same path: a loaded banner calls ShowAdds, and a failed
 * banner moves to the next provider and initializes it. UpdateManager also shows a loaded banner
 * that is not yet marked shown. _initialized gates the show, hide, provider and update paths, and
 * _bannerShown records whether a banner is up. Hiding ads also makes GUIManager and CameraManager
 * redo their layout, because CameraManager sizes the visible area from the same NoAds flag.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

namespace GarraLix
{
    public class AdsManager : MonoSingleton<AdsManager>, IInterstitialAdListener, IBannerAdListener, IPermissionGrantedListener
    {
        /// <summary>
        /// NoAds is checked before every show; when it is set, provider setup is skipped and a
        /// banner already on screen is hidden.
        /// </summary>
        public GameStateAsset GameStateAsset;

        /// <summary>
        /// Providers are tried in table order, and each Id is passed to that provider's initialize
        /// call as its key. With a single entry, a failure wraps back to the same provider.
        /// </summary>
        private readonly AdDataHolder[] _adDataHolder = new[]
        {
            new AdDataHolder(AdProvider.Appodeal,   "APPODEAL_APP_KEY"),
        };

        /// <summary>
        /// Index of the active provider; ShowAdds, HideAdds and InitializeProvider all dispatch on
        /// this entry.
        /// </summary>
        private int _adDataIndex = 0;
        private bool _bannerShown;
        private bool _initialized;

        #region Initialization

        public void Initialize()
        {
            if (_initialized)
                return;

            // This is set before the NoAds check, so a NoAds start still counts as initialized and
            // later Initialize calls return early even if NoAds is cleared.
            _initialized = true;

            if (GameStateAsset.NoAds)
                return;

            InitializeProvider();
            Debug.Log("ADMANAGER INITIALIZED");
        }

        private void ProviderFailed()
        {
            Debug.Log("Ad Provider " + _adDataHolder[_adDataIndex].Provider + " Failed (" + _adDataIndex + " )");

            // The index advances cyclically: with the one-entry table it goes 0 → 1, wraps to 0,
            // and Appodeal is configured again.
            _adDataIndex++;

            if (_adDataIndex >= _adDataHolder.Length)
                _adDataIndex = 0;

            InitializeProvider();
        }

        private void InitializeProvider()
        {
            if (!_initialized)
                return;

            AdDataHolder current = _adDataHolder[_adDataIndex];

            Debug.Log("Initializing " + current.Provider + " " + _adDataIndex);

            switch (current.Provider)
            {
                case AdProvider.Appodeal:
                    InitializeAppodeal(current.Id);
                    break;
                // Mopub and Admob have no setup, so choosing them leaves no provider initialized;
                // None falls to the default case and throws.
                case AdProvider.Mopub:
                case AdProvider.Admob:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void ShowAdds()
        {
            if (!_initialized)
                return;

            // In a NoAds state a banner that is up is hidden instead; with no banner shown,
            // control falls through to ShowAppodeal, which checks NoAds again and hides.
            if (GameStateAsset.NoAds && _bannerShown)
            {
                HideAdds();
                return;
            }

            switch (_adDataHolder[_adDataIndex].Provider)
            {
                case AdProvider.Appodeal:
                    ShowAppodeal();
                    break;
                case AdProvider.Mopub:
                case AdProvider.Admob:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public void HideAdds()
        {
            if (!_initialized)
                return;

            Debug.Log("Hide Ads");

            // There is no default case here, so None does nothing instead of throwing.
            switch (_adDataHolder[_adDataIndex].Provider)
            {
                case AdProvider.Appodeal:
                    HideAppodeal();
                    break;
                case AdProvider.Mopub:
                    break;
                case AdProvider.Admob:
                    break;
            }

            // After hiding, the bars and the camera's visible area are recomputed;
            // UpdateScreenSize reserves an extra 130 units at the bottom only while NoAds is
            // false.
            GUIManager.Instance.UpdateTopAndBottomBars(false);
            CameraManager.Instance.UpdateScreenSize();
        }

        #endregion

        #region Manager Events

        protected override void UpdateManager()
        {
            if (!_initialized)
                return;
            
            if (GameStateAsset.NoAds)
                return;

            // A banner is shown once Appodeal reports one loaded and none is marked shown, so an
            // up banner is not re-shown on every call.
            if (!_bannerShown)
            {
                if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
                    ShowAdds();
            }
            else
            {
                if (GameStateAsset.NoAds)
                    HideAdds();
            }
        }

        #endregion

        #region Provider Initialization

        private void InitializeAppodeal(string id)
        {
			// Android permission results come back through writeExternalStorageResponse and
			// accessCoarseLocationResponse on this object.
			Appodeal.disableLocationPermissionCheck();
			Appodeal.requestAndroidMPermissions(this);
			
			// Auto-caching lets banners load without explicit cache calls; HideAppodeal turns it
			// off again.
			Appodeal.setAutoCache (Appodeal.BANNER_BOTTOM, true);
            Appodeal.setTabletBanners(false);
            Appodeal.setChildDirectedTreatment(false);
            Appodeal.setSmartBanners(true);
            Appodeal.setBannerCallbacks(this);
            Appodeal.setInterstitialCallbacks(this);
            Appodeal.setChildDirectedTreatment(false);
			Appodeal.muteVideosIfCallsMuted(true);
            // Only BANNER_BOTTOM is passed as the ad type here; interstitials are touched only by
            // the re-cache on close and the hide on quit.
            Appodeal.initialize(id, Appodeal.BANNER_BOTTOM, true);
        }

        #endregion

        #region Appodeal

        private void ShowAppodeal()
        {
            if (GameStateAsset.NoAds)
            {
                HideAppodeal();
                return;
            }

            Debug.Log("Show Appodeal");

            // The flag is set before the show call; onBannerShown sets it again when the banner
            // actually appears.
            _bannerShown = true;
            Appodeal.show (Appodeal.BANNER_BOTTOM);
        }

        private void HideAppodeal()
        {
            // Hiding and disabling auto-cache happen only for a loaded banner, but the flag is
            // cleared in every case.
            if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
            {
                Appodeal.hide (Appodeal.BANNER_BOTTOM);      
                Appodeal.setAutoCache (Appodeal.BANNER_BOTTOM, false);              
            }
            _bannerShown = false;
        }

        #endregion

        #region Appodeal Listeners

        public void onBannerLoaded()
        {
            ShowAdds();
            Debug.Log("Appodeal banner loaded");
        }

        public void onBannerFailedToLoad()
        {
            Debug.Log("Appodeal banner failed");
            // A banner load failure switches to the next provider in the table.
            ProviderFailed();
        }

        public void onBannerShown()
        {
            Debug.Log("Appodeal banner shown");
            _bannerShown = true;
        }

        public void onInterstitialClosed()
        {
            // The interstitial is re-cached on close so that another one is loaded.
            Appodeal.cache(Appodeal.INTERSTITIAL);
        }

        #endregion

        #region Unused Appodeal Listeners

        public void onInterstitialFailedToLoad()
        {
        }

        public void onInterstitialLoaded()
        {
        }

        public void onInterstitialShown()
        {
        }

        public void onInterstitialClicked()
        {
        }

        public void onBannerClicked()
        {
        }

        #endregion


		#region Appodeal Cycle

		private void OnApplicationFocus(bool hasFocus)
		{
			// Regaining focus resumes Appodeal; losing focus does nothing.
			if (hasFocus)
				Appodeal.onResume();
		}
		
		/// <summary>
		/// The new modifier hides the inherited member of this name. Nothing is done in a NoAds
		/// state, and only loaded banners or interstitials are hidden.
		/// </summary>
		public new void OnApplicationQuit()
		{
            if (GameStateAsset.NoAds)
                return;

            if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
				Appodeal.hide(Appodeal.BANNER_BOTTOM);
			
			if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
				Appodeal.hide(Appodeal.INTERSTITIAL);
		}

		#endregion

		#region Unused Appodeal  Listeners

		public void onInterstitialLoaded(bool isPrecache)
		{

		}

		public void onBannerLoaded(bool isPrecache)
		{

		}

		public void onBannerExpired()
		{

		}

		public void onInterstitialExpired()
		{

		}

		#endregion

        #region Android Permission Listeners

        public void writeExternalStorageResponse(int result)
        {
            // A result of 0 means granted; any other value turns off Appodeal's check for that
            // permission.
            if(result == 0) 
            {
                Debug.Log("WRITE_EXTERNAL_STORAGE permission granted");
            }
            else
            {
                Appodeal.disableWriteExternalStoragePermissionCheck();
            }
        }

        public void accessCoarseLocationResponse(int result)
        {
            if (result == 0) {
                Debug.Log("ACCESS_COARSE_LOCATION permission granted");
            }
            else
            {
                Appodeal.disableLocationPermissionCheck();
            }

        }

        #endregion

        #region Sub Types
        
        /// <summary>
        /// None has no case in the setup or show switches, so selecting it throws there.
        /// </summary>
        private enum AdProvider
        {
            Mopub,
            Admob,
            Appodeal,
            None,
        }

        private struct AdDataHolder
        {
            public AdProvider Provider { get; private set; }
            public string Id { get; private set; }

            /// <summary>
            /// Chaining to this() zero-initialises the struct, so the auto-properties with private
            /// setters can be assigned in the constructor under older C# rules.
            /// </summary>
            public AdDataHolder(AdProvider provider, string id)
                : this()
            {
                Provider = provider;
                Id = id;
            }
        }

        #endregion
    }
}

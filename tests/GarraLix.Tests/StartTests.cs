/*
 * Tests what the first start shows: the menu and its Continue button, texts and links by device
 * language, ads and no-ads purchase states, and the banner's retry and lifecycle. Start()
 * relaunches so that saved games, language and owned purchases take effect, and results are read
 * from the state, shown objects, GUI offsets and the log.
 */
using System;
using UnityEngine.Purchasing;
using Xunit;

namespace GarraLix.Tests {
    public class StartTests : HostTest {
        [Fact]
        public void StartShowsMenuAndContinueOnlyWithASavedGame() {
            Assert.Equal(GameState.Menu, State.CurrentState);
            Assert.Equal("Classic", Text("GameMenuClassicText"));
            Assert.True(Shown("GameMenu"));
            Assert.False(Shown("ContinueGame"));
            Scene.Call("GameManager.NewClassicGame");
            Start();
            Assert.True(Shown("ContinueGame"));
        }

        [Fact]
        public void MenuTextsFollowTheDeviceLanguage() {
            // The LANG variable picks the language, and the social link follows it as well. French
            // shows the English menu text.
            Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
            Start();
            Assert.Equal("Классика", Text("GameMenuClassicText"));
            Scene.Call("GameManager.Social");
            Assert.Contains("OpenURL http://www.vk.com/examplegame", Log.ToString());
            Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
            Start();
            Assert.Equal("Classic", Text("GameMenuClassicText"));
        }

        [Fact]
        public void UnpaidStoreStartsAdsAndDeclinesThePurchase() {
            Assert.False(State.NoAds);
            Assert.True(Shown("MainMenuPurchaseAdsButton"));
            Assert.Contains("Appodeal banner shown", Log.ToString());
            // With the banner showing, the bottom GUI sits at 350, which is 130 above the 220 used
            // without ads.
            Assert.Equal(350f, Scene.GUIManager.GUIBottomRectTransform.anchoredPosition.y);
            Scene.Call("StoreManager.BuyNoAds");
            Assert.Contains("Ads OnPurchaseFailed", Log.ToString());
            Assert.False(State.NoAds);
            Assert.True(Shown("MainMenuPurchaseAdsButton"));
        }

        [Fact]
        public void PaidStoreHidesAdsAndThePurchaseButton() {
            // The owned product is added before the relaunch and removed in finally, so no later
            // test inherits it even if Start throws.
            UnityPurchasing.OwnedForTests.Add("no_ads");
            try {
                Start();
            } finally {
                UnityPurchasing.OwnedForTests.Clear();
            }
            Assert.True(State.NoAds);
            Assert.False(Shown("MainMenuPurchaseAdsButton"));
            Assert.DoesNotContain("Appodeal banner shown", Log.ToString());
            Assert.Equal(220f, Scene.GUIManager.GUIBottomRectTransform.anchoredPosition.y);
        }

        [Fact]
        public void BannerIsRetriedAfterAFailureAndHiddenOnQuit() {
            Scene.Call("AdsManager.onBannerFailedToLoad");
            Assert.Contains("Appodeal banner failed", Log.ToString());
            // Splitting on the marker gives one more part than there are matches, so 3 parts mean
            // the banner initialised twice: once at start and once after the failure.
            Assert.Equal(2, Log.ToString().Split("Initializing Appodeal 0").Length - 1);
            // Regaining focus resumes the ads, and quitting hides the banner.
            Scene.Focus(true);
            Assert.Contains("Appodeal: resumed", Log.ToString());
            Scene.Quit();
            Assert.Contains("Appodeal: banner hidden", Log.ToString());
        }
    }
}

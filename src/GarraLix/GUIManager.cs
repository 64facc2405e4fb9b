/*
 * Drives a Unity game's screen layer. It shows and hides popups, top and bottom bars and button
 * states, fills localized labels, and formats timer and statistics text from three state assets.
 * Initialize must run first: it caches the game and language managers, creates the clock timer and
 * writes every label once through SetLanguage. After that, UpdateGUI picks one Show method per
 * GameState, and each Show method clears the others' popups through HideAll or HideAllPops before
 * it opens its own. Per-frame work in UpdateManager does two things: it auto-hides the no-moves
 * popups and pumps the clock timer that refreshes the time texts.
 */
using UnityEngine;
using SmartLocalization;
using DG.Tweening;
using TMPro;

namespace GarraLix {
    /// <summary>
    /// Singleton that owns every popup and HUD object. The serialized references must be assigned
    /// before Initialize runs, because most methods use them without null checks.
    /// </summary>
    public class GUIManager : MonoSingleton<GUIManager> {
        /// <summary>
        /// Source of the current GameState, game type, pair count, game timer and ad flags that the
        /// Show methods read.
        /// </summary>
        public GameStateAsset GameStateAsset;
        /// <summary>
        /// Player toggles read by the menu colour, the settings popup, the rules intro and the
        /// clock.
        /// </summary>
        public SettingsStateAsset SettingsStateAsset;
        /// <summary>
        /// Run and record statistics shown on the pause, won and achievements popups.
        /// </summary>
        public AchievmentStateAsset AchievmentStateAsset;

        [SerializeField] LayerMask _mask;

        //they are set in editor
        public GameObject AddActive, AddInactive, ShuffleActive;
        /// <summary>
        /// Turned on in the main menu only when GameStateAsset.HasLoad is true.
        /// </summary>
        public GameObject ContinueGame;

        public GameObject GUIBottom;
        /// <summary>
        /// Its anchored y position is moved by UpdateTopAndBottomBars to make room for the ad
        /// strip.
        /// </summary>
        public RectTransform GUIBottomRectTransform;

        public GameObject GUITop;

        public GameObject MainMenuAchievmentsButton;
        public GameObject MainMenuGooglePlayGamesButton;
        public GameObject MainMenuLeaderboardButton;
        public GameObject MainMenuPurchaseAdsButton;

        public GameObject PauseActive;

        //Settings
        public GameObject[] SettingsNight, SettingsSound, SettingsHints, SettingsVibration, SettingsRules;
        //Hints and Undos
        public GameObject HintActive, HintInactive;
        public GameObject UndoActive, UndoInactive;

        public GameObject GameMenu;

        public GameObject PausePop;
        public GameObject SettingsPop;
        public GameObject ExitGamePop;
        public GameObject NoMovesPop;
        public GameObject NoWayPop;

        public GameObject[] HelpPops;
        public GameObject IntroPop;

        public GameObject YouWonPop;
        public GameObject AchievmentsPop;
        public GameObject NewGamePop;
        public GameObject PleaseRatePop;

        public TextMeshPro
        MovesLeftText, RealTimeText,
        GameMenuButtonAchievments, GameMenuButtonAds,
        GameMenuButtonHelp, GameMenuButtonLeaderboard,
        GameMenuButtonRate,
        GameMenuHeaderText,
        GameMenuLoadText, GameMenuClassicText,
        GameMenuRandomText, GameMenuChaoticText,
        GameTimeText, IntroHeaderText,
        IntroText, ExitToMenuText, NewGameText,
        NoMovesHeader, NoMovesText, NoWayHeader, NoWayText,
        PauseHeader, PauseButtonClose, PauseButtonRate,
        PauseHintsText, PausePairsText, PauseTimeText, PauseUndosText,
        SettingsHeader, SettingsButtonClose, SettingsButtonHints, SettingsButtonNight, SettingsButtonSound, SettingsButtonVibration, SettingsButtonRules,
        TextHelp11, TextHelp21, TextHelp31, TextHelp41,
        TextHelp51, TextHelp52, TextHelp53, TextHelp54,
        TextHelp61,
        WonRate, WonHeader, WonDigitsAddedText, WonHintsText,
        WonLinesText, WonPairsText, WonTimeText, WonUndosText,
        AchievmentsHeader, AchievmentsGamesWonText, AchievmentsPairsText, AchievmentsMarathonText,
        AchievmentsClassicsText, AchievmentsRandomNumbersText, AchievmentsRandomOrderText,
        PleaseRateButtonClose, PleaseRatePauseButtonRate, PleaseRateHeader, PleaseRateText1, PleaseRateText2
        ;
        /// <summary>
        /// Recoloured together in ShowMenuGUI to match night or day mode.
        /// </summary>
        public TextMeshPro[] GameMenuLabels;
        /// <summary>
        /// Last button states passed to UpdateButtons, cached so that ShowPlayGUI can restore the
        /// buttons after the bars are reactivated.
        /// </summary>
        bool _addDisabled;
        readonly bool _addActive = false;
        bool _shuffleActive = false;
        /// <summary>
        /// Next help page to open. It runs from 0 to HelpPops.Length and is reset by ResetHelp or
        /// when the sequence wraps.
        /// </summary>
        int _helpPopIndex;
        bool _hintActive = true;
        bool _initialized = false;
        /// <summary>
        /// True while either the no-moves (add) popup or the no-way (shuffle) popup is open. Both
        /// share this one flag, so only one of them can be shown at a time.
        /// </summary>
        bool _noMovesPoped = false;
        /// <summary>
        /// Seconds since a no-moves popup opened. UpdateManager closes the popup once this passes
        /// 3.2.
        /// </summary>
        float _timer = 0;
        bool _undoActive = false;
        System.DateTime _dateTime;
        /// <summary>
        /// Created in Initialize with PrintTime as its callback and advanced once per UpdateManager
        /// call.
        /// </summary>
        Timer _clockUpdateTimer;
        GameManager _gameManager;
        LanguageManager _languageManager;
        /// <summary>
        /// One flag per GameType index, so each rules intro is shown at most once between
        /// Initialize calls. Types whose index is 7 or more never show an intro.
        /// </summary>
        bool[] _rulesShown = new bool[7];

        /// <summary>
        /// Chooses a localization language from the device language, then writes every static
        /// label. It must run after _languageManager is set.
        /// </summary>
        public void SetLanguage() {

            switch (Application.systemLanguage) {
                // Russian, Ukrainian and Belarusian devices all get the "ru" texts.
                case SystemLanguage.Russian:
                case SystemLanguage.Ukrainian:
                case SystemLanguage.Belarusian:
                    _languageManager.ChangeLanguage("ru"); break;
                case SystemLanguage.Spanish:
                    _languageManager.ChangeLanguage("es"); break;
                case SystemLanguage.Italian:
                    _languageManager.ChangeLanguage("it"); break;
                case SystemLanguage.German:
                    _languageManager.ChangeLanguage("de"); break;
                // Any language not listed here falls back to English.
                default:
                    _languageManager.ChangeLanguage("en"); break;
            }

            NewGameText.text = _languageManager.GetTextValue("NewGameText");
            ExitToMenuText.text = _languageManager.GetTextValue("ExitToMenuText");

            PauseHeader.text = _languageManager.GetTextValue("Pause");
            SettingsHeader.text = _languageManager.GetTextValue("Settings");
            NoMovesHeader.text = _languageManager.GetTextValue("NoMoves");
            NoMovesText.text = _languageManager.GetTextValue("PressAdd");
            // The NoWay header reuses the "NoMoves" key, and PleaseRate reuses the "NoMoves" and
            // "PressAdd" keys.
            NoWayHeader.text = _languageManager.GetTextValue("NoMoves");
            NoWayText.text = _languageManager.GetTextValue("PressShuffle");
            TextHelp11.text = _languageManager.GetTextValue("Help1Text");
            TextHelp21.text = _languageManager.GetTextValue("Help2Text");
            TextHelp31.text = _languageManager.GetTextValue("Help3Text");
            TextHelp41.text = _languageManager.GetTextValue("Help4Text");
            TextHelp51.text = _languageManager.GetTextValue("Help5Text1");
            TextHelp52.text = _languageManager.GetTextValue("Help5Text2");
            TextHelp53.text = _languageManager.GetTextValue("Help5Text3");
            TextHelp54.text = _languageManager.GetTextValue("Help5Text4");
            TextHelp61.text = _languageManager.GetTextValue("Help61Text");
            WonHeader.text = _languageManager.GetTextValue("Congrats");
            AchievmentsHeader.text = _languageManager.GetTextValue("Achievments");
            PauseButtonClose.text = _languageManager.GetTextValue("ButtonClose");
            PauseButtonRate.text = _languageManager.GetTextValue("ButtonRate");
            PleaseRateButtonClose.text = _languageManager.GetTextValue("ButtonClose");
            PleaseRatePauseButtonRate.text = _languageManager.GetTextValue("ButtonRate");
            PleaseRateHeader.text = _languageManager.GetTextValue("NoMoves");
            PleaseRateText1.text = _languageManager.GetTextValue("PleaseRate");
            PleaseRateText2.text = _languageManager.GetTextValue("PressAdd");

            SettingsButtonClose.text = _languageManager.GetTextValue("ButtonClose");
            SettingsButtonHints.text = _languageManager.GetTextValue("ButtonHints");
            SettingsButtonNight.text = _languageManager.GetTextValue("ButtonNight");
            SettingsButtonSound.text = _languageManager.GetTextValue("ButtonSound");
            SettingsButtonVibration.text = _languageManager.GetTextValue("ButtonVibration");
            SettingsButtonRules.text = _languageManager.GetTextValue("ButtonRules");

            GameMenuHeaderText.text = _languageManager.GetTextValue("GameMenuHeader");
            GameMenuClassicText.text = _languageManager.GetTextValue("TitleClassic");
            GameMenuRandomText.text = _languageManager.GetTextValue("TitleRandom");
            GameMenuChaoticText.text = _languageManager.GetTextValue("TitleChaotic");
            GameMenuLoadText.text = _languageManager.GetTextValue("GameMenuLoad");

            GameMenuButtonAds.text = _languageManager.GetTextValue("ButtonPurchaseAds");
            GameMenuButtonRate.text = _languageManager.GetTextValue("ButtonRate");
            GameMenuButtonHelp.text = _languageManager.GetTextValue("ButtonHelp");
            GameMenuButtonAchievments.text = _languageManager.GetTextValue("ButtonAchievments");
            GameMenuButtonLeaderboard.text = _languageManager.GetTextValue("ButtonLeaderboard");
        }

        /// <summary>
        /// Runs once per instance. Later calls return at once, so the managers, the clock timer and
        /// _rulesShown are not reset again.
        /// </summary>
        public override void Initialize() {

            if (_initialized) {
                return;
            }

            Debug.Log("04 GUIManager Initialize");

            // Both managers are cached before SetLanguage, which would fail on a null
            // _languageManager.
            _gameManager = GameManager.Instance;
            _languageManager = LanguageManager.Instance;

            _clockUpdateTimer = new Timer(1, PrintTime);

            // Clears the per-type intro flags so each rules intro can appear once again.
            for(int i = 0; i != _rulesShown.Length; i++) {
                _rulesShown[i] = false;
            }

            // Sets the clock's starting time; PrintTime overwrites it when it first runs with the
            // clock enabled.
            _dateTime = System.DateTime.Now;

            _initialized = true;
            _helpPopIndex = 0;
            SetLanguage();
            // Forced, so the bottom bar is positioned even when the game is not in the Play state
            // yet.
            UpdateTopAndBottomBars(true);
            ResetHelp();
        }

        /// <summary>
        /// Moves the bottom bar up when ads are shown. Without force it does nothing outside the
        /// Play state.
        /// </summary>
        public void UpdateTopAndBottomBars(bool force = false) {

            if (!force && this.GameStateAsset.CurrentState != GameState.Play) {
                return;
            }

            //removes 130px height if ads are disables
            var noAds = this.GameStateAsset.NoAds;
            Debug.Log("Store Manager: NO ADS " + noAds);

            var v = GUIBottomRectTransform.anchoredPosition;
            // With ads the bar sits at 220 + 130 = 350. With NoAds it sits at 220.
            v.y = 220f + (noAds ? 0 : 130);
            GUIBottomRectTransform.anchoredPosition = v;
        }

        /// <summary>
        /// Stores the button flags so ShowPlayGUI can reapply them later, updates the three button
        /// groups and writes the pairs counter.
        /// </summary>
        public void UpdateButtons(bool addDisabled, bool canShuffle, bool canUndo, bool canHints) {

            _addDisabled = addDisabled;
            _shuffleActive = canShuffle;
            _hintActive = canHints;
            _undoActive = canUndo;

            ShowAddButton(_addDisabled, _shuffleActive);
            ShowHintButton(_hintActive);
            ShowUndoButton(_undoActive);
            var pairs = this.GameStateAsset.PairsCount;
            // Counts above five are capped in the label: 7 pairs shows "5+", while 3 pairs shows
            // "3".
            MovesLeftText.text = (pairs > 5) ? "5+" : StringTools.Format("{0}", pairs);

        }

        /// <summary>
        /// Per-frame tick. It does nothing until Initialize has set _initialized.
        /// </summary>
        protected override void UpdateManager() {

            if (!_initialized) {
                return;
            }

            var dt = Time.deltaTime;

            // Auto-hide: once an add or shuffle popup has been open for more than 3.2 seconds,
            // both are closed. This clears _noMovesPoped, so the timer stops counting.
            if (_noMovesPoped) {
                _timer += dt;
                if (_timer > 3.2f) {
                    ShowPressAddGUI(false);
                    ShowShuffleGUI(false);
                }
            }

            // Advances the clock timer, which calls PrintTime.
            _clockUpdateTimer.Update();
        }

        /// <summary>
        /// Maps the current GameState to its screen. The Help and Achievments states change nothing
        /// here; their screens come from ShowHelpGUI and ShowAchievmentsGUI.
        /// </summary>
        public void UpdateGUI() {

            switch (this.GameStateAsset.CurrentState) {
                case GameState.New: ShowNewGameGUI(); break;
                case GameState.Menu: ShowMenuGUI(); break;
                case GameState.Exit: ShowExitGUI(); break;
                case GameState.Play: ShowPlayGUI(); break;
                case GameState.Pause: ShowPauseGUI(); break;
                case GameState.Won: ShowYouWonGUI(); break;
                case GameState.Settings: ShowSettingsGUI(); break;
                case GameState.Purchase: ShowPurchaseGUI(); break;
                case GameState.Help: break;
                case GameState.Achievments: break;
            }
        }

        /// <summary>
        /// Full clear: all popups, both no-moves popups (which also resets _noMovesPoped and
        /// _timer) and both bars.
        /// </summary>
        void HideAll() {
            HideAllPops();
            ShowShuffleGUI(false);
            ShowPressAddGUI(false);
            GUIBottom.SetActive(false);
            GUITop.SetActive(false);

        }

        public void ShowPurchaseGUI() {
            HideAll();
            GUIBottom.SetActive(false);
            GUITop.SetActive(false);
        }

        public void ShowExitGUI() {
            HideAll();
            ExitGamePop.SetActive(true);
        }

        public void ShowNewGameGUI() {
            HideAll();
            NewGamePop.SetActive(true);
        }

        /// <summary>
        /// Main menu: closes the popups and bars, then shows the ad-purchase and continue buttons
        /// only when their asset flags allow.
        /// </summary>
        public void ShowMenuGUI() {

            HideAllPops();

            GUIBottom.SetActive(false);
            GUITop.SetActive(false);

            MainMenuPurchaseAdsButton.SetActive(this.GameStateAsset.ShowAdsButton);
            ContinueGame.SetActive(this.GameStateAsset.HasLoad);
            GameMenu.SetActive(true);

            // Night mode uses TextColor[0] and day mode uses TextColor[1] for every menu label.
            var color = SettingsStateAsset.NightMode ? GameConstants.TextColor[0] : GameConstants.TextColor[1];
            foreach (var label in GameMenuLabels) {
                label.color = color;
            }
        }

        /// <summary>
        /// Restores the gameplay HUD with the button states last passed to UpdateButtons. On the
        /// first Play screen for each game type it also opens that type's rules intro when
        /// ShowRules is on.
        /// </summary>
        public void ShowPlayGUI() {

            HideAllPops();

            ShowShuffleGUI(false);
            ShowPressAddGUI(false);
            GUIBottom.SetActive(true);
            GUITop.SetActive(true);

            ShowPauseButton();
            ShowAddButton(_addDisabled, _shuffleActive);
            ShowHintButton(_hintActive);
            ShowUndoButton(_undoActive);

            if (this.SettingsStateAsset.ShowRules) {
                var type = this.GameStateAsset.GameType;
                var index = (int)type;
                // The bounds check guards the 7-slot array. The flag is set before ShowIntro, so
                // returning to Play later does not reopen the intro.
                if (index < _rulesShown.Length && !_rulesShown[index]) {
                    _rulesShown[index] = true;
                    ShowIntro(type);
                }
            }
        }

        public void HideIntro() {
            IntroPop.SetActive(false);
        }

        public void HidePleaseRate() {
            PleaseRatePop.SetActive(false);
        }

        public void ShowPleaseRate() {
            PleaseRatePop.SetActive(true);
        }

        /// <summary>
        /// Fills the intro header and text for the given type and opens the popup. IronMan uses the
        /// "IntroRandomOrder" body text. For any type not listed here, the texts keep their
        /// previous contents and the popup still opens.
        /// </summary>
        void ShowIntro(GameType type) {

            switch (type) {
                case GameType.Classics: {
                        IntroHeaderText.text = _languageManager.GetTextValue("TitleClassic");
                        IntroText.text = _languageManager.GetTextValue("IntroClassic");
                        break;
                    }
                case GameType.Random: {
                        IntroHeaderText.text = _languageManager.GetTextValue("TitleRandom");
                        IntroText.text = _languageManager.GetTextValue("IntroRandomNumbers");
                        break;
                    }
                case GameType.Chaotic: {
                        IntroHeaderText.text = _languageManager.GetTextValue("TitleChaotic");
                        IntroText.text = _languageManager.GetTextValue("IntroRandomOrder");
                        break;
                    }
                case GameType.IronMan: {
                        IntroHeaderText.text = _languageManager.GetTextValue("TitleIronMan");
                        IntroText.text = _languageManager.GetTextValue("IntroRandomOrder");
                        break;
                    }
            }

            IntroPop.SetActive(true);
        }

        /// <summary>
        /// Hides the HUD and fills the pause popup with elapsed time, the pair count with pairs per
        /// minute in brackets, hints used and undos.
        /// </summary>
        public void ShowPauseGUI() {

            HideAllPops();

            ShowShuffleGUI(false);
            ShowPressAddGUI(false);
            GUIBottom.SetActive(false);
            GUITop.SetActive(false);

            PauseTimeText.text = StringTools.Format("{0} {1}",
                    _languageManager.GetTextValue("Time"), this.GameStateAsset.GameTimer.ToString());

            // Produces a line such as "Pairs 40 (12 per-minute label)": the localized prefix, the
            // count, then the rate and its localized suffix inside brackets.
            PausePairsText.text = StringTools.Format("{0} {1} ({2}{3})",
                _languageManager.GetTextValue("Pairs"),
                StringTools.String(this.AchievmentStateAsset.Pairs),
                StringTools.String(this.AchievmentStateAsset.PairsPerMinute),
                _languageManager.GetTextValue("PairsPerMinute"));

            PauseHintsText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("HintsUsed"),
                this.AchievmentStateAsset.Hints);

            PauseUndosText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("Undos"),
                this.AchievmentStateAsset.Undos);

            PausePop.SetActive(true);
        }

        /// <summary>
        /// Opens or closes the "press add" popup. An open request is ignored while either no-moves
        /// popup is already up. Both opening and closing restart the 3.2-second auto-hide timer.
        /// </summary>
        public void ShowPressAddGUI(bool value = true) {

            if (value && _noMovesPoped) {
                return;
            }

            _noMovesPoped = value;
            NoMovesPop.SetActive(value);
            _timer = 0;
        }

        /// <summary>
        /// Same rules as ShowPressAddGUI, for the "press shuffle" popup. Because the flag is
        /// shared, opening this popup is refused while the add popup is open.
        /// </summary>
        public void ShowShuffleGUI(bool value = true) {

            if (value && _noMovesPoped) {
                return;
            }

            _noMovesPoped = value;
            NoWayPop.SetActive(value);
            _timer = 0;
        }

        /// <summary>
        /// Minute of the last real-clock update. It starts at -1 so the first PrintTime call with
        /// the clock enabled always writes the text.
        /// </summary>
        int _lastMinute = -1;

        /// <summary>
        /// Timer callback. The game time label is refreshed on every call. The real-time label is
        /// rewritten only when the clock setting is on and the minute has changed since the last
        /// write.
        /// </summary>
        public void PrintTime() {

            GameTimeText.text = this.GameStateAsset.GameTimer.ToString();

            if (this.SettingsStateAsset.ShowClock) {
                _dateTime = System.DateTime.Now;

                if (_lastMinute == _dateTime.Minute) {
                    return;
                }

                _lastMinute = _dateTime.Minute;

                RealTimeText.text = StringTools.ToFastString(_dateTime, false);
            }
        }


        /// <summary>
        /// Clears all other screens and fills the win popup with time, pairs with rate, lines,
        /// digits added, hints and undos from the current run.
        /// </summary>
        public void ShowYouWonGUI() {

            HideAll();

            var timer = this.GameStateAsset.GameTimer;

            WonRate.text = _languageManager.GetTextValue("ButtonRate");
            WonTimeText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("Time"), timer.ToString());

            WonPairsText.text = StringTools.Format("{0} {1} ({2}{3})",
                _languageManager.GetTextValue("Pairs"),
                StringTools.String(this.AchievmentStateAsset.Pairs),
                StringTools.String(this.AchievmentStateAsset.PairsPerMinute),
                _languageManager.GetTextValue("PairsPerMinute"));

            WonLinesText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("Lines"), this.AchievmentStateAsset.Lines);

            WonDigitsAddedText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("DigitsAdded"), this.AchievmentStateAsset.DigitsAdded);

            WonHintsText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("HintsUsed"), this.AchievmentStateAsset.Hints);

            WonUndosText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("Undos"), this.AchievmentStateAsset.Undos);

            YouWonPop.SetActive(true);
        }

        /// <summary>
        /// Clears all other screens and shows the best records. A MarathonTime of 0 or less shows
        /// "-". A per-mode best time equal to 9999999 also shows "-". Any other value is formatted
        /// through a Timer.
        /// </summary>
        public void ShowAchievmentsGUI() {

            HideAll();

            var gamesWon = this.AchievmentStateAsset.GamesWon;
            var pairsMax = this.AchievmentStateAsset.PairsPerMinuteBest;
            var marathon = this.AchievmentStateAsset.MarathonTime > 0? (new Timer(this.AchievmentStateAsset.MarathonTime)).ToString() : "-";
            var classics = this.AchievmentStateAsset.ClassicsTime != 9999999 ? (new Timer(this.AchievmentStateAsset.ClassicsTime)).ToString() : "-";
            var random = this.AchievmentStateAsset.RandomTime != 9999999 ? (new Timer(this.AchievmentStateAsset.RandomTime)).ToString() : "-";
            var chaotic = this.AchievmentStateAsset.ChaoticTime != 9999999 ? (new Timer(this.AchievmentStateAsset.ChaoticTime)).ToString() : "-";

            AchievmentsGamesWonText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("GamesWon"), gamesWon);
            AchievmentsPairsText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("PairsPerMinuteAchievments"), pairsMax);
            AchievmentsMarathonText.text = StringTools.Format("{0} {1}",
                _languageManager.GetTextValue("Marathon"), marathon);
            AchievmentsClassicsText.text = StringTools.Format("{0}: {1}",
                _languageManager.GetTextValue("TitleClassic"), classics);
            AchievmentsRandomNumbersText.text = StringTools.Format("{0}: {1}",
                _languageManager.GetTextValue("TitleRandom"), random);
            AchievmentsRandomOrderText.text = StringTools.Format("{0}: {1}",
                _languageManager.GetTextValue("TitleChaotic"), chaotic);

            AchievmentsPop.SetActive(true);
        }

        /// <summary>
        /// Closes every help page and rewinds the sequence to the first page.
        /// </summary>
        public void ResetHelp() {

            foreach(var p in HelpPops) {
                p.SetActive(false);
            }
            _helpPopIndex = 0;
        }

        /// <summary>
        /// Steps through the help pages one per call and returns whether a page is now open. With
        /// three pages, calls 1 to 3 open pages 0, 1 and 2 and start help game 0, 1 and 2. Call 4
        /// closes page 2, rewinds to 0 and returns false. Passing false closes every page at once.
        /// </summary>
        public bool ShowHelpGUI(bool value = true) {

            HideAllPops();

            GUIBottom.SetActive(false);
            GUITop.SetActive(false);

            if (!value) {
                ResetHelp();
                return false;
            }

            // Closes the page opened by the previous call before the index is checked or advanced.
            if(_helpPopIndex>0) {
                HelpPops[_helpPopIndex - 1].SetActive(false);
            }

            if(_helpPopIndex == HelpPops.Length) {
                _helpPopIndex = 0;
                return false;
            }

            HelpPops[_helpPopIndex].SetActive(true);
            // Each page starts its matching help game through GameManager before the index moves
            // on.
            _gameManager.StartHelpGame(_helpPopIndex);
            _helpPopIndex++;

            return true;

        }

        /// <summary>
        /// Closes every main popup and the game menu. It does not touch the no-moves popups or the
        /// bars; HideAll adds those.
        /// </summary>
        void HideAllPops() {
            PleaseRatePop.SetActive(false);
            NewGamePop.SetActive(false);
            IntroPop.SetActive(false);
            PausePop.SetActive(false);
            YouWonPop.SetActive(false);
            ExitGamePop.SetActive(false);
            GameMenu.SetActive(false);
            AchievmentsPop.SetActive(false);
            SettingsPop.SetActive(false);
        }

        /// <summary>
        /// Opens the settings popup with the HUD hidden.
        /// </summary>
        public void ShowSettingsGUI() {

            HideAllPops();

            ShowShuffleGUI(false);
            ShowPressAddGUI(false);
            GUIBottom.SetActive(false);
            GUITop.SetActive(false);

            SettingsPop.SetActive(true);

            // Each setting has a two-object pair: element 0 is shown when the option is off and
            // element 1 when it is on.
            SettingsSound[0].SetActive(!SettingsStateAsset.Sounds);
            SettingsSound[1].SetActive(SettingsStateAsset.Sounds);

            SettingsNight[0].SetActive(!SettingsStateAsset.NightMode);
            SettingsNight[1].SetActive(SettingsStateAsset.NightMode);

            SettingsHints[0].SetActive(!SettingsStateAsset.ShowHints);
            SettingsHints[1].SetActive(SettingsStateAsset.ShowHints);

            SettingsVibration[0].SetActive(!SettingsStateAsset.Vibration);
            SettingsVibration[1].SetActive(SettingsStateAsset.Vibration);

            SettingsRules[0].SetActive(!SettingsStateAsset.ShowRules);
            SettingsRules[1].SetActive(SettingsStateAsset.ShowRules);
        }

        void ShowPauseButton() {
            PauseActive.SetActive(true);
        }

        /// <summary>
        /// When disabled, only the inactive add graphic is visible. Otherwise exactly one of the
        /// add and shuffle buttons is active, chosen by shuffle.
        /// </summary>
        void ShowAddButton(bool disabled, bool shuffle = false) {

            if (disabled) {
                AddInactive.SetActive(true);
                AddActive.SetActive(false);
                ShuffleActive.SetActive(false);
            } else {
                AddInactive.SetActive(false);
                AddActive.SetActive(!shuffle);
                ShuffleActive.SetActive(shuffle);
            }
        }

        /// <summary>
        /// Shows exactly one of the active and inactive undo graphics.
        /// </summary>
        void ShowUndoButton(bool value = true) {
            UndoActive.SetActive(value);
            UndoInactive.SetActive(!value);
        }

        /// <summary>
        /// Shows exactly one of the active and inactive hint graphics.
        /// </summary>
        void ShowHintButton(bool value = true) {
            HintActive.SetActive(value);
            HintInactive.SetActive(!value);
        }

    }
}

/*
 * Tests the game's screen flow by driving the scene through named manager actions, simulated keys,
 * taps, focus changes and frame steps, then checking the game state, the shown objects, texts, the
 * log and the save file. Scene, State, Board, Records and Log come from the shared test base, and
 * Start() relaunches mid-test to check what survives a restart. Every frame count here fits 60
 * frames per second with the timer shown in whole seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GarraLix.Tests {
    public class ScreenTests : HostTest {
        [Fact]
        public void PauseExitFocusAndQuitSaveAndContinueBringsTheGameBack() {
            // Each pause, focus loss and exit in this test is checked against this save file.
            string file = Path.Combine(SaveFolder, "SaveGame11.bin");
            Scene.Call("GameManager.NewRandomGame");
            Tap(0);
            // At 60 frames per second, 150 frames is 2.5 seconds, which the timer keeps as 2 whole
            // seconds.
            Scene.Frames(150);
            byte[] data = Board.Data.ToArray();
            // Checking that the file is absent first shows that pausing writes it, not the new
            // game or the tap.
            Assert.False(File.Exists(file));
            Scene.Call("GameManager.SetStateToPause");
            Assert.True(File.Exists(file));
            Scene.Call("GameManager.SetStateToPlay");
            // The file is deleted between checks so that focus loss and then exit are each shown
            // to write it on their own.
            File.Delete(file);
            Scene.Focus(false);
            Assert.True(File.Exists(file));
            File.Delete(file);
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Exit, State.CurrentState);
            Assert.True(File.Exists(file));

            // After the relaunch, the Continue button appears only because the save file exists.
            Start();
            Assert.True(Shown("ContinueGame"));
            Scene.Call("GameManager.LoadGame");
            Assert.Equal(GameState.Play, State.CurrentState);
            Assert.Equal(GameType.Random, Board.Rules.Type);
            // The loaded board must match, byte for byte, the snapshot taken before the pause.
            Assert.Equal(data, Board.Data.ToArray());
            Assert.Equal(2, State.GameTimer.TotalSeconds);
        }

        [Fact]
        public void OldPlayerPrefsSaveIsTakenOver() {
            // Both random flags together are expected to load as a Chaotic game, and 125 saved
            // seconds must read as 2:05 (2 × 60 + 5).
            UnityEngine.PlayerPrefs.SetInt("useRandomBoard", 1);
            UnityEngine.PlayerPrefs.SetInt("useRandomOrder", 1);
            UnityEngine.PlayerPrefs.SetInt("savedTime", 125);
            UnityEngine.PlayerPrefs.SetInt("achGamesWon", 4);
            Continue(3, 4, 5);
            Assert.Equal(GameType.Chaotic, Board.Rules.Type);
            Assert.Equal(new byte[] { 3, 4, 5 }, Board.Data.ToArray());
            Assert.Equal("2:05", State.GameTimer.ToString());
            Assert.Equal(4, Records.GamesWon);
        }

        [Fact]
        public void TutorialBoardsAreSolvedPageByPageThenTheMenuComes() {
            Scene.Call("GameManager.StartHelp");
            // On each tutorial page, the suggested pair is tapped until that page's popup closes,
            // and the add-cells control must stay hidden the whole time.
            for (int page = 1; page <= GameConstants.HelpData.Length; ++page) {
                Assert.True(Shown("HelpPop" + page));
                Assert.False(Shown("AddActive"));
                while (Shown("HelpPop" + page)) {
                    Pair pair = Board.GetNextPair();
                    Tap(pair.First);
                    Tap(pair.Second);
                }
            }
            // Two text popups follow the board pages, and the second ShowNextHelp goes back to the
            // menu, so finishing the tutorial does not count as a won game.
            Assert.True(Shown("HelpPop5"));
            Assert.False(Scene.Numbers.activeSelf);
            Scene.Call("GameManager.ShowNextHelp");
            Assert.True(Shown("HelpPop6"));
            Scene.Call("GameManager.ShowNextHelp");
            Assert.Equal(GameState.Menu, State.CurrentState);
            Assert.Equal(0, Records.GamesWon);

            // Escape in the middle of the tutorial drops straight to the menu and hides the first
            // page.
            Scene.Call("GameManager.StartHelp");
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Menu, State.CurrentState);
            Assert.False(Shown("HelpPop1"));
        }

        [Fact]
        public void SettingsShowEachSwitchAndNightModeAppliesAtTheNextStart() {
            Scene.Call("GameManager.NewClassicGame");
            Scene.Call("GameManager.SetStateToSettings");
            Assert.True(Shown("SettingsPop"));
            Assert.True(Shown("SettingsNightOff"));
            Assert.True(Shown("SettingsSoundOn"));
            // Each switch is flipped once from its default, so every one should then show its
            // opposite state.
            foreach (string name in new[] { "Hints", "Sounds", "Vibration", "ShowRules", "Night" }) {
                Scene.Call("GameManager.Switch" + name);
            }
            Scene.Call("GameManager.SetStateToSettings");
            Assert.True(Shown("SettingsNightOn"));
            Assert.True(Shown("SettingsSoundOff"));
            Assert.True(Shown("SettingsHintsOff"));
            Assert.True(Shown("SettingsVibrationOff"));
            Assert.True(Shown("SettingsRulesOff"));
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Play, State.CurrentState);
            // Night mode is saved but not applied yet, so the background keeps its first colour
            // until the next start.
            Assert.Equal(GameConstants.BackgroundColor[0], Scene.ResourceManager.BackgroundMaterial.color);

            // After the relaunch, the saved night mode changes the background and the menu label
            // colours.
            Start();
            Assert.True(Scene.SettingsStateAsset.NightMode);
            Assert.Equal(GameConstants.BackgroundColor[1], Scene.ResourceManager.BackgroundMaterial.color);
            Assert.Equal(GameConstants.TextColor[0], Scene.GUIManager.GameMenuLabels[0].color);
        }

        [Fact]
        public void PauseScreenShowsTheGameFiguresAndBackReturnsToPlay() {
            Scene.Call("GameManager.NewClassicGame");
            // 59 × 60 frames gives 0:59, so one pair in just under a minute rounds to "1 per
            // minute".
            Scene.Frames(59 * 60);
            Tap(9);
            Tap(10);
            Scene.Call("GameManager.ShowPairHint");
            Scene.Call("GameManager.Undo");
            Scene.Key(KeyCode.Menu);
            Assert.Equal(GameState.Pause, State.CurrentState);
            Assert.True(Shown("PausePop"));
            Assert.Equal("Time: 0:59", Text("PauseTimeText"));
            // The undo is counted, yet the pairs figure still reads 1.
            Assert.Equal("Pairs: 1 (1 per minute)", Text("PausePairsText"));
            Assert.Equal("Hints used: 1", Text("PauseHintsText"));
            Assert.Equal("Undos: 1", Text("PauseUndosText"));
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Play, State.CurrentState);
            Assert.False(Shown("PausePop"));
        }

        [Fact]
        public void BackAndMenuKeysWalkTheScreens() {
            Scene.Key(KeyCode.Menu);
            Assert.Equal(GameState.Menu, State.CurrentState);
            Scene.Call("GameManager.SetStateToSettings");
            Scene.Key(KeyCode.Escape);
            // Returning from settings to play is checked two frames later, not at once.
            Scene.Frames(2);
            Assert.Equal(GameState.Play, State.CurrentState);
            Scene.Call("GameManager.NewClassicGame");
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Exit, State.CurrentState);
            Assert.True(Shown("ExitGamePop"));
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Play, State.CurrentState);
            Scene.Call("GameManager.NewChaoticGame");
            // A new Chaotic game starts in the New state, where Escape leads to the menu and not
            // to the exit popup.
            Assert.Equal(GameState.New, State.CurrentState);
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Menu, State.CurrentState);
            Assert.False(Application.QuitRequested);
            // A second Escape on the menu is what requests the app to quit.
            Scene.Key(KeyCode.Escape);
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void TopBarShowsGameTimeAndWallClockEachSecond() {
            Scene.Call("GameManager.NewClassicGame");
            // 200 frames is 3.33 seconds, shown as 0:03, and 60 more frames make 4.33 seconds,
            // shown as 0:04.
            Scene.Frames(200);
            Assert.Equal("0:03", Text("GameTimeText"));
            Scene.Frames(60);
            Assert.Equal("0:04", Text("GameTimeText"));
            string pattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            // The wall clock may pass a minute boundary between drawing and checking, so both the
            // current minute and the previous one are accepted.
            Assert.Contains(Text("RealTimeText"), new[] { DateTime.Now.ToString(pattern), DateTime.Now.AddMinutes(-1).ToString(pattern) });
            Assert.True(Shown("GUITop"));
        }

        [Fact]
        public void SoundsAndVibrationFollowTheirSettings() {
            Scene.Call("GameManager.NewClassicGame");
            Tap(0);
            Assert.Contains("Sound NewGame", Log.ToString());
            Assert.Contains("Sound Click", Log.ToString());
            Assert.Contains("Vibrate(30)", Log.ToString());
            Scene.Call("GameManager.SwitchSounds");
            Scene.Call("GameManager.SwitchVibration");
            // The log is cleared so that only events after both switches are turned off get
            // checked.
            Log.GetStringBuilder().Clear();
            Tap(1);
            Scene.Call("GameManager.NewRandomGame");
            Scene.Call("GameManager.ForcedNewGame");
            Assert.DoesNotContain("Sound", Log.ToString());
            Assert.DoesNotContain("Vibrate", Log.ToString());
        }

        [Fact]
        public void RateSocialAndPrivacyOpenTheirAddresses() {
            // Each of these three actions logs an OpenURL line, and rating also stores the
            // AlreadyRated flag.
            Scene.Call("GameManager.Rate");
            Scene.Call("GameManager.Social");
            Scene.Call("GameManager.ShowPrivacyPolicy");
            Assert.Contains("OpenURL market://details?id=com.example.numbergame", Log.ToString());
            Assert.Contains("OpenURL https://www.facebook.com/examplegame", Log.ToString());
            Assert.Contains("OpenURL https://www.appodeal.com/privacy-policy", Log.ToString());
            Assert.True(PlayerPrefs.GetBool("AlreadyRated"));
        }
    }
}

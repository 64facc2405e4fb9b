/*
 * Plays whole games through the host scene. Each test starts fresh through HostTest, calls
 * GameManager and GUIManager actions by name with Scene.Call, taps cells by board index and runs
 * frames. It then compares the board digits, the game state, the records asset, the popups shown
 * and the GUI texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GarraLix.Tests {
    public class PlayTests : HostTest {
        /// <summary>
        /// The 27 digits a new classic game must start with: 1 to 9, then 11 to 19 written digit by
        /// digit.
        /// </summary>
        private static readonly byte[] Classics = {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 8, 1, 9
        };

        [Fact]
        public void EachModeStartsItsGameAndShowsItsIntroOnceASession() {
            Scene.Call("GameManager.NewClassicGame");
            Assert.Equal(GameState.Play, State.CurrentState);
            Assert.Equal(Classics, Board.Data.ToArray());
            Assert.True(Shown("IntroPop"));
            Assert.Equal("Classic", Text("IntroHeaderText"));
            Scene.Call("GameManager.SetStateToPause");
            Scene.Call("GameManager.SetStateToPlay");
            Assert.False(Shown("IntroPop"));

            // With a saved game the New screen asks first.
            Scene.Call("GameManager.NewRandomGame");
            Assert.Equal(GameState.New, State.CurrentState);
            Assert.True(Shown("NewGamePop"));
            Scene.Call("GameManager.ForcedNewGame");
            Assert.Equal(GameType.Random, Board.Rules.Type);
            Assert.Equal(27, Board.CellCount);
            Assert.Equal("Random", Text("IntroHeaderText"));
            Scene.Call("GameManager.NewChaoticGame");
            Scene.Call("GameManager.ForcedNewGame");
            Assert.Equal(GameType.Chaotic, Board.Rules.Type);
            Assert.Equal(GameState.Play, State.CurrentState);
        }

        [Fact]
        public void TapsSelectStrikeMoveAndDeselect() {
            Scene.Call("GameManager.NewClassicGame");
            Assert.Equal("5+", Text("MovesLeftText"));
            // Index 9 is column 0 of row 1 (Tap passes 9 % 9 and 9 / 9), a 1 in Classics.
            Tap(9);
            Assert.Equal(9, Board.SelectedCellIndex);
            Assert.Contains("[1]", Scene.Show());
            Tap(9);
            Assert.Equal(-1, Board.SelectedCellIndex);
            Tap(9);
            // Cells 9 and 13 both hold 1, but the digits 1, 1 and 2 stand between them, so the tap
            // moves the selection instead of striking.
            Tap(13);
            Assert.Equal(13, Board.SelectedCellIndex);
            Assert.Equal(1, Board.Data[9]);
            // Tapping 9 selects it again, and the adjacent 1 at cell 10 pairs with it, striking
            // both to 0.
            Tap(9);
            Tap(10);
            Assert.Equal(0, Board.Data[9] + Board.Data[10]);
            Assert.Equal(-1, Board.SelectedCellIndex);
            Assert.Equal(Board.PairsCount.ToString(), Text("MovesLeftText"));
            Assert.Equal(1, Records.Pairs);
        }

        [Fact]
        public void AddAppendsTheStandingDigitsAndUndoTakesItBack() {
            Scene.Call("GameManager.NewClassicGame");
            Tap(9);
            Tap(10);
            byte[] before = Board.Data.ToArray();
            Scene.Call("GameManager.AddNewCells");
            byte[] standing = before.Where(d => d != 0).ToArray();
            Assert.Equal(before.Concat(standing).ToArray(), Board.Data.ToArray());
            Assert.Equal(25, Records.DigitsAdded);
            // The 25 appended digits start at cell 27. Digits 1 to 9 fill row 03, so row 04 shows
            // the next nine, taken from cells 11 to 19.
            Assert.Contains("04  1  2  1  3  1  4  1  5  1 ", Scene.Show());
            // The first Undo takes back the Add and the second takes back the pair, after which
            // nothing is left to undo.
            Scene.Call("GameManager.Undo");
            Assert.Equal(before, Board.Data.ToArray());
            Scene.Call("GameManager.Undo");
            Assert.Equal(Classics, Board.Data.ToArray());
            Assert.Equal(2, Records.Undos);
            Assert.False(Board.CanUndo);
        }

        [Fact]
        public void HintPopsTheNextPairAndAsksForAddWhenNoneStands() {
            Scene.Call("GameManager.NewClassicGame");
            Scene.Call("GameManager.ShowPairHint");
            Cell[] first = Board.Cells.Where(c => c.NumberView.IsPopped).ToArray();
            Assert.Equal(2, first.Length);
            Scene.Call("GameManager.ShowPairHint");
            Cell[] second = Board.Cells.Where(c => c.NumberView.IsPopped).ToArray();
            Assert.Equal(2, second.Length);
            // Each pair is folded into one number, first index times 1000 plus second, so the two
            // hints must name different pairs.
            Assert.NotEqual(first[0].Index * 1000 + first[1].Index, second[0].Index * 1000 + second[1].Index);
            Assert.Equal(2, Records.Hints);

            // On 1 2 1 2 the test expects no pair to stand, so the hint shows NoMovesPop, which is
            // gone 200 frames later.
            Continue(1, 2, 1, 2);
            Scene.Call("GameManager.ShowPairHint");
            Assert.True(Shown("NoMovesPop"), Scene.Show());
            Scene.Frames(200);
            Assert.False(Shown("NoMovesPop"));
        }

        [Fact]
        public void EveryHundredthHintAsksForARatingUntilRated() {
            Continue(1, 2, 1, 2);
            // This is set after Continue, so the next hint is the 100th.
            Records.Hints = 99;
            Scene.Call("GameManager.ShowPairHint");
            Assert.True(Shown("PleaseRatePop"));
            Scene.Call("GameManager.Rate");
            Assert.Contains("OpenURL market://", Log.ToString());
            Scene.Call("GUIManager.HidePleaseRate");
            Records.Hints = 199;
            Scene.Call("GameManager.ShowPairHint");
            Assert.False(Shown("PleaseRatePop"));
            Assert.True(Shown("NoMovesPop"));
        }

        [Fact]
        public void FreeHintComesAfterTwentyFiveIdleSecondsWhileHintsAreOn() {
            Scene.Call("GameManager.NewClassicGame");
            // 1440 frames stay short of the idle time and 90 more pass it. The free hint is not
            // counted in Records.Hints.
            Scene.Frames(24 * 60);
            Assert.DoesNotContain(Board.Cells, c => c.NumberView.IsPopped);
            Scene.Frames(90);
            Assert.Equal(2, Board.Cells.Count(c => c.NumberView.IsPopped));
            Assert.Equal(0, Records.Hints);

            Scene.Call("GameManager.NewClassicGame");
            Scene.Call("GameManager.ForcedNewGame");
            Scene.Call("GameManager.SwitchHints");
            Scene.Frames(30 * 60);
            Assert.DoesNotContain(Board.Cells, c => c.NumberView.IsPopped);
        }

        /// <summary>
        /// Wins a small classic game in two seconds: two pairs, three lines.
        /// </summary>
        private void Win() {
            // The rows are 5 5 followed by struck cells, then a 3 at cell 9 and a 7 at cell 18.
            // The 120 frames are the two seconds the game lasts.
            Continue(5, 5, 0, 0, 0, 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 0, 7);
            Scene.Frames(120);
            Tap(0);
            Tap(1);
            // Striking the 5s clears their row, so the 3 moves up to cell 0 and the 7 to cell 9,
            // which makes one column pair.
            Tap(0);
            Tap(9);
        }

        [Fact]
        public void SolvedBoardShowsTheWonScreenAndBackStartsTheSameMode() {
            Win();
            Assert.Equal(GameState.Won, State.CurrentState);
            Assert.True(Shown("YouWonPop"));
            // Two pairs in two seconds give 60 per minute. Three rows were cleared: the one with
            // the 5s, the one with the 3 and the one with the 7.
            Assert.Equal("Pairs: 2 (60 per minute)", Text("WonPairsText"));
            Assert.Equal("Lines cleared: 3", Text("WonLinesText"));
            Assert.Contains("Sound Tada", Log.ToString());
            Assert.False(State.HasLoad);
            Scene.Key(KeyCode.Escape);
            Assert.Equal(GameState.Play, State.CurrentState);
            Assert.Equal(Classics, Board.Data.ToArray());
        }

        [Fact]
        public void AchievementsKeepTheRecordsOfAWinAndTheWonGameIsDropped() {
            Win();
            // Start is a new launch. The records must survive it, and the won game is no longer
            // offered.
            Start();
            Assert.False(Shown("ContinueGame"));
            Assert.Equal(1, Records.GamesWon);
            // The classic time and the longest-game time are both the two seconds of Win, shown as
            // 0:02.
            Assert.Equal(2, Records.ClassicsTime);
            Assert.Equal(2, Records.MarathonTime);
            Assert.Equal(60, Records.PairsPerMinuteBest);
            Scene.Call("GameManager.SetStateToAchievments");
            Assert.True(Shown("AchievmentsPop"));
            Assert.Equal("Games won: 1", Text("AchievmentsGamesWonText"));
            Assert.Equal("Best pairs per minute: 60", Text("AchievmentsPairsText"));
            Assert.Equal("Longest game: 0:02", Text("AchievmentsMarathonText"));
            Assert.Equal("Classic: 0:02", Text("AchievmentsClassicsText"));
            Assert.Equal("Random: -", Text("AchievmentsRandomNumbersText"));
        }
    }
}

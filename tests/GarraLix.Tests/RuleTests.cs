/*
 * Checks board rules on loaded boards: which cells pair, how a fully struck row vanishes and
 * returns on Undo, when Add becomes Shuffle, and the five-minute autosave.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GarraLix.Tests {
    public class RuleTests : HostTest {
        [Fact]
        public void PairsMeetAcrossStruckCellsRowEndsAndColumnsButNotPastADigit() {
            Continue(
                3, 0, 0, 7, 3, 0, 6, 0, 1,
                9, 0, 0, 0, 7, 0, 0, 0, 0,
                5, 5);
            Tap(0);
            // The two 3s at cells 0 and 4 have a 7 between them, so the tap only moves the
            // selection.
            Tap(4);
            Assert.Equal(4, Board.SelectedCellIndex);
            Assert.Equal(3, Board.Data[0]);
            Tap(0);
            // The 3 and the 7 meet across the struck cells 1 and 2, and then the 1 and the 9 meet
            // across the end of row 0.
            Tap(3);
            Assert.Equal(0, Board.Data[0] + Board.Data[3]);
            Tap(8);
            Tap(9);
            Assert.Equal(0, Board.Data[8] + Board.Data[9]);
            Tap(4);
            // The 3 at cell 4 and the 7 at cell 13 share a column. Row 1 is then fully struck and
            // goes, while row 0 stays for its 6.
            Tap(13);

            // The struck row goes and the row below moves up.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 6, 0, 0, 5, 5 }, Board.Data.ToArray());
            Assert.Equal(1, Records.Lines);
            Assert.Contains("01  5  5 ", Scene.Show());
            Assert.DoesNotContain("02 ", Scene.Show());
            Scene.Call("GameManager.Undo");
            Assert.Equal(20, Board.CellCount);
            // Undo brings back the struck row with only its 7 standing, and the 9 at cell 9 stays
            // struck.
            Assert.Contains("01  .  .  .  .  7 ", Scene.Show());
        }

        [Fact]
        public void AddTurnsIntoShuffleWhenTheDigitsNoLongerFitIn300Cells() {
            // 150 digits plus 150 appended fill 300 cells, but 151 would need 302. Add then
            // becomes Shuffle, which keeps the 151 digits (76 ones) and stays undoable.
            Continue(Enumerable.Range(0, 150).Select(i => (byte)(1 + i % 2)).ToArray());
            Assert.True(Shown("AddActive"));
            Assert.False(Shown("ShuffleActive"));

            Continue(Enumerable.Range(0, 151).Select(i => (byte)(1 + i % 2)).ToArray());
            Assert.True(Shown("ShuffleActive"));
            Assert.False(Shown("AddActive"));
            Scene.Call("GameManager.ShowPairHint");
            Assert.True(Shown("NoWayPop"));
            Scene.Call("GameManager.AddNewCells");
            Assert.Equal(151, Board.CellCount);
            Assert.Equal(76, Board.Data.Count(d => d == 1));
            Assert.True(Board.CanUndo);
        }

        [Fact]
        public void GameIsSavedEveryFiveMinutesOfPlay() {
            string file = Path.Combine(SaveFolder, "SaveGame11.bin");
            Scene.Call("GameManager.NewClassicGame");
            for (int i = 0; i != 299; ++i) {
                Engine.Frame(1f);
            }
            Assert.False(File.Exists(file));
            // The 300th one-second frame, at five minutes, writes the save.
            Engine.Frame(1f);
            Assert.True(File.Exists(file));
            for (int i = 0; i != 3600; ++i) {
                Engine.Frame(1f);
            }
            // 300 plus 3600 seconds is 3900, shown as 1:05:00.
            Assert.Equal("1:05:00", State.GameTimer.ToString());
        }
    }
}

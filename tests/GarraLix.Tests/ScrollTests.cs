/*
 * Tests camera scrolling on a board made taller by striking one pair and adding cells three times.
 * Drags up, down and over a button move the camera, and the test checks camera y, the visible row
 * range and the text from Scene.Show().
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace GarraLix.Tests {
    public class ScrollTests : HostTest {
        /// <summary>
        /// Scrolling down the board lowers the camera's world y.
        /// </summary>
        private float CameraY { get { return Scene.CameraManager.GameCamera.transform.position.y; } }

        [Fact]
        public void DragsScrollWithinTheBoardAndStruckCellsOnScreenShowTheirDigits() {
            Scene.Call("GameManager.NewClassicGame");
            Tap(9);
            Tap(10);
            for (int i = 0; i != 3; ++i) {
                Scene.Call("GameManager.AddNewCells");
            }
            Scene.Frames(60);
            float start = CameraY;
            Scene.Drag(60f);
            Scene.Frames(10);
            // These checks use 185 units as one row step, so the drag must move the camera more
            // than one row.
            Assert.True(CameraY < start - 185f);
            Assert.DoesNotContain("(1)", Scene.Show());
            Scene.Frames(300);
            Assert.True(Scene.CameraStateAsset.TopRow > 1);

            // A hint toward the struck cells' neighbours, now above the screen, gets an up arrow.
            Scene.Call("GameManager.ShowPairHint");
            Assert.Contains("arrow Up to row 0", Scene.Show());

            // An oversized drag is expected to clamp at the top, back within 1 unit of the start
            // with row 0 visible and struck cells showing their digits in parentheses.
            Scene.Drag(-3000f);
            Scene.Frames(600);
            Assert.InRange(CameraY, start - 1f, start + 1f);
            Assert.Equal(0, Scene.CameraStateAsset.TopRow);
            Assert.Contains("01 (1)(1)", Scene.Show());

            // A drag delivered to a board button must scroll too, and it clamps at the last row.
            Scene.Buttons[0].OnDrag(new PointerEventData() { delta = new Vector2(0f, 3000f) });
            Scene.Frames(600);
            Assert.InRange(CameraY, -Board.TotalRows * 185f, start - 185f);
            Assert.True(Scene.CameraStateAsset.BottomRow >= Board.TotalRows - 1);
        }
    }
}

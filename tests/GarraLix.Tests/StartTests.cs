using System;
using Xunit;

namespace GarraLix.Tests {
    public class StartTests : HostTest {
        [Fact]
        public void StartShowsMenuAndContinueOnlyWithASavedGame() {
            Assert.Equal(GameState.Menu, State.CurrentState);
            Assert.Equal("Classic", Text("GameMenuClassicText"));
            Assert.True(Shown("GameMenu"), Scene.Show());
            Assert.False(Shown("ContinueGame"));
            Scene.Call("GameManager.NewClassicGame");
            Start();
            Assert.True(Shown("ContinueGame"));
        }
    }
}

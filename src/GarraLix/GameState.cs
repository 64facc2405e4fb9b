/*
 * Ten game states, each given an explicit value, from Menu 0 to Exit 9.
 */
using UnityEngine;

namespace GarraLix {
    public enum GameState {
        Menu = 0,
        Help = 1,
        Play = 2,
        Pause = 3,
        Won = 4,
        Settings = 5,
        New = 6,
        Purchase = 7,
        Achievments = 8,
        Exit = 9
    }
}

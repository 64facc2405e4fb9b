/*
 * Serializable game types; Count, at value 7, equals the number of members before it.
 */
using UnityEngine;
using System;

namespace GarraLix {
    [Serializable]
    public enum GameType {
        Classics = 0,
        Random = 1,
        Chaotic = 2,
        Levels = 3,
        Help = 4,
        Custom = 5,
        IronMan = 6,
        Count = 7
    }
}

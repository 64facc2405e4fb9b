/*
 * Shared view contract exposing position, transform and game object, plus show, hide and active
 * toggles.
 */
using UnityEngine;

namespace GarraLix {
    public interface IBaseView {
        Vector3 Position { get; }
        Transform Transform { get; }
        GameObject GameObject { get; }

        void SetActive(bool value);
        void Show();
        void Hide();
    }
}

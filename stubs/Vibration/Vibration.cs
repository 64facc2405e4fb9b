// Stand-in for the device vibration plug-in: logs the vibration instead of shaking the phone.
using UnityEngine;

public static class Vibration {
    public static void Vibrate(long milliseconds) {
        Debug.Log("Vibrate(" + milliseconds + ")");
    }
}

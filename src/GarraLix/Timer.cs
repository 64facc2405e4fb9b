namespace GarraLix {
    using System;
    using UnityEngine;

    /// <summary>
    /// Counts seconds of Update calls. With a period and a callback it also calls back each time
    /// a full period has passed since the start or the last ResetTrigger.
    /// </summary>
    public class Timer {
        private float _time;
        private float _trigger;
        private readonly float _period;
        private readonly Action _callback;

        /// <summary>
        /// Counts from zero.
        /// </summary>
        public Timer() {
        }

        /// <summary>
        /// Goes on from saved seconds.
        /// </summary>
        public Timer(int seconds) {
            _time = seconds;
        }

        /// <summary>
        /// Calls back every period seconds.
        /// </summary>
        public Timer(float period, Action callback) {
            _period = period;
            _callback = callback;
        }

        /// <summary>
        /// Whole seconds counted.
        /// </summary>
        public int TotalSeconds {
            get { return (int)_time; }
        }

        public void Update() {
            float delta = Time.deltaTime;
            _time += delta;
            if (_callback == null) {
                return;
            }
            _trigger += delta;
            // The period starts again before the callback, so a callback may reset it itself.
            if (_trigger >= _period) {
                ResetTrigger();
                _callback();
            }
        }

        /// <summary>
        /// Starts the period again.
        /// </summary>
        public void ResetTrigger() {
            _trigger = 0f;
        }

        /// <summary>
        /// m:ss, or h:mm:ss from one hour on. For example, 75 seconds give 1:15 and 3725 give
        /// 1:02:05.
        /// </summary>
        public override string ToString() {
            int total = TotalSeconds;
            int hours = total / 3600;
            int minutes = (total / 60) % 60;
            int seconds = total % 60;
            if (hours > 0) {
                return string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds);
            }
            return string.Format("{0}:{1:00}", minutes, seconds);
        }
    }
}

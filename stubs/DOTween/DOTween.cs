// Stand-in for the DOTween plug-in: tweens on a Transform's scale and height, advanced each frame
// by Time.deltaTime from a small "[DOTween]" object, calling OnComplete after their last loop.
namespace DG.Tweening {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public delegate void TweenCallback();

    public static class DOTween {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static GameObject _ticker;

        public static DOTweenInit Init(bool recycleAllByDefault) {
            EnsureTicker();
            return new DOTweenInit();
        }

        /// <summary>
        /// Stops every tween on the target; a killed tween does not complete.
        /// </summary>
        public static void Kill(object target) {
            for (int i = _tweens.Count - 1; i >= 0; i--) {
                if (ReferenceEquals(_tweens[i].Target, target)) {
                    _tweens[i].Killed = true;
                    _tweens.RemoveAt(i);
                }
            }
        }

        internal static Tween Add(Tween tween) {
            EnsureTicker();
            _tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// A scene load destroys the ticker, so it is made again and the old tweens are dropped.
        /// </summary>
        private static void EnsureTicker() {
            if (_ticker == null) {
                _tweens.Clear();
                _ticker = new GameObject("[DOTween]");
                _ticker.AddComponent<DOTweenTicker>();
            }
        }

        internal static void Tick(float deltaTime) {
            foreach (Tween tween in _tweens.ToArray()) {
                if (tween.Killed) {
                    continue;
                }
                if (tween.Target == null) {
                    tween.Killed = true;
                    _tweens.Remove(tween);
                    continue;
                }
                if (tween.Advance(deltaTime)) {
                    _tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }
    }

    public class DOTweenInit {
        public void SetCapacity(int tweenersCapacity, int sequencesCapacity) {
        }
    }

    public class DOTweenTicker : MonoBehaviour {
        private void Update() {
            DOTween.Tick(Time.deltaTime);
        }
    }

    /// <summary>
    /// Runs apply with the progress from 0 to 1 once per loop, then calls OnComplete.
    /// </summary>
    public class Tween {
        internal readonly Transform Target;
        internal bool Killed;
        private readonly float _duration;
        private readonly Action<float> _apply;
        private int _loops = 1;
        private int _loopsDone;
        private float _elapsed;
        private TweenCallback _onComplete;

        internal Tween(Transform target, float duration, Action<float> apply) {
            Target = target;
            _duration = duration;
            _apply = apply;
        }

        public Tween OnComplete(TweenCallback action) {
            _onComplete = action;
            return this;
        }

        public Tween SetLoops(int loops) {
            _loops = loops;
            return this;
        }

        /// <summary>
        /// Returns true once the last loop has ended.
        /// </summary>
        internal bool Advance(float deltaTime) {
            _elapsed += deltaTime;
            if (_duration > 0f && _elapsed < _duration) {
                _apply(_elapsed / _duration);
                return false;
            }
            _loopsDone++;
            if (_loopsDone < _loops) {
                _elapsed = _duration > 0f ? Math.Min(_elapsed - _duration, _duration) : 0f;
                _apply(_duration > 0f ? _elapsed / _duration : 0f);
                return false;
            }
            _apply(1f);
            return true;
        }

        internal void Complete() {
            if (_onComplete != null) {
                _onComplete();
            }
        }
    }

    public static class TransformTweenExtensions {
        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration) {
            Vector3 start = transform.localScale;
            return DOTween.Add(new Tween(transform, duration, t => {
                transform.localScale = start + (endValue - start) * t;
            }));
        }

        public static Tween DOMoveY(this Transform transform, float endValue, float duration) {
            float start = transform.position.y;
            return DOTween.Add(new Tween(transform, duration, t => {
                Vector3 position = transform.position;
                position.y = start + (endValue - start) * t;
                transform.position = position;
            }));
        }

        /// <summary>
        /// Swings the scale out by punch and back vibrato times, the swings past the start scaled
        /// by elasticity and all fading out, so it ends at the start scale.
        /// </summary>
        public static Tween DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity) {
            Vector3 start = transform.localScale;
            return DOTween.Add(new Tween(transform, duration, t => {
                if (t >= 1f) {
                    transform.localScale = start;
                    return;
                }
                float wave = (float)Math.Sin(t * Math.PI * (vibrato + 1));
                if (wave < 0f) {
                    wave *= elasticity;
                }
                transform.localScale = start + punch * (wave * (1f - t));
            }));
        }
    }
}

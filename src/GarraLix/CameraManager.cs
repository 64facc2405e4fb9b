/*
 * Scrolls the game camera vertically over rows 185 units tall, using a velocity that decays on
 * each update. Initialize sizes both cameras from the screen aspect, works out how many rows fit,
 * and places the camera at a start row. It must run first, because the other methods use
 * _gameTransform and _startPosition. Swipes, SetRow and Translate only set _delta; UpdateManager
 * applies it, pulls the camera back between _lowerBound and _upperBound, and calls UpdateBounds,
 * which refreshes the row numbers in CameraStateAsset and the bounds. OnCameraMove fires while the
 * camera moves, and OnCameraStop fires once the speed drops below one unit.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace GarraLix
{
    public class CameraManager : MonoSingleton<CameraManager>
    {
        public GameStateAsset GameStateAsset;
        public CameraStateAsset CameraStateAsset;
        public BaseView GameCameraBehaviour;
        public Camera GameCamera;
        public Camera GUICamera;

        /// <summary>
        /// Rows of content below the start; each extra row pushes _lowerBound down by 185. Clear
        /// resets it to 3.
        /// </summary>
        private int _totalRows = 3;

        /// <summary>
        /// The serialized value is overwritten in Initialize by the value computed from the screen
        /// size.
        /// </summary>
        [SerializeField]
        private int _maximumRows = 14;

        private Transform _gameTransform;
        /// <summary>
        /// Vertical velocity in world units per update; it is set by Translate and SetRow and
        /// decays in UpdateManager.
        /// </summary>
        private float _delta;
        private bool _needsUpdate;
        /// <summary>
        /// The row stored when the camera last stopped; UpdateBounds compares against it to decide
        /// whether to refresh the bounds.
        /// </summary>
        private int _lastRowPosition;
        private float _lowerBound;
        private float _screenCenter;
        private float _screenHeight;
        private float _startY;
        private float _upperBound;
        private float _visibleScreenBottom;
        private float _visibleScreenHeight;
        private float _visibleScreenTop;

        private bool _initialized;
        private Vector3 _startPosition;

        /// <summary>
        /// Starting from empty delegates lets Invoke run with no subscribers.
        /// </summary>
        public event EventHandler OnCameraMove = delegate { };
        public event EventHandler OnCameraStop = delegate { };

        private int MaxRowsOnScreen
        {
            get { return _maximumRows; }
        }

        public void Initialize()
        {
            if(_initialized)
                return;
            
            Debug.Log("05 CameraManager Initialize");

            float rowSize = 185f;
            // For a 1080×1920 screen the aspect is 0.5625, so the correction is 1 and
            // extendedHeight is 1493; on 1536×2048 (0.75) it is 1119.75.
            float screenAspect = 1.0f * Screen.width / Screen.height;
            float aspectCorrection = 0.5625f / screenAspect;
            float extendedHeight = 2986f * aspectCorrection / 2.0f;
            GameCamera.orthographicSize = extendedHeight;
            GUICamera.orthographicSize = 1600f;

            // 2986 / 185 = 16.14, so 16 rows fit at correction 1; at 0.75 it is 2239.5 / 185 → 12
            // rows.
            _maximumRows = Mathf.FloorToInt(extendedHeight * 2.0f / rowSize);
            _lastRowPosition = 0;
            // This must be set before UpdateScreenSize, which halves it: 1600 × 2 = 3200.
            _screenHeight = GUICamera.orthographicSize * 2;

            UpdateScreenSize();
            _gameTransform = GameCameraBehaviour.Transform;
            _needsUpdate = true;

            int startRowCorrection = Mathf.Max(1, Mathf.FloorToInt(146f * GetScreenPixelKoef() / rowSize)) + 1;
            Debug.Log("startRowCorrection " + startRowCorrection);

            // With 16 rows StartRow is 6, which makes _startY −6 × 185 = −1110.
            CameraStateAsset.StartRow = _maximumRows / 2 - 2;

            Debug.Log("StartRow " + CameraStateAsset.StartRow);

            _startY = (0 - CameraStateAsset.StartRow) * rowSize;
            _startPosition = new Vector3(_gameTransform.position.x, _startY, _gameTransform.position.z);

            // Clear runs before _initialized is set; its SetTotalRows(3) returns early while
            // _totalRows is already 3, so no bounds are computed here.
            Clear();

            _initialized = true;
        }

        float GetScreenPixelKoef()
        {
            return 2986f / Screen.height;
        }


        public void Clear()
        {
            GameCameraBehaviour.Position = _startPosition;
            _lastRowPosition = 0;
            _needsUpdate = true;
            SetTotalRows(3);
        }

        public void ScrollUp()
        {
            _needsUpdate = true;
            // A 0.75 s tween back to the start height; the bounds are refreshed when it completes.
            _gameTransform.DOMoveY(_startPosition.y, 0.75f).OnComplete(UpdateBounds);
        }

        public void ScrollDown()
        {
            _needsUpdate = true;
            // The bounds are refreshed first so that the tween targets the current _lowerBound,
            // which depends on _totalRows.
            UpdateBounds();

            _gameTransform.DOMoveY(_lowerBound, 0.75f).OnComplete(UpdateBounds);
        }

        public void UpdateScreenSize()
        {
            float _half = _screenHeight / 2;

            // With half = 1600, the top is 1450 and the bottom is −1080 with ads (−1210 without),
            // giving centres of 185 and 120.
            _visibleScreenTop = _half - 150;
            _visibleScreenBottom = -(_half - (390 + (GameStateAsset.NoAds ? 0 : 130)));
            _screenCenter = (_visibleScreenTop + _visibleScreenBottom) / 2;
        }

        public void OnSwipe(float delta)
        {
            if (GameStateAsset.CurrentState != GameState.Play)
                return;

            Translate(delta);
        }

        public void SetRow(int targetRow)
        {
            int delta = CameraStateAsset.CurrentRow - targetRow;

            // The row difference becomes a velocity: moving from row 6 to row 4 gives 18, which
            // moves the camera up.
            _delta = delta * 9;
            _needsUpdate = true;
        }

        private void UpdateBounds()
        {
            // Outside Play, neither the rows nor the bounds are recomputed.
            if (GameStateAsset.CurrentState != GameState.Play)
                return;

            Vector3 a = _gameTransform.position;

            float rowSize = 185f;

            int extendedRows = GameStateAsset.NoAds ? 0 : 1;
            int half = _maximumRows / 2;

            // With 16 rows, RowsUp is 7 and RowsDown is 6, or 5 when the banner row is reserved.
            CameraStateAsset.RowsUp = half - 1;
            CameraStateAsset.RowsDown = half - (2 + extendedRows);

            int localRowsUp = 0 - CameraStateAsset.RowsUp;
            int localRowsDown = 0 - _totalRows + CameraStateAsset.RowsDown;

            float _half = GameCamera.orthographicSize;

            // At y = −1110 with half-height 1493: TopRow = ceil(2.07) − 2 = 1, CurrentRow = −6,
            // BottomRow = ceil(−14.07) + 3 = −11 with ads.
            CameraStateAsset.TopRow = Mathf.CeilToInt(((a.y + _half) / rowSize)) - 2;
            CameraStateAsset.CurrentRow = Mathf.RoundToInt(a.y / rowSize);
            CameraStateAsset.BottomRow = Mathf.CeilToInt(((a.y - _half) / rowSize)) + (2 + extendedRows);

            // A refresh is forced at row 0 or above TopRow; otherwise it happens only when the row
            // differs from the last stop.
            if (CameraStateAsset.CurrentRow == 0 || CameraStateAsset.CurrentRow > CameraStateAsset.TopRow)
                _needsUpdate = true;
            else
            {
                _needsUpdate = _lastRowPosition != CameraStateAsset.CurrentRow;

            }

            if (_needsUpdate)
            {
                // Rows are negated here so that they grow downward (1, −11, −6 become 0, 11, 6);
                // when this branch is skipped they keep the raw sign.
                CameraStateAsset.TopRow = Mathf.Max(0 - CameraStateAsset.TopRow, 0);
                CameraStateAsset.BottomRow = 0 - CameraStateAsset.BottomRow;
                CameraStateAsset.CurrentRow = 0 - CameraStateAsset.CurrentRow;

                _upperBound = localRowsUp * rowSize;
                _lowerBound = (localRowsDown - 2) * rowSize;

                // With 3 rows and ads, the raw bounds are −1295 and 0; both clamp to −1110, so the
                // range always contains _startY.
                _lowerBound = Mathf.Min(_lowerBound, _startY);
                _upperBound = Mathf.Max(_upperBound, _startY);
            }
        }

        public void SetTotalRows(int bound)
        {
            // An unchanged count skips the recompute.
            if (_totalRows == bound)
                return;

            _totalRows = bound;
            UpdateBounds();
        }

        public void MoveRowUp()
        {

            // This only raises the event and recomputes bounds; it does not move the transform.
            OnCameraMove.Invoke(this, EventArgs.Empty);
            UpdateBounds();
        }

        protected override void UpdateManager()
        {
            if (!_initialized)
                return;
            
            if (GameStateAsset.CurrentState != GameState.Play)
                return;

            Vector3 pos = _gameTransform.position + new Vector3(0, _delta, 0);

            // Past a bound, the velocity is replaced by a pull-back of a third of the overshoot.
            // For example, 30 over gives −10, and an overshoot of 3 or less gives a fixed ∓1.
            if (pos.y > _upperBound)
            {
                _delta = _upperBound - pos.y;
                _delta = _delta * _delta > 9.0f ? _delta / 3.0f : -1f;

            }
            else if (pos.y < _lowerBound)
            {
                _delta = _lowerBound - pos.y;

                _delta = _delta * _delta > 9.0f ? _delta / 3.0f : 1f;

            }

            // A speed under 1 stops the motion and records the current row for UpdateBounds.
            if (_delta * _delta < 1.0f)
            {
                _delta = 0;
                _needsUpdate = false;
                OnCameraStop.Invoke(this, EventArgs.Empty);
                _lastRowPosition = CameraStateAsset.CurrentRow;
                return;
            }

            bool bounds = Position.y > _upperBound || Position.y < _lowerBound;
            // Being outside either bound forces movement even when no update was requested.
            _needsUpdate |= bounds;

            if (_needsUpdate)
            {
                OnCameraMove.Invoke(this, EventArgs.Empty);

                // pos already holds the delta added at the top of the method, so this adds the
                // current (possibly bound-corrected) delta again.
                pos += new Vector3(0, _delta, 0);

                // At 60 fps the factor is about 0.91 × 0.983 ≈ 0.895, so a delta of 20 falls below
                // 1 after about 27 updates.
                _delta *= 0.91f * (1- Time.smoothDeltaTime);

                _gameTransform.position = pos;
                UpdateBounds();
            }
        }

        public void Translate(float delta)
        {
            // This replaces any remaining velocity instead of adding to it.
            _delta = delta;
            _needsUpdate = true;
        }
        
    }
}

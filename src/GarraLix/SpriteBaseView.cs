/*
 * Base for pooled sprite views. It pins the z coordinate to Layer, holds the sprite tint, and
 * keeps the ObjectPool it returns to. Initialize must run before PutBack, and OnEnable must run
 * before SetColor, because those calls use the fields these methods set. Show activates the object
 * and grows it from zero to the default cell scale.
 */
using DG.Tweening;
using UnityEngine;

namespace GarraLix
{
    public class SpriteBaseView : BaseView, IPoolable
    {
        /// <summary>
        /// Byte-style channel values are divided by 255 to fit Unity's 0 to 1 colour range.
        /// </summary>
        public Color Color = new Color(220, 212, 203, 255) / 255;

        private int _layer;
        public int Layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
                // Reassigning the position makes z take the new layer at once.
                var p = Position;
                Position = new Vector3(p.x, p.y, Layer);
            }
        }

        public new Vector3 Position
        {
            get => base.Position;
            // Any z passed in is ignored, so z always equals Layer.
            set => base.Position = new Vector3(value.x, value.y, Layer);
        }

        public int PoolIndex { get; set; }

        private ObjectPool _pool;
        private SpriteRenderer _spriteRenderer;

        public void OnEnable()
        {
            _spriteRenderer = GameObject.GetComponent<SpriteRenderer>();
        }

        public void SetColor()
        {
            _spriteRenderer.color = Color;
        }

        public void SetColor(Color color)
        {
            Color = color;
            SetColor();
        }

        public void PutBack()
        {
            _pool.PutBackSprite(this);
        }

        public void Initialize(ObjectPool pool)
        {
            _pool = pool;
        }

        public new void Show()
        {
            base.Show();
            // Kills any tween on the Transform before restarting the scale from zero.
            DOTween.Kill(this.Transform);
            Transform.localScale = Vector3.zero;
            Transform.DOScale(GameConstants.DefaultCellScale, 0.275f).OnComplete(() =>
            {
                Transform.localScale = GameConstants.DefaultCellScale;
            });
        }


    }
}

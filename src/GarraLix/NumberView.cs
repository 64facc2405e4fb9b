/*
 * Animates a pooled number cell with DOTween: a short squeeze when pressed and a long repeating
 * pulse while popped. IsPopped records whether the pulse is live. Pop and UnPop kill any tween on
 * the Transform and reset the scale before they change that state. Press and PutBack end any pulse
 * first, and PutBack does this before the object goes back to its pool.
 */
using DG.Tweening;
using UnityEngine;

namespace GarraLix
{
    public class NumberView : CellView, INumberView
    {
        #region Properties
        //-------------------------------------------------------------------------
        // Public Get/Set
        //-------------------------------------------------------------------------
        public bool IsPopped
        {
            get; private set;
        }

        #endregion Properties

        #region Functions

        //-------------------------------------------------------------------------
        public void Press()
        {
            UnPop();

            // A negative punch shrinks the cell by a quarter per axis, so a default of 1 heads
            // toward 0.75.
            Vector3 indent = -GameConstants.DefaultCellScale * 0.25f;
            // The punch starts from the default scale, not from a scale left mid-animation.
            Transform.localScale = GameConstants.DefaultCellScale;

            Transform
                .DOPunchScale(indent, 0.55f, 1, 1f)
                .OnComplete(() =>
                {
                    Transform.localScale = GameConstants.DefaultCellScale;
                });
        }

        //-------------------------------------------------------------------------
        public void Pop()
        {
            // Stops a running press or an earlier pulse, so the new pulse starts from a clean
            // scale.
            DOTween.Kill(Transform);
            IsPopped = true;

            Vector3 indent = GameConstants.DefaultCellScale * 0.25f;
            Transform.localScale = GameConstants.DefaultCellScale;

            // Ten loops of a 1.25 s punch take about 12.5 s, after which the cell unpops by
            // itself.
            Transform
                .DOPunchScale(indent, 1.25f, 1, 0.05f)
                .SetLoops(10)
                .OnComplete(() =>
                {
                    UnPop();
                });
        }

        //-------------------------------------------------------------------------
        public void UnPop()
        {
            // Only a live pulse is killed; a press tween on a cell that is not popped keeps
            // running.
            if (IsPopped)
            {
                DOTween.Kill(Transform);
                Transform.localScale = GameConstants.DefaultCellScale;
                Transform.localRotation = Quaternion.identity;

                IsPopped = false;
            }
        }

        //-------------------------------------------------------------------------
        public new void PutBack()
        {
            // This hides SpriteBaseView.PutBack, so a call through a SpriteBaseView reference
            // skips this UnPop.
            UnPop();
            base.PutBack();
        }

        #endregion Functions
    }
}

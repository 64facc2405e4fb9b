/*
 * Gives Unity components cached access to their own GameObject and Transform, plus helpers for
 * world position and visibility. The Transform and GameObject properties fetch Unity's value on
 * first read and reuse it afterwards, and Position, SetActive, Show and Hide all go through those
 * properties. SpriteBaseView hides Show and Position with `new` versions, so which version runs
 * depends on the static type of the reference used.
 */
using UnityEngine;

namespace GarraLix
{
    /// <summary>
    /// This class is one step above MonoBehaviour's, they should all inherit from this.
    /// </summary>
    public class BaseView : MonoBehaviour, IBaseView
    {
        #region Properties

        //-------------------------------------------------------------------------
        // Private Var
        //-------------------------------------------------------------------------
        GameObject _baseGameObject;
        Transform _baseTransform;

        //-------------------------------------------------------------------------
        // Public Get/Set
        //-------------------------------------------------------------------------
        public Transform Transform
        {
            get
            {
                // The engine lookup happens once; later reads return the stored reference.
                if (_baseTransform == null) _baseTransform = this.transform;
                return _baseTransform;
            }
        }

        public GameObject GameObject
        {
            get
            {
                // The same lazy caching as Transform: fetched on first access, then reused.
                if (_baseGameObject == null) _baseGameObject = this.gameObject;
                return _baseGameObject;
            }
        }

        public Vector3 Position
        {
            get { return Transform.position; }
            // Sets the world-space position, not localPosition.
            set { Transform.position = value; }
        }

        #endregion Properties

        #region Functions

        //-------------------------------------------------------------------------
        public void SetActive(bool value)
        {
            // Goes through the cached property, so a first call here also fills the cache.
            GameObject.SetActive(value);
        }

        //-------------------------------------------------------------------------
        public void Show()
        {
            GameObject.SetActive(true);
        }

        //-------------------------------------------------------------------------
        public void Hide()
        {
            GameObject.SetActive(false);
        }

        #endregion Functions

    }

}

/*
 * Contract for views handed an ObjectPool through Initialize, with a pool index, layer, color
 * setters and PutBack.
 */
using UnityEngine;

namespace GarraLix {
    public interface IPoolable : IBaseView {
        int PoolIndex { get; }
        int Layer { get; }
        
        void SetColor();
        void SetColor(Color color);

        void PutBack();

        void Initialize(ObjectPool pool);
    }
}

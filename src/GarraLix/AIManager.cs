/*
 * An empty manager class built on the generic MonoSingleton base.
 */
using UnityEngine;

namespace GarraLix
{
    public class AIManager : MonoSingleton<AIManager>
    {
        
    }
}

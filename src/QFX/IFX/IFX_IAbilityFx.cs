/*
 * Declares ability effect contracts: an internal launch-only interface, a public animator ability
 * with emitter and target, and an activatable variant.
 */
using UnityEngine;

namespace QFX.IFX
{
   interface IFX_IAbilityFx
   { 
        void Launch();
    }
    public interface IFX_IAnimatorAbility
    { 
        Transform Emitter { get; set; }
        Vector3 TargetPosition { get; set; }
        Transform Target { get; set; }

        void Launch();
    }
    public interface IFX_IActivableAnimatorAbility : IFX_IAnimatorAbility
    {
        void Activate();
    }
}

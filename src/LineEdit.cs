/*
 * Gives lazy, cached access to the InteractableBase that RequireComponent guarantees on the same
 * GameObject.
 */
using UnityEngine;


namespace SylaLio
{
    [RequireComponent(typeof(InteractableBase))]
    public class LineEdit : MonoBehaviour
    {
        InteractableBase _i;
        public InteractableBase i
        {
            get
            {
                if (!_i)
                {
                    _i = GetComponent<InteractableBase>();
                }

                return _i;
            }
        }

    }

}

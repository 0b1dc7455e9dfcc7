/*
 * The root type for theme assets: Apply does nothing and GetColor reports white unless a subclass
 * overrides them.
 */
using UnityEngine;

namespace SylaLio.PagingPipeline
{
    public class ScriptableThemeBase:ScriptableObject
    {
        public virtual void Apply(GameObject obj)
        {
            
        }

        public virtual Color GetColor()
        {
            return Color.white;
        }
    }
}

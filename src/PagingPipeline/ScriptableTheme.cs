/*
 * The concrete theme type that the theme assets derive from; on its own it changes nothing and
 * reports white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    public class ScriptableTheme : ScriptableThemeBase
    {
        public override void Apply(GameObject obj)
        {
        }

        public override Color GetColor()
        {
            return Color.white;
        }
    }
}

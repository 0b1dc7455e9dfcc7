/*
 * A theme asset that applies a font asset and then a color asset to the same object. Both must be
 * assigned, because neither is checked before its Apply call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [CreateAssetMenu(fileName = "Text", menuName = "Paging/Text", order = 1)]
    public class ScriptableText : ScriptableTheme
    {
        public ScriptableColor color;
        public ScriptableFont font;

        public override void Apply(GameObject obj)
        {
           font.Apply(obj);
           color.Apply(obj);
        }

        public override Color GetColor()
        {
            return color.GetColor();
        }
    }
}

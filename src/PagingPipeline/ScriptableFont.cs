/*
 * A theme asset that sets a UI Text's font and font size. Both overloads do nothing unless the
 * Text and the font are both present, so the size is never applied on its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [CreateAssetMenu(fileName = "Font", menuName = "Paging/Font", order = 1)]
    public class ScriptableFont : ScriptableTheme
    {
        public Font font;
        public int fontSize = 12;

        public override void Apply(GameObject obj)
        {
            Text txt = obj.GetComponent<Text>();

            if ( txt && font )
            {
                txt.font = font;
                txt.fontSize = fontSize;
            }
        }

        public void Apply(Text o)
        {
            if ( o && font )
            {
                o.font = font;
                o.fontSize = fontSize;
            }
        }
    }
}

/*
 * A theme asset holding one color. It writes that color to a UI graphic and, through the
 * GameObject overload, also to a Camera's background. setAlpha and setColor choose which channels
 * reach the graphic: with both set all four are copied, and with only setAlpha set just alpha is
 * copied and the graphic's RGB is kept.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [CreateAssetMenu(fileName = "Color", menuName = "Paging/Color", order = 1)]
    public class ScriptableColor : ScriptableTheme
    {
        public Color color = Color.white;

        public bool setAlpha = true;
        public bool setColor = true;

        public override void Apply(GameObject obj)
        {
            MaskableGraphic m = obj.GetComponent<MaskableGraphic>();

           if ( m )
           {
                if ( setAlpha && setColor )
                {
                    m.color = color;
                }
                else if ( setAlpha )
                {
                    m.color = new Color(m.color.r, m.color.g, m.color.b, color.a);
                }
                else
                {
                    m.color = new Color(color.r, color.g, color.b, m.color.a);
                }
           }

            Camera cam = obj.GetComponent<Camera>();
            if ( cam != null )
            {
                // The camera always takes the full color, whatever setAlpha and setColor say.
                cam.backgroundColor = color;
            }
        }

        public void Apply(MaskableGraphic o)
        {
            if (o)
            {
                if (setAlpha && setColor)
                {
                    o.color = color;
                }
                else if (setAlpha)
                {
                    o.color = new Color(o.color.r, o.color.g, o.color.b, color.a);
                }
                else
                {
                    o.color = new Color(color.r, color.g, color.b, o.color.a);
                }
            }
        }

        public override Color GetColor()
        {
            return color;
        }
    }
}

/*
 * A theme asset that gives an Image its sprite and colors it through an optional ScriptableColor.
 * The GameObject overload can also size the object's RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [CreateAssetMenu(fileName = "Image", menuName = "Paging/Image", order = 1)]
    public class ScriptableImage : ScriptableTheme
    {
        public Sprite sprite;
        public ScriptableColor color;

        [Min(0)]
        public float height;
        [Min(0)]
        public float width;

        public override void Apply(GameObject obj)
        {
            Image i = obj.GetComponent<Image>();
            if ( i )
            {
                if ( color )
                {
                    color.Apply(obj);
                }

                i.sprite = sprite;
            }
            else if ( color )
            {
                color.Apply(obj);
            }

            RectTransform rect = obj.transform as RectTransform;
            if ( rect )
            {
                // Size is set only on an axis whose two anchors are equal, because on a stretched
                // axis the size follows the parent. A width or height of 0 leaves that axis alone.
                // Example: x anchors of 0.5 and 0.5 with width 100 give a rect 100 wide.
                if ( width > 0 && rect.anchorMax.x == rect.anchorMin.x )
                {
                    rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
                }

                if ( height > 0 && rect.anchorMax.y == rect.anchorMin.y )
                {
                    rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                }
            }
        }

        /// <summary>
        /// Unlike the GameObject overload, this one never touches the RectTransform size.
        /// </summary>
        public void Apply(Image o)
        {
            if (o)
            {
                if (color)
                {
                    color.Apply(o);
                }
                o.sprite = sprite;
            }
            else if (color)
            {
                color.Apply(o);
            }
        }

        public override Color GetColor()
        {
            return color.GetColor();
        }
    }
}

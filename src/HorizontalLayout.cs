/*
 * Lines up the registered children in a row sorted by sibling index and sets its own width to fit
 * them. Every Add or Remove repositions the whole row, using the widths the children have at that
 * moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace SylaLio
{
    public class HorizontalLayout : MonoBehaviour
    {
        List<RectTransform> hes = new List<RectTransform>();
        public float spacing = 25;
        public float margin = 25;

        public void Add(HorizontalElement he)
        {
            if (!hes.Contains(he.transform.ToRect()))
                hes.Add(he.transform.ToRect());
            // reorder by sibling index
            hes = hes.OrderBy(x => x.transform.GetSiblingIndex()).ToList() as List<RectTransform>;

            Layout();
        }

        public void Remove(HorizontalElement he)
        {
            if (hes.Contains(he.ToRect()))
                hes.Remove(he.ToRect());
            Layout();
        }

        private void Layout()
        {

            // Two children 100 wide, with spacing 25, margin 25 and pivot .5, give sum -250 and a
            // width of 300. The start is then (-275 * .5) - 12.5 = -150, and the right edges land
            // at -25 and 100.
            float sum = 0;

            for (int i = 0; i < hes.Count; i++)
            {
                sum -= hes[i].rect.width;
                sum -= spacing; // constant adjustment
            }
            transform.ToRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sum.Abs() + (margin * 2));
            sum -= margin;
            sum *= transform.ToRect().pivot.x; // flips everything
            sum -= spacing / 2;
            for (int i = 0; i < hes.Count; i++)
            {
                sum += hes[i].rect.width;
                sum += spacing;
                SetXPosition(hes[i], sum);
            }
        }

        /// <summary>
        /// X is the child's right edge; subtracting the part of its width right of the pivot gives
        /// its local x.
        /// </summary>
        private void SetXPosition(RectTransform r, float X)
        {
            r.transform.localPosition = new Vector2(X - (r.rect.width * (1 - r.pivot.x)), r.transform.localPosition.y);
        }
    }
}

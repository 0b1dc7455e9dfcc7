/*
 * Stacks the active children from the top down with spacing between them, skipping any whose
 * LayoutElement ignores layout. Align runs every frame when runInUpdate is set; otherwise it must
 * be called directly. With centerY, the stack starts half its total height above zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class VerticalSpacing : MonoBehaviour
    {
        public float spacing;
        public bool runInUpdate;
        public bool centerY;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (runInUpdate) Align();
        }

        public void Align()
        {
            float sum = 0;
            // Three children 100 high with spacing 20 start at 3 * 60 = 180, and their tops fall
            // at 180, 60 and -60.
            if (centerY)
            {
                foreach (RectTransform item in transform)
                {
                    var layoutIgnore = item.GetComponent<LayoutElement>();
                    if (layoutIgnore == null || (layoutIgnore != null && !layoutIgnore.ignoreLayout))
                    {
                        if(item.gameObject.activeSelf){
                        sum += (item.rect.height + spacing) / 2;}
                    }
                }
            }
            foreach (RectTransform item in transform)
            {
                var layoutIgnore = item.GetComponent<LayoutElement>();
                if (layoutIgnore == null || (layoutIgnore != null && !layoutIgnore.ignoreLayout))
                {
                    if(item.gameObject.activeSelf){
                    SetYPosition(item, sum);
                    }
                    if(item.gameObject.activeSelf)
                    sum -= item.rect.height + spacing;
                }
            }
        }

        /// <summary>
        /// Y is the child's top edge; subtracting the height above the pivot gives its local y.
        /// </summary>
        private void SetYPosition(RectTransform r, float Y)
        {
            r.transform.localPosition = new Vector2(r.transform.localPosition.x, Y - (r.rect.height * (1 - r.pivot.y)));
        }
    }
}

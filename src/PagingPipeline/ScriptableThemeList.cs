/*
 * A theme pack that forwards Apply and GetColor to one of its themes. The index comes from the
 * shared ScriptableUIListedManager._theme value passed through loop with the list count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [CreateAssetMenu(fileName = "ThemePack", menuName = "Paging/ThemePack", order = 1)]
    public class ScriptableThemeList:ScriptableThemeBase
    {
        public List<ScriptableTheme> themes;

        public override void Apply(GameObject obj)
        {
            if ( theme != null )
            {
                theme.Apply(obj);
            }
        }

        public ScriptableTheme theme
        {
            get
            {
                // An unassigned or empty list gives null, so Apply does nothing and GetColor
                // returns white.
                if ( themes != null && themes.Count > 0 )
                {
                    return themes[ScriptableUIListedManager._theme.loop(themes.Count)];
                }
                else
                {
                    return null;
                }
            }
        }

        public override Color GetColor()
        {
            // theme is a computed property, so the index is worked out again on each read.
            if ( theme != null )
                return theme.GetColor();
            else
                return Color.white;
        }
    }
}

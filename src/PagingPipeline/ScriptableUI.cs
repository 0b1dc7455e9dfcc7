using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    //strong instance
    [ExecuteInEditMode]
    public class ScriptableUI : MonoBehaviour
    {
        public ScriptableTheme theme;

        /// <summary>
        /// Applies once, and only while enabled, then removes the component either way.
        /// </summary>
        void Awake()
        {
            if ( theme && enabled )
                theme.Apply(gameObject);

            Destroy(this); //time save
        }

        /// <summary>
        /// Re-applies every frame for as long as the component exists.
        /// </summary>
        void LateUpdate()
        {
            if ( theme )
                theme.Apply(gameObject);
        }
    }

    //manager instance
    [ExecuteInEditMode]
    public class ScriptableUIListed : MonoBehaviour
    {
        public bool updateChanges = true;
        
        public ScriptableThemeList theme;

        /// <summary>
        /// Applies once, then either follows theme changes or removes itself if updateChanges is
        /// off.
        /// </summary>
        void Start()
        {
            Apply();
            if ( updateChanges )
            {
                ScriptableUIListedManager.onThemeSelect += Apply;
            }
            else
            {
                Destroy(this);
            }
        }

        void OnDestroy()
        {
            // Removed whatever updateChanges says now, since it may have changed since Start.
            // Removing a handler that was never added does nothing.
            ScriptableUIListedManager.onThemeSelect -= Apply;
        }

        void LateUpdate()
        {
            
        }

        public void Apply()
        {
            if ( theme )
                theme.Apply(gameObject);
        }
    }
}

/*
 * Plays its clip each time the component is enabled: queued as music, attached to this object, or
 * as a plain sound, at the set volume.
 */
using UnityEngine;

namespace SylaLio
{
    public class AudioOnEnable : MonoBehaviour
    {
        public bool isMusic;

        public AudioClip clip;

        public bool followMe;

        public float volume = 1;
    
        void OnEnable()
        {
            if(clip)
            {
                if(isMusic)
                {
                    AudioManager.PlayMusic(clip, volume);
                }
                else if(followMe)
                {
                    // The sound follows this object; the null group falls back to the manager's
                    // default sound group.
                    AudioManager.PlaySound(clip, gameObject, null, volume);
                }
                else 
                {
                    AudioManager.PlaySound(clip, volume);
                }
            }
        }
    }
}

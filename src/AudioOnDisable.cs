/*
 * Plays its clip when the component is disabled: through the music queue, as a sound attached to
 * this object, or as a plain sound, each at the set volume.
 */
using UnityEngine;

namespace SylaLio
{
    public class AudioOnDisable : MonoBehaviour
    {
        public bool initOnMe = true;

        public bool isMusic;

        public AudioClip clip;

        public bool followMe;

        public float volume = 1;
    
        void OnDisable()
        {
            if(clip)
            {
                if(isMusic)
                {
                    AudioManager.PlayMusic(clip, volume);
                }
                else if(followMe)
                {
                    // The sound starts at this object's position and follows it, with the
                    // manager's default sound group.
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

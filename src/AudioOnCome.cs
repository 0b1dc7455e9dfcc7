/*
 * Plays its clip when shown: as queued music, as a sound that follows this object, or as a sound
 * at the manager's position.
 */
using UnityEngine;

namespace SylaLio
{
    public class AudioOnCome : ComeIn
    {
        public bool isMusic;

        public AudioClip clip;

        public bool followMe;

        public override void Show()
        {
            if(clip)
            {
                if(isMusic)
                {
                    AudioManager.PlayMusic(clip);
                }
                else if(followMe)
                {
                    // The null group makes the manager use its default sound group.
                    AudioManager.PlaySound(clip, gameObject, null);
                }
                else 
                {
                    AudioManager.PlaySound(clip);
                }
            }
        }
    }
}

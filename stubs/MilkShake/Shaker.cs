// Stand-in for the missing part of the MilkShake library: the shaker component.
using System.Collections.Generic;
using UnityEngine;

namespace MilkShake
{
    /// <summary>
    /// Shakes its own transform. Each shake offsets the local position and rotation; the offset
    /// fades in, holds while Sustained (until the shaker is disabled) or not at all for OneShot,
    /// fades out, and the transform returns to rest. Put it on a child of anything that is moved
    /// by other scripts.
    /// </summary>
    public class Shaker : MonoBehaviour
    {
        /// <summary>
        /// One running shake. Its parameters are copied when it starts.
        /// </summary>
        class Shake
        {
            public ShakeType type;
            public float strength;
            public float roughness;
            public float fadeIn;
            public float fadeOut;
            public Vector3 positionInfluence;
            public Vector3 rotationInfluence;
            public float startTime;
            public Vector3 seed;
            public ShakeState state;
        }

        List<Shake> shakes = new List<Shake>();
        Vector3 appliedPosition;
        Quaternion appliedRotation = Quaternion.identity;

        /// <summary>
        /// Every active and enabled Shaker starts its own shake, with its own random noise.
        /// </summary>
        public static void ShakeAllSeparate(IShakeParameters shakeData)
        {
            foreach (Shaker s in FindObjectsOfType<Shaker>())
            {
                if (s.isActiveAndEnabled)
                {
                    s.StartShake(shakeData);
                }
            }
        }

        void StartShake(IShakeParameters p)
        {
            shakes.Add(new Shake
            {
                type = p.ShakeType,
                strength = p.Strength,
                roughness = p.Roughness,
                fadeIn = p.FadeIn,
                fadeOut = p.FadeOut,
                positionInfluence = p.PositionInfluence,
                rotationInfluence = p.RotationInfluence,
                startTime = Time.time,
                seed = new Vector3(Random.Range(0f, 100f), Random.Range(0f, 100f), Random.Range(0f, 100f)),
                state = ShakeState.FadingIn
            });
        }

        /// <summary>
        /// 0 to 1 over fadeIn, 1 while sustained, then 1 to 0 over fadeOut. Sets the state, Stopped
        /// once faded out.
        /// </summary>
        static float Envelope(Shake s, float age)
        {
            if (age < s.fadeIn)
            {
                s.state = ShakeState.FadingIn;
                return age / s.fadeIn;
            }

            if (s.type == ShakeType.Sustained)
            {
                s.state = ShakeState.Sustained;
                return 1;
            }

            float outAge = age - s.fadeIn;
            if (outAge < s.fadeOut)
            {
                s.state = ShakeState.FadingOut;
                return 1 - outAge / s.fadeOut;
            }

            s.state = ShakeState.Stopped;
            return 0;
        }

        /// <summary>
        /// Smooth noise in -1..1 per axis: two sines of unrelated rates, shifted by the seed.
        /// </summary>
        static Vector3 Noise(Vector3 seed, float t)
        {
            return new Vector3(
                (Mathf.Sin(t * 7.3f + seed.x) + Mathf.Sin(t * 3.1f + seed.x * 1.7f)) / 2,
                (Mathf.Sin(t * 6.7f + seed.y) + Mathf.Sin(t * 2.9f + seed.y * 1.3f)) / 2,
                (Mathf.Sin(t * 8.1f + seed.z) + Mathf.Sin(t * 3.7f + seed.z * 1.1f)) / 2);
        }

        static Vector3 Times(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        void Update()
        {
            Vector3 position = Vector3.zero;
            Vector3 rotation = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                Shake s = shakes[i];
                float age = Time.time - s.startTime;
                float amount = Envelope(s, age) * s.strength;
                if (s.state == ShakeState.Stopped)
                {
                    shakes.RemoveAt(i);
                    continue;
                }

                // Roughness sets how fast the noise runs: 1 is about two swings per second.
                Vector3 n = Noise(s.seed, age * s.roughness * 2);
                position += Times(n, s.positionInfluence) * amount;
                rotation += Times(n, s.rotationInfluence) * amount;
            }

            Apply(position, Quaternion.Euler(rotation));
        }

        /// <summary>
        /// Takes back last frame's offset before adding the new one, so moves made by others
        /// are kept.
        /// </summary>
        void Apply(Vector3 position, Quaternion rotation)
        {
            transform.localPosition += position - appliedPosition;
            transform.localRotation = transform.localRotation * Quaternion.Inverse(appliedRotation) * rotation;
            appliedPosition = position;
            appliedRotation = rotation;
        }

        void OnDisable()
        {
            shakes.Clear();
            Apply(Vector3.zero, Quaternion.identity);
        }
    }
}

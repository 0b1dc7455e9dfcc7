// Stand-in for the missing part of the MilkShake library: the shake preset asset.
using UnityEngine;

namespace MilkShake
{
    /// <summary>
    /// Shake parameters kept as an asset. Strength scales both influences; Roughness is the
    /// shake's speed; FadeIn and FadeOut are in seconds; rotation influence is in degrees.
    /// </summary>
    [CreateAssetMenu(fileName = "ShakePreset", menuName = "MilkShake/Shake Preset")]
    public class ShakePreset : ScriptableObject, IShakeParameters
    {
        [SerializeField] ShakeType shakeType = ShakeType.OneShot;
        [SerializeField] float strength = 1;
        [SerializeField] float roughness = 1;
        [SerializeField] float fadeIn = 0.1f;
        [SerializeField] float fadeOut = 0.5f;
        [SerializeField] Vector3 positionInfluence = new Vector3(0.1f, 0.1f, 0.1f);
        [SerializeField] Vector3 rotationInfluence = Vector3.one;

        public ShakeType ShakeType { get { return shakeType; } set { shakeType = value; } }
        public float Strength { get { return strength; } set { strength = value; } }
        public float Roughness { get { return roughness; } set { roughness = value; } }
        public float FadeIn { get { return fadeIn; } set { fadeIn = value; } }
        public float FadeOut { get { return fadeOut; } set { fadeOut = value; } }
        public Vector3 PositionInfluence { get { return positionInfluence; } set { positionInfluence = value; } }
        public Vector3 RotationInfluence { get { return rotationInfluence; } set { rotationInfluence = value; } }
    }
}

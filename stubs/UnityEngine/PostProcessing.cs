// Part of the engine stand-in: the Post Processing (v2) package's volume (weight stored; no effect drawn).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public float weight = 1f;
    }
}

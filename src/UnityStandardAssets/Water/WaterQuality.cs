/*
 * Gives water quality levels from Low 0 to High 2, so a larger value means a higher level.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0
    }
}

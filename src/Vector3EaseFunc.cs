namespace SylaLio
{
    /// <summary>
    /// One EaseFunc per axis.
    /// </summary>
    [System.Serializable]
    public struct Vector3EaseFunc
    {
        public EaseFunc x;
        public EaseFunc y;
        public EaseFunc z;
    }
}

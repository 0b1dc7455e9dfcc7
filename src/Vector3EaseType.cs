namespace SylaLio
{
    /// <summary>
    /// One EaseType per axis.
    /// </summary>
    [System.Serializable]
    public struct Vector3EaseType
    {
        public EaseType x;
        public EaseType y;
        public EaseType z;
    }
}

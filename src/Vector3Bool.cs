namespace SylaLio
{
    /// <summary>
    /// Per-axis mask: an axis flagged true takes the new value, the others keep theirs.
    /// </summary>
    [System.Serializable]
    public struct Vector3Bool
    {
        public bool x;
        public bool y;
        public bool z;

        public static Vector3Bool tru
        {
            get
            {
                return new Vector3Bool { x = true, y = true, z = true };
            }
        }

        public static Vector3Bool fals
        {
            get
            {
                return new Vector3Bool();
            }
        }
    }
}

namespace SylaLio
{
    /// <summary>
    /// Rich-text colour tags, for Debug.Log and UI Text.
    /// </summary>
    public static class StringExtensions
    {
        public static string red(this string s)
        {
            return "<color=red>" + s + "</color>";
        }

        /// <summary>
        /// hex is digits only, as hexadecimal() gives; the '#' is added here. A null hex gives
        /// white.
        /// </summary>
        public static string color(this string s, string hex)
        {
            return "<color=#" + (hex ?? "FFFFFF") + ">" + s + "</color>";
        }
    }
}

/*
 * Stores booleans in PlayerPrefs as integers, 1 for true and 0 for false, and reads any positive
 * stored value as true; arrays are kept as one key per element.
 */
using UnityEngine;

namespace SylaLio
{
    public static class save
    {
        public static bool GetBool(string name)
        {
            if (PlayerPrefs.GetInt(name) > 0)
                return true;
            return false;
        }
        public static void SetBool(string name, bool value)
        {
            PlayerPrefs.SetInt(name, (value) ? 1 : 0);
        }

        public static bool[] GetBoolArray(string name, int arrayLength)
        {
            bool[] ReturnValue = new bool[arrayLength];
            for(int i = 0; i < ReturnValue.Length; i++)
            {
                // Each key is name followed by the index, such as "flags0" and "flags1"; a missing
                // key reads as 0 and so as false.
                ReturnValue[i] = save.GetBool(name + i.ToString());
            }
            return ReturnValue;
        }
        public static void SetBoolArray(string name, bool[] arrayValue)
        {
            for (int i = 0; i < arrayValue.Length; i++)
            {
                save.SetBool(name + i.ToString(), arrayValue[i]);
            }
        }
    }
}

/*
 * Packs three integer coordinates into compact strings, one per axis, using the ToCString
 * encoding, and joins them with '|' so a vector can travel as a single string. Implicit
 * conversions go both ways: a string passes through the parsing constructor, and a Vector3String
 * turns back into Vector3Int or Vector3 by decoding each part with ToInt. The Vector3 constructor
 * truncates each axis toward zero, so (1.9, -1.9, 0) stores 1, -1 and 0.
 */
using UnityEngine;
using System;

namespace SylaLio
{
    [Serializable]
    public struct Vector3String
    {
        public Vector3String(int _x, int _y, int _z)
        {
            // Each axis uses the default signed encoding, so values near zero take three
            // characters.
            x = _x.ToCString();
            y = _y.ToCString();
            z = _z.ToCString();
        }
        public Vector3String(Vector3Int v)
        {
            x = v.x.ToCString();
            y = v.y.ToCString();
            z = v.z.ToCString();
        }
        public Vector3String(Vector3 v)
        {
            x = ((int)v.x).ToCString();
            y = ((int)v.y).ToCString();
            z = ((int)v.z).ToCString();
        }
        /// <summary>
        /// Needs at least two separators; with fewer, all three parts encode 0. The search stops at
        /// the second separator, so everything after it goes into z. The value -10 marks a
        /// separator not yet found.
        /// </summary>
        public Vector3String(string encodedVString)
        {
            x = y = z = 0.ToCString();
            int separatorsIndexBegining = -10;
            int separatorsIndexEnding = -10;
            for (int i = 0; i < encodedVString.Length; i++)
            {
                if (encodedVString[i] == separator)
                {
                    if (separatorsIndexBegining == -10)
                        separatorsIndexBegining = i;
                    else if (separatorsIndexEnding == -10)
                    {
                        separatorsIndexEnding = i;
                        break;
                    }
                }
            }
            if(separatorsIndexEnding != -10 && separatorsIndexBegining != -10)
            {
                // Example: for "ab|cd|ef" the separators sit at 2 and 5, so y takes Gap(3, 5) = 2
                // characters, "cd", and z takes Gap(6, 8) = 2 characters, "ef".
                x = encodedVString.Substring(0, separatorsIndexBegining);
                y = encodedVString.Substring(separatorsIndexBegining+1, maths.Gap(separatorsIndexBegining+1, separatorsIndexEnding));
                z = encodedVString.Substring(separatorsIndexEnding+1, maths.Gap(separatorsIndexEnding+1, encodedVString.Length));
            }
        }

        /// <summary>
        /// Each part is decoded with the default signed ToInt, which matches the signed encoding
        /// the constructors use.
        /// </summary>
        public static implicit operator Vector3Int(Vector3String v)
        {
            int _x = v.x.ToInt();
            int _y = v.y.ToInt();
            int _z = v.z.ToInt();
            return new Vector3Int(_x, _y, _z);
        }
        public static implicit operator Vector3(Vector3String v)
        {
            int _x = v.x.ToInt();
            int _y = v.y.ToInt();
            int _z = v.z.ToInt();
            return new Vector3(_x, _y, _z);
        }
        public static implicit operator string(Vector3String v)
        {
            // Parts are joined exactly as stored, so the result parses back through the string
            // constructor into the same three parts.
            return v.x + separator + v.y + separator + v.z;
        }

        public static implicit operator Vector3String(string encodedVString)
        {
            return new Vector3String(encodedVString);
        }

        public override string ToString()
        {
            return optimization.ToString(this);
        }

        private const char separator = '|';
        public string x;
        public string y;
        public string z;
    }
}

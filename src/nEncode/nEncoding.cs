/*
 * Encodes a string as a chain where each output character depends on the one before it, and
 * decodes such a chain. EncodeMessage first emits a random key character. For each input character
 * above code 31, it adds the previous output's code, subtracts startIndex, applies loop with the
 * range size 95 (125 - 31 + 1), adds startIndex back, and emits the result, which becomes the next
 * key. DecodeMessage reverses each step against the character before it.
 */
using UnityEngine;
using System.Collections.Generic;
using SylaLio;

namespace SylaLio.nEncode
{
    public static class nEncoding
    {

        const int startIndex = 31;
        const int endIndex = 125;
        static int loop { get{ return (endIndex-startIndex)+1; } }

        public static string EncodeMessage(string msg)
        {
            // Random.Range with int arguments excludes the upper bound, so the key code is 31 to
            // 124.
            int initKey  = Random.Range(startIndex, endIndex);

            List<char> newChars = new List<char>();
            newChars.Add((char)initKey);

            int lastKey = initKey;

            foreach ( char x in msg )
            {
                // Characters with codes of 31 or lower, such as tabs and newlines, are dropped and
                // will not come back after decoding.
                if ( x > startIndex )
                {
                    //context -> char + key
                    int enresult = ((x + lastKey - startIndex).loop(loop)) + startIndex;

                    char enchar = (char)enresult;
                    newChars.Add(enchar);

                    lastKey = enresult;
                }
            }

            return new string(newChars.ToArray());
        }

        public static string DecodeMessage(string msg)
        {
            List<char> newChars = new List<char>();

            // Walks back from the last character down to index 1, each step using its predecessor
            // as the key. Index 0 is the key and gives no output; the list is reversed afterwards
            // to restore the order.
            for ( int i = msg.Length-1; i > 0; i-- )
            {
                char curL = msg[i];

                int lastKey = msg[i-1];

                int deresult = (curL - lastKey - startIndex).ToPositve(loop) + startIndex;

                char decChar = (char)deresult;
                newChars.Add(decChar);
            }

            newChars.Reverse();

            return new string(newChars.ToArray());
        }
    }
}

/*
 * Saves and loads objects as JSON through JsonUtility, in files under
 * Application.persistentDataPath. Save overwrites the file, logs any error and rethrows it. Load
 * returns false without touching t when the file is missing or the JSON cannot be read.
 */
using System;
using System.IO;
using UnityEngine;

namespace SylaLio
{
    public static class SaveAPI
    {
        public static string Serialize<T>( T obj)
        {
            return JsonUtility.ToJson( obj);
        }

        public static T Deserialize<T>( string ser)
        {
            return ( T) JsonUtility.FromJson( ser, typeof( T));
        }

        public static void Save<T>( T obj, string fileName)
        {
            try
            {
                // FileMode.Create truncates an existing file, so each save replaces the previous
                // content.
                using var sw = new StreamWriter(new FileStream(Path.Combine(Application.persistentDataPath, fileName), FileMode.Create));
                sw.Write( Serialize( obj));
                sw.Dispose();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                // Rethrowing passes the failure on to the caller after logging it.
                throw;
            }
        }

        public static bool Load<T>(string fileName, ref T t)
        {
            if(File.Exists(Path.Combine(Application.persistentDataPath, fileName)))
            {
                // Opening happens before the try, so an error while opening is thrown to the
                // caller and not turned into false.
                using var sr = new StreamReader(new FileStream(Path.Combine(Application.persistentDataPath, fileName), FileMode.Open));
                try
                {
                    // t is assigned only after deserialization succeeds, so a failed load leaves
                    // the caller's value as it was.
                    t = Deserialize<T>(sr.ReadToEnd());

                    sr.Dispose();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
    }
}

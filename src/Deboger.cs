/*
 * Shows recent log lines in a Text component, newest at the top. Lines arrive through Debog's
 * events or, with logErything, through Unity's log callback. They are kept in one list capped at
 * messageCount, with the oldest dropped first. Handlers are attached in OnEnable and removed in
 * OnDisable, and LateUpdate rebuilds the text from the list every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(Text))]
    public class Deboger : MonoBehaviour
    {
        /// <summary>
        /// Read on enable and disable to choose between Debog's normal event and Unity's own log
        /// callback.
        /// </summary>
        public bool logErything = true;

        public List<string> messages = new List<string>();

        /// <summary>
        /// Upper bound on stored lines. With 20, adding a 21st line removes the first.
        /// </summary>
        public int messageCount = 20;

        Text text;

        /// <summary>
        /// When set, Log discards everything, but LogError still records.
        /// </summary>
        public bool errorOnly;

        public bool showTrace;
        void OnEnable()
        {
            text = GetComponent<Text>();

            // With logErything, Debog's Log messages already come through the console.
            if (!logErything) Debog.onDebug += Log;
            Debog.onDebugError += LogError;

            if (logErything)
            {
                // The threaded callback can be raised off the main thread, which is why the list
                // is always touched under a lock.
                Application.logMessageReceivedThreaded += HandleLog;
            }
        }

        void OnDisable()
        {
            Debog.onDebug -= Log;
            Debog.onDebugError -= LogError;

            if(logErything)
            {
                Application.logMessageReceivedThreaded -= HandleLog;
            }
        }

        /// <summary>
        /// Only LogType.Error is sent to LogError. Warnings, exceptions and asserts go through Log,
        /// so errorOnly hides them too.
        /// </summary>
        void HandleLog(string logString, string stackTrace, LogType type) 
        {
            if(showTrace)
            {
                if (type == LogType.Error)
                {
                    LogError($"{logString}\n{stackTrace}");
                }
                else
                {
                    Log($"{logString}\n{stackTrace}");
                }
            }
            else 
            {
                if (type == LogType.Error)
                {
                    LogError($"{logString}");
                }
                else
                {
                    Log($"{logString}");
                }
            }
        }

        public void Log(string message)
        {
            if(!errorOnly)
            {
                // Locked, as HandleLog can call this off the main thread while LateUpdate copies.
                lock (messages)
                {
                    messages.Add(message);

                    if (messages.Count > messageCount)
                    {
                        messages.RemoveAt(0);
                    }
                }
            }
        }

        public void LogError(string message) 
        {
            lock (messages)
            {
                messages.Add(message);

                if (messages.Count > messageCount)
                {
                    messages.RemoveAt(0);
                }
            }
        }

        void LateUpdate()
        {
            string s = string.Empty;
            // A copy is iterated so the list can change during the loop, taken under the lock the
            // log handlers hold. Prepending puts the newest line first.
            List<string> copy;
            lock (messages) copy = new List<string>(messages);
            foreach (string item in copy)
            {
                // Lines stored as "a","b","c" produce "c\nb\na\n".
                s = item + "\n" + s;
            }

            text.text = s;
        }
    }
}

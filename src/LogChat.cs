/*
 * Shows queued chat messages by taking turns between two Text elements. A message passed to the
 * static Push reaches every enabled instance, and each one queues it. A coroutine started in
 * OnEnable takes the messages one at a time: it fades a text in, holds it, then fades and bumps it
 * out. If the other text is still showing, it lifts and shrinks that one. Each stamp marks when
 * that text's current message is fully gone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class LogChat : MoreBehaviour
    {
        bool pair;
        public Text t1;
        public Text t2;
        float t1Stamp;
        float t2Stamp;

        public float queueMaxdelay = 3;
        public float transitionTime = .3f;
        public float height = 5;
        public float downScale = .9f;

        /// <summary>
        /// With transitionTime .3 and queueMaxdelay 3, a message is fully visible at .3 s, starts
        /// leaving at 3.3 s and is gone at 3.6 s.
        /// </summary>
        float delayInit { get { return transitionTime; } }
        float delayDisclose { get { return transitionTime + queueMaxdelay; } }
        float delayDisapeared { get { return transitionTime * 2 + queueMaxdelay; } }

        /// <summary>
        /// Instances subscribe in OnEnable and unsubscribe in OnDisable, so Push does nothing while
        /// none is enabled.
        /// </summary>
        static OnStringDelegate pushMessage;
        int count;
        Coroutine loop;
        void OnEnable()
        {
            pushMessage += logMSG;
            t1.FadeTo(0, 0, 0, true, false);
            t2.FadeTo(0, 0, 0, true, false);
            loop = StartCoroutine(MessageLoop());
        }
        void OnDisable()
        {
            pushMessage -= logMSG;
            StopCoroutine(loop);
        }

        public static void Push(string msg)
        {
            if (pushMessage != null)
            {
                pushMessage(msg);
            }
        }

        Queue<string> messages = new Queue<string>();
        public void logMSG(string msg)
        {
            messages.Enqueue(msg);
            Debog.Log("chat msg :" + msg, LogType.Log);
        }

        System.Collections.IEnumerator MessageLoop()
        {
            // Keep going while enabled
            while (enabled)
            {
                // pair flips on each pass, so t1 and t2 take messages in turn. The wait that
                // follows needs three things: a queued message, the chosen text's last message
                // gone, and the newest stamp less than half of delayDisclose away. With the
                // defaults, a stamp set at time T is T + 3.6, so the next message waits until
                // after T + 1.95.
                pair = !pair;

                //If there is a queue -> Message logger
                yield return new WaitUntil(() => messages.Count > 0 && ((Time.time - (pair ? t1Stamp : t2Stamp)) > 0) && (Time.time - Mathf.Max(t1Stamp, t2Stamp)) > -delayDisclose / 2);

                // Load Message
                var msg = messages.Dequeue();
                Text t = pair ? t1 : t2;
                // The last message's bump outlasts its stamp; stopped so it cannot rescale this one.
                t.StopAllCoroutines();

                t.text = msg;
                t.transform.SetScale(1);
                t.transform.localPosition = Vector3.zero;

                // The text is made transparent at once, so it fades in from zero, then fades out
                // starting at delayDisclose.
                t.FadeTo(0, 0, 0, true, false);

                t.FadeTo(1, transitionTime, 0, true, false);
                t.FadeTo(0, transitionTime, delayDisclose, true, false);

                t.transform.Bump(Vector3.up * -.5f, transitionTime * 2, delayDisclose, EaseType.Cloche, EaseFunc.Quard);
                if (pair)
                {
                    // This stamp is read by the wait condition and by the next message, which
                    // checks whether this one still needs lifting aside.
                    t1Stamp = Time.time + delayDisapeared;
                    // While the other text is still showing, it slides up by height and shrinks to
                    // downScale so it sits above the new message.
                    if (t2Stamp > Time.time)
                    {
                        t2.transform.MoveToLocal(Vector3.up * height, transitionTime, 0, EaseType.InOut, EaseFunc.Quard);
                        t2.transform.ReScale(Vector3.one * downScale, transitionTime, 0, EaseType.InOut, EaseFunc.Quard);
                    }
                }
                else
                {
                    t2Stamp = Time.time + delayDisapeared;
                    if (t1Stamp > Time.time)
                    {
                        t1.transform.MoveToLocal(Vector3.up * height, transitionTime, 0, EaseType.InOut, EaseFunc.Quard);
                        t1.transform.ReScale(Vector3.one * downScale, transitionTime, 0, EaseType.InOut, EaseFunc.Quard);
                    }
                }
            }
        }

        /// <summary>
        /// Pressing Space pushes a numbered test message to every enabled instance.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Push("MSG Sent" + count);
                count += 1;
            }
        }
    }
}

/*
 * Runs queued position tweens for each Transform. MoveTo and MoveToLocal append a trMod, starting
 * at the current world or local position, to that transform's list in the static moving table,
 * then sort the list so the highest t comes first. On each Update with work queued, HandleMoves
 * advances every t and lets the first started entry move the transform. Each later started entry
 * begins from its predecessor's point. Afterwards it removes finished or overtaken entries, and
 * keys whose transform is gone or whose list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

namespace SylaLio.Transforms
{
    [System.Serializable]
    public class trMod
    {
        /// <summary>
        /// Duration in seconds of the 0-to-1 run of t once the delay has passed.
        /// </summary>
        public float time = 1f;
        public float t;
        public bool ease = true;

        public Vector3 start;
        public Vector3 end;

        public Vector3Bool axises;

        public bool ignoreTimeScale;

        public bool local;

        public trMod(Transform r, Vector3 start, Vector3 end, Vector3Bool axises, float time, float delay, bool ease, bool ignoreTimeScale, bool local)
        {
            // While t is negative, HandleMoves counts it up in plain seconds; after that it counts
            // at 1/time per second. Example: delay 0.5 and time 0.25 wait 0.5 s, then take 0.25 s
            // to reach 1.
            this.t = -delay;
            this.start = start;
            this.end = end;
            this.time = time;
            this.ease = ease;
            this.ignoreTimeScale = ignoreTimeScale;

            this.local = local;

            this.axises = axises;
        }

        /// <summary>
        /// The point at t, eased as FadeManager eases (InOut Quart) unless ease is off.
        /// </summary>
        public Vector3 point { get { return Vector3.Lerp(start, end, ease ? Easer.Ease(t, EaseType.InOut, EaseFunc.Quart) : t); } }
    }


    public class TransformManager : Singleton<TransformManager> 
    {
        /// <summary>
        /// These are static, so every TransformManager instance shares the same tables.
        /// </summary>
        static Dictionary<Transform, List<trMod>> moving = new Dictionary<Transform, List<trMod>>();
        static Dictionary<Transform, List<trMod>> scaling = new Dictionary<Transform, List<trMod>>();
        static Dictionary<Transform, List<trMod>> rotating = new Dictionary<Transform, List<trMod>>();

        void Update() 
        {
            if (moving.Count > 0)
                HandleMoves();
        }

        public void HandleMoves()
        {
            // Keys are gathered here and removed after the loop, because removing from a
            // Dictionary while enumerating it throws.
            List<Transform> toRemove = new List<Transform>();

            foreach (System.Collections.Generic.KeyValuePair<Transform, List<trMod>> pair in moving)
            {
                // A destroyed Transform equals null under Unity's comparison, so its queue is
                // dropped.
                if ( pair.Key == null || pair.Value == null || pair.Value.Count == 0 )
                {
                    toRemove.Add(pair.Key);
                    continue;
                }

                // Entries are collected here and removed only after the index loop, so i and i - 1
                // stay valid during it.
                List<trMod> performed = new List<trMod>();

                for ( int i = 0; i != pair.Value.Count; i ++ )
                {
                    trMod curMod = pair.Value[i];

                    // Example: time 0.5 with 0.1 s frames adds 0.2 per frame once started, so t
                    // reaches 1 after five frames.
                    curMod.t += (curMod.ignoreTimeScale? Time.unscaledDeltaTime : Time.deltaTime) / (curMod.t >= 0? curMod.time : 1);

                    if (curMod.t >= 1)
                    {
                        performed.Add(curMod);
                    }

                    // Only the first entry moves the transform, eased unless ease is off. Lerp and
                    // Ease clamp t, so a frame that overshoots 1 lands exactly on end.
                    if (i == 0 && curMod.t >= 0)
                    {
                        pair.Key.SetPosition(curMod.point, curMod.axises, curMod.local);
                    }
                    else if (curMod.t >= 0)
                    {
                        // When the two entries use different spaces, the previous point is first
                        // converted into this entry's space.
                        if (pair.Value[i - 1].local != pair.Value[i].local)
                        {
                            if (pair.Value[i].local)
                            {
                               curMod.start = pair.Key.ToLocalPoint(pair.Value[i - 1].point);
                            }
                            else
                            {
                               curMod.start = pair.Key.ToWorldPoint(pair.Value[i - 1].point);
                            }
                        }
                        else
                        {
                            curMod.start = pair.Value[i - 1].point;
                        }

                        // A later entry that has started retires every entry before it, so it
                        // moves to the front and drives the transform from the next frame.
                        for (int j = 0; j != i; j++)
                        {
                            if ( !performed.Contains(pair.Value[j]) )
                            {
                               performed.Add(pair.Value[j]);
                            }
                        }
                    }

                    // A finished entry hands the point it left the transform at to the next one,
                    // in that entry's space.
                    if (curMod.t >= 1 && pair.Value.Count > ( i + 1 ))
                        pair.Value[i+1].start = pair.Value[i+1].local ? pair.Key.localPosition : pair.Key.position;
                }
                
                foreach ( trMod r in performed )
                {
                    try
                    {
                       pair.Value.Remove(r);
                    }
                    catch
                    {

                    }
                }
            }

            foreach ( Transform r in toRemove )
            {
                try
                {
                    moving.Remove(r);
                }
                catch
                {
                    
                }
            }
        }

        public void MoveTo(Transform o, Vector3 target, Vector3Bool axises, float time = 0.3f, float delay = 0f, bool ease = true, bool ignoreTimeScale = false)
        {
            if (moving.ContainsKey(o))
            {
                moving[o].Add(new trMod(o, o.position, target, axises, time, delay, ease, ignoreTimeScale, false));

                // Sorting by t, highest first, keeps a running entry (t above 0) in front and puts
                // a new undelayed entry (t 0) ahead of entries still waiting. OrderByDescending is
                // stable, so ties keep their order. Example: a running 0.4 and a new entry with
                // delay 0.2 sort as 0.4, then -0.2.
                if ( moving[o].Count > 1 )
                {
                    moving[o] = moving[o].OrderByDescending(x => x.t).ToList() as List<trMod>;
                }
            }
            else
            {
                moving.Add(o, new List<trMod>() { { new trMod(o, o.position, target, axises, time, delay, ease, ignoreTimeScale, false) } });
            }
        }

        /// <summary>
        /// Same as MoveTo, but the start is localPosition and the entry is marked local, so
        /// positioning and chaining use local space.
        /// </summary>
        public void MoveToLocal(Transform o, Vector3 target, Vector3Bool axises, float time = 0.3f, float delay = 0f, bool ease = true, bool ignoreTimeScale = false)
        {
            if (moving.ContainsKey(o))
            {
                moving[o].Add(new trMod(o, o.localPosition, target, axises, time, delay, ease, ignoreTimeScale, true));

                if (moving[o].Count > 1)
                {
                    moving[o] = moving[o].OrderByDescending(x => x.t).ToList() as List<trMod>;
                }
            }
            else
            {
                moving.Add(o, new List<trMod>() { { new trMod(o, o.localPosition, target, axises, time, delay, ease, ignoreTimeScale, true) } });
            }
        }
    }
}

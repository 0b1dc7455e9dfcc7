/*
 * Declares only an empty private static method, so the class has no reachable behaviour.
 */
using UnityEngine;

namespace SylaLio
{
    public static class ExtendedWorkflow
    {
        static void LateAwake()
        {
        }
    }
}

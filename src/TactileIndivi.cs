/*
 * Declares an interaction callback told whether it is rolling back, plus two action kinds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using SylaLio;

namespace SylaLio
{
    public delegate void callbackInteraction(bool isRollingBack);
    public enum MadeAction
    {
        movement,
        interract
    }
}

/*
 * Declares the dropdown change callback, which takes a nullable int.
 */
using UnityEngine;
using UnityEngine.UI;

using SylaLio;
using UnityEngine.Events;

namespace SylaLio {
    public delegate void DropDownChange(int? i);
}

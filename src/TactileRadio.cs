/*
 * Declares one-argument callback delegates for int, bool, float and string, the Vector2,
 * Vector2Int, Vector3 and Vector3Int types, Transform, GameObject and MonoBehaviour, plus one
 * taking no argument. Each returns nothing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SylaLio
{
    public delegate void OnIntDelegate(int val);
    public delegate void OnBoolDelegate(bool val);
    public delegate void OnFloatDelegate(float val);
    public delegate void OnStringDelegate(string val);
    public delegate void OnDelegate();
    public delegate void OnVector2Delegate(Vector2 val);
    public delegate void OnVector2IntDelegate(Vector2Int val);
    public delegate void OnVector3Delegate(Vector3 val);
    public delegate void OnVector3IntDelegate(Vector3Int val);
    public delegate void OnTransformDelegate(Transform val);
    public delegate void OnGameObjectDelegate(GameObject val);
    public delegate void OnMonoDelegate(MonoBehaviour val);
}

/*
 * LateUpdate compares the screen size with last frame's and calls onScreenChange with the new size
 * when it differs. CallMe runs after the first scene loads and names the singleton's object after
 * the class.
 */
using UnityEngine;
using SylaLio;

public class ScreenManager : Singleton<ScreenManager>
{
    public static OnVector2IntDelegate onScreenChange;
    public static Vector2Int screenSize 
    {
        get 
        {
            return new Vector2Int(Screen.width, Screen.height);
        }
    }

    /// <summary>
    /// Both ratios are computed once, when the class is initialized, and are not updated on resize.
    /// </summary>
    public static float inverseRatio = (float) Screen.height / Screen.width;
    public static float screenRatio = (float)Screen.width / Screen.height;

    /// <summary>
    /// Starts at the current size, so no event fires on the first frame.
    /// </summary>
    Vector2Int lastScreenSize = new Vector2Int(Screen.width, Screen.height);

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public new static void CallMe()
    {
        if (Instance.name != typeof(ScreenManager).Name)
        {
            Instance.name = typeof(ScreenManager).Name;
        }
    }

    void LateUpdate() 
    {
        if(lastScreenSize != screenSize)
        {
            lastScreenSize = screenSize;
            onScreenChange?.Invoke(screenSize);
        }
    }
}

/*
 * Holds the selected colour theme index. Update broadcasts onThemeSelect and writes the index to
 * PlayerPrefs "ColorTheme" whenever it differs from the last applied one. Start restores a saved
 * index. The extension methods colour strings and objects with the main theme.
 */
using UnityEngine;
using SylaLio;
using UnityEngine.UI;
using SylaLio.PagingPipeline;

[ExecuteInEditMode]
public class ScriptableUIListedManager : Singleton<ScriptableUIListedManager>
{
    /// <summary>
    /// appliedTheme holds the last applied theme. Starting at -1, it differs from any valid theme,
    /// so the first Update always broadcasts and saves.
    /// </summary>
    static int appliedTheme = -1;

    public static OnDelegate onThemeSelect;
    /// <summary>
    /// The live instance's theme when one exists, otherwise the last applied index.
    /// </summary>
    public static int _theme
    {
        get 
        {
            if(IsInitialized)
            {
                return Instance.theme;
            }
            else 
            {
                return appliedTheme;
            }
        }
    }

    public bool usePlayerPrefs = true;

    public int theme;
    public ScriptableThemeList MainColorTheme;
    public ScriptableThemeList OppositeColorTheme;

    void Update()
    {
        // Listeners run before appliedTheme changes, so they read the new value only through
        // _theme.
        if(appliedTheme != theme)
        {
            // Invoke on each component the change of theme
            onThemeSelect?.Invoke();

            // Update singleton
            appliedTheme = theme;

            // Update save
            PlayerPrefs.SetInt("ColorTheme", theme);
        }
    }

    private void Start()
    {
        if(usePlayerPrefs && PlayerPrefs.HasKey("ColorTheme"))
        {
            SetTheme(PlayerPrefs.GetInt("ColorTheme"));
        }
        else 
        {
            // Self-assignment with no effect: the serialized theme is kept as is.
            theme = theme;
        }
    }

    public void incrementTheme()
    {
        // No wrap or bound: the index keeps growing and is passed on unchecked.
        theme++;
    }

    public void SetTheme(int theme)
    {
        this.theme = theme;
    }
}

public static class ScriptableUIExtension
{
    /// <summary>
    /// Wraps the string with the main theme colour in hexadecimal, or with "FFFFFF" when no main
    /// theme list is set.
    /// </summary>
    public static string SetMainColor(this string s)
    {
        if (Singleton<ScriptableUIListedManager>.Instance.MainColorTheme != null)
        {
            return s.color(Singleton<ScriptableUIListedManager>.Instance.MainColorTheme.theme?.GetColor().hexadecimal());
        }
        return s.color("FFFFFF");
    }

    public static void SetMainColor(this GameObject o)
    {
        Singleton<ScriptableUIListedManager>.Instance.MainColorTheme?.Apply(o);
    }
}

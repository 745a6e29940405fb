/*
 * Switches the application's theme by swapping one merged resource dictionary, keeping the current
 * theme's URI string in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

/// <summary>
/// 主题切换
/// </summary>
public sealed class ThemeManager
{
    private static string themeName = "";

    public static string GetThemeName()
    {
        return themeName;
    }

    public static void SetThemeName(string name)
    {
        // Applied first so that a failed load leaves the recorded name unchanged.
        ApplyTheme(name);
        themeName = name;
    }

    private static void ApplyTheme(string name)
    {
        var dictionaries = new List<ResourceDictionary>();
        foreach (var dictionary in Application.Current.Resources.MergedDictionaries)
        {
            dictionaries.Add(dictionary);
        }
        string resourceUri = "" + name;
        var newDictionary = new ResourceDictionary();
        // Setting Source loads the dictionary at once, so an unknown URI throws before anything is
        // removed.
        newDictionary.Source = new Uri(resourceUri, UriKind.RelativeOrAbsolute);
        // The theme still applied (themeName is set after this) is the one removed.
        var oldDictionary = dictionaries.FirstOrDefault(d => d.Source != null && d.Source.OriginalString == "" + themeName);
        // When nothing matches, the new theme is simply added on top of the existing dictionaries.
        if (oldDictionary != null)
        {
            Application.Current.Resources.MergedDictionaries.Remove(oldDictionary);
        }
        Application.Current.Resources.MergedDictionaries.Add(newDictionary);
    }
}

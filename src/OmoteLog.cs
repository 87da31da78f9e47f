/*
 * Logging helpers that work only in debug builds: each method formats its text with string.Format
 * and sends it to the Unity console at info, warning or error level, and release builds skip both
 * the formatting and the log.
 */
using System.Diagnostics;
using UnityEngine;

class OmoteLog
{
    //-------------------------------------------
    // Debug

    public static void Info(string text, params object[] args)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {            
            UnityEngine.Debug.Log(string.Format(text, args));
        }
    }

    //-------------------------------------------
    // Warn

    public static void Warn(string text, params object[] args)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(string.Format(text, args));
        }
    }

    /// <summary>
    /// Logs only when assertion is false, e.g. WarnUnless(count &gt; 0, ...) warns when count is 0;
    /// string.Format throws if the text names more placeholders than args supplies.
    /// </summary>
    public static void WarnUnless(bool assertion, string text, params object[] args)
    {
        if (UnityEngine.Debug.isDebugBuild && !assertion)
        {
            UnityEngine.Debug.LogWarning(string.Format(text, args));
        }
    }

    //-------------------------------------------
    // Error

    public static void Error(string text, params object[] args)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogError(string.Format(text, args));
        }
    }

    public static void ErrorUnless(bool assertion, string text, params object[] args)
    {
        if (UnityEngine.Debug.isDebugBuild && !assertion)
        {
            UnityEngine.Debug.LogError(string.Format(text, args));
        }
    }
}

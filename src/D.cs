/*
 * Logging and assertion helpers whose calls are dropped from builds unless one of the listed
 * symbols is defined, as ConditionalAttribute does. log has an empty body, so kept calls to it
 * still write nothing.
 */
using UnityEngine;
using System.Diagnostics;

public class D
{
    [Conditional("DEBUG_LEVEL_LOG")]
    [Conditional("DEBUG_LEVEL_ERROR")]
    [Conditional("DEBUG_LEVEL_WARN")]
    public static void log(object format, params object[] paramList)
    {
    }

    /// <summary>
    /// A string format goes through string.Format with paramList; any other object is logged as it
    /// is, and paramList is ignored.
    /// </summary>
    [Conditional("DEBUG_LEVEL_WARN")]
    [Conditional("DEBUG_LEVEL_ERROR")]
    public static void warn(object format, params object[] paramList)
    {
        if (format is string)
        {
            Debug.LogWarning(string.Format(format as string, paramList));
        }
        else
        {
            Debug.LogWarning(format);
        }
    }

    [Conditional("DEBUG_LEVEL_ERROR")]
    public static void error(object format, params object[] paramList)
    {
        if (format is string)
        {
            Debug.LogError(string.Format(format as string, paramList));
        }
        else
        {
            Debug.LogError(format);
        }
    }

    /// <summary>
    /// This overload pauses the editor on failure, while the one that takes a message does not.
    /// </summary>
    [Conditional("DEBUG_LEVEL_LOG")]
    [Conditional("UNITY_EDITOR")]
    public static void assert(bool condition)
    {
        assert(condition, string.Empty, true);
    }

    [Conditional("DEBUG_LEVEL_LOG")]
    [Conditional("UNITY_EDITOR")]
    public static void assert(bool condition, string assertString)
    {
        assert(condition, assertString, false);
    }

    [Conditional("DEBUG_LEVEL_LOG")]
    [Conditional("UNITY_EDITOR")]
    public static void assert(bool condition, string assertString, bool pauseOnFail)
    {
        if (!condition)
        {
            Debug.LogError("assert failed! " + assertString);
            if (pauseOnFail)
            {
                Debug.Break();
            }
        }
    }
}

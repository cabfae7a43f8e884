/*
 * Holds one shared, initially empty string-to-string dictionary named rang.
 */
using UnityEngine;
using System.Collections.Generic;

internal class Ranguage {

    public static Dictionary<string, string> rang = new Dictionary<string, string>();
}

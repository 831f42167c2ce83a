/*
 * Returns the given string unchanged, with no lookup or translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager{

  

    public static string GetLanguageString(string str)
    {
        return str;
    }
}

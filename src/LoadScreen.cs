using UnityEngine;
using System.Collections;

public static class LoadScreen {
    // The scene last loaded.
    public static string curLevel;

    // "showadvertisement" asks for an ad on the way; ads are not rebuilt, so it is only logged.
    public static void LoadLevel(string name, string action) {
        if (action == "showadvertisement")
            Debug.Log("advertisement asked for on the way to " + name);
        curLevel = name;
        Application.LoadLevel(name);
    }
}

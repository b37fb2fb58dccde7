using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable per-profile record; the fields hold the profile's name, character and saved spot.
/// </summary>
[System.Serializable]
public class ProfileData
{
    public string filename;

    public string name;
    public bool newGame;
    public int characterIndex;

    public float x;
    public float y;

    public string sceneName;

    public ProfileData()
    {
        // Defaults used when no name is given.
        filename = "None.xml";

        name = "None";

        newGame = false;

        y = x = 0;
        sceneName = "";
    }

    public ProfileData(string name, bool newGame, float x, float y, string sceneName)
    {
        // The file name is the profile name with spaces turned to underscores: "Mi Perfil" gives
        // "Mi_Perfil.xml".
        this.filename = name.Replace(" ", "_") + ".xml";

        this.name = name;
        this.newGame = newGame;
        this.x = x;
        this.y = y;
        this.sceneName = sceneName;
    }
}

/// <summary>
/// List of profile file names, one per saved profile.
/// </summary>
public class ProfileIndex
{
    public List<string> profileFileNames;

    public ProfileIndex()
    {
        profileFileNames = new List<string>();
    }
}

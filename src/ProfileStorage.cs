using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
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

/// <summary>
/// Keeps the profile in play, and stores each profile and the index of profiles as XML files in
/// Application.persistentDataPath.
/// </summary>
public static class ProfileStorage
{
    // The scene that NewGame opens for a new game.
    const string NewGameScene = "Tuto";
    const string IndexFileName = "profiles.index";

    public static ProfileData s_currentProfile;

    /// <summary>
    /// Makes the current profile a new game under that name, with the chosen character, and saves
    /// it; a blank name takes ProfileData()'s defaults.
    /// </summary>
    public static void CreateNewGame(string name)
    {
        s_currentProfile = string.IsNullOrWhiteSpace(name)
            ? new ProfileData { newGame = true, sceneName = NewGameScene }
            : new ProfileData(name, true, 0f, 0f, NewGameScene);
        s_currentProfile.characterIndex = PlayerPrefs.GetInt("SeleccionarPersonaje");
        Save(s_currentProfile);
    }

    public static ProfileIndex GetProfileIndex()
    {
        return File.Exists(PathOf(IndexFileName)) ? Read<ProfileIndex>(IndexFileName) : new ProfileIndex();
    }

    public static void LoadProfile(string fileName)
    {
        s_currentProfile = Read<ProfileData>(fileName);
    }

    public static void DeleteProfile(string fileName)
    {
        File.Delete(PathOf(fileName));
        ProfileIndex index = GetProfileIndex();
        index.profileFileNames.Remove(fileName);
        Write(IndexFileName, index);
    }

    /// <summary>
    /// Saves the player's position and the scene in the current profile, which is no longer a new
    /// game.
    /// </summary>
    public static void StorePlayerProfile(GameObject player, string sceneName)
    {
        if (s_currentProfile == null)
        {
            s_currentProfile = new ProfileData();
        }
        s_currentProfile.x = player.transform.position.x;
        s_currentProfile.y = player.transform.position.y;
        s_currentProfile.sceneName = sceneName;
        s_currentProfile.newGame = false;
        Save(s_currentProfile);
    }

    /// <summary>
    /// Writes the profile to its own file and lists that file once in the index.
    /// </summary>
    static void Save(ProfileData profile)
    {
        Write(profile.filename, profile);
        ProfileIndex index = GetProfileIndex();
        if (!index.profileFileNames.Contains(profile.filename))
        {
            index.profileFileNames.Add(profile.filename);
            Write(IndexFileName, index);
        }
    }

    static string PathOf(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    static T Read<T>(string fileName)
    {
        using (FileStream stream = File.OpenRead(PathOf(fileName)))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    static void Write<T>(string fileName, T value)
    {
        using (FileStream stream = File.Create(PathOf(fileName)))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, value);
        }
    }
}

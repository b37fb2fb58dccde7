/*
 * Exercises creating, listing, deleting and loading profiles, save points and the spawner through
 * ProfileStorage. Its index and XML files land in the per-test folder that Host makes
 * persistentDataPath. The scene starts as "Bosque", so a load to "Tuto" can be told apart from
 * staying put, and the scene a save point records can be checked. ProfileStorage.s_currentProfile
 * is static state that tests set or read directly.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : Host
{
    public ProfileTests() : base("Bosque")
    {
    }

    /// <summary>
    /// Returns the index's file names as an array, so Assert.Equal compares them element by
    /// element.
    /// </summary>
    static string[] Index() => ProfileStorage.GetProfileIndex().profileFileNames.ToArray();

    /// <summary>
    /// Builds a NewGame whose InputField already holds the typed text, as a player would leave it
    /// before confirming.
    /// </summary>
    static NewGame NewGameScreen(string typed)
    {
        NewGame newGame = Add<NewGame>("NewGame");
        newGame.profileInput = Add<InputField>("Nombre");
        newGame.profileInput.text = typed;
        return newGame;
    }

    [Fact]
    public void NewGameCreatesTheTypedProfileAndOpensTuto()
    {
        // The character choice 2 stored in PlayerPrefs becomes the new profile's characterIndex.
        PlayerPrefs.SetInt("SeleccionarPersonaje", 2);
        NewGameScreen("Mi Perfil").Generate();
        Engine.Frame();
        Assert.Equal("Tuto", ActiveScene);
        // The space in "Mi Perfil" becomes an underscore in the file name, while the profile keeps
        // the name as typed.
        Assert.True(File.Exists(SavedFile("Mi_Perfil.xml")));
        Assert.Equal(new[] { "Mi_Perfil.xml" }, Index());
        ProfileData profile = ProfileStorage.s_currentProfile;
        Assert.Equal(("Mi Perfil", true, 2, "Tuto"), (profile.name, profile.newGame, profile.characterIndex, profile.sceneName));
    }

    [Fact]
    public void BlankNameTakesTheDefaultsAndIsListedOnce()
    {
        // A name of only a space falls back to "None". Generate runs twice to show the index lists
        // None.xml once, not twice.
        NewGame newGame = NewGameScreen(" ");
        newGame.Generate();
        newGame.Generate();
        Assert.Equal("None", ProfileStorage.s_currentProfile.name);
        Assert.True(ProfileStorage.s_currentProfile.newGame);
        Assert.True(File.Exists(SavedFile("None.xml")));
        Assert.Equal(new[] { "None.xml" }, Index());
    }

    /// <summary>
    /// Builds a row template with a label and load and delete buttons and turns it into a prefab. A
    /// frame then passes so ProfileList fills the holder with one row per indexed profile, and the
    /// holder is returned.
    /// </summary>
    static Transform BuildProfileList()
    {
        GameObject row = Object("Fila");
        ProfileBoxUI box = row.AddComponent<ProfileBoxUI>();
        box.nameLabel = Object("Nombre", row.transform).AddComponent<Text>();
        box.loadBtn = Object("Cargar", row.transform).AddComponent<Button>();
        box.deleteBtn = Object("Borrar", row.transform).AddComponent<Button>();
        ProfileList list = Add<ProfileList>("Perfiles");
        list.profileUIBoxPrefab = Engine.Prefab(row);
        list.profilesHolder = Object("Contenido").transform;
        Engine.Frame();
        return list.profilesHolder;
    }

    static ProfileBoxUI Row(Transform holder, int index) => holder.GetChild(index).GetComponent<ProfileBoxUI>();

    [Fact]
    public void ProfileListShowsDeletesAndLoadsEachProfile()
    {
        // Rows follow creation order, and each label shows the file name with its extension.
        ProfileStorage.CreateNewGame("Ana");
        ProfileStorage.CreateNewGame("Bea");
        Transform holder = BuildProfileList();
        Assert.Equal(2, holder.childCount);
        Assert.Equal(("Ana.xml", "Bea.xml"), (Row(holder, 0).nameLabel.text, Row(holder, 1).nameLabel.text));

        // Delete removes the file, the index entry and, after a frame, the row, so Bea's row moves
        // to child 0.
        Row(holder, 0).deleteBtn.onClick.Invoke();
        Engine.Frame();
        Assert.Equal(1, holder.childCount);
        Assert.Equal("Bea.xml", Row(holder, 0).nameLabel.text);
        Assert.False(File.Exists(SavedFile("Ana.xml")));
        Assert.Equal(new[] { "Bea.xml" }, Index());

        // Clearing the current profile makes sure the "Bea" read below comes from the load and not
        // from CreateNewGame.
        ProfileStorage.s_currentProfile = null;
        Row(holder, 0).loadBtn.onClick.Invoke();
        Engine.Frame();
        Assert.Equal("Bea", ProfileStorage.s_currentProfile.name);
        Assert.Equal("Tuto", ActiveScene);
    }

    [Fact]
    public void LoadingInTheSavedSceneMovesThePlayer()
    {
        // The save is made in "Bosque", the scene already open, and the player is then moved to
        // the origin. Loading keeps the same player object, which Unity's overloaded != null
        // confirms, and puts it back at (3, 4).
        ProfileStorage.CreateNewGame("Ana");
        GameObject player = Player(3f, 4f);
        ProfileStorage.StorePlayerProfile(player, "Bosque");
        player.transform.position = new Vector3(0f, 0f);
        Row(BuildProfileList(), 0).loadBtn.onClick.Invoke();
        Engine.Frame();
        Assert.True(player != null);
        Assert.Equal(new Vector3(3f, 4f), player.transform.position);
    }

    [Fact]
    public void SavePointStoresThePositionAndSceneOnDisk()
    {
        ProfileStorage.CreateNewGame("Ana");
        ProfileSaveTrigger savePoint = Add<ProfileSaveTrigger>("Guardado");
        Engine.Frame();
        Enter(savePoint, Player(3f, 4f));
        // Reloading from disk makes the asserts check the saved file rather than the in-memory
        // profile. Saving also turns newGame off.
        ProfileStorage.LoadProfile("Ana.xml");
        ProfileData saved = ProfileStorage.s_currentProfile;
        Assert.Equal((3f, 4f, "Bosque", false), (saved.x, saved.y, saved.sceneName, saved.newGame));
        Assert.Contains("Coordenadas guardadas: (3, 4)", log.ToString());
        Assert.Contains("Nombre de la escena: Bosque", log.ToString());
    }

    [Fact]
    public void SavePointWithNoProfileStoresTheDefaultOne()
    {
        // With no current profile, the save point stores the default "None" profile and indexes
        // it.
        ProfileSaveTrigger savePoint = Add<ProfileSaveTrigger>("Guardado");
        Engine.Frame();
        Enter(savePoint, Player(3f, 4f));
        Assert.True(File.Exists(SavedFile("None.xml")));
        Assert.Equal(new[] { "None.xml" }, Index());
    }

    /// <summary>
    /// Kept as a field so a test can inspect Jugadores after Spawn returns.
    /// </summary>
    ProfileSpawner spawner;

    /// <summary>
    /// Builds a spawner with three character objects, a new-game spawn at (-10, 0) and a player
    /// prefab. It passes a frame and returns the position of the object tagged Player.
    /// </summary>
    Vector3 Spawn()
    {
        spawner = Add<ProfileSpawner>("Spawner");
        spawner.Jugadores = new[] { Object("Jugador 0"), Object("Jugador 1"), Object("Jugador 2") };
        spawner.newGameSpawn = Object("Inicio").transform;
        spawner.newGameSpawn.position = new Vector3(-10f, 0f);
        spawner.playerPrefab = Engine.Prefab(Player());
        Engine.Frame();
        return GameObject.FindWithTag("Player").transform.position;
    }

    [Fact]
    public void SpawnerPlacesTheChosenPlayerAtTheSavedSpot()
    {
        // Choice 1 leaves only Jugador 1 active. A profile that is not a new game and was saved in
        // the current scene puts the player at its saved (3, 4).
        PlayerPrefs.SetInt("SeleccionarPersonaje", 1);
        ProfileStorage.s_currentProfile = new ProfileData("Ana", false, 3f, 4f, "Bosque");
        Assert.Equal(new Vector3(3f, 4f), Spawn());
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(spawner.Jugadores, j => j.activeSelf));
    }

    [Fact]
    public void SpawnerUsesTheNewGameSpawnForANewGameOrAnotherScene()
    {
        // A new game uses the spawn point. After a reset into "Bosque", a profile saved in "Tuto"
        // also uses it because the scenes differ.
        ProfileStorage.s_currentProfile = new ProfileData("Ana", true, 3f, 4f, "Bosque");
        Assert.Equal(new Vector3(-10f, 0f), Spawn());
        Engine.Reset("Bosque");
        ProfileStorage.s_currentProfile = new ProfileData("Ana", false, 3f, 4f, "Tuto");
        Assert.Equal(new Vector3(-10f, 0f), Spawn());
    }
}

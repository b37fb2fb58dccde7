/*
 * Drives the front screens from the "Apertura" scene: opening, main menu, credits, character
 * selector, selected-character display and profile navigator. Buttons are invoked or frames pass
 * with keys held, and the active scene name is read back. The last test runs the Example program's
 * entry point with typed lines on standard input and compares what it logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Host
{
    public ScreenTests() : base("Apertura")
    {
    }

    /// <summary>
    /// Returns the indices of active objects; for example, only the second of three active gives
    /// [1].
    /// </summary>
    static int[] Shown(GameObject[] objects) => Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf).ToArray();

    /// <summary>
    /// Creates count children named "Hijo 0", "Hijo 1" and so on under parent.
    /// </summary>
    static GameObject[] Children(Transform parent, int count) => Enumerable.Range(0, count).Select(i => Object("Hijo " + i, parent)).ToArray();

    /// <summary>
    /// A frame passes after the click so the scene load takes effect before the name is read.
    /// </summary>
    static string Click(Button button)
    {
        button.onClick.Invoke();
        Engine.Frame();
        return ActiveScene;
    }

    static Menu BuildMenu()
    {
        Menu menu = Add<Menu>("Menu");
        menu.Iniciar = Add<Button>("Iniciar");
        menu.Perfiles = Add<Button>("Perfiles");
        menu.Creditos = Add<Button>("Creditos");
        menu.Salir = Add<Button>("Salir");
        Engine.Frame();
        return menu;
    }

    [Fact]
    public void OpeningScreenLoadsTheMenuOnX()
    {
        Add<Apertura>("Apertura");
        // Z does nothing on the opening screen; only X loads "Menu".
        Engine.Frame(KeyCode.Z);
        Assert.Equal("Apertura", ActiveScene);
        Engine.Frame(KeyCode.X);
        Assert.Equal("Menu", ActiveScene);
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesAndSalirQuits()
    {
        Menu menu = BuildMenu();
        bool quit = false;
        // Salir raises Application.quitting and logs its closing line.
        Application.quitting += () => quit = true;
        menu.Salir.onClick.Invoke();
        Assert.True(quit);
        Assert.Contains("Cerrando el juego...", log.ToString());
        // After a frame the menu has made Perfiles interactable again.
        menu.Perfiles.interactable = false;
        Engine.Frame();
        Assert.True(menu.Perfiles.interactable);

        Assert.Equal("P_Menu", Click(menu.Perfiles));
        // Each later click uses a menu built after the previous click's scene load.
        Assert.Equal("Creditos", Click(BuildMenu().Creditos));
        // Iniciar sets posXactual and posYactual to (-10, 0), overwriting the 5 stored here.
        PlayerPrefs.SetFloat("posYactual", 5f);
        Assert.Equal("Selector Personaje", Click(BuildMenu().Iniciar));
        Assert.Equal((-10f, 0f), (PlayerPrefs.GetFloat("posXactual"), PlayerPrefs.GetFloat("posYactual")));
    }

    [Fact]
    public void CreditsReturnToTheMenu()
    {
        Creditos credits = Add<Creditos>("Creditos");
        credits.Sal = Add<Button>("Sal");
        Engine.Frame();
        Assert.Equal("Menu", Click(credits.Sal));
    }

    Cambiar_Personaje selector;
    GameObject[] options, inactive, active;

    /// <summary>
    /// Builds three options under the selector, three idle figures under Personaje, and three
    /// active figures with Animators under PersonajeActivo.
    /// </summary>
    void BuildSelector()
    {
        selector = Add<Cambiar_Personaje>("Selector");
        options = Children(selector.transform, 3);
        selector.Personaje = Object("Personajes");
        inactive = Children(selector.Personaje.transform, 3);
        selector.PersonajeActivo = Object("Activos");
        active = Children(selector.PersonajeActivo.transform, 3);
        foreach (GameObject character in active) character.AddComponent<Animator>();
        Engine.Frame();
    }

    [Fact]
    public void CharacterSelectionShowsTheOptionAndStoresTheChoice()
    {
        // At the start, option 0 and its active figure show, and idle figures show for the other
        // two.
        BuildSelector();
        Assert.Equal(new[] { 0 }, Shown(options));
        Assert.Equal(new[] { 0 }, Shown(active));
        Assert.Equal(new[] { 1, 2 }, Shown(inactive));
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(new[] { 1 }, Shown(options));
        Assert.Equal(new[] { 1 }, Shown(active));
        Assert.Equal(new[] { 0, 2 }, Shown(inactive));
        // Space sets Selected on the chosen active figure's animator, stores index 1 and loads
        // "P_Menu".
        Engine.Frame(KeyCode.Space);
        Assert.True(active[1].GetComponent<Animator>().GetBool("Selected"));
        Assert.Equal(1, PlayerPrefs.GetInt("SeleccionarPersonaje"));
        Assert.Equal("P_Menu", ActiveScene);
    }

    [Fact]
    public void CharacterSelectionWrapsAtBothEnds()
    {
        BuildSelector();
        // Left from 0 wraps to 2, and Right from 2 wraps back to 0.
        Engine.Frame(KeyCode.LeftArrow);
        Assert.Equal(new[] { 2 }, Shown(options));
        Assert.Equal(new[] { 2 }, Shown(active));
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(new[] { 0 }, Shown(options));
        Assert.Equal(new[] { 0 }, Shown(active));
    }

    [Fact]
    public void SelectedCharacterIsTheOnlyOneShown()
    {
        // Only the child at the stored index stays active.
        PlayerPrefs.SetInt("SeleccionarPersonaje", 2);
        SeleccionarPersonaje shown = Add<SeleccionarPersonaje>("Jugador");
        shown.Jugadores = Children(shown.transform, 3);
        Engine.Frame();
        Assert.Equal(new[] { 2 }, Shown(shown.Jugadores));
    }

    [Fact]
    public void ProfileNavigatorOpensNewGameAndMenu()
    {
        ProfileNavigator navigator = Add<ProfileNavigator>("Navegador");
        navigator.GoToNewGame();
        Engine.Frame();
        Assert.Equal("P_NewGame", ActiveScene);
        navigator.GoToMenu();
        Engine.Frame();
        Assert.Equal("Menu", ActiveScene);
    }

    [Fact]
    public void ExampleRunsTheFrontScreensFromTypedLines()
    {
        TextReader input = Console.In;
        // X leaves the opening, Creditos opens the credits, Sal returns and Salir quits.
        // Console.In is put back in finally so later tests read the real input.
        Console.SetIn(new StringReader("X\nCreditos\nSal\nSalir\n"));
        try
        {
            Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Console.SetIn(input);
        }
        // The log is split on newlines, trimmed, and stripped of empty entries so only the printed
        // lines are compared.
        string[] shown = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(new[] { "Escena: Apertura", "Escena: Menu", "Escena: Creditos", "Escena: Menu", "Cerrando el juego..." }, shown);
    }
}

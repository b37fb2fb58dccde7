/*
 * Tests for the game's dialogue, question and mission components, each run on the stub engine one
 * frame at a time with no scene load. The constructor builds the shared pieces: a hidden panel, a
 * marker, the text and two audio sources, with the music already playing. Talk wires these into a
 * fresh dialogue, Open brings the player in and presses Space, and Show, Read and the frames each
 * test steps then decide which line is on screen. AssertClosed checks what the tests expect a
 * finished dialogue to restore: panel hidden, time running, clip stopped and music playing again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : Host
{
    readonly GameObject marker, panel, player;
    readonly TMP_Text text;
    readonly AudioSource clip, music;

    public DialogueTests()
    {
        marker = Object("Marcador");
        panel = Object("Panel");
        // The panel starts hidden, so the asserts in Open show that the dialogue itself turned it
        // on.
        panel.SetActive(false);
        text = Add<TextMeshProUGUI>("Texto");
        clip = Add<AudioSource>("Clip");
        music = Add<AudioSource>("Musica");
        // Playing music from the start lets the tests see a dialogue stop it, and lets
        // AssertClosed see it back on.
        music.Play();
        player = Player();
    }

    /// <summary>A dialogue with the pieces that the editor gives each one.</summary>
    T Talk<T>() where T : MonoBehaviour, new()
    {
        T talk = Add<T>("NPC");
        Set(talk, "MarcadorDialogo", marker);
        Set(talk, "PanelDialogo", panel);
        Set(talk, "textoDialogo", text);
        Set(talk, "Clip", clip);
        Set(talk, "AudioFondo", music);
        return talk;
    }

    void Open(Component talk)
    {
        // This first frame runs Start on the new dialogue before the player enters, because the
        // engine starts a behaviour only inside a frame.
        Engine.Frame();
        Enter(talk, player);
        // Entering only shows the marker; the panel needs Space on a later frame.
        Assert.True(marker.activeSelf);
        Engine.Frame(KeyCode.Space);
        Assert.True(panel.activeSelf);
    }

    /// <summary>The line types out and stays a while, as a player reads it.</summary>
    void Show(string line)
    {
        TypeOut(text, line);
        // Five frames, 0.1 unscaled seconds in all, leave the typed line on screen, so the Space
        // that follows in Read moves on and does not complete the line.
        for (int i = 0; i < 5; i++) Engine.Frame();
    }

    void Read(params string[] lines)
    {
        foreach (string line in lines)
        {
            Show(line);
            // Space after a complete line advances; Space during typing completes the line
            // instead, as SpaceCompletesALineAndThenGoesOn checks.
            Engine.Frame(KeyCode.Space);
        }
    }

    void AssertClosed()
    {
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // One tuple checks both sources: the dialogue clip stopped and the background music
        // resumed.
        Assert.Equal((false, true), (clip.isPlaying, music.isPlaying));
    }

    static GameObject[] Hidden(params string[] names)
    {
        GameObject[] objects = System.Array.ConvertAll(names, name => Object(name));
        // These objects start inactive, so a test can see a dialogue turn them on.
        foreach (GameObject obj in objects) obj.SetActive(false);
        return objects;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OneTimeDialogueTypesBothLineSetsThenClosesForGood(bool secondLines)
    {
        var talk = Talk<Dialogo1Respuesta>();
        Set(talk, "lineasDialogoTipo1", new[] { "Hola", "Ven" });
        // An empty second set checks that the dialogue still closes once the first set is read.
        Set(talk, "lineasDialogoTipo2", secondLines ? new[] { "Fin" } : new string[0]);
        GameObject rock = Object("Roca");
        Set(talk, "objetoADestruir", rock);
        Open(talk);
        Assert.Equal((0f, true, false), (Time.timeScale, clip.isPlaying, music.isPlaying));
        // The Space frame in Open already types the first character, so the text is "H" before any
        // Show.
        Assert.Equal("H", text.text);
        Read("Hola", "Ven");
        if (secondLines) Read("Fin");
        AssertClosed();
        // The rock is removed at the end of the last frame and now compares equal to null.
        Assert.True(rock == null);
        // A further Space with the player still inside must not reopen a one-time dialogue.
        Engine.Frame(KeyCode.Space);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void SpaceCompletesALineAndThenGoesOn()
    {
        var talk = Talk<Dialogo1Respuesta>();
        Set(talk, "lineasDialogoTipo1", new[] { "Hola", "Ven" });
        Set(talk, "lineasDialogoTipo2", new[] { "Fin" });
        Open(talk);
        // Space while "Hola" is still typing completes it rather than moving to "Ven".
        Engine.Frame(KeyCode.Space);
        Show("Hola");
        Assert.Equal("Hola", text.text);
        Engine.Frame(KeyCode.Space);
        // The next Space moves on: the new line starts typing with its first character.
        Assert.Equal("V", text.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReplayableDialogueShowsTheMarkerAndLaterReadsTheSecondLines(bool secondLines)
    {
        var talk = Talk<Dialogo2Respuestas>();
        Set(talk, "lineasDialogoTipo1", new[] { "Hola" });
        Set(talk, "lineasDialogoTipo2", secondLines ? new[] { "Otra vez" } : new string[0]);
        Open(talk);
        Read("Hola");
        AssertClosed();
        // Unlike the one-time dialogue, this one shows its marker again after closing, and Space
        // reopens it.
        Assert.True(marker.activeSelf);
        Engine.Frame(KeyCode.Space);
        Assert.True(panel.activeSelf);
        // The reopened dialogue types the second set, or the first set again when the second is
        // empty.
        TypeOut(text, secondLines ? "Otra vez" : "Hola");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RevealingDialogueShowsItsObjectsAtTheEnd(bool secondLines)
    {
        var talk = Talk<DialogoCrear>();
        Set(talk, "lineasDialogoTipo1", new[] { "Hola" });
        Set(talk, "lineasDialogoTipo2", secondLines ? new[] { "Mira" } : new string[0]);
        GameObject[] hidden = Hidden("Puente", "Llave");
        Set(talk, "objetosAMostrarAlFinalizar", hidden);
        GameObject wall = Object("Muro");
        Set(talk, "objetoADestruirAlFinalizar", wall);
        Open(talk);
        Show("Hola");
        // The hidden objects stay off while the last line is still on screen.
        Assert.False(hidden[0].activeSelf);
        Engine.Frame(KeyCode.Space);
        if (secondLines) Read("Mira");
        AssertClosed();
        Assert.All(hidden, obj => Assert.True(obj.activeSelf));
        Assert.True(wall == null);
    }

    [Fact]
    public void RemovingDialogueDestroysItsObjectsAfterBothLineSets()
    {
        var talk = Talk<DialogoEliminar>();
        Set(talk, "lineasDialogoTipo1", new[] { "Hola" });
        Set(talk, "lineasDialogoTipo2", new[] { "Adios" });
        GameObject[] doomed = { Object("Roca"), Object("Tronco") };
        Set(talk, "objetosAEliminar", doomed);
        Open(talk);
        Read("Hola");
        // After the first set the panel stays open and nothing is destroyed yet; the objects go
        // only after the second set.
        Assert.True(panel.activeSelf);
        Assert.True(doomed[0] != null);
        Read("Adios");
        AssertClosed();
        Assert.All(doomed, obj => Assert.True(obj == null));
    }

    [Fact]
    public void DisabledDialoguesApplyTheirResultAtOnce()
    {
        var revealing = Talk<DialogoCrear>();
        // With dialogosActivados off, the result is applied within one frame, with no player
        // entering and no key pressed.
        Set(revealing, "dialogosActivados", false);
        GameObject[] hidden = Hidden("Puente");
        Set(revealing, "objetosAMostrarAlFinalizar", hidden);
        var removing = Talk<DialogoEliminar>();
        Set(removing, "dialogosActivados", false);
        GameObject[] doomed = { Object("Roca") };
        Set(removing, "objetosAEliminar", doomed);
        Engine.Frame();
        Assert.True(hidden[0].activeSelf);
        Assert.True(doomed[0] == null);
    }

    Button[] Answers(Component talk)
    {
        // Three answer buttons, hidden until the question comes up; the fields are numbered from
        // 1, and the second button is the right one.
        Button[] answers = { Add<Button>("Respuesta 1"), Add<Button>("Respuesta 2"), Add<Button>("Respuesta 3") };
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].gameObject.SetActive(false);
            Set(talk, "botonRespuesta" + (i + 1), answers[i]);
        }
        Set(talk, "botonRespuestaCorrecta", answers[1]);
        return answers;
    }

    void AnswerWrongThenRight(Button[] answers)
    {
        Assert.All(answers, answer => Assert.True(answer.gameObject.activeSelf));
        // Space while the answers are shown must not close the question, as the panel check below
        // confirms.
        Engine.Frame(KeyCode.Space);
        // A wrong click only logs and leaves the panel open with time stopped; the right click
        // closes the dialogue in the next frame.
        answers[0].onClick.Invoke();
        Assert.Contains("Respuesta Incorrecta", log.ToString());
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        answers[1].onClick.Invoke();
        Engine.Frame();
        AssertClosed();
        Assert.All(answers, answer => Assert.False(answer.gameObject.activeSelf));
    }

    [Fact]
    public void QuestionDialogueClosesOnlyOnTheCorrectAnswer()
    {
        var talk = Talk<DialogoPreguntas>();
        Set(talk, "lineasDialogo", new[] { "Hola", "Cuanto es dos y dos" });
        Button[] answers = Answers(talk);
        talk.objetoActivar = Hidden("Premio")[0];
        talk.textoObjeto = Add<TextMeshProUGUI>("Texto del premio");
        Open(talk);
        Read("Hola");
        // The answers stay hidden until the last line, the question, is reached.
        Assert.False(answers[0].gameObject.activeSelf);
        Show("Cuanto es dos y dos");
        AnswerWrongThenRight(answers);
        Assert.True(talk.objetoActivar.activeSelf);
        Engine.Frame(KeyCode.Space);
        Assert.False(panel.activeSelf);
        // Leaving the trigger hides the prize again.
        Exit(talk, player);
        Assert.False(talk.objetoActivar.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuestionDialogueWithResultsAppliesTheOnesTurnedOn(bool results)
    {
        var talk = Talk<DialogoPreguntas2>();
        Set(talk, "lineasDialogo", new[] { "Cuanto es dos y dos" });
        Button[] answers = Answers(talk);
        GameObject rock = Object("Roca"), prize = Hidden("Premio")[0];
        Set(talk, "objetoADestruir", rock);
        Set(talk, "destruirObjeto", results);
        Set(talk, "objetoActivar", prize);
        Set(talk, "activarObjeto", results);
        Open(talk);
        Show("Cuanto es dos y dos");
        AnswerWrongThenRight(answers);
        // With both flags off, the rock is kept and the prize stays hidden.
        Assert.Equal(results, rock == null);
        Assert.Equal(results, prize.activeSelf);
    }

    Mision mission;
    Button accept, leave;

    void OfferMission(string[] lines, params GameObject[] missionObjects)
    {
        mission = Talk<Mision>();
        Set(mission, "lineasDialogo", lines);
        accept = Add<Button>("Aceptar");
        leave = Add<Button>("Salir");
        Set(mission, "botonAceptarMision", accept);
        Set(mission, "botonSalir", leave);
        Set(mission, "objetosMision", new List<GameObject>(missionObjects));
        Open(mission);
        // All lines but the last are read through; the last stays on screen, where the accept and
        // leave buttons must appear.
        foreach (string line in lines[..^1]) Read(line);
        Show(lines[^1]);
        Assert.True(accept.gameObject.activeSelf && leave.gameObject.activeSelf);
    }

    static ObjetoRecolectable Item(string name, bool active)
    {
        ObjetoRecolectable item = Add<ObjetoRecolectable>(name);
        item.gameObject.SetActive(active);
        return item;
    }

    void Collect(Component item)
    {
        Enter(item, player);
        // X pressed while inside the item's trigger picks it up within this frame.
        Engine.Frame(KeyCode.X);
    }

    [Fact]
    public void MissionCountsItsOwnObjectsAndThenRemovesTheBarrier()
    {
        ObjetoRecolectable[] flowers = { Item("Flor 1", false), Item("Flor 2", false) };
        ObjetoRecolectable stone = Item("Piedra", true);
        OfferMission(new[] { "Hola", "Me ayudas" }, flowers[0].gameObject, flowers[1].gameObject);
        // Two are required: the second pick of the same flower and the stone, which is not a
        // mission object, leave the barrier standing, and only the second flower removes it.
        mission.cantidadObjetosRequeridos = 2;
        GameObject barrier = Object("Barrera");
        Set(mission, "objetoAEliminar", barrier);
        accept.onClick.Invoke();
        AssertClosed();
        // Accepting turns the mission objects on, so they can be found and collected.
        Assert.All(flowers, flower => Assert.True(flower.gameObject.activeSelf));
        Engine.Frame();

        Collect(flowers[0]);
        Assert.False(flowers[0].gameObject.activeSelf);
        Collect(flowers[0]);
        Collect(stone);
        Assert.True(barrier != null);
        Collect(flowers[1]);
        Assert.True(barrier == null);
    }

    [Fact]
    public void LeavingTheMissionClosesItAndItCanBeOfferedAgain()
    {
        OfferMission(new[] { "Me ayudas" }, Item("Flor", false).gameObject);
        leave.onClick.Invoke();
        AssertClosed();
        // Leaving hides both buttons and the marker and clears the text, yet Space then opens the
        // offer again.
        Assert.False(accept.gameObject.activeSelf || leave.gameObject.activeSelf || marker.activeSelf);
        Assert.Equal("", text.text);
        Engine.Frame(KeyCode.Space);
        Assert.True(panel.activeSelf);
    }
}

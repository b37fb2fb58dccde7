using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part in a test, as the example does it: a fresh engine with the scene open, profile
/// files in the test's own folder, the log read back, and objects built in code.
/// </summary>
public abstract class Host : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    protected readonly StringWriter log = new StringWriter();

    protected Host(string sceneName = "Tuto")
    {
        Engine.Reset(sceneName);
        Application.persistentDataPath = folder;
        ProfileStorage.s_currentProfile = null;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected string SavedFile(string fileName) => Path.Combine(folder, fileName);

    protected static GameObject Object(string name, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    protected static T Add<T>(string name) where T : Component, new() => Object(name).AddComponent<T>();

    /// <summary>Sets a serialized field as the editor would, private ones included.</summary>
    protected static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    protected static GameObject Player(float x = 0f, float y = 0f)
    {
        GameObject player = Object("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(x, y);
        player.AddComponent<Collider2D>();
        return player;
    }

    protected static void Enter(Component trigger, GameObject other) => trigger.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    protected static void Exit(Component trigger, GameObject other) => trigger.gameObject.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>());

    /// <summary>Frames pass until the text shows the whole line.</summary>
    protected static void TypeOut(TMP_Text text, string line)
    {
        for (int i = 0; i < 500 && text.text != line; i++) Engine.Frame();
        Assert.Equal(line, text.text);
    }
}

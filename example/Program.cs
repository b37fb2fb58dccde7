// The start: does the engine's part for the front screens. On each scene load it builds in code the
// few objects of the opening screen, the menu and the credits; then it runs one frame for each line
// of standard input: a key's name presses that key, a button's name clicks it, an empty line passes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

var buttons = new Dictionary<string, Button>();
bool running = true;
Application.quitting += () => running = false;
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine("Escena: " + scene.name);
    buttons.Clear();
    if (scene.name == "Apertura")
    {
        new GameObject("Apertura").AddComponent<Apertura>();
    }
    else if (scene.name == "Menu")
    {
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        menu.Iniciar = AddButton("Iniciar");
        menu.Perfiles = AddButton("Perfiles");
        menu.Creditos = AddButton("Creditos");
        menu.Salir = AddButton("Salir");
    }
    else if (scene.name == "Creditos")
    {
        new GameObject("Creditos").AddComponent<Creditos>().Sal = AddButton("Sal");
    }
};

SceneManager.LoadScene("Apertura");
Step();
while (running && Console.ReadLine() is string line)
{
    line = line.Trim();
    if (buttons.TryGetValue(line, out Button button))
    {
        button.onClick.Invoke();
        Step();
    }
    else
    {
        Step(Enum.TryParse(line, out KeyCode key) ? new[] { key } : new KeyCode[0]);
    }
}

Button AddButton(string name)
{
    buttons[name] = new GameObject(name).AddComponent<Button>();
    return buttons[name];
}

// A scene that has just opened gets a first frame of its own, so it is started before anything is
// pressed in it.
void Step(params KeyCode[] pressed)
{
    string before = SceneManager.GetActiveScene().name;
    Engine.Frame(pressed);
    while (SceneManager.GetActiveScene().name != before)
    {
        before = SceneManager.GetActiveScene().name;
        Engine.Frame();
    }
}

// Plays the game in the Unity stand-in. Each line of standard input holds the KeyCode names held
// down, space-separated, and "*N" to hold them for N frames; after each line the screen is printed.
// A line that holds the very keys of the line before presses them again: they are let go for a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Engine.Load(0);
string line;
var held = new KeyCode[0];
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = words.Where(w => w.StartsWith('*')).Select(w => int.Parse(w[1..])).LastOrDefault(1);
    var keys = words.Where(w => !w.StartsWith('*')).Select(Enum.Parse<KeyCode>).ToArray();
    if (keys.Length > 0 && keys.ToHashSet().SetEquals(held)) Engine.Frame();
    held = keys;
    for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame(keys);
    PrintScreen();
}

// What a player would see and hear: each object active in the hierarchy that shows something.
static void PrintScreen()
{
    Console.WriteLine($"frame {Time.frameCount}, scene {SceneManager.GetActiveScene().name}{(Engine.QuitRequested ? ", quit" : "")}");
    foreach (var o in UnityEngine.Object.FindObjectsOfType<GameObject>())
    {
        var shown = o.GetComponents<Component>().Select(c => c switch
        {
            Text t when t.enabled => $"\"{t.text.Replace(Environment.NewLine, " | ")}\" {Rgb(t.color)}",
            Image i when i.enabled => $"fill {i.fillAmount:0.00}",
            Slider s => $"slider {s.value:0.00}",
            Rigidbody2D b => $"at ({b.position.x:0.00}, {b.position.y:0.00})",
            SpriteRenderer r when r.color != Color.white => $"sprite {Rgb(r.color)}",
            AudioSource a => $"music {(a.isPlaying ? "playing" : "paused")}, volume {a.volume:0.00}",
            Button when EventSystem.current.currentSelectedGameObject == o => "selected",
            _ => null,
        }).Where(s => s != null).ToArray();
        if (shown.Length > 0) Console.WriteLine($"  {o.name}: {string.Join(", ", shown)}");
    }
}

static string Rgb(Color c) => $"rgba({c.r * 255:0},{c.g * 255:0},{c.b * 255:0},{c.a * 255:0})";

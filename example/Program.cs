// Stands in for the Unity player: builds the scene, then runs frames from typed commands and prints
// one status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene scene = Scene.Build();
bool quit = false, day = false;
Application.quitting += () => quit = true;
EngineHost.Frame();
EventManager.SubscribeSunrise(() => day = true);
EventManager.SubscribeSunset(() => day = false);
Console.WriteLine(Status());

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    string argument = words.Length == 2 ? words[1] : null;
    bool timed = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0;
    Button button = null;
    if (words[0] == "click" && (button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == argument)) != null)
    {
        button.onClick.Invoke();
        EngineHost.Frame();
    }
    else if (words[0] == "press" && Enum.TryParse(argument, true, out KeyCode key))
    {
        EngineHost.Press(key);
        EngineHost.Frame();
    }
    else if ((words[0] == "left" || words[0] == "right") && timed)
    {
        EngineHost.SetAxis("Horizontal", words[0] == "left" ? -1f : 1f);
        EngineHost.Run(seconds);
        EngineHost.SetAxis("Horizontal", 0f);
    }
    else if (words[0] == "wait" && timed)
        EngineHost.Run(seconds);
    else
    {
        Console.WriteLine(words[0] == "click" ? $"error: no button {argument} on the visible panel" : $"error: cannot read '{line}'");
        continue;
    }
    if (!quit)
        Console.WriteLine(Status());
}

string Status()
{
    string Level(StructureController s) => $"{s.CurrentLevel}/{s.CurrentHP}";
    string panel = scene.Panels.First(p => p.activeSelf).name;
    string music = string.Join(",", new[] { scene.Game.TitleMusic, scene.Game.CreditsMusic, scene.Music.dayIntro, scene.Music.dayLoop, scene.Music.nightLoop }
        .Where(m => m.isPlaying).Select(m => m.clip.name));
    return string.Format(CultureInfo.InvariantCulture,
        "t={0:F2} panel={1} {2} player={3:F2} camera={4:F2} sky={5:F2} goo={6} tower={7} walls={8},{9} knights={10} zombies={11} graves={12} music={13}",
        Time.time, panel, day ? "day" : "night", scene.Player.transform.position.x, scene.Camera.transform.position.x, scene.Sky.transform.position.x,
        scene.GooText.text, Level(scene.Tower), Level(scene.LeftWall), Level(scene.RightWall), GameObject.FindGameObjectsWithTag("Enemy").Length,
        UnityEngine.Object.FindObjectsOfType<FighterZombie>().Length, UnityEngine.Object.FindObjectsOfType<GravestoneController>().Length, music);
}

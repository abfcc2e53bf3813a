using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the scene. Each input line, "FRAMES [W] [A] [S] [D] [Space] [click X Y]", holds those keys
/// for that many frames (a click presses Fire1 at X,Y and releases it on the last frame), then
/// prints a report. The first argument, if any, is the mission level.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) PlayerData.missionLevel = int.Parse(args[0]);
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            int click = Array.IndexOf(words, "click");
            if (click > 0) Input.mousePosition = new Vector3(float.Parse(words[click + 1]), float.Parse(words[click + 2]), 0);
            Input.held.Clear();
            foreach (string word in words.Skip(1))
                if (Enum.TryParse(word, out KeyCode key) && !char.IsDigit(word[0])) Input.held.Add(key);
            int frames = int.Parse(words[0]);
            for (int f = 0; f < frames; f++)
            {
                Input.fire1 = click > 0 && f < frames - 1;
                Engine.Step();
            }
            Report();
        }
    }

    static void Report()
    {
        GameObject player = MainConroller.Instance.player;
        Console.WriteLine("t=" + Time.time.ToString("0.00") + " player " + (player == null ? "down" : player.transform.position.ToString()) + " energy " + Control.Energy
            + " creatures " + Engine.scene.Count(g => g.activeSelf && g.GetComponent<NPC>() != null));
        foreach (GameObject car in Scene.Cars)
            Console.WriteLine("  " + car.name + " " + car.transform.position + (car.activeSelf ? " on" : " off"));
        Console.WriteLine("  gui: " + string.Join(" | ", GUI.labels));
        Console.WriteLine("  sounds: " + string.Join(", ", AudioSource.played.Select(clip => clip.name)));
        if (SceneManager.asked != null) Console.WriteLine("  scene asked: " + SceneManager.asked);
        AudioSource.played.Clear();
        SceneManager.asked = null;
    }
}

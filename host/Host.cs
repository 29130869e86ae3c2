// The game's start, doing the engine's part: it builds the scenes, reads typed lines from standard
// input, runs frames and prints the screen as text after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Registers the scenes and opens scene 0, the menu.</summary>
    public static void Start()
    {
        Application.quit = false;
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed line: NAME taps a button or key, +NAME holds it, -NAME lets it go,
    /// "click NAME" calls a UI button's handler, "wait S" runs S seconds. Each runs a frame at least.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string word = words.Length > 0 ? words[0] : "";
        string rest = words.Length > 1 ? words[1] : "";
        if (word == "wait" && double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        {
            for (int frames = Math.Max(1, (int)Math.Round(seconds * 60)); frames > 0; frames--)
            {
                Engine.Frame();
            }
            return;
        }
        if (word == "click")
        {
            foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    behaviour.GetType().GetMethod(rest, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes)?.Invoke(behaviour, null);
                }
            }
        }
        else if (word.StartsWith("+"))
        {
            Input.Press(word.Substring(1));
        }
        else if (word.StartsWith("-"))
        {
            Input.Release(word.Substring(1));
        }
        else if (word != "")
        {
            Input.Press(word);
            Engine.Frame();
            Input.Release(word);
        }
        Engine.Frame();
    }

    /// <summary>
    /// The scene's index, then a line for each active object that shows something: its text, its
    /// sprite with its x scale where that is not 1, its animator's state. Equal lines are counted.
    /// </summary>
    public static string Screen()
    {
        var lines = new List<string>();
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string shown = "";
            Text text = gameObject.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                shown += " \"" + text.text + "\"";
            }
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null)
            {
                shown += " [" + sprite.sprite.name + "]";
                float scale = gameObject.transform.localScale.x;
                shown += scale == 1 ? "" : " scale " + scale.ToString("0.##", CultureInfo.InvariantCulture);
            }
            Animator anim = gameObject.GetComponent<Animator>();
            if (anim != null && anim.state != null)
            {
                shown += " <" + anim.state + ">";
            }
            if (shown != "")
            {
                lines.Add(gameObject.name + shown);
            }
        }
        IEnumerable<string> counted = lines.GroupBy(l => l).Select(g => g.Count() == 1 ? g.Key : g.Key + " x" + g.Count());
        return "scene " + Engine.Scene + Environment.NewLine + string.Join(Environment.NewLine, counted);
    }
}

// The start: plays the Unity player's part. It loads a scene, runs frames on typed commands and
// prints the screen after each. The game's rules stay in src/.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    const float FrameLength = 1f / 60f;

    public static bool Quitting { get; private set; }

    /// <summary>Loads a scene by name or build index, then starts it with a frame of no length.</summary>
    public static void Start(string scene)
    {
        Engine.Scenes.Clear();
        Engine.Scenes.AddRange(Scenes.InBuildOrder);
        Application.quitting -= OnQuit;
        Application.quitting += OnQuit;
        Quitting = false;
        if (int.TryParse(scene, out int index)) SceneManager.LoadScene(index);
        else SceneManager.LoadScene(scene);
        Engine.RunFrame(0f);
        Engine.RunFrame(0f);
    }

    static void OnQuit() => Quitting = true;

    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string shown = "";
        switch (words.FirstOrDefault())
        {
            case "run":
                foreach (string key in words.Skip(2)) Engine.Keys.Add(Enum.Parse<KeyCode>(key));
                for (int i = int.Parse(words[1]); i > 0 && !Quitting; i--) Engine.RunFrame(FrameLength);
                Engine.Keys.Clear();
                break;
            case "call":
                Call(words[1], words[2], words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : (float?)null);
                Engine.RunFrame(FrameLength);
                break;
            case "select":
                Object.FindObjectsOfType<TMP_Dropdown>().First(d => d.gameObject.name == words[1]).value = int.Parse(words[2]);
                Engine.RunFrame(FrameLength);
                break;
            case "type":
                var validator = (TMP_InputValidator)ScriptableObject.CreateInstance("TMPro.TMP_" + words[1] + "Validator");
                string text = "";
                int caret = 0;
                foreach (char ch in words[2]) validator.Validate(ref text, ref caret, ch);
                shown = "typed " + text + " caret " + caret + "\n";
                break;
            default:
                return "commands: run N [KEY ...], call OBJECT METHOD [NUMBER], select OBJECT N, type VALIDATOR TEXT";
        }
        return shown + Screen();
    }

    /// <summary>Calls a public method as a UI button, or a slider with its number, wired to it would.</summary>
    static void Call(string objectName, string method, float? number)
    {
        MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>()
            .First(c => c.gameObject.name == objectName && c.GetType().GetMethod(method) != null);
        Slider slider = target.GetComponent<Slider>();
        if (number.HasValue && slider) slider.value = number.Value;
        try
        {
            target.GetType().GetMethod(method).Invoke(target, number.HasValue ? new object[] { number.Value } : null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    public static string Screen()
    {
        var screen = new StringBuilder("scene " + Engine.SceneName);
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            GameObject go = t.gameObject;
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            Image image = go.GetComponent<Image>();
            Slider slider = go.GetComponent<Slider>();
            if (text && text.enabled) screen.Append("\n" + go.name + ": " + text.text);
            if (image && image.enabled) screen.Append("\n" + go.name + ": image");
            if (slider) screen.Append("\n" + go.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            if (go.GetComponent<SpriteRenderer>())
                screen.Append(string.Format(CultureInfo.InvariantCulture, "\n{0} {1} ({2:0.00}, {3:0.00})", go.name, go.tag, t.position.x, t.position.y));
        }
        return screen.ToString();
    }
}

static class Program
{
    static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "0");
        Console.WriteLine(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output;
            try
            {
                output = Host.Execute(line);
            }
            catch (Exception e)
            {
                output = "cannot do that: " + e.Message;
            }
            if (Host.Quitting) break;
            Console.WriteLine(output);
        }
        if (Host.Quitting) Console.WriteLine("quit");
    }
}

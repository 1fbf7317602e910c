/*
 * Runs the scene as a console program. It builds and loads GameScene, then reads standard input a
 * line at a time and turns each line into taps, waits, button messages or a listing of what is
 * visible, printing any reply that is not empty. Game time moves only through Engine.Frame, in
 * fixed 0.02-second steps, and only from tap and wait. Press and screen act on the scene as it
 * stands, without running a frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scene, then plays it from typed commands, one a line, until input
/// ends.
/// </summary>
public static class Program
{
    /// The game time of one frame.
    public const float Step = 0.02f;

    public static void Main()
    {
        SceneManager.LoadScene(SceneManager.AddScene(GameScene.Build));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }

    public static string Run(string line)
    {
        // Splitting on spaces and dropping empty entries makes extra spacing harmless. The word
        // count picks the case, so a tap with two words, for example, falls through to the help
        // text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                return "";
            case "tap" when words.Length == 1:
                Tap();
                return "";
            case "tap" when words.Length == 3:
                Tap(Number(words[1]), Number(words[2]));
                return "";
            case "wait" when words.Length == 2:
                Wait(Number(words[1]));
                return "";
            case "press" when words.Length == 3:
                return Press(words[1], words[2]);
            case "screen":
                return Screen();
            default:
                return "commands: tap | tap X Y | wait SECONDS | press OBJECT METHOD | screen";
        }
    }

    /// <summary>
    /// Parsing uses the invariant culture, so decimals take a point, as in wait 1.5.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// A touch that begins at the click area's centre, then one frame.
    public static void Tap()
    {
        Vector3 centre = GameObject.Find("ClickArea").GetComponent<RectTransform>().position;
        Tap(centre.x, centre.y);
    }

    public static void Tap(float x, float y)
    {
        // The touch is given to this one frame only, because Engine.Frame empties Input.touches at
        // its end.
        Engine.Frame(Step, new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by Step, rounded: wait 1 runs 50 frames, and the
        // rounding absorbs that 0.02 is not exact as a float. A zero or negative time runs no
        // frames.
        for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
        {
            Engine.Frame(Step);
        }
    }

    /// A click on a button: the method is called on the active object that the click is wired to.
    public static string Press(string name, string method)
    {
        // Find returns the first active object of that name in depth-first order, so a button on
        // an inactive panel reports that it is not active.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return name + " is not active: nothing happens";
        }
        Button button = target.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            return name + " is not interactable: nothing happens";
        }
        // The method reaches only scripts on that object itself, not on its children or parents.
        target.SendMessage(method);
        return "";
    }

    /// What a player sees: active texts, images' colours, grids' cells and the music playing.
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (GameObject g in Engine.All().Where(g => g.activeInHierarchy))
        {
            string path = g.name;
            // The path climbs the parents up to the root, for example Canvas/Menu/ShopTab/Text.
            for (RectTransform up = g.GetComponent<RectTransform>().parent; up != null; up = up.parent)
            {
                path = up.gameObject.name + "/" + path;
            }
            // One object can give several lines, one for each Text, Image, grid and playing
            // AudioSource it has.
            if (g.GetComponent<Text>() is Text text)
            {
                screen.AppendLine(path + ": " + text.text.Replace("\n", " | "));
            }
            if (g.GetComponent<Image>() is Image image)
            {
                screen.AppendLine(path + ": " + Colour(image.color));
            }
            if (g.GetComponent<GridLayoutGroup>() is GridLayoutGroup grid)
            {
                screen.AppendLine(path + ": cells " + grid.cellSize.x + " x " + grid.cellSize.y);
            }
            if (g.GetComponent<AudioSource>() is AudioSource music && music.isPlaying)
            {
                screen.AppendLine(path + ": plays " + music.clip.name);
            }
        }
        return screen.ToString().TrimEnd();
    }

    static string Colour(Color c) =>
        c.Equals(Color.white) ? "white" : c.Equals(Color.black) ? "black" : c.Equals(Color.yellow) ? "yellow" : c.Equals(Color.grey) ? "grey" : c.ToString();
}

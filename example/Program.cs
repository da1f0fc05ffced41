// The engine's part, and no more: builds scene "Main" in code, runs its frames and plays a round for each
// number of taps: dotnet run --project example -- [--theme N] TAPS...
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Program.Control is reassigned every time BuildMain runs, and that includes rebuilds of "Main" by
/// the engine, so the class always reaches the current scene's controller through this field.
/// </summary>
public static class Program
{
    /// <summary>
    /// Because BuildMain sets this on each build, a reference copied from it before a reload still
    /// points at the old scene's controller.
    /// </summary>
    public static PianoTilesControl Control;

    public static void Main(string[] args)
    {
        // --theme counts only as the first argument and only when a value follows it. For example,
        // "--theme 1 5 3" gives theme 1 and rounds of 5 and 3 taps. "--theme" alone becomes a
        // round count, and int.Parse throws on it.
        bool theme = args.Length > 1 && args[0] == "--theme";
        LoadMain(theme ? int.Parse(args[1]) : 0);
        string[] rounds = args.Skip(theme ? 2 : 0).ToArray();
        for (int round = 0; round < rounds.Length; round++)
        {
            // Engine.Frame carries out a SceneManager load only at the end of a frame. So from the
            // second round on, one frame runs after restart before the next round begins.
            if (round > 0)
            {
                Control.restart();
                Engine.Frame();
            }
            PlayRound(int.Parse(rounds[round]));
            // This reads Control again after the round, because a reload during restart puts a new
            // controller there.
            Text score = Control.scoretext;
            // The missed tile is the active Animator that got an EndGame trigger. First throws if
            // no tile got one.
            Animator missed = Object.FindObjectsOfType<Animator>().First(a => a.triggers.Contains("EndGame"));
            Console.WriteLine($"round {round + 1}: score text {score.text}, end score {Control.EndScore.text}, best {Control.bestscore.text}, music muted {Control.music.GetComponent<AudioSource>().mute}, missed tile {string.Join(" ", missed.triggers)}");
            // BuildMain makes a single SpriteRenderer, so index 0 is the background.
            Console.WriteLine($"  colours: tile {missed.GetComponent<Image>().color}, text {score.color}, shadow {score.GetComponent<Shadow>().effectColor}, background {Object.FindObjectsOfType<SpriteRenderer>()[0].color}");
        }
        Control.moresongs();
    }

    public static void LoadMain(int themeID)
    {
        // The builder captures themeID, so every later reload of "Main" builds with the same
        // theme. Load clears the old objects and pending calls before it runs the builder.
        Engine.Scenes["Main"] = () => BuildMain(themeID);
        Engine.Load("Main");
    }

    // A press starts the round; the player taps a tile a frame until the taps are done; the round ends with the end screen.
    public static void PlayRound(int taps)
    {
        // Only this first frame reports the mouse button as pressed.
        Engine.Frame(true);
        // The loop ends only when the end screen is active. Taps that are left over when that
        // happens are dropped, and with 0 taps the player never taps.
        while (!Control.deathcanvas.activeSelf)
        {
            // A frame with no tile that can be tapped doesn't use up a tap.
            if (taps > 0 && TapLowestTile())
                taps--;
            Engine.Frame();
        }
    }

    // The lowest tile on screen (within 5 units of the camera) that takes a tap.
    public static bool TapLowestTile()
    {
        float y = Camera.main.transform.position.y;
        // A tile qualifies only while both its Button is interactable and its Image is a raycast
        // target. Lowest means the smallest world y. For example, with the camera at y 0 and tiles
        // at -3.7, -1.2 and 6.3, the last one is outside the window and the one at -3.7 is tapped.
        GoUpTile tile = Object.FindObjectsOfType<GoUpTile>()
            .Where(t => t.GetComponent<Button>().interactable && t.GetComponent<Image>().raycastTarget && Math.Abs(t.transform.position.y - y) < 5)
            .OrderBy(t => t.transform.position.y).FirstOrDefault();
        // The code calls isPressed directly, in place of a click. With no tile, nothing is called
        // and false is returned.
        tile?.isPressed();
        return tile != null;
    }

    static void BuildMain(int themeID)
    {
        GameObject camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        camera.AddComponent<ThemeControl>().ThemeID = themeID;
        // 356.79 UI units are 2.5 world units.
        GameObject canvas = Make("Canvas", null);
        // A UI offset of 356.79 times 2.5/356.79 gives 2.5 world units. The heights below are
        // exactly 356.79 apart (-534, -177.21, 179.58), so the starting tiles sit one 2.5-unit
        // step apart.
        canvas.transform.localScale = new Vector3(2.5f / 356.79f, 2.5f / 356.79f, 1);

        // This is the prefab tile. Engine.Remove takes it out of the scene so it is never found or
        // updated, but Instantiate and Control.tile still copy it.
        GameObject tile = Make("Tile", null);
        tile.AddComponent<Image>();
        tile.AddComponent<ThemeImage>().ThemeColors = new[] { new Color(0, 0, 0, 1), new Color(0.4f, 0.2f, 0.6f, 1) };
        tile.AddComponent<Button>();
        tile.AddComponent<Animator>();
        GameObject diepoint = Make("DiePoint", tile);
        // Under the scaled canvas, 178 UI units place DiePoint about 1.25 world units above its
        // tile.
        diepoint.transform.localPosition = new Vector3(0, 178, 0);
        // diepoint points at the prefab's own child. Instantiate maps that reference to each
        // copy's DiePoint.
        tile.AddComponent<GoUpTile>().diepoint = diepoint;
        Engine.Remove(tile);
        float[] lanes = { -270, -90, 90, 270 };
        float[] heights = { -534f, -177.21f, 179.58f };
        // lanes[2 - i] puts the tiles at x 90, -90 and -270 from bottom to top, so each one is in
        // another lane. Instantiate places the copy at the root, where world and local are the
        // same. SetParent with false keeps those values, so they become canvas-local UI units.
        for (int i = 0; i < 3; i++)
            Object.Instantiate(tile, new Vector3(lanes[2 - i], heights[i], 0), new Quaternion()).transform.SetParent(canvas.transform, false);

        GameObject score = Make("Score", canvas);
        score.AddComponent<Text>();
        score.AddComponent<ThemeText>().ThemeColors = new[] { new Color(0, 0, 0, 1), new Color(1, 1, 0, 1) };
        score.AddComponent<Shadow>();
        score.AddComponent<ThemeShadow>().ThemeColors = new[] { new Color(0.5f, 0.5f, 0.5f, 1), new Color(0, 0, 0, 1) };
        GameObject background = Make("Background", null);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<ThemeSprites>().ThemeColors = new[] { new Color(1, 1, 1, 1), new Color(0.1f, 0.1f, 0.3f, 1) };

        GameObject control = Make("GameControl", null);
        control.AddComponent<AudioSource>();
        Control = control.AddComponent<PianoTilesControl>();
        Control.deathcanvas = Make("EndScreen", canvas);
        Control.EndScore = Make("EndScore", Control.deathcanvas).AddComponent<Text>();
        Control.bestscore = Make("BestScore", Control.deathcanvas).AddComponent<Text>();
        Control.scoretext = score.GetComponent<Text>();
        Control.Canvasm = canvas;
        Control.tile = tile;
        // This shares the array that placed the starting tiles, so spawned tiles use the same four
        // x values.
        Control.positions = lanes;
        Control.music = Make("Music", null);
        Control.music.AddComponent<AudioSource>();
        Control.starttext = Make("StartText", canvas);
        Control.starttext.AddComponent<Animator>();
        Control.deathsound = new AudioClip();
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        // A null parent leaves the object at the root.
        g.transform.SetParent(parent?.transform, false);
        return g;
    }
}

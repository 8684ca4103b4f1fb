// The engine's part: builds the showroom or a level as its scene would, then plays it, one command a
// line from standard input.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code as the editor would, one GameObject per script, and returns a closure
/// that reads the live objects anew at each call.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// AddComponent runs Awake at once, so a script's Awake sees none of the fields set after its
    /// Add; Start, run by the first Engine.Frame, sees them all.
    /// </summary>
    static T Add<T>() where T : MonoBehaviour, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    static GameObject Shown(string name, bool shown)
    {
        var o = new GameObject(name);
        o.SetActive(shown);
        return o;
    }

    // Each scene returns what tells what its screen shows.
    public static Func<string> Showroom()
    {
        var p = Add<Purchase>();
        p.PlayerShow = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Vehicle" + i }).ToArray();
        // Prices line up with the sprites by index; vehicle 0 costs 0, which the tests show as
        // Free.
        p.PlayerPrice = new[] { 0, 200, 400, 800, 1600 };
        p.AdsToWatch = 3;
        // Kept as an array so the closure lists the active ones by name, in this order.
        var shown = new[] { p.BuyButton = Shown("Buy", false), p.PlayButton = Shown("Play", true), p.purchasedImg = Shown("purchased", true),
            p.BuyCanvas = Shown("BuyCanvas", false), p.NotEnough = Shown("NotEnough", false),
            p.UnlockConfirmation = Shown("UnlockConfirmation", false), p.BikesWatchVideo = Shown("BikesWatchVideo", true) };
        p.Score_Txt = Add<TextMeshProUGUI>();
        p.ScoreMenu = Add<TextMeshProUGUI>();
        p.adsWatched_txt = Add<TextMeshProUGUI>();
        p.autumnBtn = Add<Button>();
        p.winterBtn = Add<Button>();
        // Both seasons start locked; the screen reports a Button's interactable flag as unlocked.
        p.autumnBtn.interactable = p.winterBtn.interactable = false;
        p.autumnLock = Add<Image>();
        p.winterLock = Add<Image>();
        p.iapBikeImage = Add<Image>();
        var bars = new[] { p.power_br = Add<Image>(), p.weight_bar = Add<Image>(), p.grip_bar = Add<Image>(), p.nitro_bar = Add<Image>() };
        p.Sound_Touch = new AudioClip { name = "Touch" };
        Add<ConsoliAds>();
        // iapBikeImage.sprite starts null here and its name is read, so Main calls this only after
        // a frame has let the showroom set it.
        return () => $"vehicle {p.iapBikeImage.sprite.name} | price {p.Score_Txt.text} | currency {p.ScoreMenu.text} | ads watched {p.adsWatched_txt.text}"
            + $" | shown: {string.Join(" ", shown.Where(o => o.activeSelf).Select(o => o.name))} | autumn {Unlocked(p.autumnBtn)} | winter {Unlocked(p.winterBtn)}"
            + $" | bars {string.Join(" ", bars.Select(b => b.fillAmount.ToString("0.00")))}";
    }

    static string Unlocked(Button season) => season.interactable ? "unlocked" : "locked";

    // Stores the level as the menu does, then builds it.
    public static Func<string> Game(int level)
    {
        // Must come before GameController is added, because its Awake reads LevelNumber at once.
        PlayerPrefs.SetInt("LevelNumber", level);
        var controller = Add<GameController>();
        controller.dangerPanel = Shown("DangerPanel", false);
        var camera = Add<LookAt>();
        camera._startTarget = Targets(0);
        camera._endTarget = Targets(5);
        Add<LastPassenger>();
        Add<LastPassenger>();
        Add<RCC_CarControllerV3>();
        var wheel = Add<Rotation>();
        var drop = Add<RockDrop>();
        drop.rocks = Shown("Rocks", false);
        drop.timer = 5;
        var look = camera.transform;
        return () => $"camera pitch {look.eulerAngles.x:0.0} yaw {look.eulerAngles.y:0.0} | wheel {wheel.transform.eulerAngles.x:0.0}"
            + $" | danger panel shown {controller.dangerPanel.activeSelf} | rocks shown {drop.rocks.activeSelf}";
    }

    // A target for each of the three levels, each at its own place.
    static Transform[] Targets(float height) => Enumerable.Range(1, 3).Select(i =>
    {
        var t = new GameObject("Target").transform;
        t.position = new Vector3(i * 10, height, 10);
        return t;
    }).ToArray();
}

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument picks the scene; a level also needs a second argument, parsed as an
        // int.
        var screen = args[0] == "showroom" ? Scenes.Showroom() : Scenes.Game(int.Parse(args[1]));
        Engine.Frame();
        Console.WriteLine(screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // An empty line becomes one empty word, so words[0] always exists.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).DefaultIfEmpty("").ToArray();
            float number = words.Length > 1 ? float.Parse(words[1]) : 0;
            // Rebuilt for each line, and only scripts on active objects are found.
            var scripts = MonoBehaviour.FindObjectsOfType(typeof(MonoBehaviour));
            // Commands are tried in order: wait, speed and sit, then a public method declared on a
            // script's own class whose parameter count equals the extra words, each word passed as
            // an int; speed or sit with no such script falls through to that lookup.
            if (words[0] == "wait") Engine.Play(number);
            else if (words[0] == "speed" && scripts.OfType<RCC_CarControllerV3>().FirstOrDefault() is RCC_CarControllerV3 bus) bus.speed = number;
            else if (words[0] == "sit" && scripts.OfType<LastPassenger>().FirstOrDefault() is LastPassenger passenger) passenger.isSit = true;
            // A public method of a script, called as a UI Button's On Click calls it.
            else if (scripts.Select(s => (s, m: s.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)))
                .FirstOrDefault(c => c.m?.GetParameters().Length == words.Length - 1) is var (script, method) && method != null)
                method.Invoke(script, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
            else
            {
                Console.WriteLine($"Unknown command: {line}");
                continue;
            }
            // Every accepted command adds one frame before printing, so wait 1 plays Round(1 /
            // 0.02) = 50 frames plus this one.
            Engine.Frame();
            Console.WriteLine(screen());
        }
    }
}

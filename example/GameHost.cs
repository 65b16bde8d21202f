// The host's part of Unity for this game: builds each scene in code from the game's own classes, as
// the scene would hold them (art is a blank placeholder), runs the frames of the stand-in in stubs/
// and sends the player's typed input actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

public static class GameHost
{
    /// <summary>
    /// Layer numbers serve as bit positions: a mask is 1 &lt;&lt; layer, so ShipPartsLayer gives
    /// 64, DemonLayer 128 and DestroyedShipPartsLayer 256. Physics2D keeps a collider only where
    /// the mask has its object's bit set.
    /// </summary>
    public const int ShipPartsLayer = 6, DemonLayer = 7, DestroyedShipPartsLayer = 8;

    /// <summary>
    /// These are the only action names Run accepts as a line's second word. Send prefixes "On", so
    /// "Fire" calls OnFire.
    /// </summary>
    static readonly string[] Actions = { "Fire", "Move", "Upload", "Escape", "Smash" };

    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>Forgets any running game, registers the scenes and loads the named one.</summary>
    public static void Start(string scene)
    {
        // Reset runs first so that objects, coroutines and the frame count of an earlier game do
        // not carry over. The builders must be registered before Load, because its dictionary
        // lookup throws KeyNotFoundException for an unknown name.
        Engine.Reset();
        Engine.Register("Intro", BuildIntro);
        Engine.Register("GameScene", BuildGameScene);
        Engine.Register("Outro", BuildOutro);
        Engine.Load(scene);
    }

    /// <summary>Sends "On" + action to every active object, as a PlayerInput broadcasting from the scene's root.</summary>
    public static void Send(string action, Vector2 stick = default)
    {
        // This iterates over a copy because handlers may create objects, which adds to
        // Engine.objects and would break the enumeration. Objects made during the send miss this
        // action.
        foreach (var go in Engine.objects.Where(go => go.activeSelf).ToList())
        {
            // Only Move carries a stick value; the other actions get a zero vector. A handler with
            // no parameter is called without it.
            go.SendMessage("On" + action, new InputValue(stick));
        }
    }

    /// <summary>
    /// Plays lines of "SECONDS ACTION [X Y]" (SECONDS of game time since the start) from the Intro on,
    /// printing the scene loads and, once a game second, the texts and sprites that changed. Stops
    /// after the Outro's first frame, or one second after the last line.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Holds the last text printed for each TMP_Text or SpriteRenderer, so a screen print lists
        // only what has changed since.
        var shown = new Dictionary<Component, string>();
        string scene = null, line;
        float last = 0;
        bool over = false;

        // Gives game time with at most two decimals and a dot as separator, e.g. frame 125 gives
        // "2.5".
        string Now() => Time.time.ToString("0.##", CultureInfo.InvariantCulture);
        void Print(bool screen)
        {
            // The assignment inside the string records the scene just printed, so each load is
            // printed once.
            if (scene != Engine.scene) output.WriteLine($"{Now()} scene {scene = Engine.scene}");
            if (!screen) return;
            foreach (var go in Engine.objects)
            {
                foreach (var c in go.GetComponents<Component>())
                {
                    // A component that is neither kind, or a renderer without a sprite, gives null
                    // and is skipped.
                    string text = c is TMP_Text t ? t.text : (c as SpriteRenderer)?.sprite?.name;
                    // GetValueOrDefault gives null for a component not yet printed, so its first
                    // non-null text always prints.
                    if (text == null || shown.GetValueOrDefault(c) == text) continue;
                    shown[c] = text;
                    output.WriteLine($"{Now()} {go.name}: {text.Replace("\n", " / ")}");
                }
            }
        }
        // Steps whole 0.02 s frames until game time reaches seconds; the 0.001 margin absorbs
        // float error in frame × 0.02. From time 0, RunUntil(0.5) steps 25 frames. A screen print
        // comes when the frame count is a multiple of 50, i.e. once a game second, and after the
        // final frame. Returns false once the game is over, so no action is sent after that.
        bool RunUntil(float seconds)
        {
            while (!over && Time.time < seconds - 0.001f)
            {
                // This is checked before the step: the load into the Outro happens at the end of a
                // step, so the next pass sees it, runs the Outro's first frame, prints it and
                // stops.
                over = Engine.scene == "Outro";
                Engine.Step();
                Print(over || Engine.frame % 50 == 0);
            }
            return !over;
        }

        Start("Intro");
        // This prints at time 0 the Intro's scene line and its texts, before any frame runs.
        Print(true);
        while (!over && (line = input.ReadLine()) != null)
        {
            string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            Vector2 stick = default;
            // A line is either SECONDS alone, which only advances time, or SECONDS with an action;
            // Move needs exactly X and Y after it, and the other actions nothing more. "2.5 Move
            // -1 0" runs to 2.5 s, then sends OnMove with (-1, 0); "2.5 Move" and "2.5 Jump" are
            // rejected.
            bool read = float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)
                && (p.Length == 1 || Actions.Contains(p[1]) && (p[1] != "Move" ? p.Length == 2 : p.Length == 4
                    && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out stick.x)
                    && float.TryParse(p[3], NumberStyles.Float, CultureInfo.InvariantCulture, out stick.y)));
            if (!read)
            {
                // A rejected line neither advances time nor changes last.
                Console.Error.WriteLine("skipped, not SECONDS ACTION [X Y]: " + line);
                continue;
            }
            // A time already past makes RunUntil run no frames, so the action is sent at once.
            last = seconds;
            if (RunUntil(seconds) && p.Length > 1) Send(p[1], stick);
        }
        // Runs one more second after the last line. The final print is skipped when the Outro has
        // already ended the run, since its frame was printed then.
        if (RunUntil(last + 1)) Print(true);
    }

    /// <summary>
    /// The position is set before parenting, and SetParent keeps the world position, so x and y are
    /// world coordinates for children too.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        if (parent) go.transform.SetParent(parent.transform);
        return go;
    }

    static TMP_Text Text(string name) => Make(name).AddComponent<TMP_Text>();

    /// <summary>Adds a component and sets its fields by name, private ones too, as Unity's serializer does.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static void BuildIntro()
    {
        var bubble = Make("NormaBubble");
        bubble.AddComponent<AudioSource>();
        var text = Text("NormaText").gameObject;
        // Both start inactive: Engine.Load sends them no OnEnable, and Step gives their components
        // no Start or Update until something activates them.
        bubble.SetActive(false);
        text.SetActive(false);
        Add<IntroManager>(Make("IntroManager"), "normaJokeBubble", bubble, "normaJoke", text);
    }

    static void BuildGameScene()
    {
        var ship = Make("Ship");
        Add<ShipLogic>(ship);
        var parts = new List<GameObject>();
        for (int i = 0; i < 25; i++)
        {
            // Evenly on a circle of radius 4, the first on top, under the player.
            float angle = (90 + i * 360f / 25) * MathF.PI / 180;
            // Part i sits at 90 + 14.4 × i degrees, so part 0 is at (0, 4) and part 1 at about
            // (-0.99, 3.87).
            var part = Make("ShipPart" + i, 4 * MathF.Cos(angle), 4 * MathF.Sin(angle));
            part.layer = ShipPartsLayer;
            Add<CircleCollider2D>(part, "radius", 1f);
            Add<ShipPartLogic>(part);
            parts.Add(part);
        }

        var demon = Make("Demon", 0, 34);
        var demonHead = Make("DemonHead", 0, 34);
        var player = Make("Player", 0, 5.1f);
        // Part 0's collider, centre (0, 4) and radius 1, reaches up to y = 5, exactly where
        // GroundCheck sits, 0.1 below the player. Physics2D compares distance 1 with 1 + r using
        // <=, so a check of any radius r ≥ 0 there meets part 0.
        var groundCheck = Make("GroundCheck", 0, 5.0f, player).transform;
        // The masks are 64 and 256; at the start no collider is on the destroyed-parts layer, so
        // that mask matches nothing.
        LayerMask shipParts = 1 << ShipPartsLayer, destroyedShipParts = 1 << DestroyedShipPartsLayer;
        Add<PlayerMovement>(player, "rb", player.AddComponent<Rigidbody2D>(), "sr", player.AddComponent<SpriteRenderer>(),
            "groundCheck", groundCheck, "ShipPartsLayer", shipParts);
        Add<PlayerLogic>(player, "groundCheck", groundCheck, "ShipPartsLayer", shipParts,
            "DestroiedShipPartsLayer", destroyedShipParts, "DemonHead", demonHead);

        GameObject Gun(string name, float x)
        {
            var beam = Make(name + "Beam", x, 3);
            beam.AddComponent<LineRenderer>();
            beam.AddComponent<fadeouteffect>();
            var gun = Make(name, x, 3);
            // The gun's mask of 128 holds only DemonLayer, and only DemonHead is built on that
            // layer.
            Add<GunLogic>(gun, "lineRenderer", beam, "layer", (LayerMask)(1 << DemonLayer));
            return gun;
        }
        var norma = Make("Norma");
        Add<NormaLogic>(norma, "LeftGun", Gun("LeftGun", -3), "RightGun", Gun("RightGun", 3), "Target", demonHead);

        Add<DemonMovement>(demon, "minAngle", 5f, "maxAngle", 20f, "minRotationSpeed", 10f, "maxRotationSpeed", 30f, "stopTime", 1f);
        // The head's Rigidbody2D lets its contacts with ship parts, which have no body, send
        // OnCollisionEnter2D; Physics2D skips pairs where neither object has one.
        demonHead.tag = "Demon";
        demonHead.layer = DemonLayer;
        Add<CircleCollider2D>(demonHead, "radius", 1.5f);
        demonHead.AddComponent<Rigidbody2D>();
        Add<DemonHeadMovement>(demonHead, "MoveTowardsObject", ship, "TargetObject", player, "MyDemonParent", demon);
        Add<DemonFaceMovement>(Make("DemonFace", 0, 34, demonHead), "lookAtPoint", player.transform);

        Add<UIManager>(Make("HUD"), "AltitudeText", Text("Altitude"), "JumpText", Text("Jump"), "SanityText", Text("Sanity"),
            "UploadText", Text("Upload"), "Norma", norma, "Ship", ship, "Player", player);
        Add<InsanityManager>(Make("InsanityManager"), "_fullScreenFeature", new ScriptableRendererFeature(),
            "_material", new Material(), "player", player);

        var jokeBubble = Make("JokeBubble");
        var normaBubble = Make("NormaBubble");
        // Both bubbles start inactive, while the Joke and NormaText texts stay active.
        jokeBubble.SetActive(false);
        normaBubble.SetActive(false);
        Add<JokeManager>(Make("JokeManager"), "fullScreenJokeBubble", jokeBubble, "fullScreenJoke", Text("Joke").gameObject,
            "normaJokeBubble", normaBubble, "normaJoke", Text("NormaText").gameObject);

        // Part 12 sits at 262.8 degrees, about (-0.50, -3.97), near the bottom of the circle. It
        // is the only part with a SpriteRenderer, so it is the only part whose sprite Run can
        // print.
        var glowing = parts[12];
        glowing.AddComponent<SpriteRenderer>();
        var particles = Make("Particles", glowing.transform.position.x, glowing.transform.position.y, glowing);
        particles.AddComponent<ParticleSystem>();
        Add<TestTest>(glowing, "particle", particles);

        // Built last, so GameLogic comes last in Engine.objects, and its Start, FixedUpdate and
        // Update run after every other object's in each frame.
        Add<GameLogic>(Make("GameLogic"), "Ship", ship, "DemonHead", demonHead, "Norma", norma, "Player", player);
    }

    static void BuildOutro()
    {
        // Makes one Sprite per Ending member, named after it and in member order, so the sprite at
        // index k is named after the member with value k (index 3 is CRASHED), and Run prints that
        // name.
        var sprites = Enum.GetNames(typeof(Ending)).Select(name => new Sprite { name = name }).ToArray();
        var background = Make("Background");
        background.AddComponent<SpriteRenderer>();
        Add<OutroManager>(Make("OutroManager"), "sprites", sprites, "background", background, "text", Text("Text").gameObject);
    }
}

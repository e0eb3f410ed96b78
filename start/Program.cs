using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The Unity player's part: builds the menu (0) and the level (1), runs the frames on typed input.
public static class Program
{
    /// <summary>
    /// Public instance methods declared on MainMenu itself are the button names that click accepts
    /// and that the menu line prints, in the order reflection returns them.
    /// </summary>
    private static readonly MethodInfo[] Buttons = typeof(MainMenu).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        LastCheckPoint data = new LastCheckPoint();
        Engine.Start(index => Build(index, data));
        Print();
        // The loop stops at the end of input or once a frame sets Engine.quit. A quit is seen only
        // after that line's frames and its print, so later lines are never read.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null; )
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Only two-word lines get a verb. A key pair such as "w a" also has two words, so its
            // first key becomes the verb and Named looks up the second; neither matches a command,
            // and the line falls through to the key handling.
            string verb = words.Length == 2 ? words[0] : "";
            string message = verb == "enter" ? "OnTriggerEnter" : verb == "exit" ? "OnTriggerExit" : verb == "hit" ? "OnCollisionEnter" : null;
            GameObject target = verb == "" ? null : Named(words[1]);
            MyCharacterController player = Object.FindObjectOfType<MyCharacterController>();
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            MethodInfo button = Buttons.FirstOrDefault(b => verb == "click" && b.Name == words[1]);
            int frames = 1;
            Action events = null;
            if (button != null && menu)
                events = () => button.Invoke(menu, null);
            else if (message != null && target && player)
                events = () =>
                {
                    // The player receives the target's collider and the target receives the
                    // player's, one for each side of the contact; a hit passes each side a new,
                    // empty Collision instead.
                    player.gameObject.SendMessage(message, verb == "hit" ? new Collision() : target.GetComponent<Collider>());
                    target.SendMessage(message, verb == "hit" ? new Collision() : player.GetComponent<Collider>());
                };
            else if (!(verb == "wait" && int.TryParse(words[1], out frames)) && words.Except(new[] { "w", "a", "s", "d", "space" }).Any())
            {
                Console.WriteLine("unknown: " + line);
                continue;
            }
            // The axes hold for every frame of the line: "w s" cancels to 0, and "d" alone gives
            // Horizontal 1.
            Input.axes["Vertical"] = (words.Contains("w") ? 1 : 0) - (words.Contains("s") ? 1 : 0);
            Input.axes["Horizontal"] = (words.Contains("d") ? 1 : 0) - (words.Contains("a") ? 1 : 0);
            if (words.Contains("space"))
                Input.keysDown.Add(KeyCode.Space);
            for (int i = 0; i < frames && !Engine.quit; i++)
            {
                // Click and contact events run only on the first frame. Space is cleared after
                // each frame, so GetKeyDown sees it once per line.
                Engine.Frame(i == 0 ? events : null);
                Input.keysDown.Clear();
            }
            Print();
        }
    }

    /// <summary>
    /// The search covers only the current scene, because each load clears Engine.objects; the first
    /// object with that name is returned, and a missing name gives null.
    /// </summary>
    public static GameObject Named(string name) => Engine.objects.Find(o => o.name == name);

    private static void Print()
    {
        MyCharacterController player = Object.FindObjectOfType<MyCharacterController>();
        // When no active MyCharacterController exists, the buttons are listed; otherwise layer 10
        // reads as the dark form and any other layer as light.
        Console.WriteLine(!player ? "menu: " + string.Join(" ", Buttons.Select(b => b.Name))
            : $"t={Time.time:F2} pos={player.transform.position} vel={player.GetComponent<Rigidbody>().velocity} " +
              $"rage={Named("Slider").GetComponent<Slider>().value} inRage={Object.FindObjectOfType<GameManager>().playerIsInRage} form={(player.gameObject.layer == 10 ? "dark" : "light")} " +
              $"win={Named("Win").activeSelf} lose={Named("Lose").activeSelf}");
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates even under a
    /// parent.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    // Adds a component and sets its fields by name, as Unity's serializer would.
    private static T Add<T>(GameObject owner, params object[] fields) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        // Arguments come in pairs of name and value and may name private fields. A name that
        // matches no field of T makes GetField return null, and the call then throws.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    // A box collider and a mesh renderer with blank art.
    private static GameObject Solid(string name, float x, float y, float z, float width, float height, string tag = null)
    {
        GameObject solid = Make(name, x, y, z);
        solid.tag = tag;
        Add<Collider>(solid, "size", new Vector3(width, height, width));
        Add<MeshRenderer>(solid);
        return solid;
    }

    private static Material Blank(string name) => new Material { name = name };

    private static void Build(int index, LastCheckPoint data)
    {
        if (index == 0)
        {
            Add<MainMenu>(Make("MainMenu"), "data", data);
            return;
        }
        // Ground is on layer 6, the only layer in the groundLayer mask 1 << 6 given below.
        Solid("Ground", 0.22f, -0.25f, -29.29f, 4, 0.5f).layer = 6;
        Add<GameManager>(Make("GameManager"));
        GameObject player = Make("Player"), win = Make("Win"), lose = Make("Lose");
        win.SetActive(false);
        lose.SetActive(false);
        Add<Rigidbody>(player);
        Add<SphereCollider>(player);
        // Dark is built first, so forms[0] is the dark form and forms[1] the light one. Each form
        // hangs under its own socket, which carries the Animator, and holds an armature and a mesh
        // with a Renderer.
        GameObject[] forms = new[] { "Dark", "Light" }.Select(form =>
        {
            GameObject socket = Make(form + "Socket", parent: player), formObject = Make(form + "Form", parent: socket);
            Add<Animator>(socket);
            Make(form + "Armature", parent: formObject);
            Add<Renderer>(Make(form + "Mesh", parent: formObject));
            return formObject;
        }).ToArray();
        Add<MyCharacterController>(player, "groundLayer", new LayerMask { value = 1 << 6 }, "movementSpeed", 5f, "rotationSpeed", 5f,
            "jumpForce", 6f, "dashForce", 12f, "darkForm", forms[0], "lightForm", forms[1], "Win", win, "Lose", lose,
            "IconD", Make("IconD"), "IconL", Make("IconL"), "skyboxDark", Make("SkyboxDark"), "skyboxLight", Make("SkyboxLight"),
            "BoostVelocità", 2f, "BoostSalto", 3f, "SpawnPoint", data, "rageSlider", Add<Slider>(Make("Slider")));

        GameObject checkPoint = Solid("CheckPoint", 0.22f, 3, 10, 2, 0.5f, "CheckPoint");
        Add<CheckPoint>(checkPoint, "lockedCheckpointMaterial", Blank("CheckpointLocked"),
            "unclockedCheckpointMaterial", Blank("CheckpointUnlocked"), "meshRenderer", checkPoint.GetComponent<MeshRenderer>());
        Add<EndPortal>(Solid("EndPortal", 0.22f, 3, 40, 2, 3, "CheckPoint"));
        Solid("DeathPlane", 0, -20, 0, 500, 1, "DeathPlane");
        GameObject platform = Solid("Platform", 0.22f, 0.2f, -27, 3, 0.5f, "Platform");
        // PointA is at the platform's start, and PointB is 10 units further along x.
        Add<MovablePlatform>(platform, "moveSpeed", 2f, "SynchroCollider", platform.GetComponent<Collider>(),
            "PointA", Make("PointA", 0.22f, 0.2f, -27), "PointB", Make("PointB", 10.22f, 0.2f, -27));
        GameObject falling = Solid("FallingPlatform", 0.22f, 3, 0, 3, 0.5f);
        Add<FallingPortal>(falling, "startMaterial", Blank("FallingStart"), "brokenMaterial", Blank("FallingBroken"),
            "fallingTime", 1.5f, "meshRenderer", falling.GetComponent<MeshRenderer>(), "rb", Add<Rigidbody>(falling, "useGravity", false));
        foreach (string form in new[] { "Dark", "Light" })
        {
            GameObject portal = Solid(form + "Portal", form == "Dark" ? -2 : 2, 3, 20, 2, 3);
            Add<Portal>(portal, "isADarkPortal", form == "Dark", "DarkPortalMaterial", Blank("DarkPortal"),
                "LightPortalMaterial", Blank("LightPortal"), "meshRenderer", portal.GetComponent<MeshRenderer>());
        }
    }
}

// The start, doing the Unity host's part: builds the scenes, prefabs and assets in code, then runs
// frames on lines read from standard input until their end or until the game quits.
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Commands from standard input drive the game until quit, and each command is handled apart. Boot
/// builds the templates and the menu. Execute then changes input, presses menu buttons, or runs
/// frames through Engine and prints the live hierarchy.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Boot();
        string line;
        // The quit flag is checked before each read, so no line is consumed once a frame has
        // called Application.Quit.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line, Console.Out);
            }
            catch (Exception e)
            {
                // An error from one line is printed after a question mark and the loop goes on;
                // exceptions inside script messages are logged by Engine.Send and do not reach
                // here.
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    /// <summary>
    /// Resets the engine first, so it can run again, as each test does, without state from an
    /// earlier boot.
    /// </summary>
    public static void Boot()
    {
        // Numbers are then parsed and printed with a dot as decimal mark whatever the machine's
        // locale, so "run 0.02" reads the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // The mappings, guns, bullets and player are made outside any scene. The scene load below
        // drops them from Engine.Live, so no frame updates them and they serve only as templates
        // for Instantiate.
        ControllerMapping one = Mapping(InputTypes.Mouse), two = Mapping(InputTypes.PS4);
        GameObject[] guns = { Gun("Pistol", Bullet("Bullet", 1.5f, 1.5f, 300)), Gun("Blaster", Bullet("Big Bullet", 2, 0.5f, 600)) };
        GameObject player = Player();
        // Scenes are indexed in the order added: the menu is 0 and the level 1. Each load of the
        // level reuses the same captured templates.
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Deckshell", () => Level(player, one, two, guns));
        // LoadScene only marks the scene as pending, so the menu is built at once here rather than
        // after the first frame.
        SceneManager.LoadScene(0);
        SceneManager.LoadPendingScene();
    }

    // One line of input; each "run" prints the time, the scene and the live active objects.
    public static void Execute(string line, TextWriter output)
    {
        // Empty words are dropped, so extra spaces do no harm; a blank line has no first word and
        // falls to the null case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                break;
            case "press":
                // The first frame of the next run sees the press, and Input.EndFrame clears it
                // when that frame ends.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "click":
                // Button labels become MainMenu method names; any other word, such as Quit, is
                // used as the method name itself.
                string button = words[1] switch { "Play" => "LoadGame", "Credits" => "CreditsActivate", "Back" => "MenuActivate", _ => words[1] };
                // Only public methods without parameters can be called this way, on the first live
                // MainMenu. Once the level is loaded no MainMenu is live, so First throws and Main
                // prints the error.
                typeof(MainMenu).GetMethod(button).Invoke(Engine.Live.Select(g => g.GetComponent<MainMenu>()).First(m => m != null), null);
                break;
            case "run":
                // The frame count is the seconds divided by the fixed 0.02 s step, rounded. "run
                // 1" gives 50 frames, "run 1.5" 75 and "run 0.02" one. "run 0" runs no frame but
                // still prints.
                for (int i = (int) Math.Round(float.Parse(words[1]) / Time.deltaTime); i > 0 && !Application.quitCalled; i--)
                {
                    Engine.Frame();
                }

                output.WriteLine($"time {Time.time:0.00}, scene {SceneManager.activeSceneName}");
                Engine.Live.FindAll(g => g.transform.parent == null).ForEach(g => Print(g.transform, "", output));
                break;
            case null:
                break;
            default:
                throw new ArgumentException("unknown: " + line);
        }
    }

    public static ControllerMapping Mapping(InputTypes input)
    {
        return Set(new ControllerMapping { input = input }, "_horizontalAxis", "Horizontal", "_verticalAxis", "Vertical");
    }

    private static void Print(Transform transform, string indent, TextWriter output)
    {
        if (transform.gameObject.activeSelf)
        {
            Vector3 position = transform.position, up = transform.up;
            Text text = transform.GetComponent<Text>();
            // The angle is the direction of up in whole degrees, counted counter-clockwise from
            // straight up. Up (0, 1) prints 0 and (-1, 0) prints 90. For (1, 0), atan2 gives -90,
            // and adding 360 then taking the remainder prints 270.
            output.WriteLine($"{indent}{transform.gameObject.name} ({position.x:0.00}, {position.y:0.00}) "
                             + $"{(Math.Round(Mathf.Atan2(-up.x, up.y) * Mathf.Rad2Deg) + 360) % 360}{(text == null ? "" : " \"" + text.text + "\"")}");
            transform._children.ForEach(child => Print(child, indent + "  ", output));
        }
    }

    // Sets serialized fields by name, as the engine's loader does: name, value, name, value...
    private static T Set<T>(T target, params object[] fields)
    {
        // Fields come as name, value pairs; an odd count fails on the last name. GetField on the
        // runtime type does not find private fields declared in a base class.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string) fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }

        return target;
    }

    private static GameObject Make(string name, float x, float y, Transform parent, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    private static GameObject Bullet(string name, float size, float speed, float recoil)
    {
        GameObject bullet = Make(name, 0, 0, null);
        bullet.AddComponent<Rigidbody2D>();
        Box(bullet, 0.2f, 0.2f);
        BulletType type = Set(new BulletType(), "bulletSizeMod", size, "bulletSpeedMod", speed, "bulletRecoil", recoil);
        Set(bullet.AddComponent<Projectile>(), "_bulletStrength", 0.3f, "_type", type);
        return bullet;
    }

    // The shoot origin lies beyond the shooter's own collider, whichever way the gun points.
    private static GameObject Gun(string name, GameObject bullet)
    {
        // Arm Rotation is the gun's child 0 and Shoot Origin its child 1, which the tests reach as
        // GetChild(1).
        GameObject gun = Make(name, 0, 0, null);
        Set(gun.AddComponent<ProjectileController>(), "_bulletType", bullet,
            "_armRotTransform", Make("Arm Rotation", 0, 0, gun.transform).transform,
            "_shootOrigin", Make("Shoot Origin", 0, 2, gun.transform).transform);
        return gun;
    }

    private static GameObject Player()
    {
        GameObject player = Make("Player", 0, 0, null, "Player");
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 2);
        // The left arm connector is created first, so it is the player's child 0. It gets no
        // LimbConnector, unlike the five connectors below.
        Set(player.AddComponent<CharacterController>(), "_movementForce", 5f,
            "_leftArmConnector", Make("left arm connector", -0.4f, 0.2f, player.transform));
        LimbController limbs = player.AddComponent<LimbController>();
        // These connectors become children 1 to 5 in this order: head, chest, right arm, right
        // leg, left leg. Each holds one limb named after its type.
        foreach ((string field, Limbs type, float x, float y) in new[]
        {
            ("_head", Limbs.Head, 0, 0.75f), ("_chest", Limbs.Chest, 0, 0.2f), ("_rightArm", Limbs.RightArm, 0.4f, 0.2f),
            ("_rightLeg", Limbs.RightLeg, 0.2f, -0.6f), ("_leftLeg", Limbs.LeftLeg, -0.2f, -0.6f)
        })
        {
            GameObject connector = Make(type + " connector", x, y, player.transform);
            Set(limbs, field, connector.AddComponent<LimbConnector>());
            GameObject limb = Make(type.ToString(), 0, 0, connector.transform);
            limb.AddComponent<Rigidbody2D>();
            BoxCollider2D box = Box(limb, 0.4f, 0.4f);
            // The limb's box starts as a disabled trigger, so Physics2D leaves it out of every
            // contact test until something enables it.
            box.isTrigger = true;
            box.enabled = false;
            limb.AddComponent<Limb>()._limbType = (int) type;
        }

        return player;
    }

    private static void Menu()
    {
        // The menu is a dynamic body with a 2 by 2 box. The credits collider has no body and is 1
        // wide, so a contact stops the menu. The boxes first touch when the menu's centre reaches
        // 10 - 0.5 - 1 = 8.5.
        GameObject menu = Make("MainMenu", 0, 0, null);
        menu.AddComponent<Rigidbody2D>();
        Box(menu, 2, 2);
        MainMenu script = menu.AddComponent<MainMenu>();
        script.Yeehaw = Make("Yeehaw", 0, 3, menu.transform);
        script.BackArrow = Make("BackArrow", -3, -3, menu.transform);
        script.BackArrow.SetActive(false);
        Box(Make("CreditsCollider", 10, 0, null), 1, 10);
    }

    private static void Level(GameObject player, ControllerMapping one, ControllerMapping two, GameObject[] guns)
    {
        // With the camera at the origin, a mouse position maps to the world point with the same x
        // and y. The building's box, 1 high at y -3, has its top at -2.5.
        Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>();
        Text clock = Make("Clock", 0, 4.5f, null).AddComponent<Text>();
        Box(Make("Building", 0, -3, null, "Building"), 20, 1);
        Set(Make("LevelController", 0, 0, null).AddComponent<LevelController>(), "clock", clock,
            "p1Spawn", Make("P1 Spawn", -4, 0, null).transform, "p2Spawn", Make("P2 Spawn", 4, 0, null).transform,
            "_playerPrefab", player, "_playerOneMapping", one, "_playerTwoMapping", two, "guns", guns);
    }
}

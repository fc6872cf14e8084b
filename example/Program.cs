// The host's part: builds the scenes in code, runs the player loop on typed commands, prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static DialogDB.DialogOption;

public static class Program
{
    /// <summary>
    /// Runs the startup frame, then one command per input line until the game calls
    /// Application.Quit or input ends, printing the screen line that follows each command's frames.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Start()
    {
        // The builder has to be registered before the first frame, because SceneManager.Load calls
        // it with the requested index.
        SceneManager.builder = Build;
        // This only records the request; the menu is built when the next frame begins.
        SceneManager.LoadScene(0);
        // This first frame builds scene 0 and starts its behaviours, so the first command finds
        // the menu buttons ready.
        PlayerLoop.Frame();
    }

    // The commands are listed in README.md.
    public static string Command(string line)
    {
        // Empty entries are dropped, so repeated spaces are ignored. An empty line has no first
        // word, matches no case and still advances one frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (w.FirstOrDefault())
        {
            // horizontal stays set across frames until another hold changes it. Keys and the mouse
            // press are cleared at the end of each frame, so they count for one frame only.
            case "hold": Input.horizontal = float.Parse(w[1]); break;
            case "key": Input.keys.Add(Enum.Parse<KeyCode>(w[1])); break;
            case "click": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2])); Input.mouseDown = true; break;
            // The listeners run at once, before this command's frames. Only an active object can
            // be found and the first match wins, so the two Back buttons resolve to whichever
            // panel is showing.
            case "press": GameObject.Find(w[1])?.GetComponent<Button>()?.onClick.Invoke(); break;
            case "point": EventSystem.Point(GameObject.Find(w[1])); break;
            // wait 0 runs no frame and only reports the screen.
            case "wait": frames = int.Parse(w[1]); break;
        }
        // The loop stops early once the game quits, so any frames left after an exit are skipped.
        for (int i = 0; i < frames && !Application.quit; i++)
        {
            PlayerLoop.Frame();
        }
        return Screen();
    }

    /// <summary>
    /// Sums up the state on one line: the loaded scene, the hero's position, scale, facing and step
    /// count, every public static field of Motherbase, then the objects in view.
    /// </summary>
    static string Screen()
    {
        string s = "scene " + SceneManager.loaded;
        Locomotion hero = UnityEngine.Object.FindObjectOfType<Locomotion>();
        if (hero != null)
        {
            Vector3 p = hero.transform.position;
            s += $" | hero x {p.x:0.00} y {p.y:0.00} scale {hero.transform.localScale.x:0.00} facing {(hero.GetComponent<SpriteRenderer>().flipX ? "left" : "right")} steps {hero.GetComponent<AudioSource>().plays}";
        }
        // Lists print as [a,b], so current_quests shows its ids; every other field prints through
        // ToString.
        s += " | " + string.Join(" ", typeof(Motherbase).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.Name + " " + (f.GetValue(null) is List<int> l ? "[" + string.Join(",", l) + "]" : f.GetValue(null))));
        // Only active objects within 5.4 units of y 0 are listed, which hides the location layers
        // parked at y 20 and 40. Each object shows, in this order of priority, its text, its fired
        // triggers, its anchored y, or just its name.
        return s + " | " + string.Join(" ", UnityEngine.Object.scene.Where(g => g.activeInHierarchy && Math.Abs(g.transform.position.y) < 5.4f).Select(g => g.GetComponent<Text>() is Text t ? $"{g.name}:\"{t.text}\"" : g.GetComponent<Animator>()?.triggers is { Count: > 0 } a ? $"{g.name}:{string.Join(",", a)}" : g.transform is RectTransform r ? $"{g.name}@y{r.anchoredPosition.y}" : g.name));
    }

    /// <summary>
    /// Positions are world coordinates that don't follow the parent, so a child needs its own x and
    /// y. A false active flag is applied after the parent link and sends no OnEnable.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void MakeButton(string name, GameObject parent, string text, UnityAction action)
    {
        // The Button sits on the same object as its Text, so press finds it by the label's name.
        Label(name, parent, text).gameObject.AddComponent<Button>().onClick.AddListener(action);
    }

    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) where T : Component, new()
    {
        return Make(name, parent, x, y, active).AddComponent<T>();
    }

    /// <summary>
    /// Called by SceneManager.Load with the freshly loaded index, after every object not kept by
    /// DontDestroyOnLoad is gone, so each scene needs its own camera. Index 0 builds the menu and
    /// any other index builds the game level.
    /// </summary>
    static void Build(int index)
    {
        Add<Camera>("Main Camera");
        if (index == 0)
        {
            Menu menu = Add<Menu>("Menu");
            menu.main_menu = Make("MainMenu", menu.gameObject);
            // Options and credits start hidden; the buttons below call the menu methods that
            // switch panels.
            menu.options = Make("OptionsPanel", menu.gameObject, active: false);
            menu.credits = Make("CreditsPanel", menu.gameObject, active: false);
            MakeButton("NewGame", menu.main_menu, "New game", menu.NewGame);
            MakeButton("Options", menu.main_menu, "Options", menu.Options);
            MakeButton("Credits", menu.main_menu, "Credits", menu.Credits);
            MakeButton("Exit", menu.main_menu, "Exit", menu.Exit);
            Label("Authors", menu.credits, "Made by the developers");
            // Both Back buttons share a name, but only one panel is active at a time, so press
            // Back reaches the visible one.
            MakeButton("Back", menu.options, "Back", menu.Back);
            MakeButton("Back", menu.credits, "Back", menu.Back);
            return;
        }
        Locomotion hero = Add<Locomotion>("Hero", null, 0, -0.9f);
        Animator walk = hero.gameObject.AddComponent<Animator>();
        // The Animator sends Step to the hero every 25th frame while MoveMagn is above 0.1. Screen
        // reports the AudioSource's play count as steps.
        walk.clipParameter = "MoveMagn";
        walk.clipEvent = "Step";
        hero.gameObject.AddComponent<SpriteRenderer>();
        hero.gameObject.AddComponent<AudioSource>();
        // WalkByKeys expects 0.05 units a frame at full input, so ten frames give x 0.5.
        hero.multiplier = 0.05f;
        // The same radius makes an Interactable the hero's nearest target, and it ends
        // MoveToTarget.
        hero.stop_radius = 0.2f;
        hero.depth_speed = 1;
        // Both levels are built inactive. The tests expect Level0 to be shown after New game and
        // Level1 to be shown after the door.
        hero.levels = new[] { Make("Level0", active: false), Make("Level1", active: false) };
        foreach (GameObject level in hero.levels)
        {
            Room room = level.AddComponent<Room>();
            // Shared bounds for both rooms; WalkByKeys expects the hero to stop at x -6.3.
            room.min_x = -6.3f;
            room.max_x = 6.3f;
        }
        GameObject level0 = hero.levels[0];
        // Three layers at y 0, 20 and 40. Special events move them between these heights, and only
        // the layer near y 0 shows on screen.
        Make("Location0", level0);
        Make("Location0_Dialog", level0, 0, 20);
        Make("Location0_Evening", level0, 0, 40);
        Interactable guard = Add<Interactable>("Guard", level0, 3, -0.9f);
        guard.lines = new[] { 0, 1, 2, 5, 3 };
        // A 1 x 2 box centred at (3, -0.9) covers y -1.9 to 0.1, so a click at world point (3,
        // -0.5) hits it.
        guard.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        for (int i = 0; i < 2; i++)
        {
            // Door i leads to level 1 - i: the door in Level0 at x -4 opens Level1, and the door
            // at Level1's edge, x -6.3, leads back.
            Interactable door = Add<Interactable>("Door", hero.levels[i], i == 0 ? -4 : -6.3f, -0.5f);
            door.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            door.in_depth = door.door = true;
            door.location_id = 1 - i;
        }
        Markers map = Add<Markers>("Map", level0, 0, 3);
        map.markers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Marker i stands for quest i (Quest sets marker_id to id) and sits at x i - 1, y 3.
            EventStart marker = Add<EventStart>("Marker" + i, map.gameObject, i - 1, 3);
            marker.quest_id = i;
            map.markers[i] = marker.gameObject;
            // The collider is on a child MapSprite that repeats the marker's coordinates, because
            // positions don't follow the parent. A 0.5 box means a click must land within 0.25 of
            // the marker.
            Add<MapSprite>("MapSprite", marker.gameObject, i - 1, 3).gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1);
        }
        Add<Window>("Window", null, -2, 2).gameObject.AddComponent<Animator>();
        Add<SpecialEvents>("SpecialEvents");
        // Array index equals quest id, which EventStart and Book rely on when they index quests by
        // id. Quest 0 unlocks quest 1 and quest 1 unlocks quest 2. Quest 2 names itself as next,
        // but EventStart disables after it enables, so quest 2 ends unavailable.
        Add<QuestDB>("QuestDB").quests = new[]
        {
            Quest(0, "Lost key", "Find the guard's key by the window.", 1, 2, 1, 10),
            Quest(1, "Evening walk", "Walk with the guard until evening.", 2, 5, 2, 5),
            Quest(2, "Farewell", "Say goodbye to the town.", 5, 3, 2, 0),
        };
        hero.pause = Make("Pause", active: false);
        MakeButton("Continue", hero.pause, "Continue", hero.Pause);
        MakeButton("MainMenu", hero.pause, "Main menu", hero.MainMenu);
        // The end screen starts hidden; the SpecialEvents test expects it to be shown after event
        // 3.
        hero.a = Label("End", null, "The end").gameObject;
        hero.a.SetActive(false);
        // This button sits at the root, so it can still be pressed while the book is closed.
        MakeButton("Journal", null, "Journal", hero.OpenBook);
        // The book starts inactive, so its OnEnable fills the quest list each time it is
        // activated.
        Book book = Add<Book>("Book", active: false);
        hero.book = book.gameObject;
        GameObject list = Make("List", hero.book);
        book.buttons = new QuestButton[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject quest = Label("Quest" + i, list, "").gameObject;
            book.buttons[i] = quest.AddComponent<QuestButton>();
            // The Button forwards clicks to the QuestButton on the same label.
            quest.AddComponent<Button>().onClick.AddListener(book.buttons[i].OnClick);
        }
        book.quest_desc = Label("Desc", hero.book, "");
        MakeButton("Close", hero.book, "Close", book.Close);

        GameObject panel = Make("Lines");
        // AddComponent replaces the plain Transform with this RectTransform. The tests read its
        // anchoredPosition.y as 0 while speaking and as -200, the panel's height, once the dialog
        // ends.
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 200);
        LinesBackground lines = panel.AddComponent<LinesBackground>();
        lines.lines_objects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each line gets Hover as child 0 and Text as child 1. The tests read the line text
            // through GetChild(1), so this order matters.
            GameObject line = lines.lines_objects[i] = Make("Line" + i, panel);
            LineButton button = line.AddComponent<LineButton>();
            button.hover_object = Make("Hover", line, active: false);
            Label("Text", line, "");
            line.AddComponent<Button>().onClick.AddListener(button.OnClick);
        }
        // The object is taken out of the scene, so it acts as a prefab: FindObjectOfType can't see
        // it and a scene load doesn't remove it.
        lines.bd = new GameObject("DialogDB");
        UnityEngine.Object.scene.Remove(lines.bd);
        lines.bd.AddComponent<DialogDB>().lines = new[]
        {
            Line("Hello.", true, none, 0, 4, 6, 7, 3),
            Line("Any work for me?", true, take_quest, 0),
            Line("Shall we take a walk?", false, take_quest, 1),
            Line("Bye.", true, exit_dialog, 0),
            Line("Nice weather.", true, none, 0, 3),
            Line("I must leave town.", false, take_quest, 2),
            Line("What is this place?", true, none, 0, 3),
            Line("Who are you?", true, none, 0, 3),
        };
    }

    // Enables `line` and quest `next`, disables `taken` and itself, launches event id + 1.
    static QuestDB.Quest Quest(int id, string name, string desc, int taken, int line, int next, int money)
    {
        return new QuestDB.Quest
        {
            id = id, name = name, desc = desc, avialable = id == 0, marker_id = id, money_bonus = money, karma_bonus = 1, time_cost = 2,
            enable_lines = new[] { line }, disable_lines = new[] { taken }, enable_quests = new[] { next }, disable_quests = new[] { id },
            trigger_special_event = true, event_id = id + 1,
        };
    }

    /// <summary>
    /// A line with no follow-ups gets an empty array, not null, so LineButton's Length check holds.
    /// Every line is white.
    /// </summary>
    static DialogDB.Line Line(string text, bool active, DialogDB.DialogOption options, int quest_id, params int[] next_lines)
    {
        return new DialogDB.Line { text = text, color = new Color(1, 1, 1), active = active, options = options, quest_id = quest_id, next_lines = next_lines };
    }
}

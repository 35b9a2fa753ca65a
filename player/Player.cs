// The start: does the engine's part of running the game and no more. It makes each scene's objects,
// binds their Buttons and inspector fields as the editor would, passes the commands it reads on as
// clicks and typing, and prints the screen.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main reads one command per line and hands it to Run, then prints Screen after every command.
/// Scene objects are never made by Run itself: the static constructor hooks sceneLoaded, so each
/// LoadScene call comes back through Build. Build makes the scene's tree and binds it, and this
/// happens before the engine runs any Start.
/// </summary>
public static class Player
{
    /// <summary>
    /// Holds the input fields that Field makes, each with the validator it types through. Run
    /// accepts "type" only for objects that are keys here, and Sample clears it before registering
    /// its two new fields.
    /// </summary>
    private static readonly Dictionary<GameObject, TMP_InputValidator> validators = new Dictionary<GameObject, TMP_InputValidator>();

    /// <summary>
    /// Runs before the first use of Player, whether that is Main or a test's Run. This puts the
    /// hook in place before the first "load". LoadScene raises sceneLoaded after the old roots are
    /// destroyed and the new scene is made active, so Build's objects land in the new scene, and
    /// each Start already finds them.
    /// </summary>
    static Player()
    {
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    public static void Main()
    {
        // Application.Quit only raises quitting, so this flag is the only thing that ends the loop
        // after an exit button.
        bool quit = false;
        Application.quitting += () => quit = true;
        // The first pass behaves as if "load Menu" had been typed, so the first printed screen is
        // the menu.
        string line = "load Menu";
        while (line != null)
        {
            // A failing command, such as "pick" with a non-number or an exception from a game
            // script, is written to standard error, and the loop goes on, still printing the
            // screen.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            Console.WriteLine(Screen());
            // Quit is checked only after the screen is printed, so the last screen still shows. A
            // null from ReadLine at end of input also ends the loop.
            line = quit ? null : Console.ReadLine();
        }
    }

    /// <summary>
    /// click PATH, load SCENE, type PATH TEXT or pick PATH N.
    /// </summary>
    public static void Run(string command)
    {
        // The split allows at most three words, so typed text keeps its spaces. For example, "type
        // PhoneField 555 123" gives the text "555 123", and the space is fed to the validator like
        // any other character.
        string[] words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // GameObject.Find matches a name or a path ending in it, and only among active objects, so
        // hidden buttons cannot be clicked.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        // "load" accepts only the menu, the sample, or a key of SceneName2Id, and every other name
        // falls through to the help line. "click" needs exactly two words and a Button on the
        // target. "pick" writes the dropdown value directly.
        if (words.Length > 1 && words[0] == "load" && (words[1] == "Menu" || words[1] == "TMP_Sample" || Global.SceneName2Id.ContainsKey(words[1])))
            SceneManager.LoadScene(words[1]);
        else if (words.Length == 2 && words[0] == "click" && target?.GetComponent<Button>() != null)
            target.GetComponent<Button>().onClick.Invoke();
        else if (words.Length == 3 && words[0] == "type" && target != null && validators.ContainsKey(target))
            Type(target, words[2]);
        else if (words.Length == 3 && words[0] == "pick" && target?.GetComponent<TMP_Dropdown>() != null)
            target.GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
        else
            Console.WriteLine("? " + command + " (click PATH, load SCENE, type PATH TEXT, pick PATH N; PATH names an active object that takes it)");
    }

    /// <summary>
    /// The active objects as an indented tree: [clickable], ": text", "= value", and ♪ while a sound plays.
    /// </summary>
    public static string Screen()
    {
        // The header uses the active scene's name, and the tree below it lists the active scene's
        // roots first, then the objects kept across scenes, such as the in-game menu.
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (string scene in new[] { SceneManager.GetActiveScene().name, "DontDestroyOnLoad" })
        {
            foreach (GameObject root in SceneManager.GetSceneByName(scene).GetRootGameObjects())
            {
                Print(root, "", screen);
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// An inactive object is skipped together with its whole subtree, because its children are
    /// never visited. A printed line looks like "  SelfValue: 10" or "  [StartBtn] ♪", with
    /// brackets marking anything that has a Button.
    /// </summary>
    private static void Print(GameObject o, string indent, StringBuilder screen)
    {
        if (!o.activeInHierarchy)
            return;
        screen.Append(indent + (o.GetComponent<Button>() != null ? "[" + o.name + "]" : o.name));
        if (o.GetComponent<Text>() != null)
            screen.Append(": " + o.GetComponent<Text>().text);
        if (o.GetComponent<TextMeshProUGUI>() != null)
            screen.Append(": " + o.GetComponent<TextMeshProUGUI>().text);
        if (o.GetComponent<Slider>() != null)
            screen.Append(" = " + o.GetComponent<Slider>().value);
        if (o.GetComponent<TMP_Dropdown>() != null)
            screen.Append(" = " + o.GetComponent<TMP_Dropdown>().value);
        if (o.GetComponent<AudioSource>()?.isPlaying == true)
            screen.Append(" ♪");
        screen.AppendLine();
        // Each level of depth adds two spaces of indent.
        foreach (Transform child in o.transform)
        {
            Print(child.gameObject, indent + "  ", screen);
        }
    }

    /// <summary>
    /// Types one character at a time into an input field through its validator.
    /// </summary>
    private static void Type(GameObject field, string text)
    {
        // Each character is validated with the caret at the end of the current text. The validator
        // may rewrite the whole string, and its returned character is ignored. The tests expect
        // "4a2" typed into DigitField to show "42".
        TextMeshProUGUI shown = field.GetComponent<TextMeshProUGUI>();
        foreach (char ch in text)
        {
            string current = shown.text;
            int pos = current.Length;
            validators[field].Validate(ref current, ref pos, ch);
            shown.text = current;
        }
    }

    /// <summary>
    /// Any name other than Menu or TMP_Sample is treated as a room, and Room throws for a name
    /// missing from SceneName2Id. Run only loads known names.
    /// </summary>
    private static void Build(string scene)
    {
        if (scene == "Menu")
            Menu();
        else if (scene == "TMP_Sample")
            Sample();
        else
            Room(scene);
    }

    /// <summary>
    /// The in-game menu prefab is loaded and bound here, then handed to DontDestroyMenu, which
    /// StartBtn calls with the bedroom scene. Each of the three buttons gets an AudioSource, which
    /// is what Print's ♪ reads.
    /// </summary>
    private static void Menu()
    {
        GameObject canvas = new GameObject("Canvas");
        DontDestroyMenu menu = canvas.AddComponent<DontDestroyMenu>();
        menu.Menu = CanvasMenu();
        ButtonManager buttons = canvas.AddComponent<ButtonManager>();
        Child(canvas, "StartBtn", () => menu.btn("Scene03_主角卧室")).AddComponent<AudioSource>();
        Child(canvas, "MakerBtn", buttons.onClickMaker).AddComponent<AudioSource>();
        Child(canvas, "ExitBtn", buttons.onClickQuit).AddComponent<AudioSource>();
    }

    /// <summary>
    /// The in-game menu prefab with its buttons bound; the album icon also refreshes each
    /// relative's slider and count.
    /// </summary>
    private static GameObject CanvasMenu()
    {
        // Each Load builds a new tree that belongs to no scene. Listeners bound on it now are
        // re-pointed at the copies' components when Instantiate copies it.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Canvas_Menu");
        UIButtonManager ui = prefab.GetComponent<UIButtonManager>();
        // Transform.Find also reaches inactive objects, so buttons inside panels that start hidden
        // still get bound.
        prefab.transform.Find("TimeoutBG").GetComponent<Button>().onClick.AddListener(ui.onClickTimeOut);
        prefab.transform.Find("StopSetting/Stop/ContinueBtn").GetComponent<Button>().onClick.AddListener(ui.onClickContinue);
        prefab.transform.Find("StopSetting/Stop/ExitBtn").GetComponent<Button>().onClick.AddListener(ui.onClickQuit);
        UnityEvent album = prefab.transform.Find("AlbumIcon").GetComponent<Button>().onClick;
        album.AddListener(ui.onClickAlbumIcon);
        // Entry 0 of FigureName gets no album row. Each relative i has an object "Album/<name>"
        // with a Slider child and a Count child.
        for (int i = 1; i < Global.FigureName.Length; i++)
        {
            Transform relative = prefab.transform.Find("Album/" + Global.FigureName[i]);
            Slider slider = relative.Find("Slider").GetComponent<Slider>();
            // The range is set before any value is written. With the default 0..1, an appreciation
            // of 5 would be clamped to 1, but here it stays 5.
            slider.minValue = -10;
            slider.maxValue = 10;
            // These listeners are added after onClickAlbumIcon, so on each click they run after
            // it, in relative order. Relative 3, for example, gets "onslider3" on its slider and
            // "oncount3" on its count.
            album.AddListener(Method(slider, "onslider" + i));
            album.AddListener(Method(relative.Find("Count"), "oncount" + i));
        }
        return prefab;
    }

    private static UnityAction Method(Component on, string name)
    {
        // Binds the parameterless method of that name on the AlbumButtonManager of the component's
        // object. CreateDelegate throws if no such method can be bound.
        return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), on.GetComponent<AlbumButtonManager>(), name);
    }

    /// <summary>
    /// A room: its ProcessManager, the parents its script looks for, the two scores, and an arrow
    /// to each other room (the bedroom has only ArrowU, to the entrance).
    /// </summary>
    private static void Room(string scene)
    {
        // The id picks the script type. Id 1 gives "ProcessManager" and id 4 gives
        // "ProcessManager_4", looked up in the assembly that defines ProcessManager. The script is
        // added before ButtonManager, so its Start runs first.
        int id = Global.SceneName2Id[scene];
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent(typeof(ProcessManager).Assembly.GetType(id == 1 ? "ProcessManager" : "ProcessManager_" + id));
        ButtonManager buttons = canvas.AddComponent<ButtonManager>();
        Child(canvas, "Figures");
        Child(canvas, "Signs");
        Child(canvas, "DialogueSections");
        Score(canvas, "SelfGratification", "SelfValue");
        Score(canvas, "FamilyEvaluation", "FamilyValue");
        GameObject arrows = Child(canvas, "Arrows");
        // The bedroom (id 3) gets a single arrow named "ArrowU", aimed at the entrance. Every
        // other room gets an arrow named after each other room. The foreach variable is captured
        // fresh on each pass, so each arrow loads its own room.
        foreach (string room in Global.SceneName2Id.Keys)
        {
            if (id == 3 ? room == "Scene01_玄关" : room != scene)
                Child(arrows, id == 3 ? "ArrowU" : room, () => buttons.onClick(room));
        }
    }

    /// <summary>
    /// Both scores range from 0 to 20 and start at 10, with the maximum set before the value so
    /// that 10 is not clamped to 1. The text starts as "10" to match.
    /// </summary>
    private static void Score(GameObject canvas, string name, string valueName)
    {
        GameObject score = Child(canvas, name);
        Slider slider = Child(score, "Slider").AddComponent<Slider>();
        slider.maxValue = 20;
        slider.value = 10;
        Child(score, valueName).AddComponent<Text>().text = "10";
    }

    private static void Sample()
    {
        // Without this, fields from an earlier load of the sample would stay registered.
        validators.Clear();
        GameObject canvas = new GameObject("Canvas");
        DropdownSample sample = canvas.AddComponent<DropdownSample>();
        // Set fills the script's private fields as the inspector would, before Start runs.
        Set(sample, "text", Child(canvas, "Text").AddComponent<TextMeshProUGUI>());
        Set(sample, "dropdownWithoutPlaceholder", Child(canvas, "DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Child(canvas, "DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // -1 leaves this dropdown with no selection, while the other keeps 0. Before any pick, the
        // test expects the button to ask for a selection.
        withPlaceholder.value = -1;
        Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        Child(canvas, "Button", sample.OnButtonClick);
        Field(canvas, "DigitField", new TMP_DigitValidator());
        Field(canvas, "PhoneField", new TMP_PhoneNumberValidator());
    }

    /// <summary>
    /// The text starts as an empty string because Type reads its Length before the first character.
    /// </summary>
    private static void Field(GameObject canvas, string name, TMP_InputValidator validator)
    {
        GameObject field = Child(canvas, name);
        field.AddComponent<TextMeshProUGUI>().text = "";
        validators[field] = validator;
    }

    private static void Set(object script, string field, object value)
    {
        // Only non-public instance fields are searched. An unknown name gives a null FieldInfo,
        // and SetValue then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    /// <summary>
    /// The object is made in the active scene, then SetParent takes it out of the roots. A Button
    /// is added only when a click is given, so only those children print in brackets and accept
    /// "click".
    /// </summary>
    private static GameObject Child(GameObject parent, string name, UnityAction click = null)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        if (click != null)
            child.AddComponent<Button>().onClick.AddListener(click);
        return child;
    }
}

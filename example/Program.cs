// The start: does Unity's part for the game's scripts, through the engine stand-in. It builds the scenes
// MainMenu and GameLevel in code, as Unity would load them, starts in MainMenu and runs a command a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
    /// <summary>
    /// Printed by the default case, so any unknown word, unparsable key or number, missing method
    /// or failed set answers with this line.
    /// </summary>
    const string Help = "commands: click NAME | key Escape | call METHOD | wait SECONDS | set CLASS.FIELD [VALUE] | load SCENE | show";

    /// <summary>
    /// Prints what the start printed, then runs one line at a time until input ends or a command
    /// sets Engine.quit; each line's output is written right after it runs.
    /// </summary>
    public static void Main() {
        Start();
        Console.Write(Printed());
        string line;
        // Engine.quit is checked before reading, so once QuitYes has quit, no further line is
        // read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    /// <summary>
    /// Scenes must be registered before Load, which builds MainMenu from its entry.
    /// </summary>
    public static void Start() {
        Engine.Reset();
        Engine.scenes["MainMenu"] = MainMenu;
        // The three level names share one builder, so next or skip into worlds 2 and 3 build the
        // same objects under another scene name.
        Engine.scenes["GameLevel"] = Engine.scenes["GameLevel2"] = Engine.scenes["GameLevel3"] = GameLevel;
        Engine.Load("MainMenu");
    }

    // Runs one command and answers with what it printed.
    public static string Run(string line) {
        // Splitting into at most two parts keeps the rest as one argument: "set
        // Save_score.current_score 200" gives "set" and "Save_score.current_score 200", which Set
        // splits again.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0]) {
            case "click":
                Engine.click = arg;
                Engine.Frame();
                break;
            // When the key name doesn't parse, the guard fails and the switch falls to default.
            case "key" when Enum.TryParse(arg, out KeyCode key):
                Engine.key = key;
                Engine.Frame();
                break;
            case "call":
                // Takes the first behaviour whose own type declares a public, parameterless
                // instance method of that name; DeclaredOnly skips inherited ones such as
                // MonoBehaviour's.
                MonoBehaviour script = Engine.Behaviours().FirstOrDefault(b => b.GetType().GetMethod(arg, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null);
                if (script == null)
                    goto default;
                Engine.Send(script, arg);
                Engine.Frame();
                break;
            case "wait" when float.TryParse(arg, out float seconds):
                // Runs ceiling(seconds / deltaTime) frames, so a part of a step still costs a
                // whole frame, and zero or negative seconds run none.
                for (int frame = 0; frame < Math.Ceiling(seconds / Time.deltaTime); frame++)
                    Engine.Frame();
                break;
            case "set":
                if (!Set(arg.Split(' ', 2)))
                    goto default;
                break;
            case "load":
                // Goes through LoadScreen, so curLevel follows; the empty action logs no
                // advertisement.
                LoadScreen.LoadLevel(arg, string.Empty);
                Engine.Frame();
                break;
            case "show":
                // Objects first, from the roots down, then every pref sorted by key so the listing
                // comes out in a fixed order.
                Show(null, "");
                foreach (var pref in Engine.prefs.OrderBy(p => p.Key))
                    Engine.Print(pref.Key + " = " + pref.Value);
                break;
            default:
                Engine.Print(Help);
                break;
        }
        return Printed();
    }

    public static string Printed() {
        // Each log line ends with a newline; clearing the log afterwards means the next call
        // returns only newer lines.
        string printed = string.Concat(Engine.log.Select(l => l + Environment.NewLine));
        Engine.log.Clear();
        return printed;
    }

    // CLASS.FIELD [VALUE]: a field of the scene's component of that class, or a static one, as the
    // inspector would set it; it prints the field's value.
    static bool Set(string[] words) {
        // Exactly one dot is allowed: "World.world" passes, "world" or "a.b.c" fail.
        string[] name = words[0].Split('.');
        if (name.Length != 2)
            return false;
        // Matches the component's class name exactly; for a class with no component in the scene,
        // such as World, target stays null.
        MonoBehaviour target = Engine.Behaviours().FirstOrDefault(b => b.GetType().Name == name[0]);
        // With no component, the type is looked up in the assembly holding World; GetField without
        // flags finds public fields, static or instance, and a null target is what reflection
        // takes for a static one.
        FieldInfo field = (target?.GetType() ?? typeof(World).Assembly.GetType(name[0]))?.GetField(name[1]);
        if (field == null)
            return false;
        if (words.Length > 1)
            field.SetValue(target, Convert.ChangeType(words[1], field.FieldType));
        // Printed with or without a value, so "set CLASS.FIELD" alone reads the field.
        Engine.Print(words[0] + " = " + field.GetValue(target));
        return true;
    }

    // Each active object with its label's text, texture's alpha or sprite's width.
    static void Show(Transform parent, string indent) {
        // Only active objects are listed and the walk doesn't descend into inactive ones, so a
        // hidden object hides its whole subtree.
        foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == parent && o.activeSelf)) {
            UILabel label = o.GetComponent<UILabel>();
            UITexture texture = o.GetComponent<UITexture>();
            UISprite sprite = o.GetComponent<UISprite>();
            // A sprite wins over a texture, and a texture over a label, when an object has more
            // than one.
            string seen = sprite != null ? " width " + sprite.width : texture != null ? " alpha " + texture.color.a : label != null ? " \"" + label.text + "\"" : "";
            Engine.Print(indent + o.name + seen);
            Show(o.transform, indent + "  ");
        }
    }

    /// <summary>
    /// Passing active false builds an object hidden from the start, as HouseAds and AYS are.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true) {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static void Buttons(GameObject parent, params string[] names) {
        foreach (string name in names)
            Obj(name, parent);
    }

    static void Cameras() {
        Add<Camera>("Main Camera");
        Add<Camera>("UICamera");
    }

    /// <summary>
    /// Builds the menu's objects and fills menu_script's fields with them.
    /// </summary>
    static void MainMenu() {
        Cameras();
        menu_script menu = Add<menu_script>("Menu");
        menu.saves = Add<Save_score>("Saves");
        menu.ClickSound = new AudioClip { name = "click" };
        menu.TransitionSound = new AudioClip { name = "transition" };
        menu.SettingsMenu = Obj("SettingsMenu");
        // Each mark is a textured child of its settings toggle; the tests read the texture's alpha
        // to tell on from off.
        menu.S1 = Add<UITexture>("S1", Obj("QualityButton", menu.SettingsMenu)).gameObject;
        menu.S2 = Add<UITexture>("S2", Obj("MuteSound", menu.SettingsMenu)).gameObject;
        menu.S3 = Add<UITexture>("S3", Obj("MuteMusic", menu.SettingsMenu)).gameObject;
        menu.QuitMenu = Obj("QuitMenu");
        Buttons(menu.QuitMenu, "QuitNo", "QuitYes");
        // Built hidden; the menu is expected to show it two seconds after start.
        menu.HouseAds = Obj("HouseAds", null, false);
        Add<UILabel>("MoneyLabel");
        Buttons(null, "FirstLogin", "sound_btn", "play_btn", "more_btn", "Settings_Btn", "Like_btn", "BackButton", "Shop_btn");
    }

    static void GameLevel() {
        Cameras();
        GameObject root = Obj("UI Root");
        HUD_CameraScript camera = root.AddComponent<HUD_CameraScript>();
        camera.ClickSound = new AudioClip { name = "click" };
        camera.BuySound = new AudioClip { name = "buy" };
        camera.POPSound = new AudioClip { name = "pop" };
        // Three separate sources on the root, one per sound.
        camera.ClickSoundSource = root.AddComponent<AudioSource>();
        camera.BuySoundSource = root.AddComponent<AudioSource>();
        camera.POPSoundSource = root.AddComponent<AudioSource>();
        GameObject hud = Obj("HUD", root);
        Buttons(hud, "reset_btn");
        Obj("Wheely");
        level_complete level = Add<level_complete>("LevelComplete", root);
        // The Save_score object sits at top level; on waking it reads the saved values.
        level.saves = Add<Save_score>("Saves");
        // Built hidden, carrying houseadnew so the ad is shown once until startadonce is cleared.
        level.HouseAds = Add<houseadnew>("HouseAds", root, false).gameObject;
        // Screen buttons reuse names such as select_btn and quit_btn across several screens.
        Buttons(Obj("NGUI_GameCompleteScreen", root), "select_btn", "more_btn", "quit_btn");
        Buttons(Obj("NGUI_LevelFinishedScreen", root), "select_btn", "customize_btn", "next_btn", "replay_btn", "more_btn", "quit_btn");
        Buttons(Obj("NGUI_LevelFailedScreen", root), "FlashBack_btn", "Skip_btn", "select_btn", "customize_btn", "replay_btn", "more_btn", "quit_btn");
        Buttons(Obj("NGUI_FlashBack", root), "SelectFlashBack");
        Buttons(Obj("NGUI_PauseScreen", root), "quit_btn");
        foreach (string name in new[] { "SC_Damage", "SC_Flashback", "SC_GameScore", "SC_Star", "SC_Total" })
            Add<UILabel>(name, root);
        Add<GoogleScript>("GoogleGamesManager");
        Buttons(Obj("NGUI_LimitedOffer", root), "LimitedBG", "LimitedQuit");
        level.AYS = Obj("AYS", root, false);
        GameObject aysbg = Obj("aysbg", level.AYS);
        Add<UILabel>("Label1", aysbg);
        Add<UILabel>("Label2", aysbg);
        Buttons(level.AYS, "AYS_Yes", "AYS_No");
        // TempCar starts in gear 1, backwards, with full health 100 and a bar 200 wide, so
        // ChangeHealthBarWidth gives 200 * 40 / 100 = 80 at health 40.
        MainCarScript car = Add<MainCarScript>("Car");
        car.TempCar = Obj("TempCar", car.gameObject);
        car.TempCar.AddComponent<CarController>().GearMode = 1;
        ParkingSpot spot = car.TempCar.AddComponent<ParkingSpot>();
        spot.HealthAmmount = spot.HealthOriginal = 100;
        spot.HealthBar = Add<UISprite>("HealthBar", hud);
        spot.HealthBar.width = spot.HealthBarWidth = 200;
        TutorialScript tutorial = Add<TutorialScript>("NGUI_Tutorial", root);
        // Only Step1 starts active; NextTutorial hides one step and shows the next.
        tutorial.Steps = new[] { Obj("Step1", tutorial.gameObject), Obj("Step2", tutorial.gameObject, false), Obj("Step3", tutorial.gameObject, false) };
    }
}

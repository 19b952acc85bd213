// The start: does the engine's part and no more. It registers the scenes Splash, Start and Main,
// builds each one with a blank placeholder object for every public field that a script leaves to
// the scene, loads Splash, runs the frame loop on game time and reads typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using UnityEngine;

public class Player
{
    /// <summary>
    /// The local position that marks a panel as off screen. Placeholder moves the names in
    /// HiddenPanels here, and Value gives it to fields named goHidePos. Visible drops any object
    /// whose local position is exactly this, together with all its children.
    /// </summary>
    private static readonly Vector3 HidePos = new Vector3(0f, 2000f, 0f);

    // Templates: what the code takes from their copies.
    private static readonly Dictionary<string, Type[]> TemplateTable = new Dictionary<string, Type[]>
    {
        { "goPopItemPrefab", new[] { typeof(GoPopItem), typeof(BoxCollider) } },
        { "goPopSkillPrefab", new[] { typeof(GoPopSkill), typeof(UISpriteAnimation) } },
        { "goPopEffectPrefab", new[] { typeof(GoPopEffect), typeof(UISpriteAnimation) } },
        { "goPopHUDPrefab", new[] { typeof(GoPopHUD) } },
        { "numberItemPrefab", new[] { typeof(GoNumberItem), typeof(UISprite) } },
        { "goNumberPrefab", new[] { typeof(GoNumber) } },
        { "goShopDiamondPrefab", new[] { typeof(GoShopBuy) } },
        { "goShopMagicPrefab", new[] { typeof(GoShopChange) } },
        { "goShopRefreshPrefab", new[] { typeof(GoShopChange) } },
        { "goHelpBonusItemPrefab", new[] { typeof(GoHelpBonusItem) } },
        { "goHelpBonusHeaderPrefab", new Type[0] },
        { "MgtMusicPrefab", new[] { typeof(MgtMusic), typeof(AudioSource) } },
        { "MgtSoundPrefab", new[] { typeof(MgtSound) } },
        { "MgtAndroidSDKPrefab", new[] { typeof(MgtAndroidSDK) } },
        { "MgtAdPrefab", new[] { typeof(MgtAd) } },
    };

    // Companions looked up on the same object, by the component's type or by the field's name.
    private static readonly Dictionary<Type, Type> TypeCompanions = new Dictionary<Type, Type>
    {
        { typeof(GoButton), typeof(BoxCollider) },
        { typeof(GoNumber), typeof(UITable) },
        { typeof(GoMsg), typeof(UIPanel) },
        { typeof(GoStar), typeof(UISpriteAnimation) },
    };

    /// <summary>
    /// Both Placeholder and the GameObject branch of Value read this table, so a component field
    /// and a plain GameObject field with one of these names each get the extra component.
    /// </summary>
    private static readonly Dictionary<string, Type> NameCompanions = new Dictionary<string, Type>
    {
        { "button_resume", typeof(GoButtonEnable) },
        { "button_sound", typeof(GoButtonToggle) },
        { "button_sale", typeof(GoButtonSale) },
        { "texture_Ad", typeof(GoButton) },
        { "goHelpBonusContain", typeof(UIGrid) },
        { "goShopDiamondContain", typeof(UIGrid) },
        { "goShopMagicContain", typeof(UIGrid) },
        { "goShopRefreshContain", typeof(UIGrid) },
        { "trigger", typeof(BoxCollider) },
    };

    // Panels that the scene places off screen until the code shows them.
    private static readonly HashSet<string> HiddenPanels = new HashSet<string>
    {
        "goHelpContain", "goShopContain", "goSaleContain", "goBackContain", "goUseMagic", "goUseRefresh",
        "goUseRevival", "goTutorial1", "goTutorial2", "goTutorial3",
    };

    /// <summary>
    /// Show, the usage text and the quit notice are written here; Main passes the console.
    /// </summary>
    private readonly TextWriter output;
    /// <summary>
    /// Prefab copies made by Template, one per field name, so scripts with fields of the same name
    /// share one object. Scene clears it, so each scene load builds its own copies.
    /// </summary>
    private readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

    public Player(TextWriter output)
    {
        this.output = output;
        // The reset runs before the three registrations. Each registration hands Scene the view
        // type and any extra root-level scripts for that scene, e.g. Start gets GoMsg and GoStar
        // beside StartView.
        Engine.Reset();
        Engine.RegisterScene("Splash", () => Scene(typeof(SplashView)));
        Engine.RegisterScene("Start", () => Scene(typeof(StartView), typeof(GoMsg), typeof(GoStar)));
        Engine.RegisterScene("Main", () => Scene(typeof(MainView), typeof(GoMsg)));
        Application.LoadLevel("Splash");
        // One step is taken right away, so Splash has had a frame before any command is read.
        Engine.Step();
    }

    public static void Main(string[] args)
    {
        Player player = new Player(Console.Out);
        string line;
        // The quit check comes first, so no line is read after the game quits. Input also ends at
        // end of stream or at a line that trims to quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            player.Run(line);
        }
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one and a blank line does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A one-word command other than show switches on the empty string, which falls to default.
        // So every other case can read words[1]: a bare "wait" prints the usage, while "wait 2"
        // runs.
        switch (words.Length > 1 || words[0] == "show" ? words[0] : string.Empty)
        {
            case "show":
                Show();
                break;
            case "click":
                int n = 1;
                // N, when given, must parse as an integer of at least 1; "click a 0" and "click a
                // x" print the usage. Words after the third are ignored.
                if (words.Length > 2 && (!int.TryParse(words[2], out n) || n < 1)) goto default;
                Click(words[1], n);
                break;
            case "tap":
                // Both coordinates must parse as integers. An optional fourth word names the panel
                // to search; without it, Tap searches the board.
                if (words.Length > 2 && int.TryParse(words[1], out int x) && int.TryParse(words[2], out int y)) Tap(x, y, words.Length > 3 ? words[3] : null);
                else goto default;
                break;
            case "key":
                // Escape is the only key accepted. Like click and tap, the press is followed by a
                // single frame.
                if (words[1] != "escape") goto default;
                Engine.PressKey(KeyCode.Escape);
                Frame();
                break;
            case "wait":
                if (!double.TryParse(words[1], out double seconds)) goto default;
                // Frames are counted at 30 per second and rounded: "wait 0.5" gives 15 frames,
                // "wait 0.01" gives 0, and a negative time gives none. The loop stops early once
                // the game quits.
                for (int i = (int)Math.Round(seconds * 30); i > 0 && !Engine.HasQuit; i--) Frame();
                break;
            default:
                output.WriteLine("commands: show, click PATH [N], tap X Y [PANEL], key escape, wait SECONDS, quit");
                break;
        }
    }

    /// <summary>
    /// Advances the engine one step and reports a quit; Main's loop then stops reading.
    /// </summary>
    private void Frame()
    {
        Engine.Step();
        if (Engine.HasQuit) output.WriteLine("the game quit");
    }

    #region Scenes

    private void Scene(params Type[] types)
    {
        // Prefab copies from the previous scene are dropped, so the new scene's fields never point
        // at them.
        templates.Clear();
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        root.AddComponent<GoRoot>();
        // Each type becomes a child of the root named after the type, e.g. SplashView. Its fields
        // are filled recursively from there, so the whole tree is built depth first.
        foreach (Type type in types) Placeholder(root, type.Name, type);
    }

    /// <summary>
    /// Creates a child named name under parent. A hidden-panel name starts at HidePos, and
    /// texture_Ad starts inactive. The component goes through Add, so its own fields are filled
    /// before the name companion is added.
    /// </summary>
    private Component Placeholder(GameObject parent, string name, Type type)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        if (HiddenPanels.Contains(name)) go.transform.localPosition = HidePos;
        if (name == "texture_Ad") go.SetActive(false);
        Component component = Add(go, type);
        if (NameCompanions.ContainsKey(name)) Add(go, NameCompanions[name]);
        // The cast requires the type given for texture_Ad to be a UIWidget; it is sized 400 by
        // 300.
        if (name == "texture_Ad") ((UIWidget)component).SetDimensions(400, 300);
        return component;
    }

    /// <summary>
    /// Adds the component, then its type companion, then fills its fields. The companion goes
    /// through Add too, so companions can chain, and Fill leads back here through Value and
    /// Placeholder.
    /// </summary>
    private Component Add(GameObject go, Type type)
    {
        Component component = go.AddComponent(type);
        if (TypeCompanions.ContainsKey(type)) Add(go, TypeCompanions[type]);
        Fill(component);
        return component;
    }

    /// <summary>
    /// Returns the cached copy for a prefab field name, or makes a new one marked as an asset with
    /// the components listed in TemplateTable. The name must be a key there, or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    private GameObject Template(string name)
    {
        if (templates.ContainsKey(name)) return templates[name];
        GameObject go = new GameObject(name);
        Engine.MakeAsset(go);
        // The copy is cached before its components are added. A template whose script has a field
        // of the same name therefore gets this same object instead of recursing.
        templates[name] = go;
        foreach (Type type in TemplateTable[name]) Add(go, type);
        return go;
    }

    // Each public field that a script leaves to the scene gets a blank placeholder named after it.
    private void Fill(Component component)
    {
        // Only scripts deriving from GoBase, plus GoBack, are filled; library components such as
        // UISprite keep their defaults.
        if (!(component is GoBase || component is GoBack)) return;
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Public fields inherited from UnityEngine classes are skipped, so only the script's
            // own fields are set.
            if (field.DeclaringType.Namespace == "UnityEngine") continue;
            object value = Value(component, field);
            // A null from Value leaves the field as it is.
            if (value != null) field.SetValue(component, value);
        }
        // The shop's tabs hold its three lists, in the order of GoShop.Init; only the first starts in view.
        if (component is GoShop shop)
        {
            GameObject[] contents = { shop.goShopDiamondContain, shop.goShopMagicContain, shop.goShopRefreshContain };
            // Requires button_toggles to hold at least three entries; Value gives a GoShop's
            // component arrays three.
            for (int i = 0; i < contents.Length; i++) shop.button_toggles[i].content = contents[i];
            contents[1].SetActive(false);
            contents[2].SetActive(false);
        }
    }

    /// <summary>
    /// Chooses a value by field type, then by name: GameObjects, single components, AudioClip
    /// arrays, component arrays, unset strings, zero numberItem ints and two Vector3 fields.
    /// Anything else gives null and is left alone.
    /// </summary>
    private object Value(Component owner, FieldInfo field)
    {
        string name = field.Name;
        Type type = field.FieldType;
        object current = field.GetValue(owner);

        if (type == typeof(GameObject))
        {
            // A field ending in Prefab gets the scene's shared template, so two scripts'
            // goPopItemPrefab fields hold the same object.
            if (name.EndsWith("Prefab")) return Template(name);
            GameObject go = new GameObject(name);
            go.transform.parent = owner.transform;
            if (NameCompanions.ContainsKey(name)) Add(go, NameCompanions[name]);
            return go;
        }
        // A single component field becomes a filled child object named after the field.
        if (typeof(Component).IsAssignableFrom(type)) return Placeholder(owner.gameObject, name, type);
        if (type == typeof(AudioClip[]))
        {
            // A field named Sounds gets nine clips, Sounds0 to Sounds8, so indices 0 to 8 into it
            // hit a clip. Any other clip array gets one clip, named after the field plus 0.
            return Enumerable.Range(0, name == "Sounds" ? 9 : 1).Select((i) => new AudioClip { name = name + i }).ToArray();
        }
        if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()))
        {
            // The array length depends on the owner: 2 for GoHelp, 3 for GoShop and 5 for any
            // other. Each element is a child named after the field plus its index, e.g.
            // button_toggles0, with a GoButton added.
            int count = owner is GoHelp ? 2 : owner is GoShop ? 3 : 5;
            Array array = Array.CreateInstance(type.GetElementType(), count);
            for (int i = 0; i < count; i++)
            {
                Component toggle = Placeholder(owner.gameObject, name + i, type.GetElementType());
                Add(toggle.gameObject, typeof(GoButton));
                array.SetValue(toggle, i);
            }
            if (owner is GoUseMagic)
            {
                // The cast requires a GoUseMagic's component arrays to hold GoButtonToggle. The
                // selected sprite names run "1", "2" and so on, one per element.
                for (int i = 0; i < count; i++) ((GoButtonToggle)array.GetValue(i)).selectedSpriteName = (i + 1).ToString();
            }
            return array;
        }
        // Only strings the script left null are set; a field with an initializer keeps it.
        if (type == typeof(string) && current == null)
        {
            if (name == "format") return "{0}";
            // A field such as color1SpriteName gets the one character after "color", here "1". The
            // "{0}" given to format passes a formatted value through unchanged. Any other null
            // string gets its own field name.
            if (name.StartsWith("color") && name.EndsWith("SpriteName")) return name.Substring(5, 1);
            return name;
        }
        // Only ints that start with numberItem and are still zero: numberItemWidth gets 20, any
        // other gets 30.
        if (type == typeof(int) && (int)current == 0 && name.StartsWith("numberItem"))
        {
            return name == "numberItemWidth" ? 20 : 30;
        }
        if (type == typeof(Vector3))
        {
            if (name == "goHidePos") return HidePos;
            if (name == "goPopHUDPos") return new Vector3(0f, 330f, 0f);
        }
        return null;
    }

    #endregion

    #region Commands

    private static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Names joined by slashes from the top root down, e.g. UI Root/MainView/button_sound, one
        // recursion per parent.
        return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
    }

    // What a player would see: active, not in a panel off screen, not in a faded panel.
    private static IEnumerable<GameObject> Visible(GameObject go)
    {
        // The test is on the object's local position and must match HidePos exactly. A hidden
        // object ends the walk for its whole subtree, because its children are never visited.
        if (!go.activeInHierarchy || go.transform.localPosition == HidePos) yield break;
        UIPanel panel = go.GetComponent<UIPanel>();
        // A UIPanel at alpha 0 or below hides itself and everything under it.
        if (panel != null && panel.alpha <= 0f) yield break;
        yield return go;
        // A GoNumber is listed, but its children never are, so they appear neither in show nor as
        // click targets.
        if (go.GetComponent<GoNumber>() != null) yield break;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject each in Visible(child.gameObject)) yield return each;
        }
    }

    private static IEnumerable<GameObject> Visible()
    {
        // Walks every root the engine holds, each depth first with parents before children; show,
        // click and tap all use this order.
        return Engine.Roots.SelectMany(Visible);
    }

    // The visible objects whose hierarchy path ends with PATH, in show's order.
    private static IEnumerable<GameObject> Visible(string path)
    {
        // The path must match in full or as a suffix that starts at a slash, so "button_sound"
        // matches ".../button_sound" but not ".../xbutton_sound".
        return Visible().Where((each) => PathOf(each) == path || PathOf(each).EndsWith("/" + path));
    }

    private static GameObject FindVisible(string path)
    {
        return Visible(path).FirstOrDefault();
    }

    // The board's hearts on Main, null elsewhere.
    private static GameObject Board()
    {
        // Takes the first visible MainView's board field; when no MainView is visible, the result
        // is null.
        MainView main = Visible().Select((each) => each.GetComponent<MainView>()).FirstOrDefault((each) => each != null);
        return main == null ? null : main.goPopItemContain;
    }

    private void Show()
    {
        output.WriteLine("scene: " + Engine.SceneName);
        List<string> buttons = new List<string>();
        GameObject board = Board();

        foreach (GameObject go in Visible())
        {
            string path = PathOf(go);
            UILabel label = go.GetComponent<UILabel>();
            GoNumber number = go.GetComponent<GoNumber>();
            GoPopItem heart = go.GetComponent<GoPopItem>();
            GoButton button = go.GetComponent<GoButton>();
            GoButtonToggle toggle = go.GetComponent<GoButtonToggle>();
            if (label != null && label.text.Length > 0) output.WriteLine(path + ": " + label.text);
            if (number != null) output.WriteLine(path + ": " + number.Number);
            if (toggle != null) output.WriteLine(path + ": " + (toggle.ButtonToggle ? "on" : "off"));
            if (IsImage(go)) output.WriteLine(path + ": image");
            // Hearts outside the board are listed with their cells, while hearts on the board
            // appear only in the grid below.
            if (heart != null && go.transform.parent.gameObject != board) output.WriteLine(path + ": heart " + heart.Item.X + " " + heart.Item.Y);
            // A button is listed only while its collider is enabled, the same test Click applies.
            if (button != null && button.collider.enabled) buttons.Add(path);
        }
        output.WriteLine("buttons: " + string.Join(", ", buttons));

        // Board only needs MainView to be visible, so the board object's own visibility is checked
        // here again.
        if (board == null || !Visible().Contains(board)) return;
        // The grid is fixed at 9 by 9 and indexed [x, y], so it requires every heart on the board
        // to lie at 0 to 8 on both axes.
        char[,] cells = new char[9, 9];
        for (int x = 0; x < 9; x++) for (int y = 0; y < 9; y++) cells[x, y] = '.';
        // The hint's hearts, which MainView keeps flashing until the next tap.
        FieldInfo field = typeof(MainView).GetField("flashingItemList", BindingFlags.NonPublic | BindingFlags.Instance);
        // The private list is read by reflection from the MainView on the board's parent.
        List<GoPopItem> hinted = (List<GoPopItem>)field.GetValue(board.transform.parent.GetComponent<MainView>());
        List<string> flashing = new List<string>();
        foreach (Transform child in board.transform)
        {
            GoPopItem heart = child.GetComponent<GoPopItem>();
            // Inactive hearts are skipped and their cells keep '.'.
            if (heart == null || !child.gameObject.activeInHierarchy) continue;
            // The first character of the sprite name, lowered by one: a sprite named "3" prints as
            // '2'.
            cells[heart.Item.X, heart.Item.Y] = (char)(heart.sprite.spriteName[0] - 1);
            if (hinted.Contains(heart)) flashing.Add(heart.Item.X + " " + heart.Item.Y);
        }
        // Rows print from y = 8 down to 0, so row 0, the bottom row, is the last line printed.
        for (int y = 8; y >= 0; y--)
        {
            output.WriteLine(new string(Enumerable.Range(0, 9).Select((x) => cells[x, y]).ToArray()));
        }
        if (flashing.Count > 0) output.WriteLine("flashing: " + string.Join(", ", flashing));
    }

    // An image a player sees by itself: not a heart's sprite, not a part of a button.
    private static bool IsImage(GameObject go)
    {
        // Only an object with a UISprite or UITexture counts, and only when no ancestor is a
        // button or a heart.
        if (go.GetComponent<UISprite>() == null && go.GetComponent<UITexture>() == null) return false;
        for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
        {
            if (parent.GetComponent<GoButton>() != null || parent.GetComponent<GoPopItem>() != null) return false;
        }
        return true;
    }

    // The Nth (from 1) of the visible objects with that path that can be tapped, in show's order.
    private void Click(string path, int n)
    {
        // Only matches with an enabled Collider are counted, so "click PATH 2" hits the second
        // enabled match in show's order. OnClick is then sent and one frame runs.
        GameObject go = Visible(path).Where((each) => each.GetComponent<Collider>() != null && each.GetComponent<Collider>().enabled)
            .Skip(n - 1).FirstOrDefault();
        if (go == null)
        {
            output.WriteLine("nothing to click at " + path);
            return;
        }
        go.SendMessage("OnClick");
        Frame();
    }

    private void Tap(int x, int y, string panelPath)
    {
        // The lipstick's overlay takes the touch until a colour is picked.
        GameObject overlay = FindVisible("trigger");
        // While any visible object ends with the path trigger, every tap is refused, whatever the
        // coordinates.
        if (overlay != null)
        {
            output.WriteLine("the tap is taken by " + PathOf(overlay));
            return;
        }
        // Without a panel path the board is searched; with one, the first visible match of that
        // path.
        GameObject panel = panelPath == null ? Board() : FindVisible(panelPath);
        // The heart must be visible under the panel, sit at x and y and have an enabled collider.
        // The first match in show's order is tapped.
        GoPopItem heart = panel == null ? null : Visible(panel).Select((each) => each.GetComponent<GoPopItem>())
            .FirstOrDefault((each) => each != null && each.Item != null && each.Item.X == x && each.Item.Y == y && each.collider.enabled);
        if (heart == null)
        {
            output.WriteLine("no heart at " + x + " " + y);
            return;
        }
        heart.SendMessage("OnClick");
        Frame();
    }

    #endregion
}

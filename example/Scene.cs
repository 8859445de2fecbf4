// The host's part of the game: the scene and prefabs that Unity's editor would hold for the
// scripts, declared compactly. A line is "[-]path[@x,y[,w,h]]: Component ... [= text]": '-' makes
// the object inactive, @ sets its position and size, and the text after " = " is the one typed into
// its Text. ">name" starts a prefab (registered with Resources when its name is a path), ">" alone
// goes back to the scene; "." is the prefab's root. Inspector fields left empty are bound to the
// objects named like them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every object and prefab from one text in Load; Find looks objects up by the same paths
/// that Program prints.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Keyed by the text after "&gt;", as "Prefabs/Grid/Grid1" or "Gold"; Build fills it and reuses
    /// an entry when the same key comes again.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    // Objects wake in the order listed, as Unity's script execution order would be set for this
    // game: the save exists before the proxy is made, and the sounds before GameManager starts.
    const string Game = @"
SaveManager: SaveManager
AppLaunch: AppLaunch
DataManager: DataManager
UIManager: UIManager
GameView@540,960,1080,1920: Image UIGameView MediationBinder
GameView/Title/Name: Text
-GameView/Title/Login
GameView/Title/Login/Begin: Text
GameView/Title/Login/LoginText: Text = Create
GameView/Text_Level: Text
GameView/Slider_Level: Slider
GameView/Money: Text
GameView/Text_Money: Text
GameView/Collection: Text
GameView/Text_MoneyCollection: Text
GameView/Text_MPS: Text
GameView/Sec: Text
GameView/Btn_Gather: Image Button
GameView/Btn_Gather/Gather: Text
-GameView/TimerPanel
GameView/TimerPanel/Speed: Text
GameView/TimerPanel/Timer: Text
GameView/Btn_Ad_SpeedUp: Image Button
GameView/Btn_Ad_SpeedUp/SpeedUp: Text
-GameView/Btn_Ad_SpeedUp/Ad: Image
GameView/Btn_Create: Image Button
GameView/Btn_Create/CreatText: Text = Create
GameView/Btn_Create/Text: Text
-GameView/Btn_Create/Ad: Image
GameView/Btn_Create/Ad/Free: Text
-GameView/Btn_Store: Image Button
GameView/Btn_Pause: Image Button
GameView/UI_Mission: Image
GameView/UI_Mission/Mission: Text
GameView/UI_Mission/Unfinished/Text_Mission: Text
-GameView/UI_Mission/Finished
GameView/UI_Mission/Finished/MissionComplete: Text
GameView/UI_Mission/Finished/Btn_Complete: Image Button
GameView/UI_Mission/Finished/Btn_Complete/GetMission: Text
GameView/GridContent@0,-200,600,600: GridLayoutGroup ActionListener
GameView/WorkListener@0,500,1080,400: Image ActionListener
GameView/DeleteListener@400,-800,150,150: Image ActionListener
GameView/DeleteListener/Money: Text
GameView/Bg@0,-500,1080,200: ActionListener
GameView/TeachListener@0,-650,1080,100: ActionListener
GameView/ItemContent
GameView/RewardContent@0,500
GameView/GoldContent
GameView/StartPos@-300,800
GameView/EndPos@-300,900
-GameView/UI_Store
GameView/UI_Store/Bg: Image
GameView/UI_Store/Panel/Text_Money: Text
GameView/UI_Store/Panel/CreatText1: Text = Create
GameView/UI_Store/Panel/StoreContent
GameView/UI_Store/Btn_Back: Image Button
-GameView/UI_Pause
GameView/UI_Pause/Bg: Image
GameView/UI_Pause/Panel/Btn_Mute: Button
GameView/UI_Pause/Panel/Btn_Mute/Image: Image
GameView/UI_Pause/Panel/Btn_Shake: Button
GameView/UI_Pause/Panel/Btn_Shake/Image: Image
GameView/UI_Pause/Panel/Btn_Language: Image Button
GameView/UI_Pause/Panel/Btn_Language/LangueaeText: Text = Language
GameView/UI_Pause/Panel/Btn_Rank: Image Button
GameView/UI_Pause/Panel/Btn_Collect: Image Button
GameView/UI_Pause/Panel/Btn_Collect/PinglunText: Text = Rate the game
GameView/UI_Pause/Panel/PinglunText1: Text = Rate the game
GameView/UI_Pause/Btn_Back: Image Button
GameView/UI_Pause/Btn_Back/Close: Text
-GameView/UI_GetNew
GameView/UI_GetNew/Bg: Image
GameView/UI_GetNew/Get/GetNew: Text
GameView/UI_GetNew/Get/Icon: Image
GameView/UI_GetNew/Get/Name: Text
GameView/UI_GetNew/Get/Btn_Back: Image Button
GameView/UI_GetNew/Get/Btn_Back/Confirm: Text
-GameView/UI_GetMoney
GameView/UI_GetMoney/Bg: Image
GameView/UI_GetMoney/Get/GetMoney: Text
GameView/UI_GetMoney/Get/Text: Text
GameView/UI_GetMoney/Get/Btn_Back: Image Button
GameView/UI_GetMoney/Get/Btn_Back/Confirm1: Text
GameView/UI_GetMoney/Get/Btn_Ad_Double: Image Button
GameView/UI_GetMoney/Get/Btn_Ad_Double/Collection1: Text
-GameView/UI_GetReward
GameView/UI_GetReward/Bg: Image
GameView/UI_GetReward/Get/GetReward: Text
GameView/UI_GetReward/Get/Text: Text
GameView/UI_GetReward/Get/Reward: Text
GameView/UI_GetReward/Get/MissionComplete1: Text
GameView/UI_GetReward/Get/Btn_Back: Image Button
GameView/UI_GetReward/Get/Btn_Back/GetMission1: Text
GameView/UI_GetReward/Get/Btn_Ad_Quintuple: Image Button
GameView/UI_GetReward/Get/Btn_Ad_Quintuple/missonMoney: Text = Claim
-GameView/UI_GetStuff
GameView/UI_GetStuff/Bg: Image
GameView/UI_GetStuff/Get/Text: Text
GameView/UI_GetStuff/Get/ClickTips: Text
GameView/UI_GetStuff/Get/Btn_Back: Image Button
GameView/UI_GetStuff/Get/Btn_Back/Gather1: Text
-GameView/UI_Tips: Image
GameView/UI_Tips/Text: Text
GameView/FiestLanguage
GameView/FiestLanguage/Btn_IsChinese: Image Button
GameView/FiestLanguage/Btn_NoChinese: Image Button
AudioController: AudioController
AudioController/content
GameManager: GameManager
AnimationController: AnimationController Animation
AnimationController/BgContent
AnimationController/UncleContent
AnimationController/Black@-1080,0: Image
AnimationController/AngelContent
-AnimationController/AngelContent/Angel1: Image GiftAngel
-AnimationController/AngelContent/Angel2: Image GiftAngel
AnimationController/Count: Text
TeachContent: TeachController
LanguageManager: LanguageManager
EventSystem: EventSystem
Camera: Camera
EarthAround@540,300: EarthAround
EarthAround/Earth: Image
EarthAround/EarthSide: Image
EarthAround/image: Image
RotateXngYun@540,1700: Image RotateXngYun
AdTips: AdTips
-AdTips/WatchAd: Image
>Prefabs/Grid/Grid1
.: Image ShovelGrid
-Icon: Image
-Select: Image
-ShovelFog: Image Fog Animation
-Level: Text
Bottom: Image
>Prefabs/Grid/GridFog
.: Image
Fog: Image Fog Animation
>Prefabs/Item/DragItem
Icon: Image
Level: Text
>Prefabs/Item/RewardItem
Text: Text
Icon: Image
>Prefabs/Gift/GiftBox
.: Image GiftBox
>Prefabs/Gift/LWF
.: Image
>Effect
.: Image
>SoundClip
.: AudioSource
>Gold
.: GoldController
";

    public static void Load()
    {
        EngineLoop.LoadScene(() =>
        {
            // The trailing ">" leaves the last prefab of Game, so the generated tutorial lines
            // below go into the scene.
            var spec = Game + "\n>";
            // Eleven inactive tutorial panels, Teach1 to Teach11, each with a text Step1 to
            // Step11; only the first nine get a Next button, so the last two have none.
            for (int i = 1; i <= 11; i++)
            {
                spec += "\n-TeachContent/Teach" + i + "\nTeachContent/Teach" + i + "/Step" + i + ": Text"
                    + (i <= 9 ? "\nTeachContent/Teach" + i + "/Next: Image Button" : "");
            }
            // Btn_Jump and Tips come after the panels, so they are the last children of
            // TeachContent.
            spec += "\nTeachContent/Btn_Jump: Image Button\nTeachContent/Tips: Text";
            // Ten slots, Slot0 to Slot9, under UncleContent. Each holds an inactive Uncle with an
            // Animator, a progress bar, an inactive Reward with text and icon, lv and Image, plus
            // an UncleFog beside it. The value of uncle starts with a line break, so every
            // concatenation begins a new line, and "-" with the trimmed value marks the Uncle and
            // its Reward inactive.
            for (int i = 0; i < 10; i++)
            {
                string uncle = "\nAnimationController/UncleContent/Slot" + i;
                spec += uncle + "\n-" + uncle.Trim() + "/Uncle: Image Animator Uncle" + uncle + "/Uncle/progress" + uncle + "/Uncle/progress/bar: Image"
                    + "\n-" + uncle.Trim() + "/Uncle/Reward" + uncle + "/Uncle/Reward/Text: Text" + uncle + "/Uncle/Reward/Icon: Image"
                    + uncle + "/Uncle/lv: Text" + uncle + "/Uncle/Image: Image" + uncle + "/UncleFog: Image";
            }
            // Repeating ">Gold" reopens the Gold prefab made in Game, so Gold0 to Gold9 become its
            // ten children, the ones Wire hands to GoldController.
            for (int i = 0; i < 10; i++) spec += "\n>Gold\nGold" + i + ": Image";
            // The two Mine prefabs get only three Ore children and no root line; the two StoreItem
            // prefabs get an Image on the root and a buy and a lock button.
            foreach (var item in new[] { "StoreItem", "StoreItem1", "Mine0", "Mine1" })
            {
                spec += "\n>" + item + (item.StartsWith("Mine") ? "\nOre0: Image\nOre1: Image\nOre2: Image"
                    : "\n.: Image\nIcon: Image\nName: Text\nLevel: Text\nBtn_Buy: Image Button\nBtn_Buy/Text: Text\nBtn_Lock: Image Button");
            }
            // Order matters: Build makes every object, Wire sets the values that names cannot
            // supply, and BindAll fills only fields still empty, so what Wire set stays. Prefab
            // scripts bind within their own prefab, scene scripts across the scene's roots.
            Build(spec);
            Wire();
            foreach (var prefab in Prefabs.Values) BindAll(prefab.transform, prefab.transform);
            foreach (var root in EngineLoop.Roots().ToList()) BindAll(root.transform, null);
        });
        // One frame runs right after loading, before Main prints "ready".
        EngineLoop.Frame();
    }

    // The inspector values that are not objects named like their field.
    static void Wire()
    {
        var view = Find("GameView").GetComponent<UIGameView>();
        // The view's name and its mediator class come from GameDefines, not from the scene.
        view.UIName = GameDefines.VIEW_GAME;
        view.GetComponent<MediationBinder>().ClassName = GameDefines.MEDIATOR_GAME_VIEW;
        view.Grid = Prefabs["Prefabs/Grid/Grid1"];
        view.Gold = Prefabs["Gold"];
        view.StoreItem = Prefabs["StoreItem"];
        view.StoreItem1 = Prefabs["StoreItem1"];
        // Mute sprites are listed On then Off, shake sprites Off then On; the index each one gets
        // is its position here.
        view.Sprite_Mute = Sprites(GameDefines.MUTE_DIRECTORY + "On", GameDefines.MUTE_DIRECTORY + "Off");
        view.Sprite_Shake = Sprites("Sprite/Shake/Off", "Sprite/Shake/On");

        var grid = Prefabs["Prefabs/Grid/Grid1"].GetComponent<ShovelGrid>();
        grid.testPrefab = Prefabs["Effect"];
        grid.NormalImage = Resources.Load<Sprite>("Sprite/Grid/Normal");
        grid.ChangeImage = Resources.Load<Sprite>("Sprite/Grid/Working");
        // A half-second clip played once, whose only event calls ShowIcon at its end.
        grid.transform.Find("ShovelFog").GetComponent<Animation>().clip = Clip(0.5f, false, "ShowIcon", 0.5f);
        // Fog plays once for one second and calls CreateGrid at the end.
        Prefabs["Prefabs/Grid/GridFog"].transform.Find("Fog").GetComponent<Animation>().clip = Clip(1, false, "CreateGrid", 1);
        var gold = Prefabs["Gold"].transform;
        // The ten children of the Gold prefab, Gold0 to Gold9, in sibling order.
        gold.GetComponent<GoldController>().golds = Enumerable.Range(0, 10).Select(gold.GetChild).ToArray();

        var audio = Find("AudioController").GetComponent<AudioController>();
        audio.SoundClip = Prefabs["SoundClip"];
        // Every public AudioClip field gets a clip named after the field: 11025 samples of one
        // channel at 22050 Hz, which is half a second each.
        foreach (var field in typeof(AudioController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(audio, AudioClip.Create(field.Name, 11025, 1, 22050, false));
        }

        var animation = Find("AnimationController").GetComponent<AnimationController>();
        animation.Scenes = new[] { Prefabs["Mine0"], Prefabs["Mine1"] };
        animation.Golds = Sprites("Sprite/Mine/Gold1", "Sprite/Mine/Gold2");
        animation.Crystals = Sprites("Sprite/Mine/Crystal1", "Sprite/Mine/Crystal2");
        // A ten-second looping clip: ChangeMineSprite fires at 3 and 6 seconds, PlayTransitionAnim
        // at 10.
        animation.GetComponent<Animation>().clip = Clip(10, true, "ChangeMineSprite", 3, "ChangeMineSprite", 6, "PlayTransitionAnim", 10);
        // Slots 1, 3, 5, 7 and 9 are turned 180 degrees about Y, so every other uncle faces the
        // other way.
        for (int i = 1; i < 10; i += 2) animation.transform.Find("UncleContent").GetChild(i).localEulerAngles = new Vector3(0, 180, 0);

        var teach = Find("TeachContent").GetComponent<TeachController>();
        teach.FirstLanguage = view.transform.Find("FiestLanguage").gameObject;
        // Searching with inactive children included finds the nine Next buttons although their
        // Teach panels start inactive; they come in hierarchy order, Teach1's first.
        teach.nextBtns = teach.GetComponentsInChildren<Button>(true).Where(b => b.name == "Next").ToArray();
        teach.transform.Find("Btn_Jump").GetComponent<Button>().onClick.AddListener(teach.OnClick_Jump);
        // Both first-language buttons call Language_FirstLanguage here, on top of the callbacks
        // UIGameView adds to them as Btn_IsChinese and Btn_NoChinese.
        foreach (var button in teach.FirstLanguage.GetComponentsInChildren<Button>()) button.onClick.AddListener(teach.Language_FirstLanguage);
    }

    /// <summary>
    /// The first part names a root; each later part is a child name or "#N", the form Program's
    /// Segment writes for shared names. Any missing step gives null, as does an N not below the
    /// child count: "GameView/UI_Store/#5" is null, since UI_Store has three children.
    /// </summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        var root = EngineLoop.Roots().FirstOrDefault(r => r.name == parts[0]);
        Transform current = root == null ? null : root.transform;
        foreach (var part in parts.Skip(1))
        {
            if (current == null) return null;
            current = part.StartsWith("#") && int.TryParse(part.Substring(1), out int n)
                ? (n < current.childCount ? current.GetChild(n) : null)
                : current.Find(part);
        }
        return current == null ? null : current.gameObject;
    }

    static void Build(string spec)
    {
        // Null while building the scene, otherwise the prefab that the last ">" line opened.
        GameObject prefab = null;
        foreach (var line in spec.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
        {
            if (line.StartsWith(">"))
            {
                string path = line.Substring(1);
                // A key seen before reopens its prefab instead of making a second one.
                if (path.Length > 0 && !Prefabs.TryGetValue(path, out prefab))
                {
                    prefab = EngineLoop.Prefab(new GameObject(path.Split('/').Last()));
                    Prefabs[path] = prefab;
                    // Only keys with a slash reach Resources, so "Prefabs/Item/DragItem" can be
                    // loaded by path while "Gold" is reached only through Prefabs.
                    if (path.Contains("/")) Resources.Add(path, prefab);
                }
                if (path.Length == 0) prefab = null;
                continue;
            }
            // Text is split off first, so it may hold colons; a line without " = " sets no text.
            var typed = line.Split(" = ");
            var parts = typed[0].Split(':');
            var place = parts[0].TrimStart('-').Split('@');
            // "." stands for the open prefab's root; any other path is found or made through Make.
            var go = place[0] == "." ? prefab : Make(prefab, place[0]);
            if (parts[0].StartsWith("-")) go.SetActive(false);
            if (place.Length > 1)
            {
                // "@540,960" sets the local position, and "@540,960,1080,1920" also sets the size;
                // the numbers are parsed in the culture that Main makes invariant.
                var v = place[1].Split(',').Select(float.Parse).ToArray();
                go.transform.localPosition = new Vector3(v[0], v[1], 0);
                if (v.Length > 2) ((RectTransform)go.transform).sizeDelta = new Vector2(v[2], v[3]);
            }
            foreach (var type in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0])
            {
                // Each name is looked up in the game's assembly, then the engine's, then the UI
                // assembly, and the first Component type of that name wins; a name found in none
                // makes First throw.
                go.AddComponent(new[] { typeof(AppLaunch), typeof(GameObject), typeof(Text) }.Select(a => a.Assembly.GetTypes().FirstOrDefault(t => t.Name == type && typeof(Component).IsAssignableFrom(t))).First(t => t != null));
            }
            // Needs a Text among the line's components, which are added just above.
            if (typed.Length > 1) go.GetComponent<Text>().text = typed[1];
        }
    }

    /// <summary>
    /// Each part is found or made, so parents need no line of their own:
    /// "GameView/UI_Mission/Unfinished/Text_Mission" creates Unfinished on the way. In the scene
    /// the first part is matched against the roots, and a new one is made a root.
    /// </summary>
    static GameObject Make(GameObject prefab, string path)
    {
        Transform current = prefab == null ? null : prefab.transform;
        foreach (var part in path.Split('/'))
        {
            var next = current == null ? EngineLoop.Roots().FirstOrDefault(r => r.name == part)?.transform : current.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(current, false);
            }
            current = next;
        }
        return current.gameObject;
    }

    // Binds every empty object field of the game's scripts to the objects named like the field:
    // those under the script first, then (for the scene) anywhere; an array takes every match.
    static void BindAll(Transform root, Transform scope)
    {
        // Inactive objects are included; only scripts from the game's own assembly are bound, not
        // engine or UI components.
        foreach (var script in root.GetComponentsInChildren<MonoBehaviour>(true).Where(s => s.GetType().Assembly == typeof(AppLaunch).Assembly))
        {
            foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                var value = field.GetValue(script);
                // Skips fields that cannot hold an engine object and fields already holding a live
                // object or a non-empty array; the bool test on o treats a destroyed object as
                // empty.
                if (!typeof(Object).IsAssignableFrom(type) || value is Object o && o || value is Array a && a.Length > 0) continue;
                // Matches under the script's own object, itself included, come first.
                var found = Named(new[] { script.transform }, field.Name, type);
                // For a prefab the fallback is the prefab's root, for the scene every root.
                if (found.Count == 0) found = Named(scope == null ? EngineLoop.Roots().Select(r => r.transform) : new[] { scope }, field.Name, type);
                if (found.Count == 0) continue;
                if (!field.FieldType.IsArray)
                {
                    // A single field takes the first match in hierarchy order:
                    // UIGameView.Text_Money gets GameView/Text_Money, made before the one inside
                    // UI_Store.
                    field.SetValue(script, found[0]);
                    continue;
                }
                // An array takes every match: UIGameView.Btn_Back gets the six back buttons of the
                // UI_Store, UI_Pause, UI_GetNew, UI_GetMoney, UI_GetReward and UI_GetStuff panels.
                var array = Array.CreateInstance(type, found.Count);
                for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
                field.SetValue(script, array);
            }
        }
    }

    static List<Object> Named(IEnumerable<Transform> roots, string name, Type type)
    {
        var found = new List<Object>();
        foreach (var root in roots)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true).Where(t => t.name == name))
            {
                // A GameObject field takes the object itself; any other type takes that component,
                // and a named object without it is skipped.
                Object match = type == typeof(GameObject) ? t.gameObject : t.gameObject.GetComponent(type);
                if (match != null) found.Add(match);
            }
        }
        return found;
    }

    static Sprite[] Sprites(params string[] paths)
    {
        // Sprites come back in argument order, so the first path is index 0.
        return paths.Select(Resources.Load<Sprite>).ToArray();
    }

    static AnimationClip Clip(float length, bool loop, params object[] events)
    {
        // Loops when loop is set, otherwise plays once.
        var clip = new AnimationClip { length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
        // Events come as name and time pairs; Convert.ToSingle lets times be written as ints, like
        // 3.
        for (int i = 0; i < events.Length; i += 2)
        {
            clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = Convert.ToSingle(events[i + 1]) });
        }
        return clip;
    }
}

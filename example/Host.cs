// The host: builds the scenes and prefabs the Unity editor would hold, loads scene 0 and runs the player loop from stdin.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static readonly Assembly Game = typeof(GameManager).Assembly;

    /// <summary>Sets the engine's paths and registers the three scenes and every prefab the code loads.</summary>
    public static void Setup()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.sln")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/', '\\')) ?? Directory.GetCurrentDirectory();
        }
        Engine.PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
        Directory.CreateDirectory(Engine.PersistentDataPath);
        Engine.StreamingAssetsPath = Path.Combine(root, "StreamingAssets");
        Engine.ResourcesPath = Path.Combine(root, "Resources");
        Engine.RegisterScene(0, "splash", () => new GameObject("InitWebData").AddComponent<InitWebData>());
        Engine.RegisterScene(1, "loading", () =>
        {
            // The loading screen: AsyncLoadScene with its progress bar as the child "progressValue".
            var canvas = Root("Canvas");
            Add<AsyncLoadScene>(canvas, "AsyncLoadScene");
            canvas.gameObject.SetActive(true);
        });
        Engine.RegisterScene(2, "main", BuildMain);
        Prefabs();
    }

    // ---------- building blocks ----------

    /// <summary>A scene or prefab root, inactive while it is built so Awake runs once it is whole (Register makes a prefab an asset and active again).</summary>
    static Transform Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>The child at path under parent ("a/b"), created where missing.</summary>
    static Transform Node(Transform parent, string path)
    {
        foreach (var name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            var t = parent.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                t.SetParent(parent, false);
            }
            parent = t;
        }
        return parent;
    }

    static T Add<T>(Transform parent, string path) where T : Component => (T)Add(Node(parent, path).gameObject, typeof(T));

    /// <summary>Adds a component as the editor's menu would (a Button or Toggle with its Image and label) and fills a game script's fields.</summary>
    static Component Add(GameObject go, Type t)
    {
        if (t == typeof(Transform))
        {
            return go.transform;
        }
        if (go.GetComponent(t) is Component have)
        {
            return have;
        }
        if (t == typeof(RectTransform) || t == typeof(Slider) || t == typeof(RandArticlePower))
        {
            if (go.GetComponent<RectTransform>() == null) go.AddComponent<RectTransform>();
            if (t == typeof(RectTransform)) return go.GetComponent<RectTransform>();
        }
        if (t == typeof(Button) || t == typeof(Toggle))
        {
            go.AddComponent<Image>();
            Add<Text>(go.transform, "Text");
        }
        if (t == typeof(RandArticlePower))
        {
            go.AddComponent<Slider>();
        }
        return Build(go, t);
    }

    /// <summary>Adds script t to go, lets pre set what the generic filling must not guess, then fills the rest.</summary>
    static Component Build(GameObject go, Type t, Action<Component> pre = null)
    {
        var c = go.AddComponent(t);
        pre?.Invoke(c);
        if (t.Assembly == Game)
        {
            Fill(c);
        }
        return c;
    }

    static T Build<T>(Transform parent, string path, Action<T> pre) where T : Component => (T)Build(Node(parent, path).gameObject, typeof(T), c => pre((T)c));

    /// <summary>
    /// Gives every serialized field of c that is still empty what the editor would have put there: a
    /// child named after the field holding the field's component (GameObject, Transform, Text, Button …,
    /// arrays one child per element) or a blank sprite.
    /// </summary>
    static void Fill(Component c)
    {
        for (var type = c.GetType(); type != null && type.Assembly == Game; type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(c) != null)
                {
                    continue;
                }
                var ft = f.FieldType;
                var list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
                var et = ft.IsArray ? ft.GetElementType() : list ? ft.GetGenericArguments()[0] : null;
                if (et != null && Makes(et))
                {
                    // As many elements as the code indexes: two hands, three tap markers, four wheel slots, else five.
                    int n = f.Name == "head" ? 2 : f.Name == "ScheduleIdentification" ? 3 : list ? 4 : 5;
                    var arr = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++)
                    {
                        arr.SetValue(Make(et, c.transform, f.Name + i), i);
                    }
                    f.SetValue(c, list ? Activator.CreateInstance(ft, arr) : arr);
                }
                else if (Makes(ft))
                {
                    f.SetValue(c, Make(ft, c.transform, f.Name));
                }
            }
        }
    }

    static bool Makes(Type t) => t == typeof(Sprite) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && t != typeof(SkeletonAnimation) && t != typeof(Animator);

    static object Make(Type t, Transform parent, string name)
    {
        if (t == typeof(Sprite))
        {
            return new Sprite { name = name };
        }
        var go = Node(parent, name).gameObject;
        if (t == typeof(GameObject))
        {
            // Badges show their count in a child Text.
            if (name.EndsWith("Totip"))
            {
                Add<Text>(go.transform, "Text");
            }
            return go;
        }
        return Add(go, t);
    }

    static void Guide(Component on, int id, int next, MaskEnum mask = MaskEnum.UnderHand)
    {
        Build(on.gameObject, typeof(GuideInfoCollect), c =>
        {
            var g = (GuideInfoCollect)c;
            g.Guideid = id;
            g.nextId = next;
            g.maskEnum = mask;
        });
    }

    // ---------- scene "main" ----------

    static void BuildMain()
    {
        var gm = Root("GameManager");
        Add<GameManager>(gm, "");
        var uiRoot = Root("UIRoot");
        uiRoot.gameObject.AddComponent<Canvas>();
        uiRoot.gameObject.AddComponent<GraphicRaycaster>();
        // UIManager's nodes for the UI levels, then the guide's Mask on top.
        Node(uiRoot, "Default");
        Node(uiRoot, "Middle");
        var mask = Node(uiRoot, "Mask").gameObject;
        mask.tag = "Mask";
        mask.AddComponent<Image>();

        // The home panel sits in the scene: PlayController's gauge, bars and tap button live in it.
        var home = Build<HomeMainPlane>(uiRoot, "HomeMainPlane", h =>
        {
            h.start = Add<Button>(h.transform, "startNode/start");
            var upmenu = Build<UpgradeMenu>(h.transform, "upmenu", m =>
            {
                for (int i = 0; i < 3; i++)
                {
                    var name = new[] { "ZhuankuaiPlane", "SpeedPlane", "LXSYPlane" }[i];
                    var plane = Build<UpgradePlane>(m.transform, name, u => u.upEnum = i);
                    typeof(UpgradeMenu).GetField(name).SetValue(m, plane);
                }
            });
            h.upmenu = upmenu.transform;
            var gauge = Add<RandArticlePower>(h.transform, "powerSlider");
            gauge.speed = 0.01f;
            Add<Image>(gauge.greengo, "fill");
            Add<Image>(gauge.bluego, "fill");
            h.powerSlider = gauge.transform;
            h.signBut = Add<Button>(h.transform, "signBut");
            Add<SinginTanhaoShwo>(h.signBut.transform, "");
            h.onelineAward = Node(h.transform, "onelineAward");
            Add<Image>(h.onelineAward, "OnLineTimeProgresssBGImage/Progress");
            Add<OnLinePackgeScript>(h.onelineAward, "");
        });
        var gaugeT = home.powerSlider;
        var play = Root("PlayController");
        var pc = Build<PlayController>(play, "", p =>
        {
            p.powerSlider = gaugeT.GetComponent<RandArticlePower>();
            p.ScheduleIdentification = Enumerable.Range(0, 3).Select(i => Add<Toggle>(gaugeT, "ScheduleIdentification" + i)).ToArray();
            foreach (var f in new[] { "gainExp_text", "maxExp_text", "currPowerNum_text", "perfect", "perfect2", "perfect3", "click", "Win_Ani", "LevelSlider", "fakeSlider" })
            {
                var field = typeof(PlayController).GetField(f);
                field.SetValue(p, Make(field.FieldType, f.EndsWith("Slider") ? home.head : gaugeT, f));
            }
        });
        foreach (var go in new[] { pc.perfect, pc.perfect2, pc.perfect3, pc.Win_Ani })
        {
            go.SetActive(false);
        }
        Guide(home.start, 1, 2);
        Guide(pc.click, 2, 4);
        Guide(home.levelGrade_text, 4, 5, MaskEnum.Tooltip);
        var menu = home.GetComponentInChildren<UpgradeMenu>(true);
        Guide(menu.Toggle2, 5, 6);
        Guide(menu.ZhuankuaiPlane.up_button, 6, 7);
        Guide(home.Withdrawbut, 7, 0);

        // The role's Spine skeleton (idle "teshu2", normal hit "putong", perfect "teshu" keying the two gun
        // events) with the bones the gun effects hang on.
        var role = Root("Role");
        var data = new Spine.SkeletonData();
        data.Animations.Add(new Spine.Animation("teshu2", 1));
        data.Animations.Add(new Spine.Animation("putong", 0.5f));
        data.Animations.Add(new Spine.Animation("teshu", 1, new Spine.Event(0.2f, new Spine.EventData("LEvent")), new Spine.Event(0.5f, new Spine.EventData("REvent"))));
        pc.skeletonGraphic = role.gameObject.AddComponent<SkeletonAnimation>();
        pc.skeletonGraphic.skeletonDataAsset = new SkeletonDataAsset { skeletonData = data };
        pc.skeletonGraphic.loop = true;
        var bones = Node(role, "SkeletonUtility-SkeletonRoot/root/st/st2/yling");
        Node(bones, "yb/yb1/ys/lz2");
        Node(bones, "yling3/zb/zs/lz1");
        // "player" holds the model of each role (child named by role id) and the celebration effects.
        var player = Root("player");
        foreach (var n in new[] { "wanmeitexiao", "caidai", "caidai (1)" })
        {
            Node(player, n).gameObject.SetActive(false);
        }
        for (int i = 1; i <= 4; i++)
        {
            Node(player, i.ToString());
        }

        var others = Root("Managers");
        Add<BubbleManager>(others, "BubbleManager");
        Add<OnLineTimeManagerScript>(others, "OnLineTimeManagerScript");
        var umeng = Root("UmengAndroidLifeCycleCallBack");
        umeng.gameObject.AddComponent<UmengAndroidLifeCycleCallBack>();
        var cam = Root("Main Camera");
        cam.gameObject.AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";

        // Debug buttons: each calls the NewBehaviourScript method of its name.
        var debug = Root("NewBehaviourScript");
        var nb = debug.gameObject.AddComponent<NewBehaviourScript>();
        foreach (var m in new[] { "open", "Hide", "Pop", "clear", "ShowReweard", "LoadReweard" })
        {
            Add<Button>(debug, m).onClick.AddPersistentListener(nb, m);
        }

        foreach (var t in new[] { gm, play, role, player, others, umeng, cam, debug, uiRoot })
        {
            t.gameObject.SetActive(true);
        }
    }

    // ---------- prefabs ----------

    static GameObject Register(string path, Transform prefab)
    {
        Engine.RegisterPrefab(path, prefab.gameObject);
        prefab.gameObject.SetActive(true);
        return prefab.gameObject;
    }

    static void Prefabs()
    {
        // Every panel at "UI/" + its type name (UIManager's path); the home panel is already in the scene.
        foreach (var t in Game.GetTypes().Where(t => typeof(BaseUI).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(HomeMainPlane)))
        {
            var panel = Root(t.Name);
            Build(panel.gameObject, t, c => Special(t.Name, panel, c));
            Register("UI/" + t.Name, panel);
        }

        var award = Root("GetOnLineAward");
        Add<Text>(award, "ShowTimeText");
        Add<Text>(award, "ShowRedPackgeImage/Text");
        Node(award, "AccomplishGetImage").gameObject.SetActive(false);
        Add<IDOnLineAwardScript>(award, "");
        Register("UI/SingInUI/GetOnLineAward", award);

        var zhuan = Root("zhuan");
        zhuan.gameObject.AddComponent<SpriteRenderer>();
        Register("Weapon/zhuan", zhuan);

        // A model per role and grade: its Animator, its look and the two hands the weapons stack on.
        for (int r = 1; r <= 4; r++)
        {
            for (int g = 1; g <= 6; g++)
            {
                var model = Root(r + "_" + g);
                Add<Animator>(model, "model");
                Add<SpriteRenderer>(model, "model/body");
                Add<PlayerSwitchWeapons>(model, "model");
                Register("newRole/" + r + "/" + g, model);
            }
        }
    }

    /// <summary>What a panel holds besides the children named after its fields: nodes found by path, items built from templates, editor-bound events.</summary>
    static void Special(string name, Transform p, Component c)
    {
        switch (name)
        {
            case "SettlementPanel":
                Add<Text>(p, "next").gameObject.AddComponent<Button>();
                break;
            case "UpdatePanel":
                Add<Image>(p, "jindu").gameObject.AddComponent<Button>();
                Add<Text>(p, "url").gameObject.AddComponent<Button>();
                break;
            case "MenuPanel":
                var group = p.gameObject.AddComponent<ToggleGroup>();
                group.allowSwitchOff = false;
                foreach (var n in new[] { "play", "task", "my" })
                {
                    var toggle = Add<Toggle>(p, n);
                    toggle.isOn = n == "play";
                    toggle.group = group;
                }
                break;
            case "WithdrawPanel":
                // Six tiers in a group, each bound in the editor to Refresh(its index), with the "can withdraw" mark.
                var tiers = Node(p, "tiers").gameObject.AddComponent<ToggleGroup>();
                tiers.allowSwitchOff = false;
                for (int i = 0; i < 6; i++)
                {
                    var toggle = Add<Toggle>(tiers.transform, "Toggle" + i);
                    toggle.group = tiers;
                    Node(toggle.transform, "Image (4)");
                    toggle.onValueChanged.AddPersistentListener(c, "Refresh", i);
                }
                var lose = Node(p, "payLose");
                lose.gameObject.SetActive(false);
                Add<Button>(lose, "back");
                Add<Button>(lose, "bg/look");
                Add<Text>(lose, "bg/targetNum");
                Add<Text>(lose, "bg/currNum");
                var newLose = Node(p, "newPayLose");
                newLose.gameObject.SetActive(false);
                Add<Text>(newLose, "bg/targetNum/Num");
                Add<Text>(newLose, "bg/currNum/cNum");
                Add<Button>(newLose, "back").onClick.AddPersistentListener(Add<HideGo>(newLose, ""), "hideGo");
                Node(p, "tooltipMax").gameObject.SetActive(false);
                break;
            case "LuckTurntableCanvas":
                var wheel = Node(p, "LuckyTruntable");
                Add<Text>(wheel, "TruntableNumText");
                Add<Button>(wheel, "StarBagTruntableButton");
                Node(wheel, "PrizeBGImage");
                var lucky = Add<LuckyTruntableControllerScript>(wheel, "");
                var close = Add<Button>(p, "close").gameObject;
                close.AddComponent<CloseLuckyTruntableScript>().LuckTurntableCanvas = lucky;
                break;
            case "SinginCanvas":
                // The seven-day calendar (days built from two templates) with its claim button, and the online tiers.
                var bg = Node(p, "SinginBGImage");
                var days = Node(bg, "SingInList").gameObject.AddComponent<CreatSingInScript>();
                days.SingIn = Day("SingIn");
                days.SingInSeven = Day("SingInSeven");
                var claim = Add<Button>(bg, "GetSingINAwardBUT");
                Node(claim.transform, "Image");
                claim.gameObject.AddComponent<SingInbutScript>().creatSingInScript = days;
                var online = Node(p, "OnLineAward");
                Node(Add<Button>(online, "GetAwardOnLineBUT").transform, "BG");
                var list = Node(online, "AwardList").gameObject.AddComponent<OnLineGetButScript>();
                list.onLineGetButScript = list;
                break;
            case "RecordPanel":
                var row = Root("RecordItem");
                foreach (var n in new[] { "jine", "driqi", "sriqi" })
                {
                    Add<Text>(row, n);
                }
                typeof(RecordPanel).GetField("gameObject").SetValue(c, Register("UI/RecordItem", row));
                break;
            case "TaskPanel":
                foreach (var n in new[] { "taskGo", "tentaskGo" })
                {
                    var item = Root(n);
                    Add<TaskGo>(item, "");
                    typeof(TaskPanel).GetField(n).SetValue(c, Register("UI/" + n, item));
                }
                break;
        }
    }

    static GameObject Day(string name)
    {
        var day = Root(name);
        day.gameObject.AddComponent<Image>();
        Node(day, "RedBackground/AccomplishSinginImage").gameObject.SetActive(false);
        Add<SIngIDSetScript>(day, "");
        return Register("UI/SingInUI/" + name, day);
    }

    // ---------- the player loop ----------

    public static void Main()
    {
        Setup();
        SceneManager.LoadScene(0);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            if (!lines.TryTake(out var line, (int)(Engine.FrameTime * 1000)))
            {
                Engine.Step();
                continue;
            }
            try
            {
                if (!Command(line))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // As the player does: an exception in a handler is logged and the loop goes on.
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Runs one stdin command; false on quit.</summary>
    static bool Command(string line)
    {
        var parts = line.Trim().Split(' ', 2);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click":
                var go = GameObject.Find(arg);
                if (go != null && go.GetComponent<Button>() is Button b)
                {
                    b.Click();
                }
                else if (go != null && go.GetComponent<Toggle>() is Toggle t)
                {
                    t.Click();
                }
                else
                {
                    Console.WriteLine("nothing to click at " + arg);
                }
                break;
            case "wait":
                Engine.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                Engine.SendPause(parts[0] == "pause");
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.SendQuit();
                return false;
        }
        return true;
    }

    /// <summary>The plain renderer: each active panel under UIRoot with the texts of its active Text components, then the role's active sprites under "player".</summary>
    static void Show()
    {
        var ui = GameObject.Find("UIRoot");
        if (ui == null)
        {
            Console.WriteLine("(no UIRoot in scene " + SceneManager.GetActiveScene().name + ")");
            return;
        }
        var texts = ui.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)).ToList();
        foreach (var panel in ui.GetComponentsInChildren<BaseUI>().Cast<Component>().Prepend(null))
        {
            var own = texts.Where(t => t.GetComponentInParent<BaseUI>() == panel).ToList();
            if (panel != null || own.Count > 0)
            {
                Console.WriteLine("[" + (panel != null ? panel.name : "UIRoot") + "]");
            }
            foreach (var t in own)
            {
                Console.WriteLine("  " + PathOf(t.transform, panel != null ? panel.transform : ui.transform) + ": " + t.text);
            }
        }
        var player = GameObject.Find("player");
        if (player != null)
        {
            Console.WriteLine("[player]");
            foreach (var r in player.GetComponentsInChildren<SpriteRenderer>())
            {
                Console.WriteLine("  " + PathOf(r.transform, player.transform));
            }
        }
    }

    static string PathOf(Transform t, Transform root) => t.parent == root || t.parent == null ? t.name : PathOf(t.parent, root) + "/" + t.name;
}

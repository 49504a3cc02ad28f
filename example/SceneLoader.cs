// The example's part of the engine: it builds one of the game's scenes from blank placeholders (the
// scene files are not in the repo), fills the Resources registry with blank prefabs, runs frames,
// and delivers touches, keys and the phone's pause/focus/quit to the scene, through the UnityEngine
// stand-in's EngineLoop. Tests drive scenes through the same class.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class SceneLoader
{
    /// <summary>The scene classes the example can load; the first is the main scene.</summary>
    public static readonly string[] Scenes = { "YunaRoomSkillSceneConfig", "YunaRoomLogicSceneConfig", "YunaRoomScene", "BattleScene" };

    const BindingFlags DeclaredMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly Game = typeof(UserManager).Assembly;

    /// <summary>
    /// Structure the scripts expect beyond their serialized fields, as the scene or prefab holds it.
    /// Keyed by "Class.field" (the placeholder made for that field), "owner.field" (the field of a
    /// placeholder named owner) or "Class" (every object that gets that component, added first).
    /// </summary>
    static readonly Dictionary<string, Action<GameObject>> Extras = new Dictionary<string, Action<GameObject>>
    {
        { "YunaRoomSkillSceneConfig.yunaSoundObject", go => go.AddComponent<AudioSource>() },
        { "YunaSoundHodler.AudioObject", go => go.AddComponent<AudioSource>() },
        { "YunaSoundHodler.AnimatorObject", go => go.AddComponent<Animator>() },
        { "YunaTalk.animationRoot", go => Add(go, typeof(Animation), 0) },
        { "YunaRoomSkillSceneConfig.tutorialPrefabOriginal", go => Add(go, typeof(Intro), 0) },
        { "Intro.NextIntroDirectionRoot", go => Add(go, typeof(AnimationFinished), 0) },
        { "AnimationFinished", go => Add(go, typeof(Animation), 0) },
        { "FadeInOut", go => Add(go, typeof(Animation), 0) },
        // The counting effect shows the income in a label, its child 0.
        { "countingPool.origin", go => Add(Child(go.transform, "label"), typeof(UILabel), 0) },
        // The simulation log's rows, each a label, shown by its UIWrapContent.
        { "SimulationPopup.log", go => { for (int i = 0; i < 10; ++i) Add(Child(go.transform, "row" + i), typeof(UILabel), 0); } },
        // A room prop's flash is a sprite that fades in.
        { "RoomPropView.m_spriteProp_Additive", go => { Add(go, typeof(UISprite), 0); Add(go, typeof(telvania.UITweenAlpha), 0); } },
        // These popups scale in and out: a panel, its open and close tweens and UIPopupInOutScale.
        { "CostumeManagementPopup", ScalePopup }, { "AchievementPopup", ScalePopup },
        // The zoom camera carries its orthographic zoom controller.
        { "ZoomInCameraManager.m_cZoomInCamera", go => { Add(go, typeof(Camera), 0); Add(go, typeof(ZoomCameraController_Othographic), 1); } },
        { "ZoomInCameraManager.m_goTweenObject", ZoomTweens },
    };

    /// <summary>Serialized data a script cannot run without (art names stand blank), by "Class.field"; made under the owner.</summary>
    static readonly Dictionary<string, Func<Transform, object>> Values = new Dictionary<string, Func<Transform, object>>
    {
        { "ZoomCameraController_Othographic.m_cCamera", owner => owner.GetComponent<Camera>() },
        { "ZoomInCameraManager.m_cZoomCameraController_Othographic", owner => owner.GetComponent<ZoomInCameraManager>().m_cZoomInCamera.GetComponent<ZoomCameraController_Othographic>() },
        { "SpriteAnimationLoopClick.spirteNameList", owner => new List<string> { "note_0", "note_1", "note_2" } },
        // The bottom tabs, one a category, each with its checked and its default look.
        { "YunaRoomSkillSceneView.CategoryTabList", owner => Enum.GetValues(typeof(UIView.BottomMenuCategoryType)).Cast<UIView.BottomMenuCategoryType>()
            .Select(t => new YunaRoomSkillSceneBottomMenuCategoryTab { TabType = t, CheckedObject = new List<GameObject> { Child(owner, t + "TabChecked") },
                DefaultObject = new List<GameObject> { Child(owner, t + "TabDefault") } }).ToList() },
        // A prop in the room for each room item (generators 2-11); its effects stand blank.
        { "RoomUpgrade.upgradeDirectionInfo", owner => Enumerable.Range(2, 10).Select(id => new RoomUpgradeInfo { ResourceGeneratorId = id,
            roomPropView = (RoomPropView)Add(Child(owner, "prop" + id), typeof(RoomPropView), 1), ParticleInfo = new List<RommUpgradeParticleInfo>() }).ToList() },
        // A generator slot's x10/x100 panel slides out in half a second.
        { "GeneratorSlot.m_animExpandButton", owner => { Animation a = (Animation)Add(Child(owner, "m_animExpandButton"), typeof(Animation), 1); a.clip.length = 0.5f; return a; } },
    };

    /// <summary>Lists of scene objects the scene holds filled, by "Class.field": so many children, one an element.</summary>
    static readonly Dictionary<string, int> Lists = new Dictionary<string, int>
    {
        // The skill frame's slots, one a skill of TapSkillProcessor's active (1-3) and passive (4-6) lists, in order.
        { "TapSkillFrame.activeTapSkillCooltimeSlotList", 3 }, { "TapSkillFrame.activeTapSkillSlotList", 3 },
        { "TapSkillFrame.passiveTapSkillSlotList", 3 },
        // A generator slot's upgrade costs, a label on each of its x1, x10 and x100 buttons.
        { "GeneratorSlotView.UpgradeCost", 1 }, { "GeneratorSlotView.UpgradeCost_10", 1 }, { "GeneratorSlotView.UpgradeCost_100", 1 },
        { "TapResourceGeneratorSlotView.UpgradeCost", 1 }, { "TapResourceGeneratorSlotView.UpgradeCost_10", 1 }, { "TapResourceGeneratorSlotView.UpgradeCost_100", 1 },
        // A costume slot's price, a label on its buy button.
        { "CostumeSlotView.UpgradeCost", 1 },
        // A passive skill slot's price, a label on its purchase button.
        { "PassiveTapSkillSlotView.PurchaseCost", 1 },
    };

    /// <summary>Fields that hold a prefab rather than an object of the scene.</summary>
    static readonly HashSet<string> PrefabFields = new HashSet<string>
    {
        "YunaRoomSkillSceneConfig.tutorialPrefabOriginal", "AnimationPoolSpray.origin", "TapResourceGeneratorSlot.m_pfFxLevelUp",
    };

    static readonly HashSet<GameObject> assets = new HashSet<GameObject>();
    static List<KeyValuePair<string, string>> lastScreen = new List<KeyValuePair<string, string>>();
    static bool reloadRequested;

    public static string SceneClass { get; private set; }
    public static MonoBehaviour Scene { get; private set; }
    public static bool QuitRequested { get; private set; }

    /// <summary>
    /// Starts the engine afresh, points the app's folders at dataDir (the save lands under it) and
    /// fills the Resources registry. Call before Load.
    /// </summary>
    public static void Setup(string dataDir)
    {
        string root = Path.GetFullPath(dataDir);
        Application.persistentDataPath = Path.Combine(root, "persistent");
        Application.temporaryCachePath = Path.Combine(root, "cache");
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
        EngineLoop.Reset();
        assets.Clear();
        lastScreen = new List<KeyValuePair<string, string>>();
        QuitRequested = reloadRequested = false;
        EngineLoop.SceneLoadRequested = index => reloadRequested = true;
        EngineLoop.QuitRequested = () => QuitRequested = true;
        RegisterPrefabs();
        // The sounds of the manager the game keeps across scenes, as its object holds them.
        Fill(SGT.Global, SGT.Global.transform, 0);
    }

    /// <summary>
    /// Builds the scene of sceneClass, wakes it as the engine does, and runs its first two frames
    /// (objects that Start creates start in the second).
    /// </summary>
    public static MonoBehaviour Load(string sceneClass)
    {
        Type type = Game.GetType(sceneClass);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
            throw new ArgumentException("No scene class " + sceneClass + "; one of: " + string.Join(", ", Scenes));
        SceneClass = sceneClass;

        GameObject ui = Root("UI Root");
        GameObject camera = Child(ui.transform, "Camera");
        Add(camera, typeof(Camera), 0);
        Add(camera, typeof(UICamera), 0);
        List<GameObject> roots = new List<GameObject>
        {
            ui, Root("CoroutineTaskManager", typeof(CoroutineTaskManager)), Root("FirebaseManager", typeof(telvania.FirebaseManager)),
            Root("ObjectPoolRoot_NGUI", typeof(ObjectPoolRoot_NGUI)), Root("YunaFxRoot", typeof(YunaFxRoot)),
        };
        // The main scene's room zoom: the screen wipe and the camera manager that RoomUpgrade's events reach.
        if (sceneClass == Scenes[0])
            roots.AddRange(new[] { Root("ScreenWipe", typeof(ScreenWipe)), Root("ZoomInCameraManager", typeof(ZoomInCameraManager)) });
        roots.Add(Root(sceneClass, type));
        foreach (GameObject go in roots)
            go.SetActive(true);
        UICamera.currentCamera = camera.GetComponent<Camera>();
        Scene = (MonoBehaviour)roots[roots.Count - 1].GetComponents<Component>().First(c => type.IsInstanceOfType(c));
        Frame(1f / 60f);
        Frame(1f / 60f);
        return Scene;
    }

    // ---- commands ----

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !QuitRequested; ++i)
            Frame(1f / 60f);
    }

    /// <summary>Runs frames for the given seconds of real time, each frame as long as it really took.</summary>
    public static void Wait(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        double last = 0;
        while (watch.Elapsed.TotalSeconds < seconds && !QuitRequested)
        {
            Thread.Sleep(16);
            double now = watch.Elapsed.TotalSeconds;
            Frame((float)(now - last));
            last = now;
        }
    }

    /// <summary>
    /// Calls Method on the index-th active instance of Class, as NGUI does when a touch or a
    /// button's EventDelegate reaches it, then finishes the frame.
    /// </summary>
    public static void Click(string classDotMethod, int index = 0)
    {
        int dot = classDotMethod.LastIndexOf('.');
        if (dot <= 0)
            throw new ArgumentException("Expected Class.Method, got " + classDotMethod);
        string className = classDotMethod.Substring(0, dot), methodName = classDotMethod.Substring(dot + 1);
        Type type = FindType(className);
        List<Component> targets = Active(type).ToList();
        if (index < 0 || index >= targets.Count)
            throw new ArgumentException(string.Format("No active {0} #{1} (there are {2})", className, index, targets.Count));
        MethodInfo method = null;
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethod(methodName, DeclaredMembers, null, Type.EmptyTypes, null);
        if (method == null)
            throw new ArgumentException(className + " has no method " + methodName + "()");
        UICamera.lastHit = new RaycastHit { point = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) };
        try
        {
            method.Invoke(targets[index], null);
        }
        catch (TargetInvocationException e)
        {
            // NGUI logs what a handler throws and goes on.
            UnityEngine.Debug.LogError(e.InnerException.ToString());
        }
        Frame(1f / 60f);
    }

    /// <summary>Types text into the active input named name (e.g. a popup's field), as the player does.</summary>
    public static void TypeText(string name, string text)
    {
        Component input = Active(typeof(UIInput)).FirstOrDefault(c => c.name == name);
        if (input == null)
            throw new ArgumentException("No active input " + name);
        ((UIInput)input).value = text;
        Frame(1f / 60f);
    }

    /// <summary>The key goes up during the next frame, which then runs.</summary>
    public static void Key(string keyName)
    {
        EngineLoop.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), keyName, true));
        Frame(1f / 60f);
    }

    /// <summary>The app goes to the background: the phone sends focus lost, then pause.</summary>
    public static void Pause()
    {
        EngineLoop.SendApplicationFocus(false);
        EngineLoop.SendApplicationPause(true);
    }

    /// <summary>The app comes back: pause ends, then focus returns.</summary>
    public static void Resume()
    {
        EngineLoop.SendApplicationPause(false);
        EngineLoop.SendApplicationFocus(true);
    }

    public static void Quit()
    {
        EngineLoop.SendApplicationQuit();
        QuitRequested = true;
    }

    // ---- what is on screen ----

    /// <summary>Every active label (path and text) and every open popup, in creation order.</summary>
    public static List<KeyValuePair<string, string>> OnScreen()
    {
        List<KeyValuePair<string, string>> screen = new List<KeyValuePair<string, string>>();
        HashSet<string> seen = new HashSet<string>();
        foreach (UILabel label in Active(typeof(UILabel)))
            screen.Add(new KeyValuePair<string, string>(Unique(PathOf(label.transform), seen), label.text.Replace("\n", "\\n")));
        foreach (Popup popup in Active(typeof(Popup)).Cast<Popup>().Where(p => p.IsOpen))
            screen.Add(new KeyValuePair<string, string>(Unique("popup " + popup.GetType().Name, seen), PathOf(popup.transform)));
        return screen;
    }

    /// <summary>The folder the save goes to, and its files.</summary>
    public static string SaveFolder()
    {
        string dir = UserBinary._dirPath;
        if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            return "save folder: " + dir + " (none yet)";
        IEnumerable<string> files = Directory.GetFiles(dir).Select(f => string.Format("{0} ({1} bytes)", Path.GetFileName(f), new FileInfo(f).Length));
        return "save folder: " + dir + ": " + string.Join(", ", files);
    }

    /// <summary>All of the screen, and the save folder; the next Changes compares with this.</summary>
    public static List<string> Show()
    {
        lastScreen = OnScreen();
        List<string> lines = lastScreen.Select(p => p.Key.StartsWith("popup ") ? p.Key + " open at " + p.Value : p.Key + " = \"" + p.Value + "\"").ToList();
        lines.Add(SaveFolder());
        return lines;
    }

    /// <summary>What changed on screen since the last Show or Changes.</summary>
    public static List<string> Changes()
    {
        List<KeyValuePair<string, string>> now = OnScreen();
        Dictionary<string, string> before = lastScreen.ToDictionary(p => p.Key, p => p.Value);
        Dictionary<string, string> after = now.ToDictionary(p => p.Key, p => p.Value);
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> p in lastScreen.Where(p => !after.ContainsKey(p.Key)))
            lines.Add(p.Key.StartsWith("popup ") ? "- " + p.Key + " closed" : "- " + p.Key);
        foreach (KeyValuePair<string, string> p in now)
        {
            string old;
            if (!before.TryGetValue(p.Key, out old))
                lines.Add(p.Key.StartsWith("popup ") ? "+ " + p.Key + " opened" : "+ " + p.Key + " = \"" + p.Value + "\"");
            else if (old != p.Value)
                lines.Add("* " + p.Key + " = \"" + p.Value + "\" (was \"" + old + "\")");
        }
        lastScreen = now;
        return lines;
    }

    // ---- frames ----

    static void Frame(float deltaTime)
    {
        EngineLoop.RunFrame(deltaTime);
        if (reloadRequested)
        {
            // SceneManager.LoadScene(0): the scene is the only one in the build; it loads anew.
            reloadRequested = false;
            EngineLoop.DestroyScene();
            Load(SceneClass);
        }
    }

    // ---- building ----

    /// <summary>
    /// A blank prefab for each class with [PrefabPath], and a blank model for each costume, as the
    /// Resources folders hold them.
    /// </summary>
    static void RegisterPrefabs()
    {
        foreach (Type type in Game.GetTypes())
        {
            PrefabPathAttribute attr = (PrefabPathAttribute)type.GetCustomAttribute(typeof(PrefabPathAttribute), false);
            if (attr == null || type.IsAbstract)
                continue;
            GameObject prefab = Asset(Path.GetFileName(attr.Path));
            Add(prefab, type, 0);
            EngineLoop.RegisterResource(attr.Path, prefab);
        }
        TableManager.Inst.Load();
        IEnumerable<string> models = TableManager.Inst.GetCostumeItmeList().Select(c => c.PrefabPath)
            .Concat(new[] { "Prefabs/Character/Yuna_Spine/Yuna_Spine_shirts" }).Distinct();
        foreach (string path in models)
        {
            string name = Path.GetFileName(path);
            GameObject model = Asset(name);
            Add(model, typeof(Animator), 0);
            MeshRenderer renderer = model.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { new Material { name = name + "_spine" }, new Material { name = name + "_spine2" } };
            Add(model, typeof(YunaSoundHodler), 0);
            EngineLoop.RegisterResource(path, model);
        }
    }

    static GameObject Root(string name, Type component = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (component != null)
            Add(go, component, 0);
        return go;
    }

    static GameObject Asset(string name)
    {
        GameObject go = EngineLoop.CreateAsset(name);
        assets.Add(go);
        return go;
    }

    static void ScalePopup(GameObject go)
    {
        Add(go, typeof(UIPanel), 0);
        foreach (string tween in new[] { "OpenScale", "CloseScale" })
        {
            iTweenEvent e = go.AddComponent<iTweenEvent>();
            e.tweenName = tween;
            e.Values["time"] = 0.2f;
            e.Values["oncomplete"] = tween == "OpenScale" ? "EndScale" : "CloseScale";
        }
        Add(go, typeof(UIPopupInOutScale), 0);
    }

    /// <summary>The zoom's tween object: its move to the room item and its return, whose end fades back to the UI camera.</summary>
    static void ZoomTweens(GameObject go)
    {
        foreach (string tween in new[] { "MoveTarget", "ReturnOrigin" })
        {
            iTweenEvent e = go.AddComponent<iTweenEvent>();
            e.tweenName = tween;
            e.Values["position"] = Vector3.zero;
            e.Values["time"] = 0.5f;
            if (tween == "ReturnOrigin")
            {
                e.Values["oncomplete"] = "InActiveTweenObject";
                e.Values["oncompletetarget"] = go.transform.parent.gameObject;
            }
        }
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>Adds the component (with what it requires) and fills its serialized fields.</summary>
    static Component Add(GameObject go, Type type, int depth)
    {
        if (type == typeof(Transform))
            return go.transform;
        Component component = go.GetComponents<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
        if (component != null)
            return component;
        Action<GameObject> extra;
        if (Extras.TryGetValue(type.Name, out extra))
            extra(go);
        MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
        component = (Component)add.Invoke(go, null);
        Animation animation = component as Animation;
        if (animation != null)
            animation.clip = new AnimationClip { name = go.name };
        if (type.Assembly == Game)
            Fill(component, go.transform, depth + 1);
        return component;
    }

    /// <summary>
    /// Fills the empty serialized fields (public or [SerializeField]) as a scene holds them: a
    /// component gets a child object named after the field carrying it, a GameObject a child, a
    /// [Serializable] class a new instance filled the same way, a list an empty list.
    /// </summary>
    static void Fill(object target, Transform owner, int depth)
    {
        if (depth > 12)
            return;
        for (Type t = target.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(DeclaredMembers))
            {
                if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    continue;
                object value = field.GetValue(target);
                if (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null))
                    continue;
                string[] keys = { t.Name + "." + field.Name, owner.gameObject.name + "." + field.Name };
                Func<Transform, object> given;
                value = Values.TryGetValue(keys[0], out given) ? given(owner) : Make(field.FieldType, field.Name, owner, keys, depth);
                if (value != null)
                    field.SetValue(target, value);
            }
        }
    }

    static object Make(Type type, string name, Transform owner, string[] keys, int depth)
    {
        if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
        {
            GameObject go = keys.Any(PrefabFields.Contains) ? Asset(name) : Child(owner, name);
            foreach (string key in keys.Distinct())
            {
                Action<GameObject> extra;
                if (Extras.TryGetValue(key, out extra))
                    extra(go);
            }
            return type == typeof(GameObject) ? (object)go : Add(go, type, depth);
        }
        if (type == typeof(AudioClip))
            return new AudioClip { name = name };
        if (type == typeof(AnimationClip))
            return new AnimationClip { name = name };
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
            int count;
            Lists.TryGetValue(keys[0], out count);
            for (int i = 0; i < count; ++i)
                list.Add(Make(type.GetGenericArguments()[0], name + "_" + (i + 1), owner, keys, depth));
            return list;
        }
        if (type.IsArray)
            return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsClass && type.IsSerializable && type.Assembly == Game && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            Fill(value, owner, depth + 1);
            return value;
        }
        return null;
    }

    // ---- finding ----

    static Type FindType(string name)
    {
        Type type = Game.GetType(name) ?? typeof(UICamera).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
        if (type == null)
            type = Game.GetTypes().FirstOrDefault(t => t.Name == name);
        if (type == null || !typeof(Component).IsAssignableFrom(type))
            throw new ArgumentException("No component class " + name);
        return type;
    }

    /// <summary>The components of that type active in the scene (not in prefabs), in creation order.</summary>
    static IEnumerable<Component> Active(Type type)
    {
        foreach (UnityEngine.Object found in Resources.FindObjectsOfTypeAll(type))
        {
            Component c = found as Component;
            if (c != null && c.gameObject.activeInHierarchy && !assets.Contains(RootOf(c.transform).gameObject))
                yield return c;
        }
    }

    static Transform RootOf(Transform t)
    {
        while (t.parent != null)
            t = t.parent;
        return t;
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }

    static string Unique(string key, HashSet<string> seen)
    {
        string unique = key;
        for (int i = 2; !seen.Add(unique); ++i)
            unique = key + " #" + i;
        return unique;
    }
}

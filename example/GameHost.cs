// The console host: does the part Unity's scenes and input do. It builds each scene's objects when the engine
// stand-in loads it, feeds taps (handlers of components on screen) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

namespace Example
{
    /// <summary>
    /// Runs the game without a window: the constructor hooks scene building and logging into
    /// EngineHost, Boot and Tap advance simulated frames, and Screen renders the live object tree
    /// as text. Taps and the screen listing both find components through the same depth-first walk,
    /// and the "Type#n" labels are counted in that walk order, the order Find searches.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Each simulated frame advances the engine by step seconds, and after every tap the host
        /// runs tapSeconds of frames; with these defaults that is 10 frames per tap.
        /// </summary>
        public float tapSeconds = 1f, step = 0.1f;
        /// <summary>
        /// Collects the engine's log lines and the exceptions noted while running; Tap empties it
        /// first, so Screen shows only what happened since the last tap.
        /// </summary>
        public List<string> log = new List<string>();
        /// <summary>
        /// The assembly that holds UIManager, used as the game's own code: TypeOf searches it
        /// before UnityEngine, and Screen labels only components whose type comes from it.
        /// </summary>
        static readonly Assembly game = typeof(UIManager).Assembly;
        /// <summary>
        /// Holder of the current scene's prefab templates; build replaces it on every scene load.
        /// </summary>
        GameObject prefabs;

        /// <summary>
        /// Sets static members of EngineHost, so the most recently constructed host is the one that
        /// receives scene loads and log lines.
        /// </summary>
        public GameHost()
        {
            EngineHost.sceneBuilder = build;
            EngineHost.log = s => log.Add(s);
        }

        // PreStart -> Start -> the first game scene; returns the screen.
        public string Boot()
        {
            // The seed comes from GAME_SEED, 1 by default, so random choices such as GameManager's
            // single-item sale pick repeat from run to run; a non-numeric value makes int.Parse
            // throw before anything loads.
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            UnityEngine.Random.InitState(string.IsNullOrEmpty(seed) ? 1 : int.Parse(seed));
            SceneManager.LoadScene("PreStart");
            // Polls in half-second slices (5 frames each at step 0.1) while the active scene is
            // unset, PreStart or Start, and gives up after 60 slices, that is 30 simulated
            // seconds; a new player stays in Start until GameManager.Update sees its set-up flag.
            for (int i = 0; i < 60 && (scene() == "" || scene() == "PreStart" || scene() == "Start"); i++) RunSeconds(0.5f);
            // One more tap's worth of frames lets the first game scene finish its own start-up
            // before the screen is read.
            RunSeconds(tapSeconds);
            return Screen();
        }

        public void RunFrames(int n) { for (int i = 0; i < n; i++) frame(); }
        /// <summary>
        /// Converts seconds to a whole number of frames, at least one: with step 0.1, 1 s gives 10
        /// frames, 0.34 s gives 3, and any value under half a step, negative values included, still
        /// gives 1.
        /// </summary>
        public void RunSeconds(float s) { RunFrames(Mathf.Max(1, (int)Math.Round(s / step))); }

        void frame()
        {
            // An exception escaping a frame is recorded instead of thrown, so one failing script
            // does not stop the run or later taps.
            try { EngineHost.Frame(step); }
            catch (Exception e) { note(e); }
        }

        void note(Exception e)
        {
            // invoke calls game methods through reflection, which wraps their exceptions in
            // TargetInvocationException; unwrapping shows the game's own exception type and
            // message.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Keeps only the first non-empty line of the stack trace as the location; with no
            // trace the location is empty.
            string where = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            string line = "! " + e.GetType().Name + ": " + e.Message + " " + where;
            // An exception thrown every frame would flood the log, so a line equal to the previous
            // one is dropped; the same error after a different line is recorded again.
            if (log.Count == 0 || log[log.Count - 1] != line) log.Add(line);
        }

        /// <summary>
        /// An empty name means no scene is active yet, which Boot treats as still starting up.
        /// </summary>
        static string scene() { return SceneManager.GetActiveScene().name ?? ""; }

        // Taps: "Type[#i].method(arg,...)", "Escape", "wait:<seconds>", "push:key=value,..." (a push message), or several
        // joined by ';' (e.g. a swipe); each runs tapSeconds of frames after it. Returns the screen.
        public string Tap(string spec)
        {
            log.Clear();
            // A push spec is kept whole so that its payload is never split on ';'; any other spec
            // is split on ';' so that, for example, a swipe can be several handler calls in a row,
            // each followed by its own frames.
            foreach (var part in spec.StartsWith("push:") ? new[] { spec } : spec.Split(';')) {
                string s = part.Trim();
                // Each part fails on its own: its error is noted and the remaining parts still
                // run.
                try {
                    if (s == "Escape") Input.PressKey(KeyCode.Escape);
                    else if (s.StartsWith("push:")) Firebase.Messaging.FirebaseMessaging.RaiseMessageReceived(s.Substring(5).Split(',').Select(kv => kv.Split('=')).ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim()));
                    else if (s.StartsWith("wait:")) RunSeconds(float.Parse(s.Substring(5), CultureInfo.InvariantCulture) - tapSeconds);
                    else invoke(s);
                } catch (Exception e) { note(e); }
                // Runs even when the part threw, so the game gets the same time after a failed
                // tap. For "wait:3" this adds the last tapSeconds to the 2 s already run, 3 s in
                // all; a wait shorter than tapSeconds still runs at least one extra frame.
                RunSeconds(tapSeconds);
            }
            return Screen();
        }

        /// <summary>
        /// Parses "Type[#i].method(args)" and calls the matching method on the component found. For
        /// "T#2.m(3, x)": target T, index 2, method m, arguments "3" and "x".
        /// </summary>
        void invoke(string spec)
        {
            int p = spec.IndexOf('(');
            string head = p < 0 ? spec : spec.Substring(0, p);
            // The closing ')' is trimmed and empty pieces are dropped, so "m()" has no arguments
            // and "m(1, 2)" has the two trimmed strings "1" and "2".
            string[] args = p < 0 ? new string[0] : spec.Substring(p + 1).TrimEnd(')').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToArray();
            int dot = head.LastIndexOf('.');
            // The last '.' separates the method, so the type part may itself be a dotted full
            // name.
            string target = head.Substring(0, dot), method = head.Substring(dot + 1);
            int index = 0, h = target.IndexOf('#');
            // Without '#', the index stays 0, the first match in screen order.
            if (h >= 0) { index = int.Parse(target.Substring(h + 1)); target = target.Substring(0, h); }
            Component c = Find(target, index);
            if (c == null) throw new Exception("no " + target + "#" + index + " on screen");
            // Matches by name and argument count only, non-public methods included; among
            // same-named overloads with that count, the first one reflection returns is used.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("no " + c.GetType().Name + "." + method + " with " + args.Length + " arguments");
            var ps = m.GetParameters();
            // Each argument string is converted to its parameter's type before the call.
            m.Invoke(c, ps.Select((q, i) => convert(args[i], q.ParameterType)).ToArray());
        }

        static object convert(string s, Type t)
        {
            // Strings pass through, enum names parse case-insensitively, and other types go
            // through Convert.ChangeType with the invariant culture, so "0.5" parses as a float on
            // any locale, while a value like "abc" for an int throws into Tap's catch.
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        public static Type TypeOf(string name)
        {
            // The game's assembly is searched first, so a game type wins over a UnityEngine type
            // with the same short name; a name matches either the short or the full type name.
            foreach (var a in new[] { game, typeof(GameObject).Assembly }) {
                var t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null) return t;
            }
            return null;
        }

        // The index-th component of that type among the active objects (in screen order); if none is active, among all
        // the scene's objects (e.g. a panel that hid itself before its animation event).
        public Component Find(string typeName, int index = 0)
        {
            Type t = TypeOf(typeName);
            if (t == null) return null;
            // Active objects come first; only when none of them has such a component are inactive
            // ones searched, still leaving out the prefab holder and hidden drawers.
            var l = components(t, true);
            if (l.Count == 0) l = components(t, false);
            // An index past the end gives null, which invoke reports as "no ... on screen".
            return index < l.Count ? l[index] : null;
        }

        /// <summary>
        /// Looks the type up by its full name, so a type with the same short name elsewhere cannot
        /// be picked.
        /// </summary>
        public T Find<T>(int index = 0) where T : Component { return (T)Find(typeof(T).FullName, index); }

        List<Component> components(Type t, bool activeOnly)
        {
            var l = new List<Component>();
            // IsInstanceOfType also accepts subclasses, so asking for a base type finds derived
            // components too.
            walk((go, d) => { foreach (var c in go.GetComponents<Component>()) if (t.IsInstanceOfType(c)) l.Add(c); }, activeOnly);
            return l;
        }

        static IEnumerable<GameObject> roots()
        {
            // Roots are the objects without a parent; walking from each of them covers the whole
            // hierarchy.
            return EngineHost.AllObjects().Where(o => o != null && o.transform.parent == null);
        }

        static void walk(Action<GameObject, int> f, bool activeOnly = true)
        {
            foreach (var r in roots()) walk(r, 0, f, activeOnly);
        }

        static void walk(GameObject go, int depth, Action<GameObject, int> f, bool activeOnly)
        {
            // The prefab holder is skipped with everything under it, so templates are never tapped
            // or listed; an inactive object (when activeOnly) or a hidden drawer also removes its
            // whole subtree.
            if (go == null || go.name == "(prefabs)" || (activeOnly && !go.activeSelf) || hidden(go)) return;
            f(go, depth);
            // Children are visited in transform order, depth first, which fixes the screen order
            // used by Find and Screen.
            for (int i = 0; i < go.transform.childCount; i++) walk(go.transform.GetChild(i).gameObject, depth + 1, f, activeOnly);
        }

        // The settings drawers slide off screen through their Animator's isHidden flag.
        static bool hidden(GameObject go)
        {
            var a = go.GetComponent<Animator>();
            // Only the two drawer objects are checked; a disabled Animator or isHidden set to true
            // counts as off screen. mainMenu creates both with isHidden set and the Animator
            // disabled, so they stay out of the walk until one of them changes.
            return a != null && (go.name == "contentPanel" || go.name == "contentPanelLanguage") && (!a.enabled || a.GetBool("isHidden"));
        }

        // What the screen shows: scene, texts and panels of the active objects, the board, the game's log since the last tap.
        public string Screen()
        {
            var sb = new StringBuilder();
            // Simulated time with one decimal, in the invariant culture.
            sb.AppendLine("== " + scene() + " (t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + ")");
            // Per-type counters: each labelled component is numbered by how many components of its
            // type came before it in walk order.
            var count = new Dictionary<Type, int>();
            var letters = new List<KeyValuePair<BoardLetter, int>>();
            var path = new List<bool>();
            // Depth of the last BoardLetter object seen; int.MaxValue means no subtree is being
            // skipped.
            int skip = int.MaxValue;
            walk((go, d) => {
                // Objects below a BoardLetter are left out, since the board section prints the
                // letters; the first object at the letter's depth or above clears the skip.
                if (d > skip) return;
                skip = int.MaxValue;
                var labels = new List<string>();
                foreach (var c in go.GetComponents<Component>()) {
                    if (c == null || c.GetType().Assembly != game) continue;
                    int n; count.TryGetValue(c.GetType(), out n); count[c.GetType()] = n + 1;
                    labels.Add(c.GetType().Name + "#" + n);
                    // The letter is kept with its label number for the board section, and its own
                    // line is dropped as well (skip == d below).
                    if (c is BoardLetter) { letters.Add(new KeyValuePair<BoardLetter, int>((BoardLetter)c, n)); skip = d; }
                }
                if (skip == d) return;
                var txt = go.GetComponent<TMP_Text>();
                string text = txt != null && !string.IsNullOrEmpty(txt.text) ? txt.text : null;
                // A panel is an object with a UIElement whose name contains "Panel" or "PopUp"; it
                // is listed even without text or labels.
                bool panel = go.GetComponent<UIElement>() != null && (go.name.Contains("Panel") || go.name.Contains("PopUp"));
                // path holds one flag per depth along the way to this object; entries left over
                // from a deeper, finished branch are cut first.
                if (path.Count > d) path.RemoveRange(d, path.Count - d);
                bool show = labels.Count > 0 || text != null || panel;
                path.Add(show);
                if (!show) return;
                // The indent counts only shown ancestors: for path [shown, not shown, shown] the
                // object gets 2 spaces, as if the unshown level were not there.
                sb.Append(new string(' ', 2 * (path.Count(x => x) - 1))).Append(go.name);
                if (labels.Count > 0) sb.Append(" [" + string.Join(" ", labels) + "]");
                // Newlines inside the text are escaped so each object stays on one line.
                if (text != null) sb.Append(": \"" + text.Replace("\n", "\\n") + "\"");
                sb.AppendLine();
            });
            if (letters.Count > 0) board(sb, letters);
            foreach (var l in log) sb.AppendLine("| " + l);
            return sb.ToString();
        }

        static object field(object o, string name)
        {
            // Reads a public or private instance field of the object's type; a null object or a
            // missing field gives null, so the chained reads in board simply end in null.
            var f = o == null ? null : o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return f == null ? null : f.GetValue(o);
        }

        // The letter grid (row by row) with the tap index of each letter, the picture and the words found.
        static void board(StringBuilder sb, List<KeyValuePair<BoardLetter, int>> letters)
        {
            // The grid size comes from the largest row and column seen: letters up to row 4 and
            // column 5 make a 5 by 6 grid.
            int rows = letters.Max(k => k.Key.getRow()) + 1, cols = letters.Max(k => k.Key.getCol()) + 1;
            var grid = new string[rows, cols];
            var idx = new int[rows, cols];
            // At most one mark per letter, in this priority: stapler '#', then double '*', then
            // hint '!'.
            foreach (var k in letters) { grid[k.Key.getRow(), k.Key.getCol()] = k.Key.getValue() + (k.Key.isJumpingRockInThisLetter() ? "#" : k.Key.isDoubleValue() ? "*" : k.Key.isLetterHintActive() ? "!" : ""); idx[k.Key.getRow(), k.Key.getCol()] = k.Value; }
            sb.AppendLine("-- board (letters, * double, # stapler, ! hint | BoardLetter#)");
            for (int r = 0; r < rows; r++) {
                sb.Append("  ");
                // Each cell is padded to 3 characters; a cell with no letter prints a blank.
                for (int c = 0; c < cols; c++) sb.Append((grid[r, c] ?? " ").PadRight(3));
                sb.Append(" |");
                // The right half gives each cell's BoardLetter label number, 4 wide, for use after
                // '#' in a tap; cells with no letter print 0.
                for (int c = 0; c < cols; c++) sb.Append(idx[r, c].ToString().PadLeft(4));
                sb.AppendLine();
            }
            // The picture and the words come from private fields of the puzzle controller's
            // draw-and-swipe part, read by reflection; when any link is missing its line is left
            // out.
            var bcp = UnityEngine.Object.FindObjectOfType<BoardControllerPuzzle>();
            var das = field(bcp, "boardControllerDrawAndSwype");
            var img = field(field(das, "candidate"), "boardImageCandidate") as BoardImage;
            if (img != null) sb.AppendLine("  picture: " + img.getImageID());
            var found = field(das, "wordsFound") as List<string>;
            var left = field(das, "wordsNotFound") as List<string>;
            if (found != null) sb.AppendLine("  found: " + string.Join(" ", found) + (left != null ? "  (" + left.Count + " left)" : ""));
        }

        // ---- scenes ----

        void build(string name)
        {
            // Each load gets a fresh holder, kept inactive so that templates parented to it
            // neither run nor show.
            prefabs = new GameObject("(prefabs)");
            prefabs.SetActive(false);
            // The tags set here are what GameManager finds scene objects by.
            if (name == "PreStart") single<PreStart>("PreStart", null, "PreStart");
            else if (name == "Start") {
                var gm = single<GameManager>("GameManager", null, "GameManager");
                gm.gameObject.AddComponent<SoundManager>();
                // The holder goes under GameManager, which is kept across scene loads, so the
                // curtain prefab survives later scenes.
                prefabs.transform.SetParent(gm.transform, false);
                gm.greyCurtainPrefab = panel("GreyCurtain", typeof(SharedGreyCurtain)).GetComponent<SharedGreyCurtain>();
            }
            else if (name == "MainMenu") mainMenu();
            else if (name == "Board") board();
        }

        /// <summary>
        /// Creates a UI object with a RectTransform, optionally under parent keeping its local
        /// values, then adds each listed component in order.
        /// </summary>
        static GameObject ui(string name, Transform parent, params Type[] types)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// The tag lets GameManager's tag lookups find the object; the added component is returned.
        /// </summary>
        T single<T>(string name, Transform parent, string tag = null) where T : Component
        {
            var go = ui(name, parent);
            if (tag != null) go.tag = tag;
            return go.AddComponent<T>();
        }

        GameObject prefab(string name, params Type[] types) { return ui(name, prefabs.transform, types); }
        /// <summary>
        /// Every panel gets a UIElement before its own components.
        /// </summary>
        GameObject panel(string name, params Type[] types) { return prefab(name, new[] { typeof(UIElement) }.Concat(types).ToArray()); }

        GameObject helpPrefab()
        {
            var h = panel("HelpPanel", typeof(HelpViewPopUp)).GetComponent<HelpViewPopUp>();
            h.helpComponentPrefab = prefab("HelpComponent", typeof(HelpViewComponent));
            // Containers with 2, 3 and 4 empty child slots.
            h.twoComponentsPanel = slots("twoComponentsPanel", h.transform, 2);
            h.threeComponentsPanel = slots("threeComponentsPanel", h.transform, 3);
            h.fourComponentsPanel = slots("fourComponentsPanel", h.transform, 4);
            return h.gameObject;
        }

        static GameObject slots(string name, Transform parent, int n)
        {
            var go = ui(name, parent);
            for (int i = 0; i < n; i++) ui("slot" + i, go.transform);
            return go;
        }

        GameObject roulettePrefab()
        {
            var r = panel("DailyRewardPanel", typeof(SharedDailyRoulette)).GetComponent<SharedDailyRoulette>();
            // Five day pictures and six portions, all children of the panel, and one linear curve
            // from 0 to 1.
            r.days = Enumerable.Range(0, 5).Select(i => ui("day" + i, r.transform, typeof(SharedDailyRouletteDaypic)).GetComponent<SharedDailyRouletteDaypic>()).ToArray();
            r.portions = Enumerable.Range(0, 6).Select(i => ui("portion" + i, r.transform, typeof(SharedDailyRoulettePortion)).GetComponent<SharedDailyRoulettePortion>()).ToArray();
            r.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1) };
            return r.gameObject;
        }

        GameObject tutorialPrefab(TutorialController.TutorialStep step, params Type[] more)
        {
            var go = panel("Tutorial" + step, new[] { typeof(TutorialPanel) }.Concat(more).ToArray());
            go.GetComponent<TutorialPanel>().tutorialStep = step;
            return go;
        }

        Transform canvas()
        {
            var c = ui("Canvas", null, typeof(Canvas));
            c.tag = "Canvas";
            return c.transform;
        }

        TutorialController tutorial(Transform canvas)
        {
            var t = single<TutorialController>("TutorialController", canvas, "TutorialController");
            var S = typeof(TutorialController.TutorialStep);
            foreach (var f in typeof(TutorialController).GetFields().Where(f => f.Name.EndsWith("Prefab"))) {
                // Each field name is cut down to its step: the first 8 characters and the 6 of
                // "Prefab" are removed, so a field named "tutorialBoardRushPrefab" would map to
                // step BoardRush; a middle part that names no step makes Enum.Parse throw.
                var step = (TutorialController.TutorialStep)Enum.Parse(S, f.Name.Substring(8, f.Name.Length - 14));
                // The rush step's panel also carries TutorialRush.
                f.SetValue(t, step == TutorialController.TutorialStep.BoardRush ? tutorialPrefab(step, typeof(TutorialRush)) : tutorialPrefab(step));
            }
            return t;
        }

        // Static labels: LocalizationManager reads the text whose key is the object's name.
        static void localized(Transform parent, params string[] keys)
        {
            // Each label object is named after its key and carries a TextMeshProUGUI plus a
            // LocalizationManager.
            foreach (var k in keys) ui(k, parent, typeof(TextMeshProUGUI), typeof(LocalizationManager));
        }

        void mainMenu()
        {
            single<UIManager>("UIManager", null, "UIManager");
            var cv = canvas();
            var scroll = ui("ScrollList", cv);
            scroll.tag = "ScrollList";
            tutorial(cv);
            var sm = single<SettingsManager>("SettingsManager", cv, "SettingsManager");
            sm.contentPanel = ui("contentPanel", sm.transform, typeof(Animator)).GetComponent<Animator>();
            sm.contentPanelLanguage = ui("contentPanelLanguage", sm.contentPanel.transform, typeof(Animator)).GetComponent<Animator>();
            // Both drawers start closed: isHidden is set and the Animator disabled, which hidden()
            // treats as off screen.
            foreach (var a in new[] { sm.contentPanel, sm.contentPanelLanguage }) { a.SetBool("isHidden", true); a.enabled = false; }
            sm.contentLanguageButtons = ui("contentLanguageButtons", sm.contentPanelLanguage.transform);
            sm.langButtonSprite = ui("langButtonSprite", sm.transform, typeof(Image));
            localized(sm.contentPanel.transform, "txt_ui_settings", "txt_ui_sound", "txt_ui_notifications", "txt_ui_language", "txt_ui_help");
            localized(ui("bottomBar", cv).transform, "txt_ui_packs", "txt_ui_quests", "txt_ui_shop");
            sm.langButtonPrefab = prefab("LanguageButton", typeof(Image), typeof(LanguageButton));
            var m = single<MainMenuController>("MainMenuController", cv, "MainMenuController");
            m.packButton = prefab("PackButton", typeof(PackButton));
            m.quickPackButton = prefab("QuickPackButton", typeof(PackButton));
            m.levelButton = prefab("LevelButton", typeof(LevelButton));
            m.backButton = prefab("BackButton", typeof(LevelButton));
            m.questButton = prefab("QuestButton", typeof(QuestButton));
            m.questInfoButton = prefab("QuestInfoButton", typeof(QuestButton));
            foreach (var g in new[] { m.packButton, m.quickPackButton }) bar(g.GetComponent<PackButton>(), "shapeIcon");
            foreach (var g in new[] { m.levelButton, m.backButton }) bar(g.GetComponent<LevelButton>(), "backButtonLevelLetterIcon");
            foreach (var g in new[] { m.questButton, m.questInfoButton }) bar(g.GetComponent<QuestButton>(), "emptyBar");
            m.shopButton = prefab("ShopButton", typeof(StoreItemButton));
            m.exitPanelPrefab = panel("ExitPanel", typeof(MainMenuExitPanel));
            localized(m.exitPanelPrefab.transform, "txt_ui_exit_question", "txt_ui_yes", "txt_ui_no");
            m.questCompletedPanelPrefab = panel("QuestCompletedPopUp", typeof(QuestCompletedPopUp));
            m.helpPanelPrefab = helpPrefab();
            m.dailyRewardPrefab = roulettePrefab();
            m.singleItemSalePrefab = panel("SingleItemSalePanel", typeof(SharedSpecialSalePanel));
            m.messagePanel = ui("messagePanel", cv, typeof(UIElement), typeof(MainMenuMessagePanel)).GetComponent<UIElement>();
            m.notificationPanel = ui("notificationPanel", cv, typeof(UIElement), typeof(MainMenuNotificationPanel)).GetComponent<UIElement>();
            string[] names = { "Pack", "Level", "Quest", "Shop" };
            foreach (var n in names) {
                var p = ui("contentPanel" + n, scroll.transform, typeof(UIElement));
                // Only the pack list starts active; the other three start inactive.
                p.SetActive(n == "Pack");
                // The fields are found by name, so each name must match public fields
                // contentPanelX and contentPanelXGrid of MainMenuController; GetField without
                // flags sees only public fields.
                typeof(MainMenuController).GetField("contentPanel" + n).SetValue(m, p.GetComponent<UIElement>());
                typeof(MainMenuController).GetField("contentPanel" + n + "Grid").SetValue(m, ui("contentPanel" + n + "Grid", p.transform));
            }
        }

        void board()
        {
            single<UIManager>("UIManager", null, "UIManager");
            var cv = canvas();
            var top = single<BoardTopInfoBar>("BoardTopBar", cv, "BoardTopBar");
            bar(top, "levelShapeIcon");
            top.wordsToBeFoundLabel = ui("wordsToBeFoundLabel", top.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            top.wordsToBeFoundLabel.text = "xx";
            var p = single<BoardControllerPuzzle>("BoardControllerPuzzle", cv, "BoardControllerPuzzle");
            p.boardArea = ui("boardArea", p.transform);
            p.pictureArea = ui("pictureArea", p.transform, typeof(BoardImagePanel));
            // Both areas get a 600 by 600 size.
            foreach (var a in new[] { p.boardArea, p.pictureArea }) ((RectTransform)a.transform).sizeDelta = new Vector2(600, 600);
            p.selectedWordBar = ui("selectedWordBar", p.transform, typeof(BoardSelectedWordBar));
            p.encourageText = ui("encourageText", p.transform, typeof(TextMeshProUGUI), typeof(Animator)).GetComponent<TextMeshProUGUI>();
            var sel = prefab("Selector", typeof(Image), typeof(BoardControlSelector));
            p.selectorPrefab = sel;
            var letter = prefab("BoardLetter", typeof(BoardLetter));
            ui("LetterText", letter.transform, typeof(TextMeshProUGUI));
            var bl = letter.GetComponent<BoardLetter>();
            bl.letterAnim = ui("LetterAnimator", letter.transform, typeof(Animator), typeof(BoardLetterDoubleValue)).GetComponent<Animator>();
            bl.letterAnim.GetComponent<BoardLetterDoubleValue>().letterAnimation = bl.letterAnim;
            p.letterPrefab = letter;
            p.jumpingRockPrefab = prefab("JumpingRock", typeof(BoardJumpingRock));
            p.movingShapePrefab = prefab("MovingShape");
            ui("MovingShapeBody", p.movingShapePrefab.transform, typeof(BoardMovingShape));
            p.wordHintPrefab = prefab("WordHint", typeof(UINotification));
            ui("WordHintText", p.wordHintPrefab.transform, typeof(TextMeshProUGUI));
            var ads = panel("PowerUpAdsPanel", typeof(BoardPowerUpAdsPanel));
            // The order matters: gos[0], gos[1] and gos[2] go to the letter-hint, word-hint and
            // shuffle fields below.
            var kinds = new[] { PowerUp.PowerUpType.letterHint, PowerUp.PowerUpType.wordHint, PowerUp.PowerUpType.shuffle };
            var gos = kinds.Select(k => {
                var u = ui("PowerUp_" + k, p.transform, typeof(PowerUp)).GetComponent<PowerUp>();
                u.powerupUpType = k;
                u.offerRibbon = ui("offerRibbon", u.transform);
                u.ribbonDiscountLabel = ui("ribbonDiscountLabel", u.offerRibbon.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                u.oldPriceLabel = ui("oldPriceLabel", u.offerRibbon.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                u.powerUpAdsPrefab = ads;
                u.adsPowerUp = ui("adsPowerUp", u.transform);
                ui("adsPowerUpLabel", u.adsPowerUp.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "video";
                return u.gameObject;
            }).ToArray();
            p.powerUpTypeLetterHint = gos[0]; p.powerUpTypeWordHint = gos[1]; p.powerUpTypeShuffle = gos[2];
            // Tagged "Board", the tag GameManager uses to find BoardController.
            var b = single<BoardController>("BoardController", cv, "Board");
            b.startLevelPanelPrefab = panel("LevelStartPopUp", typeof(BoardLevelStartPopUp));
            b.completedLevelPanelPrefab = panel("LevelCompletePopUp", typeof(BoardLevelCompletePopUp));
            b.pauseMenuPanelPrefab = panel("PausePopUp", typeof(BoardPausePopUp));
            var shop = panel("ShopPopUp", typeof(BoardShopPopUp));
            shop.GetComponent<BoardShopPopUp>().shopButtonPrefab = prefab("ShopButton", typeof(StoreItemButton));
            b.shopMenuPanelPrefab = shop;
            b.hiddenObjectPanelPrefab = panel("HiddenObjectPanel", typeof(BoardHiddenObjectPanel));
            b.questCompletedPanelPrefab = panel("QuestCompletedPopUp", typeof(QuestCompletedPopUp));
            b.shapeUnlockedPanelPrefab = panel("ShapeUnlockedPopUp", typeof(BoardShapeUnlockedPopUp));
            bar(b.startLevelPanelPrefab.GetComponent<BoardLevelStartPopUp>(), "shapeIcon");
            var start = b.startLevelPanelPrefab.GetComponent<BoardLevelStartPopUp>();
            start.roulettePanel = ui("roulettePanel", start.transform);
            start.rouletteButtonPanel = ui("rouletteButtonPanel", start.roulettePanel.transform, typeof(UIElement)).GetComponent<UIElement>();
            bar(b.completedLevelPanelPrefab.GetComponent<BoardLevelCompletePopUp>(), "shapeIcon");
            bar(b.shapeUnlockedPanelPrefab.GetComponent<BoardShapeUnlockedPopUp>(), "shapeIcon");
            b.rateUsPanelPrefab = panel("RateUsPopUp", typeof(RateUsPopUp));
            b.helpPanelPrefab = helpPrefab();
            b.dailyRewardPanelPrefab = roulettePrefab();
            b.singleItemSalePrefab = panel("SingleItemSalePanel", typeof(SharedSpecialSalePanel));
            tutorial(cv);
        }

        // Fill bars: these Image fields are read back as a Scrollbar too.
        static void bar(Component c, string field)
        {
            // The named field must be public, as GetField without flags sees only public fields;
            // the child named after the field carries both an Image and a Scrollbar, and the Image
            // is what gets stored.
            c.GetType().GetField(field).SetValue(c, ui(field, c.transform, typeof(Image), typeof(Scrollbar)).GetComponent<Image>());
        }
    }

    /// <summary>
    /// Prints the boot screen, then runs each command-line argument as one tap and prints it after
    /// "&gt; " with the screen it produces.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new GameHost();
            Console.Write(host.Boot());
            foreach (var a in args) {
                Console.WriteLine();
                Console.WriteLine("> " + a);
                Console.Write(host.Tap(a));
                // Stops early once the game has asked to quit.
                if (Application.quitRequested) break;
            }
        }
    }
}

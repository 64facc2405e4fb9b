// Unity's part for GarraLix: builds the scene in code as a scene load would (objects filled while
// inactive, then activated, GameManager last), runs frames and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GarraLix.Host {
    /// <summary>
    /// Tap, Drag, Key, Call and Focus each act once and then run one frame; Show only reads, and
    /// Quit runs no frame.
    /// </summary>
    public class Scene {
        /// <summary>
        /// Lets reflection reach private instance fields such as _direction, _createdSprites and
        /// _spriteButtons as well as public ones.
        /// </summary>
        private const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Where each GUI object stands: a text goes under the first object whose name starts it.
        private static readonly string[,] Parents = {
            { "MovesLeftText", "GUIBottom" }, { "RealTimeText", "GUITop" }, { "GameTimeText", "GUITop" },
            { "PauseActive", "GUITop" }, { "Add", "GUIBottom" }, { "Shuffle", "GUIBottom" },
            { "Hint", "GUIBottom" }, { "Undo", "GUIBottom" }, { "MainMenu", "GameMenu" }, { "ContinueGame", "GameMenu" },
            { "GameMenuButtonAds", "MainMenuPurchaseAdsButton" }, { "GameMenuButtonAchievments", "MainMenuAchievmentsButton" },
            { "GameMenuButtonLeaderboard", "MainMenuLeaderboardButton" }, { "GameMenuLoadText", "ContinueGame" },
            { "GameMenu", "GameMenu" }, { "Intro", "IntroPop" }, { "ExitToMenu", "ExitGamePop" }, { "NewGame", "NewGamePop" },
            { "NoMoves", "NoMovesPop" }, { "NoWay", "NoWayPop" }, { "Pause", "PausePop" }, { "Settings", "SettingsPop" },
            { "Won", "YouWonPop" }, { "Achievments", "AchievmentsPop" }, { "PleaseRate", "PleaseRatePop" }
        };

        /// <summary>
        /// One instance of each state asset for the scene; Manager&lt;T&gt; hands these same
        /// instances to every manager, so a change made by one manager is what the others and Show
        /// read.
        /// </summary>
        public readonly GameStateAsset GameStateAsset = ScriptableObject.CreateInstance<GameStateAsset>();
        public readonly SettingsStateAsset SettingsStateAsset = ScriptableObject.CreateInstance<SettingsStateAsset>();
        public readonly AchievmentStateAsset AchievmentStateAsset = ScriptableObject.CreateInstance<AchievmentStateAsset>();
        public readonly CameraStateAsset CameraStateAsset = ScriptableObject.CreateInstance<CameraStateAsset>();

        public readonly GameManager GameManager;
        public readonly GUIManager GUIManager;
        public readonly CameraManager CameraManager;
        public readonly ResourceManager ResourceManager;
        public readonly SpriteButton[] Buttons;
        public readonly GameObject Numbers;
        private readonly BackgroundView _background;
        /// <summary>
        /// Every object made by GuiObject, keyed by its name; a later object with the same name
        /// replaces the earlier entry. Parent and Show read it.
        /// </summary>
        private readonly Dictionary<string, GameObject> _gui = new Dictionary<string, GameObject>();

        /// <summary>
        /// Each object in activate is filled while inactive and switched on only at the end, in the
        /// order it was added, so GameManager becomes active after every other manager, the GUI,
        /// the background and the cell buttons.
        /// </summary>
        public Scene() {
            Engine.Unload();
            // Passing null keeps the holder out of activate, so it and the prefabs under it stay
            // inactive.
            GameObject prefabs = Inactive("Prefabs", null);
            List<GameObject> created = new List<GameObject>();
            // The indices of created follow this order: 0 to 9 are Digit0 to Digit9, 10 and 11 the
            // two Selection prefabs, 12 ArrowUp and 13 ArrowDown.
            for (int i = 0; i != 10; ++i) {
                created.Add(Prefab<NumberView>("Digit" + i, prefabs));
            }
            created.Add(Prefab<CellView>("Selection", prefabs));
            created.Add(Prefab<CellView>("Selection", prefabs));
            created.Add(Prefab<SpriteArrow>("ArrowUp", prefabs));
            created.Add(Prefab<SpriteArrow>("ArrowDown", prefabs));
            // created[13] is ArrowDown; its private _direction is set to Down, while ArrowUp keeps
            // the value SpriteArrow starts with.
            typeof(SpriteArrow).GetField("_direction", AnyField).SetValue(created[13].GetComponent<SpriteArrow>(), Direction.Down);

            List<GameObject> activate = new List<GameObject>();
            GameObject gameCamera = Inactive("GameCamera", activate);
            gameCamera.transform.position = new Vector3(0f, 0f, -1000f);
            CameraManager = Manager<CameraManager>(activate);
            CameraManager.GameCamera = gameCamera.AddComponent<Camera>();
            CameraManager.GameCameraBehaviour = gameCamera.AddComponent<BaseView>();
            CameraManager.GUICamera = Inactive("GUICamera", activate).AddComponent<Camera>();

            ResourceManager = Manager<ResourceManager>(activate);
            ResourceManager.gameObject.AddComponent<AudioSource>();
            SetField(ResourceManager, "_createdSprites", created);
            // The nine help prefabs form their own array, Help1 at index 0 through Help9 at index
            // 8.
            SetField(ResourceManager, "_helpSprites", Enumerable.Range(1, 9).Select(i => Prefab<CellView>("Help" + i, prefabs)).ToArray());
            ResourceManager.GameCameraTransform = gameCamera.transform;
            ResourceManager.BackgroundMaterial = new Material();
            ResourceManager.ClickSound = new AudioClip("Click");
            ResourceManager.NewGameSound = new AudioClip("NewGame");
            ResourceManager.TadaSound = new AudioClip("Tada");

            Manager<SaveManager>(activate);
            Manager<StoreManager>(activate);
            Manager<AdsManager>(activate);
            Manager<AchievmentManager>(activate);
            GUIManager = Manager<GUIManager>(activate);
            BuildGUI(Inactive("GUI", activate));
            _background = Inactive("Background", activate).AddComponent<BackgroundView>();

            Numbers = Inactive("Numbers", activate);
            // 300 matches Board's MaxCells, one button per cell the board can hold. Button i sits
            // at column i % 9, row i / 9, the same reading order as Board.Data, so the last
            // button, 299, is column 2 of row 33.
            Buttons = new SpriteButton[300];
            for (int i = 0; i != Buttons.Length; ++i) {
                GameObject button = new GameObject("Button" + i);
                button.transform.parent = Numbers.transform;
                button.transform.position = CellPosition.ToWorldCoord(i % 9, i / 9);
                button.AddComponent<BoxCollider>();
                Buttons[i] = button.AddComponent<SpriteButton>();
            }
            GameManager = Manager<GameManager>(activate);
            GameManager.Numbers = Numbers;
            SetField(GameManager, "_spriteButtons", Buttons);

            foreach (GameObject go in activate) {
                go.SetActive(true);
            }
            // One frame runs before any command, so the first show reports the scene after a
            // frame.
            Frames(1);
        }

        /// <summary>
        /// With a null list the constructor never activates the object.
        /// </summary>
        private static GameObject Inactive(string name, List<GameObject> activate) {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (activate != null) {
                activate.Add(go);
            }
            return go;
        }

        /// <summary>
        /// A blank sprite prefab (no art), kept under an inactive holder as an asset is kept out
        /// of the scene.
        /// </summary>
        private static GameObject Prefab<T>(string name, GameObject holder) where T : Component {
            GameObject go = new GameObject(name);
            go.transform.parent = holder.transform;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<T>();
            return go;
        }

        /// <summary>
        /// A manager on its own inactive object, each state asset handed to every field of its
        /// type.
        /// </summary>
        private T Manager<T>(List<GameObject> activate) where T : Component {
            // The object is named after the component type, for example GameManager.
            T manager = Inactive(typeof(T).Name, activate).AddComponent<T>();
            object[] assets = { GameStateAsset, SettingsStateAsset, AchievmentStateAsset, CameraStateAsset };
            foreach (FieldInfo field in typeof(T).GetFields(AnyField)) {
                foreach (object asset in assets) {
                    // Only an exact type match fills a field, so a field declared as a base type
                    // or interface of an asset is left unset; fields of other types are untouched.
                    if (field.FieldType == asset.GetType()) {
                        field.SetValue(manager, asset);
                    }
                }
            }
            return manager;
        }

        private static void SetField(object target, string name, object value) {
            target.GetType().GetField(name, AnyField).SetValue(target, value);
        }

        /// <summary>
        /// Every GameObject, array and text of GUIManager, each under the object it belongs to;
        /// the pops start hidden.
        /// </summary>
        private void BuildGUI(GameObject root) {
            // Only public instance fields are filled; each field of type GameObject, GameObject[]
            // or TextMeshPro gets an object named after it.
            FieldInfo[] fields = typeof(GUIManager).GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo field in fields.Where(f => f.FieldType == typeof(GameObject))) {
                field.SetValue(GUIManager, GuiObject(field.Name));
            }
            foreach (FieldInfo field in fields.Where(f => f.FieldType == typeof(GameObject[]))) {
                // HelpPops gets six objects, HelpPop1 to HelpPop6; any other GameObject[] field,
                // say one named X, gets two: XOff at index 0 and XOn at index 1.
                bool help = field.Name == "HelpPops";
                field.SetValue(GUIManager, Enumerable.Range(0, help ? 6 : 2)
                    .Select(i => GuiObject(help ? "HelpPop" + (i + 1) : field.Name + (i == 0 ? "Off" : "On")))
                    .ToArray());
            }
            foreach (FieldInfo field in fields.Where(f => f.FieldType == typeof(TextMeshPro))) {
                field.SetValue(GUIManager, GuiObject(field.Name).AddComponent<TextMeshPro>());
            }
            // Parents are set only after every object exists, so Parent finds its target whatever
            // the field order.
            foreach (GameObject go in _gui.Values.ToArray()) {
                go.transform.parent = Parent(go.name, root).transform;
            }
            // Needs a GameObject field named GUIBottom, or the lookup throws.
            GUIManager.GUIBottomRectTransform = _gui["GUIBottom"].AddComponent<RectTransform>();
            // Every TextMeshPro field whose name begins with GameMenu, in the order GetFields
            // returns them.
            GUIManager.GameMenuLabels = fields.Where(f => f.Name.StartsWith("GameMenu") && f.FieldType == typeof(TextMeshPro))
                .Select(f => (TextMeshPro)f.GetValue(GUIManager)).ToArray();
        }

        private GameObject Parent(string name, GameObject root) {
            if (name.StartsWith("TextHelp")) {
                // TextHelp has eight characters, so name[8] is the one after it: a name such as
                // TextHelp3 goes under HelpPop3, which exists only for the digits 1 to 6.
                return _gui["HelpPop" + name[8]];
            }
            for (int i = 0; i != Parents.GetLength(0); ++i) {
                if (name.StartsWith(Parents[i, 0]) && name != Parents[i, 1]) {
                    return _gui[Parents[i, 1]];
                }
            }
            // Names that match no row, and the pops themselves, go straight under the GUI root.
            return root;
        }

        private GameObject GuiObject(string name) {
            GameObject go = new GameObject(name);
            // Names ending in Pop or starting with HelpPop start hidden, for example NoMovesPop
            // and HelpPop2. All others, like GameMenu, start active, though none shows in the
            // hierarchy until the GUI root is activated.
            go.SetActive(!name.EndsWith("Pop") && !name.StartsWith("HelpPop"));
            _gui[name] = go;
            return go;
        }

        /// <summary>
        /// Each pass advances the engine by 1/60 s; a count of 0 runs no frame.
        /// </summary>
        public void Frames(int count) {
            for (int i = 0; i != count; ++i) {
                Engine.Frame(1f / 60f);
            }
        }

        /// <summary>
        /// Clicks the cell button at column c, row r.
        /// </summary>
        public void Tap(int c, int r) {
            // Buttons are in reading order, so tap 2 3 clicks button 3 * 9 + 2 = 29. A column past
            // 8 spills into the next row, and an index outside 0 to 299 throws, which Main catches
            // and prints.
            Buttons[r * 9 + c].OnPointerClick(new PointerEventData());
            Frames(1);
        }

        /// <summary>
        /// Drags on the background by dy.
        /// </summary>
        public void Drag(float dy) {
            _background.OnDrag(new PointerEventData() { delta = new Vector2(0f, dy) });
            Frames(1);
        }

        public void Key(KeyCode key) {
            Input.Press(key);
            Frames(1);
        }

        /// <summary>
        /// Calls a public method of a scene component, as a button's OnClick does; a missing
        /// argument takes the parameter's default.
        /// </summary>
        public void Call(string target, string arg = null) {
            // The part before the dot is matched against a MonoBehaviour's type name and the part
            // after it against a method name; text after a second dot is ignored.
            string[] parts = target.Split('.');
            // First throws when no found MonoBehaviour has that type name; when there are several,
            // the first one found is used.
            MonoBehaviour component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(c => c.GetType().Name == parts[0]);
            // GetMethods lists only public methods. With an argument, the first method of that
            // name with at least one parameter is taken; without one, the first of that name.
            MethodInfo method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length >= (arg == null ? 0 : 1));
            // The argument is converted to the first parameter's type with the invariant culture,
            // so 0.5 parses the same in any locale. Every other parameter gets its DefaultValue,
            // so the call works only when those parameters have defaults.
            object[] args = method.GetParameters().Select((p, i) => i == 0 && arg != null
                ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
            // An exception thrown inside the method arrives wrapped in TargetInvocationException;
            // Main prints its inner exception.
            method.Invoke(component, args);
            Frames(1);
        }

        public void Focus(bool focus) {
            Engine.Send("OnApplicationFocus", focus);
            Frames(1);
        }

        /// <summary>
        /// Main calls this once, after input ends or a quit is requested.
        /// </summary>
        public void Quit() {
            Engine.Send("OnApplicationQuit");
        }

        /// <summary>
        /// Carries out one command line and returns what it prints.
        /// </summary>
        public string Run(string line) {
            // Runs of spaces count as one separator and extra words are ignored; a missing word
            // throws IndexOutOfRangeException, which Main catches and prints.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w.Length == 0 ? "" : w[0]) {
                case "": return "";
                case "frames": Frames(int.Parse(w[1])); break;
                case "tap": Tap(int.Parse(w[1]), int.Parse(w[2])); break;
                case "drag": Drag(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                // Enum.Parse is case-sensitive here, so Escape works and escape throws.
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "call": Call(w[1], w.Length > 2 ? w[2] : null); break;
                case "focus": Focus(bool.Parse(w[1])); break;
                case "show": return Show();
                default: return "unknown command: " + line + "\n";
            }
            return "";
        }

        /// <summary>
        /// The state, the GUI objects and texts that show, and the board drawn from the active
        /// sprites: a digit, '.' struck, '(d)' a helper digit, '[d]' selected, 'd*' a hint; rows
        /// on screen are marked with '|'.
        /// </summary>
        public string Show() {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("state " + GameStateAsset.CurrentState + ", game " + GameStateAsset.GameType + ", time " + GameStateAsset.GameTimer
                + ", pairs " + GameStateAsset.PairsCount + ", no ads " + GameStateAsset.NoAds + ", camera y " + CameraManager.GameCamera.transform.position.y);
            // Lists active GUI objects by name, leaving out those ending in Text and any carrying
            // a TextMeshPro; those texts are printed below instead.
            sb.AppendLine("shown: " + string.Join(" ", _gui.Where(p => p.Value.activeInHierarchy && !p.Key.EndsWith("Text")
                && p.Value.GetComponent<TextMeshPro>() == null).Select(p => p.Key)));
            foreach (TextMeshPro text in UnityEngine.Object.FindObjectsOfType<TextMeshPro>()) {
                if (!string.IsNullOrEmpty(text.text)) {
                    sb.AppendLine("  " + text.name + ": " + text.text);
                }
            }
            foreach (SpriteArrow arrow in UnityEngine.Object.FindObjectsOfType<SpriteArrow>()) {
                sb.AppendLine("arrow " + arrow.Direction + " to row " + arrow.Row);
            }
            // While Numbers is inactive no board is drawn, so the output ends after the texts and
            // arrows.
            if (!Numbers.activeInHierarchy) {
                return sb.ToString();
            }
            Dictionary<int, string> board = new Dictionary<int, string>();
            int rows = 0;
            // Number views go first, and OrderBy keeps the found order within each group, so a
            // digit's entry exists before a selection view at the same cell wraps it.
            foreach (CellView view in UnityEngine.Object.FindObjectsOfType<CellView>().OrderBy(v => v is NumberView ? 0 : 1)) {
                Vector3 p = view.Position;
                // Cells are 185 units apart, with rows running down the negative y axis and column
                // 4 at x = 0. A view at x = 0, y = -370 lands at column 4, row 2, key 22; x = -740
                // gives column 0.
                int r = Mathf.RoundToInt(-p.y / 185f);
                int key = r * 9 + Mathf.RoundToInt((p.x + 740f) / 185f);
                rows = Math.Max(rows, r + 1);
                // The digit is the character just before the first '(' in the view's name, so
                // every CellView name read here must have a '(' after at least one character.
                char digit = view.name[view.name.IndexOf('(') - 1];
                NumberView number = view as NumberView;
                if (number != null) {
                    // Each entry is three characters wide: ' . ' for a struck digit, ' d ' for a
                    // standing one, or ' d*' when it is popped.
                    board[key] = digit == '0' ? " . " : " " + digit + (number.IsPopped ? "*" : " ");
                } else if (view.name.StartsWith("Help")) {
                    board[key] = "(" + digit + ")";
                } else if (board.ContainsKey(key)) {
                    // Index 1 is the entry's middle character, so a selection over ' 5 ' or over
                    // '(5)' gives '[5]'; a selection on a cell with no entry is not drawn.
                    board[key] = "[" + board[key][1] + "]";
                }
            }
            for (int r = 0; r != rows; ++r) {
                // The '|' mark needs the Play state and a row within TopRow to BottomRow, both
                // ends included; cells with no entry print three spaces.
                bool onScreen = GameStateAsset.CurrentState == GameState.Play && r >= CameraStateAsset.TopRow && r <= CameraStateAsset.BottomRow;
                sb.Append((onScreen ? "|" : " ") + r.ToString("00") + " ");
                for (int c = 0; c != 9; ++c) {
                    string cell;
                    sb.Append(board.TryGetValue(r * 9 + c, out cell) ? cell : "   ");
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}

/*
 * Persists settings, achievements, store state and the current board in one binary file under the
 * persistent data path, and mirrors them into the ScriptableObject state assets. Initialize loads
 * the file, or falls back to legacy PlayerPrefs keys, or builds defaults, then copies settings and
 * achievements into the assets. It must run before Save, which needs the file name it sets. Save
 * rebuilds the whole container from the assets and the board and overwrites the file, and loading
 * resolves only the container types through a binder.
 */
namespace GarraLix {
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using UnityEngine;

    /// <summary>
    /// The containers below form the file layout. BinaryFormatter stores fields by name, so
    /// renaming or retyping a field can stop existing save files from loading.
    /// </summary>
    [Serializable]
    public class StoreContainer {
        public bool NoAds;
    }

    [Serializable]
    public class SettingsContainer {
        public bool ShowHints;
        public bool NightMode;
        public bool Sounds;
        public bool Vibration;
        public bool ShowRules;
        public bool ShowClock;
    }

    [Serializable]
    public class AchievmentContainer {
        public int Pairs;
        public int PairsPerMinute;
        public int PairsPerMinuteBest;
        public int Lines;
        public int Hints;
        public int Undos;
        public int DigitsAdded;
        public int GamesWon;
        public int MarathonTime;
        /// <summary>
        /// Best times default to 9999999 in both fresh and legacy saves.
        /// </summary>
        public int ClassicsTime;
        public int RandomTime;
        public int ChaoticTime;
    }

    [Serializable]
    public class GameContainer {
        /// <summary>
        /// Type Custom with Data null and GameTime -1 is the value Initialize and Save write when
        /// there is no board.
        /// </summary>
        public GameType Type;
        public int GameTime;
        /// <summary>
        /// Board cells, one byte each, as the legacy loader builds them from the per-cell keys.
        /// </summary>
        public byte[] Data;
    }

    [Serializable]
    public class SaveDataContainer {
        public SettingsContainer Settings;
        public AchievmentContainer Achievments;
        public StoreContainer Store;
        public GameContainer Game;
    }

    public class SaveManager : MonoSingleton<SaveManager> {
        public GameStateAsset GameStateAsset;
        public SettingsStateAsset SettingsStateAsset;
        public AchievmentStateAsset AchievmentStateAsset;
        private string _fileName;
        private bool _isInitialized = false;

        /// <summary>
        /// True when a board was restored: either a file whose game data is not null, or any legacy
        /// save.
        /// </summary>
        public bool HasSaveData { get; private set; }
        public SaveDataContainer SaveData { get; private set; }

        /// <summary>
        /// Limits deserialization to the types listed below; any other type name in the stream
        /// throws SerializationException.
        /// </summary>
        private sealed class SaveDataBinder : SerializationBinder {
            private static readonly Type[] AllowedTypes = {
                typeof(SaveDataContainer), typeof(SettingsContainer), typeof(AchievmentContainer),
                typeof(StoreContainer), typeof(GameContainer), typeof(GameType), typeof(byte[])
            };

            public override Type BindToType(string assemblyName, string typeName) {
                for (int i = 0; i != AllowedTypes.Length; ++i) {
                    // Matching uses the ordinal full type name only; the assembly name argument is
                    // not checked.
                    if (String.Equals(AllowedTypes[i].FullName, typeName, StringComparison.Ordinal)) {
                        return AllowedTypes[i];
                    }
                }
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
        }

        /// <summary>
        /// Runs once; later calls return early.
        /// </summary>
        public void Initialize() {
            if (_isInitialized) {
                return;
            }
            Debug.Log("03 SaveManager Initialize");
            // Save writes to this same path, so Initialize has to run before the first Save.
            _fileName = UnityEngine.Application.persistentDataPath + "/SaveGame11.bin";
            HasSaveData = LoadData();

            // Reached when neither a file nor legacy data exists. These defaults match the legacy
            // loader's defaults, and the empty game matches Save's no-board case.
            if (SaveData == null) {
                StoreContainer store = new StoreContainer() {
                    NoAds = false
                };
                SettingsContainer settings = new SettingsContainer() {
                    ShowHints = true,
                    NightMode = false,
                    Sounds = true,
                    Vibration = true,
                    ShowRules = true,
                    ShowClock = true
                };
                AchievmentContainer achievments = new AchievmentContainer() {
                    Pairs = 0,
                    PairsPerMinute = 0,
                    PairsPerMinuteBest = 0,
                    Lines = 0,
                    Hints = 0,
                    Undos = 0,
                    DigitsAdded = 0,
                    GamesWon = 0,
                    MarathonTime = 0,
                    ClassicsTime = 9999999,
                    RandomTime = 9999999,
                    ChaoticTime = 9999999
                };
                GameContainer game = new GameContainer() {
                    Type = GameType.Custom,
                    Data = null,
                    GameTime = -1
                };
                SaveData = new SaveDataContainer() {
                    Settings = settings,
                    Achievments = achievments,
                    Store = store,
                    Game = game
                };
            }


            // Only settings and achievements are pushed into the assets; the store and game
            // sections stay in SaveData for callers to read.
            SettingsStateAsset.ShowHints = SaveData.Settings.ShowHints;
            SettingsStateAsset.NightMode = SaveData.Settings.NightMode;
            SettingsStateAsset.Sounds = SaveData.Settings.Sounds;
            SettingsStateAsset.Vibration = SaveData.Settings.Vibration;
            SettingsStateAsset.ShowRules = SaveData.Settings.ShowRules;
            SettingsStateAsset.ShowClock = SaveData.Settings.ShowClock;

            AchievmentStateAsset.Pairs = SaveData.Achievments.Pairs;
            AchievmentStateAsset.PairsPerMinute = SaveData.Achievments.PairsPerMinute;
            AchievmentStateAsset.PairsPerMinuteBest = SaveData.Achievments.PairsPerMinuteBest;
            AchievmentStateAsset.Lines = SaveData.Achievments.Lines;
            AchievmentStateAsset.Hints = SaveData.Achievments.Hints;
            AchievmentStateAsset.Undos = SaveData.Achievments.Undos;
            AchievmentStateAsset.DigitsAdded = SaveData.Achievments.DigitsAdded;
            AchievmentStateAsset.GamesWon = SaveData.Achievments.GamesWon;
            AchievmentStateAsset.MarathonTime = SaveData.Achievments.MarathonTime;
            AchievmentStateAsset.ClassicsTime = SaveData.Achievments.ClassicsTime;
            AchievmentStateAsset.RandomTime = SaveData.Achievments.RandomTime;
            AchievmentStateAsset.ChaoticTime = SaveData.Achievments.ChaoticTime;

            Debug.Log("Loading... ");
            _isInitialized = true;
        }

        private bool LoadData() {
            bool result = false;
            // The file takes priority; legacy keys are read only when no file exists and
            // totalCells is positive.
            if (File.Exists(_fileName)) {
                using (FileStream stream = new FileStream(_fileName, FileMode.Open)) {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new SaveDataBinder();
                    // A damaged file or a disallowed type throws here, and this method does not
                    // catch it.
                    SaveData = (SaveDataContainer)formatter.Deserialize(stream);
                }

                // Example: a file saved with a null board has Data null, so the result is false
                // even though settings and achievements were loaded.
                result = (SaveData.Game.Data != null);
            }
            else if (PlayerPrefs.GetInt("totalCells", 0) > 0) {
                result = LoadDeprecated();
            }

            return result;
        }

        private bool LoadDeprecated() {

            bool useRandomBoard = PlayerPrefs.GetBool("useRandomBoard", false);
            bool useRandomOrder = PlayerPrefs.GetBool("useRandomOrder", false);
            int gameType = PlayerPrefs.GetInt("gameType", -1);
            GameType type = GameType.Classics;
            // When gameType is missing (-1): random board plus random order gives Chaotic, random
            // board alone gives Random, and anything else stays Classics. A stored gameType is
            // cast to GameType directly.
            if (gameType == -1) {
                if (useRandomBoard) {
                    if (useRandomOrder) {
                        type = GameType.Chaotic;
                    }
                    else {
                        type = GameType.Random;
                    }
                }
            }
            else {
                type = (GameType)gameType;
            }

            int totalCells = PlayerPrefs.GetInt("totalCells", 0);
            // Each cell is read from key cellData0, cellData1 and so on, truncated to a byte, and
            // a missing key reads as 0. Example: totalCells 3 reads cellData0 through cellData2.
            byte[] data = new byte[totalCells];
            for (int i = 0; i != totalCells; ++i) {
                byte value = (byte)PlayerPrefs.GetInt(StringTools.Format("cellData{0}", i), 0);
                data[i] = value;
            }

            // Legacy store and settings values are not read; they take the fresh-install defaults.
            var store = new StoreContainer() {
                NoAds = false
            };
            var settings = new SettingsContainer() {
                ShowHints = true,
                NightMode = false,
                Sounds = true,
                Vibration = true,
                ShowRules = true,
                ShowClock = true
            };
            // Achievements come from the legacy keys, and the best times default to 9999999 when
            // their key is absent.
            var achievments = new AchievmentContainer() {
                Pairs = PlayerPrefs.GetInt("achManPairs", 0),
                PairsPerMinute = PlayerPrefs.GetInt("achManPPM", 0),
                PairsPerMinuteBest = PlayerPrefs.GetInt("achPairsPerMinute", 0),
                Lines = PlayerPrefs.GetInt("achManLines", 0),
                Hints = PlayerPrefs.GetInt("achManHints", 0),
                Undos = PlayerPrefs.GetInt("achManUndos", 0),
                DigitsAdded = PlayerPrefs.GetInt("achManDigitsAdded", 0),
                GamesWon = PlayerPrefs.GetInt("achGamesWon", 0),
                MarathonTime = PlayerPrefs.GetInt("achMarathon", 0),
                ClassicsTime = PlayerPrefs.GetInt("achClassics", 9999999),
                RandomTime = PlayerPrefs.GetInt("achRandomNumbers", 9999999),
                ChaoticTime = PlayerPrefs.GetInt("achRandomOrder", 9999999)
            };
            var game = new GameContainer() {
                Type = type,
                Data = data,
                GameTime = PlayerPrefs.GetInt("savedTime", 0)
            };

            SaveData = new SaveDataContainer() {
                Settings = settings,
                Achievments = achievments,
                Store = store,
                Game = game
            };
            // Always reports a board, since this method is reached only when totalCells was
            // positive.
            return true;
        }

        /// <summary>
        /// Passing null saves no board and writes the same empty game as a fresh install. Either
        /// way, every section is rebuilt from the current state assets.
        /// </summary>
        public void Save(Board board) {
            var store = new StoreContainer() {
                NoAds = GameStateAsset.NoAds
            };

            GameContainer game = new GameContainer() {
                Type = GameType.Custom,
                Data = null,
                GameTime = -1
            };
            if (board != null) {
                game = new GameContainer() {
                    Type = board.Rules.Type,
                    Data = board.Data.ToArray(),
                    GameTime = GameStateAsset.GameTimer.TotalSeconds
                };
            }

            SaveData = new SaveDataContainer() {
                Settings = new SettingsContainer() {
                    ShowHints = SettingsStateAsset.ShowHints,
                    NightMode = SettingsStateAsset.NightMode,
                    Sounds = SettingsStateAsset.Sounds,
                    Vibration = SettingsStateAsset.Vibration,
                    ShowRules = SettingsStateAsset.ShowRules,
                    ShowClock = SettingsStateAsset.ShowClock
                },
                Achievments = new AchievmentContainer() {
                    Pairs = AchievmentStateAsset.Pairs,
                    PairsPerMinute = AchievmentStateAsset.PairsPerMinute,
                    PairsPerMinuteBest = AchievmentStateAsset.PairsPerMinuteBest,
                    Lines = AchievmentStateAsset.Lines,
                    Hints = AchievmentStateAsset.Hints,
                    Undos = AchievmentStateAsset.Undos,
                    DigitsAdded = AchievmentStateAsset.DigitsAdded,
                    GamesWon = AchievmentStateAsset.GamesWon,
                    MarathonTime = AchievmentStateAsset.MarathonTime,
                    ClassicsTime = AchievmentStateAsset.ClassicsTime,
                    RandomTime = AchievmentStateAsset.RandomTime,
                    ChaoticTime = AchievmentStateAsset.ChaoticTime
                },
                Store = new StoreContainer() {
                    NoAds = GameStateAsset.NoAds
                },
                Game = game
            };

            Debug.Log("Saving... ");
            // FileMode.Create truncates any existing file, so each save replaces the previous one
            // entirely.
            FileStream stream = new FileStream(_fileName, FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, SaveData);
            stream.Close();
        }
    }
}

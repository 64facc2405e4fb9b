using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GarraLix.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarraLix.Tests {
    /// <summary>
    /// Each test starts the game as a new process would, in English on its own save folder, with
    /// the log captured.
    /// </summary>
    public abstract class HostTest : IDisposable {
        protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "garralix-" + Guid.NewGuid().ToString("N"));
        private readonly TextWriter _console = Console.Out;
        protected StringWriter Log;
        protected Scene Scene;

        protected HostTest() {
            Environment.SetEnvironmentVariable("GARRALIX_DATA", SaveFolder);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Start();
        }

        protected GameManager Game { get { return Scene.GameManager; } }
        protected Board Board { get { return Scene.GameManager.Board; } }
        protected GameStateAsset State { get { return Scene.GameStateAsset; } }
        protected AchievmentStateAsset Records { get { return Scene.AchievmentStateAsset; } }

        /// <summary>
        /// A new start after the last one quit: the store's static state goes with the process.
        /// </summary>
        protected void Start() {
            if (Scene != null) {
                Scene.Quit();
            }
            foreach (FieldInfo field in typeof(StoreManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsLiteral)) {
                field.SetValue(null, null);
            }
            Log = new StringWriter();
            Console.SetOut(Log);
            Scene = new Scene();
        }

        /// <summary>
        /// Starts anew with only the given board saved, in the old PlayerPrefs form, and continues it.
        /// </summary>
        protected void Continue(params byte[] digits) {
            Scene.Quit();
            Scene = null;
            File.Delete(Path.Combine(SaveFolder, "SaveGame11.bin"));
            UnityEngine.PlayerPrefs.SetInt("totalCells", digits.Length);
            for (int i = 0; i != digits.Length; ++i) {
                UnityEngine.PlayerPrefs.SetInt("cellData" + i, digits[i]);
            }
            Start();
            Scene.Call("GameManager.LoadGame");
        }

        protected void Tap(int index) {
            Scene.Tap(index % 9, index / 9);
        }

        protected bool Shown(string name) {
            string shown = Scene.Show();
            return shown.Contains(" " + name + " ") || shown.Contains(" " + name + "\n");
        }

        protected string Text(string name) {
            return ((TMPro.TextMeshPro)typeof(GUIManager).GetField(name).GetValue(Scene.GUIManager)).text;
        }

        public void Dispose() {
            Scene.Quit();
            UnityEngine.Engine.Unload();
            Console.SetOut(_console);
            Directory.Delete(SaveFolder, true);
        }
    }
}

// The host's command line: builds the scene, then runs frames of 1/60 s and reads commands from
// standard input until its end or Application.Quit, when OnApplicationQuit is sent.
using System;
using UnityEngine;

namespace GarraLix.Host {
    public static class Program {
        public static void Main() {
            Console.WriteLine("commands: frames N | tap C R | drag DY | key Escape|Menu | call Component.Method [arg] | focus true|false | show");
            Scene scene = new Scene();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null) {
                try {
                    Console.Write(scene.Run(line));
                } catch (Exception e) {
                    Console.WriteLine("Exception: " + (e.InnerException ?? e));
                }
            }
            scene.Quit();
        }
    }
}

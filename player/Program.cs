// The start program: plays Unity's part. It registers the scenes and prefabs built in code, loads the
// Loader scene, runs frames and takes typed commands from standard input (see README).
using System;
using System.IO;
using Microsoft.Win32;
using UnityEngine;

namespace MelsaVo.Player
{
    public static class Program
    {
        public static bool Preview { get; private set; }

        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") Application.dataPath = Path.GetFullPath(args[++i]);
                else if (args[i] == "--save") Application.persistentDataPath = Path.GetFullPath(args[++i]);
                else if (args[i] == "--preview") Preview = true;
            }
            if (!Array.Exists(args, a => a == "--data")) Application.dataPath = FindAssets();
            Directory.CreateDirectory(Application.persistentDataPath);
            // Windows has this key; the wallpaper setting writes into it.
            Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop")?.Close();

            Engine.RegisterScene(Scenes.Loader, LoaderScene.Build);
            Engine.RegisterScene(Scenes.Title, TitleScene.Build);
            Engine.RegisterScene(Scenes.Map, MapScene.Build);
            Engine.RegisterScene(Scenes.Gameplay, GameplayScene.Build);
            Engine.RegisterResource("Pause Window", PauseWindowPrefab.Build);

            Engine.LoadNow(Scenes.Loader);
            Engine.Frame();
            var commands = new Commands(Console.Out);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!commands.Run(line.Trim())) break;
            }
            Console.Out.Flush();
            return 0;
        }

        /// <summary>The checkout's Assets folder, found upwards from the program's folder.</summary>
        private static string FindAssets()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                    return Path.Combine(dir.FullName, "Assets");
            return Path.GetFullPath("Assets");
        }
    }
}

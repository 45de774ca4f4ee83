// Runs the start program as a user would: typed commands on standard input, its printout back.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MelsaVo.Tests
{
    public static class PlayerRun
    {
        public static string NewSave() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "melsavo-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>Starts Player.exe with the save folder and extra arguments, types the commands, and
        /// returns all it printed.</summary>
        public static string Run(string save, string commands, string extraArgs = "")
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
            var info = new ProcessStartInfo("mono", $"\"{exe}\" --save \"{save}\" {extraArgs}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(commands.Replace("\r", ""));
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }

        /// <summary>One saved profile as the game writes it. A world is given by a code a level: a digit is its
        /// stars (0 open, not played), "a" open and available, "-" closed; flags are "1" seen and "0" not.</summary>
        public static string Profile(string name, string world1, string world2 = "---", bool world2Open = false, int currency = 0,
            bool selected = true, string achieved = "0000", string comics = "1", string dialogs = "1", int difficulty = 1, string tutorials = "11")
        {
            string Flag(bool b) => b ? "true" : "false";
            string WorldData(int id, bool open, string levels) => "{\"id\":" + id + ",\"isOpen\":" + Flag(open) + ",\"levelsData\":[" +
                string.Join(",", levels.Select((c, i) => "{\"id\":" + (i + 1) + ",\"isAvailable\":" + Flag(c == 'a') + ",\"isOpen\":" +
                    Flag(c != '-') + ",\"isPassed\":false,\"starsCount\":" + (char.IsDigit(c) ? c.ToString() : "0") + "}")) + "]}";
            string States(string flags) => "[" + string.Join(",", flags.Select((c, i) => "{\"achieved\":" + Flag(c == '1') + ",\"id\":" + (i + 1) + "}")) + "]";
            return "{\"achievedObjects\":" + States(achieved) + ",\"comicsStates\":" + States(comics) +
                ",\"currencyQuantity\":" + currency + ",\"currentLevel\":1,\"currentWorld\":1,\"dialogsShowedStates\":" +
                States(dialogs) + ",\"difficultyMode\":" + difficulty + ",\"isCustomCursor\":false,\"isFullscreen\":false,\"isSelected\":" +
                Flag(selected) + ",\"isTutorialActive\":true,\"musicVolume\":0.5,\"name\":\"" + name +
                "\",\"selectedTextureIndex\":0,\"soundVolume\":0.5,\"tutorialPagesStates\":" + States(tutorials) + ",\"worldsData\":[" +
                WorldData(1, true, world1) + "," + WorldData(2, world2Open, world2) + "]}";
        }

        /// <summary>A new save folder holding these profiles.</summary>
        public static string Save(params string[] profiles)
        {
            var save = NewSave();
            File.WriteAllText(Path.Combine(save, "Players"), "[" + string.Join(",", profiles) + "]");
            return save;
        }

        /// <summary>A copy of the game's data folder, with a Cheats file (which turns the cheats on) when asked.</summary>
        public static string DataCopy(bool cheats)
        {
            var data = NewSave();
            var assets = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../Assets"));
            foreach (var file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            {
                var target = data + file.Substring(assets.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            if (cheats) File.WriteAllText(Path.Combine(data, "Cheats"), "");
            return data;
        }

        /// <summary>Each part is found after the one before.</summary>
        public static void InOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (var part in parts)
            {
                int found = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "not found in order: " + part + "\n" + output);
                at = found + part.Length;
            }
        }
    }
}

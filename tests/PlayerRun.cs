// Runs the start program as a user would: typed commands on standard input, its printout back.
using System;
using System.Diagnostics;
using System.IO;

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
    }
}

// The "Pause Window" prefab of Resources, built in code: WindowPause on the root and the MenuWindow with
// Continue, Restart, Home and Options. Continue also destroys the window, so the next focus loss opens a
// new one.
using UnityEngine;

namespace MelsaVo.Player
{
    public static class PauseWindowPrefab
    {
        public static Object Build()
        {
            var root = Player.Build.Node("Pause Window");
            var pause = root.AddComponent<WindowPause>();
            Player.Build.Image(root, "Dark", "Pause Dark");
            var menuObject = Player.Build.Image(root, "Menu", "Pause Menu").gameObject;
            var menu = menuObject.AddComponent<MenuWindow>();
            Player.Build.Label(menuObject, "Header", "pause_header_txt");
            var resume = Player.Build.MultiButton(menuObject, "Continue", menu, "Contineu");
            Player.Build.Listen(resume.Button.onClick, pause, "Destroy");
            Player.Build.Label(resume.gameObject, "Label", "continue_btn");
            Player.Build.Label(Player.Build.MultiButton(menuObject, "Restart", menu, "Restart").gameObject, "Label", "restart_btn");
            Player.Build.Label(Player.Build.MultiButton(menuObject, "Home", menu, "ToHome").gameObject, "Label", "home_btn");
            Player.Build.Label(Player.Build.MultiButton(menuObject, "Options", menu, "EnableOptions").gameObject, "Label", "options_btn");
            return root;
        }
    }
}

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
            var resume = Player.Build.LabelledButton(menuObject, "Continue", menu, "Contineu", null, "continue_btn");
            Player.Build.Listen(resume.Button.onClick, pause, "Destroy");
            Player.Build.LabelledButton(menuObject, "Restart", menu, "Restart", null, "restart_btn");
            Player.Build.LabelledButton(menuObject, "Home", menu, "ToHome", null, "home_btn");
            Player.Build.LabelledButton(menuObject, "Options", menu, "EnableOptions", null, "options_btn");
            return root;
        }
    }
}

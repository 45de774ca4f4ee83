// The Title scene, built in code as Unity would load it from a scene file: the title controller with its
// exit and difficulty windows, the logo, the moving background, the localized menu and the wallpapers.
using System.Linq;
using UnityEngine;

namespace MelsaVo.Player
{
    /// <summary>
    /// Components that buttons call into, TitleController and WallpaperController, are added before
    /// the menu and windows that target them.
    /// </summary>
    public static class TitleScene
    {
        public static void Build()
        {
            var background = Player.Build.Node("Background");
            // The layers are built in Back, Mid, Front order, and that order is how they map onto
            // backObject, midObject and frontObject. Sensitivity grows by 0.01 per layer, so the
            // front layer's setting is three times the back one's.
            var layers = new[] { "Back", "Mid", "Front" }.Select(n => Player.Build.Image(background, n, "Title " + n).gameObject).ToArray();
            Player.Build.Add<TitleObjectMover>(background, "backObject", layers[0], "midObject", layers[1], "frontObject", layers[2],
                "sensitivityBack", 0.01f, "sensitivityMid", 0.02f, "sensitivityFront", 0.03f,
                "enableBackMove", true, "enableMidMove", true, "enableFrontMove", true);

            var logo = Player.Build.Image(null, "Logo", "Logo");
            // Only one logo entry exists, keyed "en", and the same Image object serves as
            // currentImage.
            Player.Build.Add<Logo>(logo.gameObject, "logos", new[] { new LogoObject { key = "en", image = Player.Build.Sprite("Logo en") } },
                "currentImage", logo);

            var titleObject = Player.Build.Node("Title");
            var title = titleObject.AddComponent<TitleController>();

            var wallpaperObject = Player.Build.Node("Wallpapers");
            var wallpapers = wallpaperObject.AddComponent<WallpaperController>();

            var menu = Player.Build.Node("Menu");
            // MenuButton returns each button's text label, so this array collects the five labels,
            // with font sizes 40, 36, 38, 32 and 36, for TextSizeController.
            var labels = new[]
            {
                MenuButton(menu, "Play", title, "Play", null, "title_play_btn", 40f),
                MenuButton(menu, "Options", title, "EnableOptions", null, "title_options_btn", 36f),
                MenuButton(menu, "Profile", title, "EnableProfile", null, "title_profile_btn", 38f),
                MenuButton(menu, "Wallpapers", wallpapers, "EnableWallpaperWindow", true, "title_wallpapers_btn", 32f),
                MenuButton(menu, "Exit", title, "EnableExitWindow", true, "title_exit_btn", 36f),
            };
            Player.Build.Add<TextSizeController>(menu, "texts", labels);

            // The exit and difficulty windows hang under the Title node, and their buttons call
            // TitleController. No opens the exit window state with false, and Yes calls ExitGame.
            var exitWindow = Player.Build.Window(titleObject, "Exit Window");
            Player.Build.Label(exitWindow, "Question", "title_exit_question_txt");
            Player.Build.LabelledButton(exitWindow, "Yes", title, "ExitGame", null, "yes_btn");
            Player.Build.LabelledButton(exitWindow, "No", title, "EnableExitWindow", false, "no_btn");

            var difficultyWindow = Player.Build.Window(titleObject, "Difficulty Window");
            Player.Build.Label(difficultyWindow, "Header", "title_difficulty_txt");
            // These toggles and the description text are the same kind of controls the Options
            // difficulty window builds, and they reuse its label keys.
            var casual = Player.Build.Toggle(difficultyWindow, "Casual", title, "CasualModeValueChange");
            Player.Build.Label(casual.gameObject, "Label", "options_casual_btn");
            var advanced = Player.Build.Toggle(difficultyWindow, "Advanced", title, "AdvancedModeValueChange");
            Player.Build.Label(advanced.gameObject, "Label", "options_advanced_btn");
            var description = Player.Build.Text(difficultyWindow, "Description");
            // The window's button closes it, which saves the choice, and goes on to the map.
            var ok = Player.Build.LabelledButton(difficultyWindow, "OK", title, "EnableDifficultyWindow", false, "ok_btn");
            ok.Button.onClick.AddPersistentListener(title, "Play");
            Player.Build.Set(title, "exitWindow", exitWindow.GetComponent<Window>(), "difficultyWindow", difficultyWindow.GetComponent<Window>(),
                "casualModeToggle", casual, "advancedModeToggle", advanced, "difficultyDiscriptionText", description);

            var wallpapersWindow = Player.Build.Node("Wallpapers Window", wallpaperObject, false);
            var image = Player.Build.Image(wallpapersWindow, "Wallpaper");
            var locked = Player.Build.Image(wallpapersWindow, "Lock", "Lock");
            var set = Player.Build.LabelledButton(wallpapersWindow, "Set", wallpapers, "SetWallpaper", null, "wallpapers_set_btn");
            // The four backgrounds come from Resources at "Backgrounds/Background 1" to "4".
            // Resources.Load yields null for any path that has no Sprite. The Next and Previous
            // state buttons call NextBack and PreviosBack on WallpaperController.
            Player.Build.Set(wallpapers, "wallpapersWindow", wallpapersWindow, "backgroundImage", image, "lockBackgroundObject", locked.gameObject,
                "setWallpaperButton", set.gameObject, "backgrounds", Enumerable.Range(1, 4).Select(i => Resources.Load<Sprite>("Backgrounds/Background " + i)),
                "nextButton", Player.Build.StateButton(wallpapersWindow, "Next", wallpapers, "NextBack"),
                "previousButton", Player.Build.StateButton(wallpapersWindow, "Previous", wallpapers, "PreviosBack"));
            Player.Build.LabelledButton(wallpapersWindow, "Close", wallpapers, "EnableWallpaperWindow", false, "close_btn");
        }

        /// <summary>
        /// Each menu entry is a MultiButton wired to the given method and argument. The label built
        /// on it takes the key and size, and is returned for the text size list.
        /// </summary>
        private static TMPro.TextMeshProUGUI MenuButton(GameObject menu, string name, Object target, string method, object arg, string key, float size)
        {
            var button = Player.Build.MultiButton(menu, name, target, method, arg);
            return Player.Build.Label(button.gameObject, "Label", key, size);
        }
    }
}

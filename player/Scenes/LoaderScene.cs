// The Loader scene, built in code as Unity would load it from a scene file: splash screens, the game
// settings, profiles, options, audio, the loading screen, cheats and the camera; LoaderController comes
// last, since its Awake starts all the others.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo.Player
{
    /// <summary>
    /// Each private method builds one subtree of the scene and returns the component that
    /// LoaderController needs. Build keeps those results in locals and hands them over in its final
    /// call. Cheats and the camera are not passed on.
    /// </summary>
    public static class LoaderScene
    {
        /// <summary>
        /// Audio turns each key here into its own child AudioSource, in this order. That is 18
        /// keys, five of which (TitleTrack and GameplayTrack1 to 4) contain "Track" and so get the
        /// lower volume.
        /// </summary>
        private static readonly AudioKey[] PlayedKeys =
        {
            AudioKey.Click, AudioKey.TitleTrack, AudioKey.GameplayTrack1, AudioKey.GameplayTrack2, AudioKey.GameplayTrack3,
            AudioKey.GameplayTrack4, AudioKey.LevelComplete, AudioKey.Gameover, AudioKey.Hint1, AudioKey.Hint2, AudioKey.HintReady,
            AudioKey.Mistake, AudioKey.Bonus, AudioKey.ColorComplete, AudioKey.Hit, AudioKey.Star1, AudioKey.Star2, AudioKey.Star3,
        };

        public static void Build()
        {
            var splash = SplashScreens();

            // The settings asset is created in memory rather than loaded, and the name/value pairs
            // give its counts.
            var settings = ScriptableObject.CreateInstance<GameplaySettings>();
            // The counts fit together: levelsCount 6 is worldsCount 2 times levelsInWorldCount 3.
            // MapScene builds the matching two worlds, three level slots and four buildings, so
            // achievedObjectsCount 4 has to follow the number of buildings there.
            Player.Build.Set(settings, "worldsCount", 2, "levelsCount", 6, "levelsInWorldCount", 3, "subgroupsLevelsInWorldCount", 1,
                "maximumStarsCount", 3, "achievedObjectsCount", 4, "tutorialPagesCount", 2, "comicsCount", 1, "dialogsCount", 1);
            // Game gets the settings through its currentGameplaySettings field, so Game and the
            // map share one set of counts.
            var game = Player.Build.Add<Game>(Player.Build.Node("Game"), "currentGameplaySettings", settings);

            var players = Profiles();
            var options = OptionsWindows();
            var audio = Audio();

            // The loading screen is a node with a curtain image child, and its LoadingScreen
            // drives an Animator added on the same object.
            var loadingObject = Player.Build.Node("Loading Screen");
            Player.Build.Image(loadingObject, "Curtain", "Loading Curtain");
            var loading = Player.Build.Add<LoadingScreen>(loadingObject, "animator", Player.Build.Animator(loadingObject));

            // The help text is a plain display string whose entries are split by \n. Nothing in
            // this method binds the keys it lists.
            Player.Build.Add<Cheats>(Player.Build.Node("Cheats"), "numberLevels", 3,
                "cheatsHelpText", "F1 open the last open level\nF2 open all levels\nF3 add money\nF6 open levels one by one\nF10 delete the profile");

            // Unity treats orthographicSize as half the view height. So 5.4 gives a view 10.8
            // units tall, and at the 16:9 ratio given here that is 19.2 units wide.
            var cameraObject = Player.Build.Node("Main Camera");
            Player.Build.Add<CameraNormolizer>(cameraObject, "currentCamera", cameraObject.AddComponent<Camera>(),
                "orthographicSize", 5.4f, "widthAspectRatio", 16f, "heightAspectRatio", 9f);

            // Every reference LoaderController receives was built above, which is why this call
            // has to come after all the builder methods.
            Player.Build.Add<LoaderController>(Player.Build.Node("Loader"), "splashScreen", splash, "game", game,
                "playerController", players, "options", options, "audio", audio, "loadingScreen", loading);
        }

        /// <summary>
        /// The splash images feed three parallel lists: objects, images and transforms. Entry i of
        /// each belongs to the same splash, and splashScreenCount 2 must match the Range count.
        /// </summary>
        private static SplashScreenController SplashScreens()
        {
            var root = Player.Build.Node("Splash Screens");
            // Range(1, 2) yields 1 and 2, giving "Splash 1" and "Splash 2". ToList matters because
            // Select is lazy: without it, each later Select over images would call Image again and
            // create new objects.
            var images = Enumerable.Range(1, 2).Select(i => Player.Build.Image(root, "Splash " + i, "Splash " + i, false)).ToList();
            return Player.Build.Add<SplashScreenController>(root, "splashScreenObjects", images.Select(i => i.gameObject),
                "splashScreenImages", images, "splashScreenTransforms", images.Select(i => i.transform), "splashScreenCount", 2);
        }

        /// <summary>
        /// The PlayerController is added before any button because every button and the input field
        /// use it as their listener target. Three windows hang under the one root: the player list,
        /// the create window and the delete confirmation.
        /// </summary>
        private static PlayerController Profiles()
        {
            var root = Player.Build.Node("Player Controller");
            var controller = root.AddComponent<PlayerController>();

            var playersWindow = Player.Build.Window(root, "Players Window");
            Player.Build.Label(playersWindow, "Header", "profile_header_txt");
            // Indexes 0 to 2 become the SelectPlayer argument, while the names are 1-based
            // ("Player 1" to "Player 3"). ToList keeps the name and border children below attached
            // to these same three buttons.
            var slots = Enumerable.Range(0, 3).Select(i => Player.Build.Button(playersWindow, "Player " + (i + 1), controller, "SelectPlayer", i)).ToList();
            // Names and borders are built in slot order, so playersNamesTexts[i] and
            // playersBackgroundImages[i] belong to playersButtons[i].
            var names = slots.Select(s => Player.Build.Text(s.gameObject, "Name")).ToList();
            var borders = slots.Select(s => Player.Build.Image(s.gameObject, "Border", "Profile Border")).ToList();
            // The Enable*Window methods take a bool: true opens a window, as New and Delete do
            // here, and false closes it, as Close and Cancel do.
            var create = Player.Build.LabelledButton(playersWindow, "New", controller, "EnableCreatePlayerWindow", true, "profile_new_btn");
            Player.Build.LabelledButton(playersWindow, "Delete", controller, "EnableDeletePlayerWindow", true, "profile_delete_btn");
            Player.Build.LabelledButton(playersWindow, "Close", controller, "EnablePlayersWindow", false, "close_btn");

            var createWindow = Player.Build.Window(root, "Create Player Window");
            Player.Build.Label(createWindow, "Header", "profile_create_txt");
            var nameField = Player.Build.Node("Name", createWindow).AddComponent<InputField>();
            // Every edit of the field is forwarded to PlayerNameInputFieldChange as a persistent
            // listener.
            nameField.onValueChanged.AddPersistentListener(controller, "PlayerNameInputFieldChange");
            var createButton = Player.Build.LabelledButton(createWindow, "Create", controller, "CreatePlayer", null, "profile_create_btn");
            var cancelButton = Player.Build.LabelledButton(createWindow, "Cancel", controller, "EnableCreatePlayerWindow", false, "cancel_btn");
            // The "name exists" label is built but switched off until the controller turns it on.
            var exists = Player.Build.Label(createWindow, "Exists", "profile_exists_txt");
            exists.gameObject.SetActive(false);

            var deleteWindow = Player.Build.Window(root, "Delete Player Window");
            Player.Build.Label(deleteWindow, "Question", "profile_delete_question_txt");
            Player.Build.LabelledButton(deleteWindow, "Yes", controller, "DeletePlayer", null, "yes_btn");
            Player.Build.LabelledButton(deleteWindow, "No", controller, "EnableDeletePlayerWindow", false, "no_btn");

            // normalBorder uses the same "Profile Border" sprite that each slot border starts
            // with, and selectBorder is the alternative sprite.
            return Player.Build.Set(controller, "playersWindow", playersWindow.GetComponent<Window>(), "createPlayerButton", create,
                "playersButtons", slots.Select(s => s.gameObject), "playersNamesTexts", names, "playersBackgroundImages", borders,
                "selectBorder", Player.Build.Sprite("Selected Border"), "normalBorder", Player.Build.Sprite("Profile Border"),
                "createPlayerWindow", createWindow.GetComponent<Window>(), "playerNameInputField", nameField,
                "playerCreateWindowButton", createButton, "playerCancelCreateWindowButton", cancelButton,
                "existPlayerTextObject", exists.gameObject, "deletePlayerWindow", deleteWindow.GetComponent<Window>());
        }

        /// <summary>
        /// This follows the same pattern as Profiles: the Options component comes first as the
        /// target, then three windows (main, authors, difficulty) are built under one root.
        /// </summary>
        private static Options OptionsWindows()
        {
            var root = Player.Build.Node("Options");
            var options = root.AddComponent<Options>();

            var window = Player.Build.Window(root, "Options Window");
            Player.Build.Label(window, "Header", "options_header_txt");
            var music = Player.Build.Slider(window, "Music", options, "MusicValueChange");
            var sound = Player.Build.Slider(window, "Sound", options, "SoundValueChange");
            var fullScreen = Player.Build.Toggle(window, "Fullscreen", options, "FullScreenValueChange");
            var cursor = Player.Build.Toggle(window, "Cursor", options, "GameCursorValueChange");
            // Each texture button passes its index 0 to 2 to SelectTexure and keeps only its
            // Checkmark image's object, so cellTexturesCheckmarks[i] belongs to texture i.
            var checkmarks = Enumerable.Range(0, 3).Select(i =>
            {
                var button = Player.Build.Button(window, "Texture " + (i + 1), options, "SelectTexure", i);
                return Player.Build.Image(button.gameObject, "Checkmark", "Checkmark", false).gameObject;
            }).ToList();
            // The label is attached to the button's own object. Authors and Difficulty open their
            // windows with true, and Close shuts the options window with false.
            Player.Build.Label(Player.Build.Button(window, "Authors", options, "EnableAuthorsWindow", true).gameObject, "Label", "options_authors_btn");
            Player.Build.Label(Player.Build.Button(window, "Difficulty", options, "EnableDifficultyWindow", true).gameObject, "Label", "options_difficulty_btn");
            Player.Build.Label(Player.Build.Button(window, "Close", options, "EnableOptionsWindow", false).gameObject, "Label", "close_btn");

            var authors = Player.Build.Window(root, "Authors Window");
            var strip = Player.Build.Node("Pages", authors);
            // The loop makes "Page 1" to "Page 3" on one strip. The maxPages value passed to
            // PagesSwitcher must match this count of 3.
            for (int i = 1; i <= 3; i++) Player.Build.Label(strip, "Page " + i, "authors_page_" + i + "_txt");
            var pages = authors.AddComponent<PagesSwitcher>();
            Player.Build.Set(pages, "page", strip, "maxPages", 3, "stepPagePosition", new Vector3(-1000, 0, 0), "speed", 250f,
                "nextPageButton", Player.Build.StateButton(authors, "Next", pages, "NextPage"),
                "previousPageButton", Player.Build.StateButton(authors, "Previous", pages, "PreviousPage"));
            // Closing goes through Options.EnableAuthorsWindow(false), not through the page
            // switcher.
            Player.Build.Label(Player.Build.Button(authors, "Close", options, "EnableAuthorsWindow", false).gameObject, "Label", "close_btn");

            var difficulty = Player.Build.Window(root, "Difficulty Window");
            var casual = Player.Build.Toggle(difficulty, "Casual", options, "CasualModeValueChange");
            Player.Build.Label(casual.gameObject, "Label", "options_casual_btn");
            var advanced = Player.Build.Toggle(difficulty, "Advanced", options, "AdvancedModeValueChange");
            Player.Build.Label(advanced.gameObject, "Label", "options_advanced_btn");
            var description = Player.Build.Text(difficulty, "Description");
            Player.Build.Label(Player.Build.Button(difficulty, "Close", options, "EnableDifficultyWindow", false).gameObject, "Label", "close_btn");

            return Player.Build.Set(options, "optionsWindow", window.GetComponent<Window>(), "authorsWindow", authors.GetComponent<Window>(),
                "difficultyWindow", difficulty.GetComponent<Window>(), "musicSlider", music, "soundSlider", sound,
                "fullScreenToggle", fullScreen, "gameCursorToggle", cursor, "casualModeToggle", casual, "advancedModeToggle", advanced,
                "difficultyDiscriptionText", description, "cellTexturesCheckmarks", checkmarks);
        }

        /// <summary>
        /// Each key gets a child named "Audio " plus the key, with a clip named after the key. The
        /// resulting AudioObject list pairs each key with its source for AudioController.
        /// </summary>
        private static AudioController Audio()
        {
            var root = Player.Build.Node("Audio");
            var objects = PlayedKeys.Select(key =>
            {
                var source = Player.Build.Node("Audio " + key, root).AddComponent<AudioSource>();
                source.clip = new AudioClip { name = key.ToString() };
                // The enum name is matched as text. For example, "GameplayTrack2" contains "Track"
                // and gets 0.8, while "Star1" gets 1.
                source.volume = key.ToString().Contains("Track") ? 0.8f : 1f;
                return new AudioObject { Key = key, Source = source };
            }).ToArray();
            return Player.Build.Add<AudioController>(root, "audioObjects", objects);
        }
    }
}

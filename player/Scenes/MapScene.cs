// The Map scene, built in code as Unity would load it from a scene file: the two worlds with their
// buildings on a horizontally scrolling background, the three UI layers (map buttons, level window,
// building window), the world-lock and no-currency windows, the currency panel, the comic and the dialog.
using System.Collections.Generic;
using System.Linq;
using Solitaire;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo.Player
{
    public static class MapScene
    {
        /// <summary>Building prices by id; a first pass of a level pays what its bonuses collected, a replay pays 1.</summary>
        private static readonly int[] Prices = { 1, 2, 1, 2 };

        public static void Build()
        {
            var map = Player.Build.Node("Map Controller").AddComponent<MapController>();

            // The worlds sit on the content of a horizontal scroll rect, 1000 units apart.
            var scene = Player.Build.Node("Scene Background");
            var content = Player.Build.Image(scene, "Content", "Map Background");
            var contentTransform = (RectTransform)content.transform;
            contentTransform.sizeDelta = new Vector2(2000, 1080);
            var scrollRect = scene.AddComponent<ScrollRect>();
            scrollRect.content = contentTransform;
            scrollRect.vertical = false;
            var mover = Player.Build.Add<ScrollRectMover>(scene, "scrollRect", scrollRect);

            var ui = Player.Build.Node("UI");
            var mapLayer = Player.Build.Node("Map Layer", ui);
            var levelsWindow = Player.Build.Node("Levels Window", ui, false);
            var buildingsWindow = Player.Build.Node("Buildings Window", ui, false);

            Player.Build.LabelledButton(mapLayer, "Options", map, "EnableOptions", null, "map_options_btn");
            Player.Build.LabelledButton(mapLayer, "Back", map, "BackToTitle", null, "map_back_btn");
            Player.Build.LabelledButton(mapLayer, "Buildings", map, "EnableUILayer", 3, "map_buildings_btn");

            // Level window: the small background of the chosen world, its name and the level slots.
            var backgroundObject = Player.Build.Node("Background", levelsWindow);
            var backgrounds = Player.Build.Add<BackgroundController>(backgroundObject, "backgroundsObjects",
                Enumerable.Range(1, 2).Select(i => Player.Build.Image(backgroundObject, "World " + i, "World " + i + " Background").gameObject));
            var head = Player.Build.Text(levelsWindow, "Head");
            var slots = Enumerable.Range(1, 3).Select(i => Slot(levelsWindow, i)).ToList();
            var close = Player.Build.LabelledButton(levelsWindow, "Close", map, "DisableUILayer", 2, "close_btn");
            Player.Build.Listen(close.Button.onClick, map, "DeselectWorld");

            // Building window: one shop a world, shown while that world is open.
            Player.Build.Label(buildingsWindow, "Header", "map_buildings_txt");
            var shops = Enumerable.Range(1, 2).Select(i => Player.Build.Node("World " + i + " Shop", buildingsWindow)).ToList();
            Player.Build.LabelledButton(buildingsWindow, "Close", map, "DisableUILayer", 3, "close_btn");

            var worlds = new List<MapWorld>();
            for (int i = 1; i <= 2; i++)
            {
                var world = World(content.gameObject, i, i == 1 ? -500 : 500, shops[i - 1], mover);
                for (int b = i * 2 - 1; b <= i * 2; b++) Building(world.gameObject, b, shops[i - 1]);
                worlds.Add(world);
            }

            var lockWindow = MessageWindow(ui, "World Lock Window", "map_world_lock_txt");
            var noCurrencyWindow = MessageWindow(ui, "No Currency Window", "map_no_currency_txt");

            var currency = Player.Build.Image(ui, "Currency", "Gem Icon").gameObject;
            Player.Build.Add<CurrencyPanel>(currency, "panelText", Player.Build.Text(currency, "Amount"), "initialText", "", "isAutoUpdate", true);

            Comics(ui);
            Dialogs(ui);

            Player.Build.Set(map, "mapWorlds", worlds, "levels", slots, "uiLayersObjects", new[] { mapLayer, levelsWindow, buildingsWindow },
                "levelWindowHeadText", head, "sceneBackgroundScrollRectMover", mover, "worldLockWindow", lockWindow,
                "noCurrencyWindow", noCurrencyWindow, "maxOpenWorld", worlds[0], "useSubGroupsLevelsIndex", false,
                "backgroundController", backgrounds);
        }

        /// <summary>A world: a button that selects it and moves the map to it, a collider for the hover
        /// scaling, the settlement animator, a lock shown while closed and a name shown on hover.</summary>
        private static MapWorld World(GameObject content, int id, float x, GameObject shop, ScrollRectMover mover)
        {
            var button = Player.Build.Button(content, "World " + id);
            var go = button.gameObject;
            go.transform.localPosition = new Vector3(x, 0, 0);
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<WindowSelect>();
            var settlement = Player.Build.Animator(Player.Build.Image(go, "Settlement", "World " + id + " Settlement").gameObject, "State 1");
            var lockObject = Player.Build.Image(go, "Lock", "World Lock").gameObject;
            var name = Player.Build.Label(go, "Name", "world_" + id + "_name").gameObject;
            name.SetActive(false);

            var world = Player.Build.Add<MapWorld>(go, "id", id, "animator", new[] { settlement });
            Player.Build.Listen(world.CloseStateEvent, lockObject, "SetActive", true);
            Player.Build.Listen(world.CloseStateEvent, shop, "SetActive", false);
            Player.Build.Listen(world.OpenStateEvent, lockObject, "SetActive", false);
            Player.Build.Listen(world.OpenStateEvent, shop, "SetActive", true);
            Player.Build.Listen(world.OnMouseEnterEvent, name, "SetActive", true);
            Player.Build.Listen(world.OnMouseExitEvent, name, "SetActive", false);
            Player.Build.Listen(button.onClick, world, "SelectSubgroupsLevels", 0);
            Player.Build.Listen(button.onClick, mover, "MoveTo", go.transform);
            return world;
        }

        /// <summary>A building on its world: a site until bought, then the house with its Spine animation
        /// (idle on track 0, the build effect on track 1); its buy button with name and price is in the shop.</summary>
        private static void Building(GameObject world, int id, GameObject shop)
        {
            var go = Player.Build.Node("Building " + id, world);
            var site = Player.Build.Image(go, "Site", "Building Site").gameObject;
            var house = Player.Build.Image(go, "House", "Building " + id).gameObject;
            var preview = Player.Build.Image(go, "Preview", "Building " + id + " Preview", false).gameObject;
            var skeleton = house.AddComponent<SkeletonAnimation>();
            var idle = Player.Build.Add<SpineAnimationPlayer>(house, "skeletonAnimation", skeleton, "animationLayer", 0);
            var effect = Player.Build.Add<SpineAnimationPlayer>(house, "skeletonAnimation", skeleton, "animationLayer", 1);

            var building = Player.Build.Add<AchievedObjectController>(go, "id", id, "price", Prices[id - 1]);
            var buy = Player.Build.Button(shop, "Building " + id, building, "RequestReceive").gameObject;
            Player.Build.Label(buy, "Name", "building_" + id + "_name");
            Player.Build.Text(buy, "Price", Prices[id - 1].ToString());

            Player.Build.Listen(building.AchievedObjectAchieved, site, "SetActive", false);
            Player.Build.Listen(building.AchievedObjectAchieved, house, "SetActive", true);
            Player.Build.Listen(building.AchievedObjectAchieved, idle, "PlayAnimation", "Idle");
            Player.Build.Listen(building.AchievedObjectAchieved, buy, "SetActive", false);
            Player.Build.Listen(building.AchievedObjectNotAchieved, site, "SetActive", true);
            Player.Build.Listen(building.AchievedObjectNotAchieved, house, "SetActive", false);
            Player.Build.Listen(building.AchievedObjectNotAchieved, buy, "SetActive", true);
            Player.Build.Listen(building.ReceivedObject, effect, "PlayAnimation", "Build");
            Player.Build.Listen(building.ShowObject, preview, "SetActive", true);
            Player.Build.Listen(building.HideObject, preview, "SetActive", false);
        }

        /// <summary>A level slot: closed, open and passed state objects, three stars, the preview
        /// image and the name; clicking it asks to load the level.</summary>
        private static MapLevel Slot(GameObject window, int id)
        {
            var button = Player.Build.Button(window, "Level " + id);
            var go = button.gameObject;
            var states = new[] { "Closed", "Open", "Passed" }.Select(s => Player.Build.Image(go, s, "Level " + s, false).gameObject).ToList();
            var stars = Enumerable.Range(1, 3).Select(i => Player.Build.Image(go, "Star " + i, "Star", false).gameObject).ToList();
            var level = Player.Build.Add<MapLevel>(go, "id", id, "statesObjects", states, "starsObjects", stars,
                "levelImage", Player.Build.Image(go, "Preview"), "levelNameText", Player.Build.Text(go, "Name"));
            Player.Build.Listen(button.onClick, level, "RequestLoadLevel");
            return level;
        }

        private static Window MessageWindow(GameObject ui, string name, string key)
        {
            var window = Player.Build.Window(ui, name).GetComponent<Window>();
            Player.Build.Label(window.gameObject, "Text", key);
            Player.Build.LabelledButton(window.gameObject, "OK", window, "SetActive", false, "ok_btn");
            return window;
        }

        /// <summary>The comic of world 1, level 2: a prefab window with three frames and a caption.</summary>
        private static void Comics(GameObject ui)
        {
            var prefab = Engine.BuildAsset(() =>
            {
                var root = Player.Build.Node("Comics 1");
                var frames = Enumerable.Range(1, 3).Select(i => Player.Build.Image(root, "Frame " + i, "Comics 1 Frame " + i, false).gameObject).ToList();
                var comics = Player.Build.Add<Comics>(root, "index", 1, "mainWindow", root, "frames", frames,
                    "comicsText", Player.Build.Text(root, "Caption"));
                Player.Build.LabelledButton(root, "Next", comics, "NextFrame", null, "next_btn");
                Player.Build.LabelledButton(root, "Skip", comics, "Close", null, "skip_btn");
                return root;
            });
            var parent = Player.Build.Node("Comics", ui);
            var settings = Player.Build.Set(new ComicsSettings(), "id", 1, "world", 1, "level", 2, "achievedObjects", new List<int>(),
                "autoEnable", true, "afterCompleteLevel", false, "mainObject", prefab);
            Player.Build.Add<ComicsController>(parent, "comicsSettings", new[] { settings }, "parent", parent);
        }

        /// <summary>The dialog that starts when world 1 is chosen with level 2 newly available: three
        /// steps, each advanced by a click after a second or by its timer, stepped back by Previous, all skippable.</summary>
        private static void Dialogs(GameObject ui)
        {
            var go = Player.Build.Node("Dialogs", ui);
            var animator = Player.Build.Animator(go, "Dialogs Idle");
            var background = Player.Build.Image(go, "Background", "Dialog Background", false);
            var text = Player.Build.Text(background.gameObject, "Text");
            var skip = Player.Build.LabelledButton(background.gameObject, "Skip", null, null, null, "skip_btn");
            var previous = Player.Build.Button(background.gameObject, "Previous");
            var steps = new[] { DialogAnimations.Character1Show, DialogAnimations.Character2Show, DialogAnimations.Character1Hide }
                .Select((animation, i) => new DialogStep(animation, "dialog_1_step_" + (i + 1), 1, 3, true)
                { StepBackgroundSprite = Player.Build.Sprite("Dialog Background " + (i + 1)), StepColor = Color.white });
            var page = Player.Build.Set(new DialogPage(), "key", "map_world_1", "id", 1, "world", 1, "level", 2,
                "levelToAvailableState", LevelStates.Available, "autoplay", true, "dialogSteps", steps,
                "startDialogEvent", new UnityEvent(), "endDialogEvent", new UnityEvent());
            var dialogs = Player.Build.Add<DialogsController>(go, "animator", animator, "backgroundImage", background, "dialogText", text,
                "skipButtonObject", skip.gameObject, "dialogPages", new[] { page });
            Player.Build.Listen(skip.Button.onClick, dialogs, "SkipDialog");
            Player.Build.Listen(previous.onClick, dialogs, "PreviousStep");
        }
    }
}

// The Gameplay scene, built in code as Unity would load it from a scene file: the grid with its parents,
// the GUI (level currency, colour buttons, mistakes, both hints, mode changer), the side panel, the
// finish and game-over windows, the praise animation, the tutorial, the dialogs, the GameplayController
// with every prefab it instantiates and, with --preview, the LevelPreviewMaker.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo.Player
{
    public static class GameplayScene
    {
        public static void Build()
        {
            var camera = Player.Build.Node("Main Camera").AddComponent<Camera>();
            Player.Build.Image(null, "Background", "Gameplay Background");

            var grid = Player.Build.Node("Grid");
            grid.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 500);
            var blackPanel = Player.Build.Image(grid, "Black Panel", "Black Panel", false);
            var cells = Player.Build.Node("Cells", grid);
            var numbersUp = Player.Build.Node("Numbers Up", grid);
            var numbersLeft = Player.Build.Node("Numbers Left", grid);
            var panels = Player.Build.Node("Numbers Panels", grid);
            var borders = Player.Build.Node("Borders", grid);
            var darkBack = Player.Build.Image(null, "Dark Back", "Dark Back", false).gameObject;

            var gameplay = Player.Build.Node("Gameplay").AddComponent<GameplayController>();

            var gui = Player.Build.Node("GUI");
            var currency = Player.Build.Text(gui, "Level Currency", "<sprite=\"Gem Icon\" index=0>0");
            var colors = Player.Build.Node("Colors", gui);
            var colorButtons = Enumerable.Range(1, 4).Select(i => ColorButton(colors, "Color " + i)).ToList();
            var mistakesObject = Player.Build.Node("Mistakes", gui);
            var mistakes = Enumerable.Range(1, 3).Select(i =>
            {
                var mistake = Player.Build.Image(mistakesObject, "Mistake " + i, "Mistake Slot").gameObject;
                return Player.Build.Add<Mistake>(mistake, "crossObject", Player.Build.Image(mistake, "Cross", "Mistake Cross", false).gameObject);
            }).ToList();

            var effects = Player.Build.Node("Effects");
            var bonuses = Player.Build.Node("Bonuses", effects);
            var praises = Player.Build.Node("Praises", effects);
            var hintObjects = Player.Build.Node("Hint Objects", effects);
            var hints = new[]
            {
                Hint(gui, "Hint 1", HintType.Type_1, 30f, new Vector3(-600, -250, 0), null, hintObjects),
                Hint(gui, "Hint 2", HintType.Type_2, 60f, new Vector3(-600, -350, 0), Player.Build.Label(gui, "Hint 2 Window", "game_hint_2_window_txt").gameObject, hintObjects),
            };
            hints[1].HintWindow.SetActive(false);

            var modeChanger = Player.Build.Toggle(gui, "Mode Changer", gameplay, "EnableCrossMode");
            Player.Build.Image(modeChanger.gameObject, "Icon", "Cross Mode Icon");
            Player.Build.Label(modeChanger.gameObject, "Label", "game_cross_mode_btn");

            // The side panel slides out under the pointer; it holds the way to look at the picture behind.
            var side = Player.Build.Image(null, "Side Panel", "Side Panel").gameObject;
            side.transform.localPosition = new Vector3(660, 0, 0);
            side.AddComponent<BoxCollider2D>();
            Player.Build.Add<ObjectHider>(side, "mainObject", side, "activePosition", new Vector3(560, 0, 0), "disablePosition", new Vector3(660, 0, 0));
            Player.Build.Label(Player.Build.Button(side, "Background Button", gameplay, "EnableBackground", true).gameObject, "Label", "game_background_btn");
            var extraText = Player.Build.Label(null, "Extra Text", "game_background_txt").gameObject;
            extraText.SetActive(false);

            GameplayText();

            var windows = Player.Build.Node("Windows");
            var finish = FinishWindow(windows);
            var gameover = Player.Build.Node("Game Over", windows, false);
            var gameoverMenu = gameover.AddComponent<MenuWindow>();
            Player.Build.Label(gameover, "Header", "game_over_txt");
            Player.Build.LabelledButton(gameover, "Restart", gameoverMenu, "Restart", null, "restart_btn");
            Player.Build.LabelledButton(gameover, "Home", gameoverMenu, "ToHome", null, "home_btn");

            Tutorial(hints[1].GetComponent<Button>());
            Dialogs();

            Player.Build.Set(gameplay, "gridMainObject", grid, "guiPanelObject", gui, "windowsObject", windows, "extraTextObject", extraText,
                "blackPanel", blackPanel.GetComponent<RectTransform>(), "cellPrefab", GameplayPrefabs.Cell(), "cellParent", cells,
                "numberPrefab", GameplayPrefabs.Number(), "numberParentLeft", numbersLeft, "numberParentUp", numbersUp,
                "leftUpAngleBorderPrefab", GameplayPrefabs.Border("Border Left Up"), "leftDownAngleBorderPrefab", GameplayPrefabs.Border("Border Left Down"),
                "rightUpAngleBorderPrefab", GameplayPrefabs.Border("Border Right Up"), "rightDownAngleBorderPrefab", GameplayPrefabs.Border("Border Right Down"),
                "leftBorderPrefab", GameplayPrefabs.Border("Border Left"), "rightBorderPrefab", GameplayPrefabs.Border("Border Right"),
                "upBorderPrefab", GameplayPrefabs.Border("Border Up"), "downBorderPrefab", GameplayPrefabs.Border("Border Down"), "bordersParent", borders,
                "numbersPanelUpPrefab", GameplayPrefabs.NumbersPanel("Up", new Vector2(252, 180)),
                "numbersPanelLeftPrefab", GameplayPrefabs.NumbersPanel("Left", new Vector2(180, 252)), "numbersPanelsParent", panels,
                "cellSize", new Vector2(50, 50), "borderSize", new Vector2(10, 10),
                "startNumbersUpPanelPosition", new Vector2(0, 340), "numbersUpPanelStep", new Vector2(252, 0),
                "startNumbersLeftPanelPosition", new Vector2(-340, 125), "numbersLeftPanelStep", new Vector2(0, -252),
                "modeChangerObject", modeChanger.gameObject, "bonusObjectPrefab", GameplayPrefabs.Bonus(), "bonusObjectParent", bonuses,
                "animationTextObjectPrefab", GameplayPrefabs.Praise(), "animationTextObjectParent", praises,
                "levelCompleteWindow", finish.gameObject, "gameoverWindowObject", gameover, "darkGridBack", darkBack,
                "finishPosition", new Vector3(0, 165, 0), "finishSize", new Vector3(0.4f, 0.4f, 0.4f), "finis", finish,
                "colorButtons", colorButtons, "cellTextures", Enumerable.Range(1, 3).Select(i => Player.Build.Sprite("Cell Texture " + i)),
                "currencyOnLevelText", currency, "currencyAmount", 1, "hints", hints, "mistakes", mistakes);

            if (Program.Preview)
                Player.Build.Add<LevelPreviewMaker>(Player.Build.Node("Level Preview Maker"), "camera", camera,
                    "rectangle", new Vector2(427, 128), "size", new Vector2(512, 512), "finish", finish);
        }

        /// <summary>A colour button, locked until the level uses its colour.</summary>
        private static ColorButton ColorButton(GameObject parent, string name)
        {
            var button = Player.Build.Button(parent, name);
            var colorButton = button.gameObject.AddComponent<ColorButton>();
            Player.Build.Listen(button.onClick, colorButton, "EnableColor");
            Player.Build.Listen(button.onClick, colorButton, "PlaySound");
            button.enabled = false;
            var go = button.gameObject;
            return Player.Build.Set(colorButton, "currentButton", button, "colorImage", Player.Build.Image(go, "Color", "Color Drop"),
                "activeImage", Player.Build.Image(go, "Active", "Color Active", false).gameObject,
                "doneImage", Player.Build.Image(go, "Done", "Color Done", false).gameObject,
                "lockImage", Player.Build.Image(go, "Lock", "Color Lock").gameObject);
        }

        /// <summary>A hint button; its blocker shows the cooldown and hides when the hint is ready again. Drawn
        /// over the whole button, the blocker takes the clicks meanwhile and does nothing with them.</summary>
        private static Hint Hint(GameObject parent, string name, HintType type, float cooldown, Vector3 position, GameObject window, GameObject markers)
        {
            var button = Player.Build.Button(parent, name);
            var go = button.gameObject;
            go.transform.localPosition = position;
            var hint = go.AddComponent<Hint>();
            Player.Build.Listen(button.onClick, hint, "Use");
            Player.Build.Label(go, "Label", "game_" + name.Replace(" ", "_").ToLower() + "_btn");
            var blocker = Player.Build.Image(go, "Blocker", "Hint Blocker", false);
            blocker.gameObject.AddComponent<Button>();
            var cover = blocker.GetComponent<RectTransform>();
            cover.anchorMin = Vector2.zero;
            cover.anchorMax = Vector2.one;
            cover.sizeDelta = Vector2.zero;
            // The component wakes disabled: the hint is ready until its first use starts the cooldown.
            hint.enabled = false;
            return Player.Build.Set(hint, "type", type, "cooldownTime", cooldown, "blockerObject", blocker.gameObject,
                "blockerAnimator", Player.Build.Animator(blocker.gameObject, "Cooldown"), "hintWindow", window ?? Player.Build.Node("Window", go, false),
                "hintObjectPrefab", GameplayPrefabs.HintObject(), "hintObjectParent", markers, "creatPosition", position);
        }

        /// <summary>The colour-complete and level-complete text; an animation event at the end of its
        /// show state reaches AnimationEvents, which returns it to idle and clears the text.</summary>
        private static GameplayAnimationController GameplayText()
        {
            var go = Player.Build.Node("Gameplay Text");
            var animator = Player.Build.Animator(go, "Gameplay Text Idle");
            animator.AddEvent("Gameplay Text Enable", 2f, "EnableCustomWithName", "Hide");
            var text = Player.Build.Text(go, "Text");
            var hide = new UnityEvent();
            Player.Build.Listen(hide, animator, "Play", "Gameplay Text Idle");
            Player.Build.Listen(hide, text, "SetText", "");
            Player.Build.Add<AnimationEvents>(go, "customEvents", new[] { new CustomEvent { Name = "Hide", MainEvent = hide } });
            return Player.Build.Add<GameplayAnimationController>(go, "gameplayAnimator", animator, "animationText", text);
        }

        private static Finish FinishWindow(GameObject parent)
        {
            var go = Player.Build.Node("Finish", parent, false);
            var finish = go.AddComponent<Finish>();
            var title = Player.Build.Text(go, "Title");
            var levelName = Player.Build.Text(go, "Level Name");
            var starsObject = Player.Build.Node("Stars", go);
            var stars = Enumerable.Range(1, 3).Select(i => Player.Build.Image(starsObject, "Star " + i, "Star", false).gameObject).ToList();
            var reward = Player.Build.Node("Reward", go);
            var coins = Player.Build.Text(reward, "Coins");
            Player.Build.LabelledButton(go, "Next", finish, "NextLevel", null, "next_btn");
            return Player.Build.Set(finish, "stars", stars, "currencyPanelObject", reward, "levelWindowNameText", title,
                "levelNameText", levelName, "coinsCountText", coins);
        }

        /// <summary>Tutorial pages for world 1: level 1 teaches painting, level 2 the second hint.</summary>
        private static void Tutorial(Button hint2)
        {
            var go = Player.Build.Node("Tutorial");
            var controller = go.AddComponent<TutorialController>();
            var first = Page(go, "Page 1", 1, 1, controller);
            var firstSteps = new[]
            {
                Step(first, "Step 1", "tutorial_1_1_txt", leftClick: true),
                Step(first, "Step 2", "tutorial_1_2_txt", cells: Enumerable.Range(0, 5).Select(j => new Vector2(0, j)).ToArray()),
                Step(first, "Step 3", "tutorial_1_3_txt", leftClick: true),
            };
            Player.Build.Set(first, "pageSteps", firstSteps);
            var second = Page(go, "Page 2", 2, 2, controller);
            // The second step ends when a cell is clicked with the hint: GameplayController moves the page on.
            Player.Build.Set(second, "pageSteps", new[] { Step(second, "Step 1", "tutorial_2_1_txt", button: hint2), Step(second, "Step 2", "tutorial_2_2_txt") });
            Player.Build.Set(controller, "pages", new[] { first, second });
        }

        private static TutorialPage Page(GameObject parent, string name, int id, int level, TutorialController controller)
        {
            var go = Player.Build.Node(name, parent, false);
            Player.Build.Label(Player.Build.Button(go, "Skip", controller, "Skip").gameObject, "Label", "tutorial_skip_btn");
            return Player.Build.Add<TutorialPage>(go, "id", id, "pageLevel", level, "worldID", 1);
        }

        private static TutorialStep Step(TutorialPage page, string name, string key, bool leftClick = false, Vector2[] cells = null, Button button = null)
        {
            var go = Player.Build.Node(name, page.gameObject, false);
            Player.Build.Label(go, "Text", key);
            var step = Player.Build.Add<TutorialStep>(go, "maxNoActionTime", 10f, "cellsToMonitor", cells ?? new Vector2[0],
                "objects", button != null ? new[] { button } : new Button[0]);
            if (leftClick) Player.Build.Listen(step.LeftMouseButtonDown, page, "NextStep");
            if (cells != null) Player.Build.Listen(step.CellsDoneEvent, page, "NextStep");
            if (button != null) Player.Build.Listen(step.ButtonEvent, page, "NextStep");
            return step;
        }

        /// <summary>The dialog UI; the game has no dialog pages for this scene.</summary>
        private static void Dialogs()
        {
            var go = Player.Build.Node("Dialogs");
            var background = Player.Build.Image(go, "Dialog Background", "Dialog Background", false);
            var text = Player.Build.Text(background.gameObject, "Text");
            var controller = go.AddComponent<DialogsController>();
            var skip = Player.Build.Button(background.gameObject, "Skip", controller, "SkipDialog");
            Player.Build.Set(controller, "animator", Player.Build.Animator(go, "Dialogs Idle"), "backgroundImage", background,
                "dialogText", text, "skipButtonObject", skip.gameObject);
        }
    }
}

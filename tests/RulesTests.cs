// Tests of the rules the jobs rest on, in-process on the stand-in: the progress records, the progress
// rules of PlayerController, the clue checks of ColorNumbers and the string table of Localizator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelsaVo.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>Base of the in-process tests: a fresh save folder for each test, and the root objects a test
    /// made are destroyed after it.</summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// The roots that exist before the test runs. xUnit builds a new instance for each test, so
        /// this snapshot is taken anew each time.
        /// </summary>
        private readonly List<GameObject> before = Engine.Roots().ToList();

        /// <summary>
        /// Progress written during a test goes to a folder of its own, so no test reads another's
        /// save.
        /// </summary>
        protected EngineTest() => Application.persistentDataPath = PlayerRun.NewSave();

        public void Dispose()
        {
            // Only roots made during the test are destroyed. Objects that were already there
            // before it stay.
            foreach (var root in Engine.Roots().Except(before)) UnityEngine.Object.DestroyImmediate(root);
        }

        /// <summary>A PlayerController with one profile laid out as CreatePlayer lays out a new one: world 1
        /// and its level 1 open, no building bought, one comic not seen.</summary>
        protected static PlayerController Progress(int worlds, int levels, int objects)
        {
            // These statics are shared, so each call resets them to fit the layout built below.
            Game.WorldsCount = worlds;
            Game.LevelsInWorldCount = levels;
            Game.AchievedObjectsCount = objects;
            var data = new PlayerData { CurrentWorld = 1, CurrentLevel = 1 };
            // Only world 1's level 1 gets true for both flags. Every other level is built with
            // false, false, no pass and 0 stars. Only world 1 is open.
            for (int w = 1; w <= worlds; w++)
                data.WorldsData.Add(new WorldData(w, w == 1, Enumerable.Range(1, levels).Select(l => new LevelData(l, w == 1 && l == 1, w == 1 && l == 1, false, 0)).ToList()));
            // Buildings are numbered 1 to objects. With 4 objects over 2 worlds, the tests read
            // world 1 as owning 1 and 2.
            for (int i = 1; i <= objects; i++) data.AchievedObjects.Add(new AchievedObject(i, false));
            data.ComicsStates.Add(new AchievedObject(1, false));
            // Build.Set is given the new controller, the players list and the current profile
            // under the field names players and currentPlayerData. Its result is the controller
            // the tests drive.
            return Build.Set(new GameObject("PlayerController").AddComponent<PlayerController>(), "players", new[] { data }, "currentPlayerData", data);
        }
    }

    /// <summary>
    /// Tests in one xUnit collection never run in parallel. These tests change static state such as
    /// Game counts and Application paths.
    /// </summary>
    [Collection("Engine")]
    public class RulesTests : EngineTest
    {
        [Fact]
        public void PlayerDataKeepsTheWorldInBoundsAndRollsALevelIntoTheNextWorld()
        {
            Game.WorldsCount = 2;
            Game.LevelsInWorldCount = 3;
            // World 7 with only 2 worlds is held at 2, and 0 is raised to 1.
            var data = new PlayerData { CurrentWorld = 7 };
            Assert.Equal(2, data.CurrentWorld);
            data.CurrentWorld = 0;
            Assert.Equal(1, data.CurrentWorld);
            // With 3 levels in a world, level 4 of world 1 becomes level 1 of world 2.
            data.CurrentLevel = 4;
            Assert.Equal((2, 1), (data.CurrentWorld, data.CurrentLevel));
            // In the last world the world stays and the level restarts.
            data.CurrentLevel = 4;
            Assert.Equal((2, 1), (data.CurrentWorld, data.CurrentLevel));
        }

        [Fact]
        public void WorldDataUpdatesAndFindsLevelsById()
        {
            // The levels are listed as ids 3, 1, 2, so list order and id order differ. Level 2
            // starts closed.
            var world = new WorldData(1, true, new List<LevelData> { new LevelData(3, true, true, false, 0), new LevelData(1, true, true, false, 0), new LevelData(2, false, false, false, 0) });
            world.SetLevelData(2, true, 2);
            world.SetLevelData(2, false, 1);
            // The open flag is overwritten; stars only rise.
            Assert.Equal((false, 2), (world.GetLevelData(2).IsOpen, world.GetLevelData(2).StarsCount));
            Assert.Null(world.GetLevelData(9));
            // The last open level in list order, not the highest id; none open gives null.
            Assert.Equal(1, world.GetLastOpenLevelData().Id);
            world.SetLevelData(1, false, 0);
            world.SetLevelData(3, false, 0);
            // With all three closed, no open level is found.
            Assert.Null(world.GetLastOpenLevelData());
        }

        [Fact]
        public void NextLevelOpensAndRollsOverAndNextWorldNeedsAllItsBuildings()
        {
            var player = Progress(2, 3, 4);
            var data = player.CurrentPlayerData;
            // The current level is 1, so this opens level 2 of world 1.
            player.RequestOpenNextLevel();
            Assert.True(player.GetLevelState(1, 2).IsOpen);
            data.CurrentLevel = 3;
            // From level 3, the last level of world 1, the next level is level 1 of world 2. It is
            // opened, and the current world and level move there.
            player.RequestOpenNextLevel();
            Assert.Equal((2, 1), (data.CurrentWorld, data.CurrentLevel));
            Assert.True(player.GetLevelState(2, 1).IsOpen);
            // World 1 owns buildings 1 and 2.
            player.SetAchievedObjectState(1, true);
            // With only building 1 bought, world 2 stays shut and the highest open world is still
            // 1.
            Assert.False(player.RequestOpenNextWorld());
            Assert.Equal(1, player.GetMaxOpenWorld().Id);
            player.SetAchievedObjectState(2, true);
            Assert.True(player.RequestOpenNextWorld());
            Assert.Equal(2, player.GetMaxOpenWorld().Id);
        }

        [Fact]
        public void MaxCompleteLevelStopsAtTheFirstLevelWithoutStars()
        {
            var player = Progress(2, 3, 4);
            // With no stars anywhere, world 1's level 1 is still the result.
            Assert.Same(player.GetLevelState(1, 1), player.GetMaxCompleteLevel());
            player.SetLevelState(1, 1, true, 2);
            player.SetLevelState(1, 3, true, 3);
            // Level 3 has stars, but level 2 has none, so the count stops at level 1.
            Assert.Same(player.GetLevelState(1, 1), player.GetMaxCompleteLevel());
            player.SetLevelState(1, 2, true, 1);
            // Filling the gap at level 2 lets the count run through level 3.
            Assert.Same(player.GetLevelState(1, 3), player.GetMaxCompleteLevel());
        }

        [Fact]
        public void CluesHideByDifficultyAndAFinishedLineBlocksItsOtherCells()
        {
            Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
            // The Options component made here holds the difficulty mode that is switched before
            // each check.
            var options = new GameObject("Options").AddComponent<Options>();
            var gameplay = new GameObject("Gameplay").AddComponent<GameplayController>();
            gameplay.NormalColor = new Color(255, 255, 255, 255);
            gameplay.CurrentColor = red;
            // One row of red, blue and red cells. The clues for the two red cells sit in one line,
            // and only the first cell is coloured red at first.
            var cells = new List<Cell> { Cell(red), Cell(blue), Cell(red) };
            gameplay.Cells = new List<List<Cell>> { cells };
            // Matches the single row of three cells.
            gameplay.ColomnsCount = 3;
            cells[0].ColorImage.color = red;
            Number first = Clue(red, cells[0]), second = Clue(red, cells[2]);
            var clues = new GameObject("Clues").AddComponent<ColorNumbers>();
            clues.MyColor = red;
            clues.Numbers = new List<List<Number>> { new List<Number> { first, second } };

            // Casual strikes each finished clue; advanced only the clues of a finished line.
            options.DifficultyMode = Difficulty.Casual;
            clues.CheckNumbersLeft();
            // Only the first clue's cell is coloured. Casual turns off that clue alone, and the
            // second stays on.
            Assert.Equal((false, true), (first.IsEnable, second.IsEnable));
            options.DifficultyMode = Difficulty.Advenced;
            clues.CheckNumbersLeft();
            // The line is not finished, so advanced keeps both clues on and blocks nothing.
            Assert.Equal((true, true), (first.IsEnable, second.IsEnable));
            Assert.False(cells[1].IsBlock);

            // Every clue of the current colour struck: the line's cells of other colours are blocked.
            cells[2].ColorImage.color = red;
            clues.CheckNumbersLeft();
            Assert.Equal((false, false), (first.IsEnable, second.IsEnable));
            Assert.True(cells[1].IsBlock);
        }

        [Fact]
        public void StringTableLooksUpKeysAndTheFirstRowWins()
        {
            string data = PlayerRun.NewSave(), table = Path.Combine(data, "Resources/Localization/en");
            Directory.CreateDirectory(table);
            // The key goes in each row's first cell and the text in its second. The title key
            // appears twice, to show which row is kept.
            File.WriteAllText(Path.Combine(table, "strings.xml"), "<Table>" + Row("title", "First") + Row("title", "Second") + Row("price", "Costs #. Buy for #?") + "</Table>");
            // dataPath is static and shared with other tests, so it is restored in the finally
            // block below.
            string dataPath = Application.dataPath;
            Application.dataPath = data;
            // Matches the "en" folder the table was written under.
            Game.Language = "en";
            try
            {
                // The window title goes through user32, which this machine lacks; the table is built before.
                try { Localizator.Initialize(); }
                catch (TypeLoadException) { }
                Assert.Equal("First", Localizator.GetText("title"));
                // An unknown key comes back as the key itself.
                Assert.Equal("no_such_key", Localizator.GetText("no_such_key"));
                // Both "#" markers become 5. In the expected text, "#." comes out as "5" and "#?"
                // as "5?".
                Assert.Equal("Costs 5 Buy for 5?", Localizator.GetRegexText("price", "#", "5"));
            }
            finally { Application.dataPath = dataPath; }
        }

        /// <summary>
        /// One table row: key cell first, text cell second.
        /// </summary>
        private static string Row(string key, string text) => "<Row><Cell><Data>" + key + "</Data></Cell><Cell><Data>" + text + "</Data></Cell></Row>";

        /// <summary>
        /// Fills only what the clue check uses. A new SpriteRenderer starts white, so a cell counts
        /// as coloured only once a test sets its colour.
        /// </summary>
        private static Cell Cell(Color color)
        {
            var cell = new GameObject("Cell").AddComponent<Cell>();
            cell.MyColor = color;
            cell.ColorImage = new GameObject("Color").AddComponent<SpriteRenderer>();
            cell.BlockObject = new GameObject("Block");
            cell.MyNumber = new GameObject("Cell Number").AddComponent<TextMeshPro>();
            return cell;
        }

        /// <summary>
        /// A clue of one colour that covers a single cell, with the text and strike image it needs
        /// to be shown.
        /// </summary>
        private static Number Clue(Color color, Cell cell)
        {
            var number = new GameObject("Number").AddComponent<Number>();
            number.TextValue = number.gameObject.AddComponent<TextMeshProUGUI>();
            number.StrikeImage = new GameObject("Strike").AddComponent<Image>();
            number.MyColor = color;
            number.Cells = new List<Cell> { cell };
            return number;
        }
    }
}

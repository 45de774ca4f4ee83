// The gameplay jobs, played through the player from a saved profile: Title, Map, a level button, then the
// puzzle by typed pointer, mouse buttons, keys and focus, with the results read from look and the save.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>
    /// Each test writes a save with Save and runs the player through PlayerRun.Run with a script of
    /// typed commands. It then checks the printed look output with PlayerRun.InOrder and Assert
    /// calls, or reads the Players file in the save folder. Unlike FaultsTests, this class joins no
    /// xUnit collection.
    /// </summary>
    public class GameplayTests
    {
        /// <summary>
        /// This is the prefix of a cell's path; the cell's number goes after #. Rows(r) strokes r ×
        /// 10 to r × 10 + 9, and the first test counts 100 cells, so cells run ten to a row: 53 is
        /// row 5, column 3.
        /// </summary>
        private const string Cells = "Grid/Cells/#";
        /// <summary>
        /// This is the name of the pause window's clone, used as the root of look and click paths.
        /// </summary>
        private const string Pause = "Pause Window(Clone)";

        /// <summary>A save with one profile; world 1's levels by the code of PlayerRun.Profile. The comic and the
        /// dialog of the map are seen.</summary>
        private static string Save(string world1, int difficulty = 1, string tutorials = "11") =>
            PlayerRun.Save(PlayerRun.Profile("Ann", world1, difficulty: difficulty, tutorials: tutorials));

        /// <summary>The way a player takes to a level: Title, Map, world 1, the level's button.</summary>
        private static string ToLevel(int level) =>
            "wait 9.5\nclick Menu/Play\nwait 2\nclick Scene Background/Content/World 1\nclick UI/Levels Window/Level " + level + "\nwait 2.5\n";

        /// <summary>
        /// Run puts the route to the level in front of the commands and drops carriage returns, so
        /// expected text can be written with \n alone.
        /// </summary>
        private static string Run(string save, int level, string commands, string extraArgs = "") =>
            PlayerRun.Run(save, ToLevel(level) + commands, extraArgs).Replace("\r", "");

        /// <summary>A stroke: press on the first cell, move to the last, let go.</summary>
        private static string Drag(int from, int to, int button = 0) =>
            $"point {Cells}{from}\ndown {button}\npoint {Cells}{to}\nup {button}\nwait 0.3\n";

        /// <summary>
        /// This paints whole rows left to right: Rows(0, 1) is Drag(0, 9) followed by Drag(10, 19).
        /// </summary>
        private static string Rows(params int[] rows) => string.Concat(rows.Select(r => Drag(r * 10, r * 10 + 9)));

        /// <summary>
        /// Count returns non-overlapping occurrences. Regex.Escape makes the brackets and
        /// parentheses of look lines match literally.
        /// </summary>
        private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        /// <summary>
        /// This is how look shows a cell painted with Color 1; the same colour appears as Color 1's
        /// drop in the first test.
        /// </summary>
        private static string Blue => "Color [Cell Texture 1] colour(0.2,0.4,0.8,255)";

        [Fact]
        public void ALevelLoadsAndStrokesPaintCrossCancelAndFollowTheColour()
        {
            // The script paints 0–4 and looks at cell 3 mid-stroke. It crosses 61–62 with the
            // right button, then cancels a left stroke over 50–52 with the right button. It
            // repeats both in cross mode on 63–64 and 53–54, then paints 50–52 and chooses Color
            // 2.
            var output = Run(Save("000"), 3, $"look Grid\nlook GUI/Colors\npoint {Cells}0\ndown 0\npoint {Cells}4\nlook {Cells}3\nup 0\nwait 0.3\n" +
                $"look {Cells}3\n" + Drag(61, 62, 1) + $"look {Cells}62\npoint {Cells}50\ndown 0\npoint {Cells}52\ndown 1\nup 1\nup 0\nwait 0.3\n" +
                $"look {Cells}51\nset GUI/Mode Changer on\n" + Drag(63, 64) + $"look {Cells}64\npoint {Cells}53\ndown 0\npoint {Cells}54\ndown 1\n" +
                $"up 1\nup 0\nwait 0.3\nlook {Cells}53\nset GUI/Mode Changer off\n" + Drag(50, 52) + "look Grid/Numbers Left\n" +
                $"click GUI/Colors/Color 2\nlook {Cells}9\nlook {Cells}70\n");
            // The output is cut from the first look of Grid, dropping everything printed on the
            // way to the level.
            var loaded = output.Substring(output.IndexOf("Grid\n", StringComparison.Ordinal));
            // All cells are listed before Numbers Up, and a count of 100 gives the 10 × 10 grid
            // that the cell numbers assume.
            Assert.Equal(100, Count(loaded.Substring(0, loaded.IndexOf("Numbers Up", StringComparison.Ordinal)), "Cell(Clone) [Cell Back]"));
            PlayerRun.InOrder(loaded, "Numbers Up\n    RGBA(0.2, 0.4, 0.8, 255)\n      Number(Clone)\n        Text \"7\"",
                "Numbers Left\n    RGBA(0.2, 0.4, 0.8, 255)\n      Number(Clone)\n        Text \"10\"",
                "Numbers Panels\n    Numbers Panel Up(Clone) [Numbers Panel Up]\n    Numbers Panel Up(Clone) [Numbers Panel Up]\n    Numbers Panel Left(Clone)",
                "Color 1 [Color 1 Button]\n    Color [Color Drop] colour(0.2,0.4,0.8,255)\n    Active [Color Active]",
                "Color 2 [Color 2 Button]\n    Color [Color Drop] colour(0.9,0.8,0.1,255)\n  Color 3 [Color 3 Button] (disabled)",
                // A left drag shows the stroke's numbers, and letting go paints it.
                "Cell(Clone) [Cell Back]\n  Number \"4\"", "Cell(Clone) [Cell Back]\n  " + Blue,
                // A right drag crosses; the right button during a left drag cancels it; in cross mode the left
                // button crosses and the right one cancels.
                "Cell(Clone) [Cell Back]\n  Select Shadow [Select Shadow]\n  Hover Shadow [Hover Shadow]\n  Block [Cross Mark]\n" +
                "Cell(Clone) [Cell Back]\n  Select Shadow [Select Shadow]\n" +
                "Cell(Clone) [Cell Back]\n  Select Shadow [Select Shadow]\n  Hover Shadow [Hover Shadow]\n  Block [Cross Mark]\n" +
                "Cell(Clone) [Cell Back]\n  Select Shadow [Select Shadow]\nNumbers Left",
                // In casual mode a finished clue is struck at once.
                "Text \"3\" colour(0.45,0.65,1.05,0.55)\n      Strike [Clue Strike]");
            // Choosing yellow blocks the rows without it, not those with it.
            Assert.EndsWith("Cell(Clone) [Cell Back]\n  Block [Cross Mark]\nCell(Clone) [Cell Back]\n", output);
            // No exception may be printed once the level has loaded.
            Assert.DoesNotContain("[exception]", loaded);
        }

        [Fact]
        public void InAdvancedModeCluesAreStruckOnlyWithTheWholeLine()
        {
            // Row 5 is painted in two strokes. After the stroke over 50–52 its 3 is still drawn
            // plainly, with no strike. Only after 55–59 completes the row are both its 3 and its 5
            // struck.
            var output = Run(Save("000", difficulty: 2), 3, Drag(50, 52) + "look Grid/Numbers Left\n" + Drag(55, 59) + "look Grid/Numbers Left\n");
            PlayerRun.InOrder(output, "Text \"3\" colour(0.6,0.8,1.2,1)\n    Number(Clone)\n      Text \"5\"",
                "Text \"3\" colour(0.45,0.65,1.05,0.55)\n      Strike [Clue Strike]", "Text \"5\" colour(0.45,0.65,1.05,0.55)\n      Strike [Clue Strike]");
        }

        [Fact]
        public void WrongPaintMarksMistakesAndTheFourthEndsTheGame()
        {
            // A wrong click on 61 marks the cell and crosses one slot. After the stroke over 62–64
            // the third slot is crossed and Windows is still empty. The next wrong click, on 53,
            // opens Game Over, and Restart leaves all three slots uncrossed.
            var output = Run(Save("000"), 3, $"click {Cells}61\nwait 0.3\nlook {Cells}61\nlook GUI/Mistakes\n" + Drag(62, 64) +
                $"look GUI/Mistakes\nlook Windows\nclick {Cells}53\nwait 0.3\nlook Windows\nclick Windows/Game Over/Restart\nwait 0.5\nlook GUI/Mistakes\n");
            PlayerRun.InOrder(output, "Cell(Clone) [Cell Back]\n  Mistake [Mistake Mark]", "Mistake 1 [Mistake Slot]\n    Cross [Mistake Cross]\n  Mistake 2 [Mistake Slot]\n  Mistake 3",
                "Mistake 3 [Mistake Slot]\n    Cross [Mistake Cross]\nWindows\n", "Windows\n  Game Over\n    Header \"Game over\"",
                "Mistakes\n  Mistake 1 [Mistake Slot]\n  Mistake 2 [Mistake Slot]\n  Mistake 3 [Mistake Slot]\n");
        }

        [Fact]
        public void CombosPraiseBonusesPayAndTheLastColourFinishesTheLevel()
        {
            // The save folder is kept so the Players file can be read after the run.
            var save = Save("000");
            // Rows 0 and 1 earn a praise. Rows 2 to 4 earn a bonus worth 1, which shows in Level
            // Currency. The clicks and strokes after that finish the level, the eight-second wait
            // reaches the Finish window, and its Next button goes through the loading screen to
            // the map.
            var output = Run(save, 3, Rows(0, 1) + "look Effects/Praises\n" + Rows(2, 3, 4) + "look Effects/Bonuses\nlook GUI/Level Currency\n" +
                Drag(50, 52) + Drag(55, 59) + $"click {Cells}60\nwait 0.3\nlook Gameplay Text\nwait 2.5\nlook Gameplay Text\nclick {Cells}80\n" +
                Drag(65, 69) + Drag(70, 79) + Drag(82, 87) + Drag(94, 95) + "look Gameplay Text\nwait 8\nlook Windows\nclick Windows/Finish/Next\n" +
                "look Loading Screen\nwait 2\nlook UI/Map Layer\n");
            PlayerRun.InOrder(output, "Praises\n  Praise(Clone) animator:Gameplay Text Enable\n    Text \"",
                "Bonuses\n  Bonus(Clone)\n    Text \"Bonus <sprite=\"Gem Icon\" index=0>+1\"", "Level Currency \"<sprite=\"Gem Icon\" index=0>1\"",
                // The text of a finished colour goes back to idle by the animation event at the end of its state.
                "Gameplay Text animator:Gameplay Text Enable\n  Text \"Colour complete!\"", "Gameplay Text animator:Gameplay Text Idle\n  Text \"\"",
                "Text \"Level complete!\"",
                "Finish\n    Title \"GOOD\"\n    Level Name \"River Bridge\"\n    Stars\n      Star 1 [Star]\n      Star 2 [Star]\n    Reward\n      Coins \"<sprite=\"Gem Icon\" index=0>1\"",
                "Loading Screen animator:- Loading=True", "Map Layer");
            // The Players file must hold one gem, world 1's last level with two stars, and the
            // current position moved to level 1 of world 2, whose first level is open.
            var saved = File.ReadAllText(Path.Combine(save, "Players"));
            Assert.Contains("\"currencyQuantity\":1,", saved);
            // World 1's last level has its stars by the one mistake.
            Assert.Contains("\"isOpen\":true,\"isPassed\":false,\"starsCount\":2}]}", saved);
            Assert.Contains("\"currentLevel\":1,\"currentWorld\":2", saved);
            Assert.Matches("\\{\"id\":2,\"isOpen\":false,\"levelsData\":\\[\\{\"id\":1,\"isAvailable\":\\w+,\"isOpen\":true", saved);
        }

        [Fact]
        public void HintsRevealCellsAndThenCoolDownWithTheirBlockersTakingTheClicks()
        {
            // Hint 1 spawns a hint object and reveals one cell; its blocker shows state 0 at once
            // and state 2 ten seconds later. A second click at state 2 spawns no object. Hint 2
            // opens its window, and a click on 54 paints 44 and 55 and crosses 53 and 64. Clicking
            // Hint 2 again leaves the window inactive. After 20 seconds Hint 1 spawns an object
            // again, and that object is gone two seconds later.
            var output = Run(Save("000"), 3, "click GUI/Hint 1\nlook Effects/Hint Objects\nwait 1\nlook Grid/Cells\nlook GUI/Hint 1\nwait 10\nlook GUI/Hint 1\n" +
                "click GUI/Hint 1\nlook Effects/Hint Objects\nlook GUI/Hint 1\n" +
                $"click GUI/Hint 2\nlook GUI/Hint 2 Window\nclick {Cells}54\nwait 0.3\nlook {Cells}44\nlook {Cells}55\nlook {Cells}53\nlook {Cells}64\nlook GUI/Hint 2\n" +
                "click GUI/Hint 2\nlook GUI/Hint 2 Window\nwait 20\nclick GUI/Hint 1\nlook Effects/Hint Objects\nwait 2\nlook Effects/Hint Objects/#0\n");
            PlayerRun.InOrder(output, "Hint Objects\n  Hint Object(Clone) [Hint Star]", "Cells\n", "Hint 1 [Hint 1 Button]",
                "Blocker [Hint Blocker] animator:Cooldown State=0", "Blocker [Hint Blocker] animator:Cooldown State=2",
                "Hint Objects\nHint 1 [Hint 1 Button]\n  Label \"Reveal a cell\"\n  Blocker [Hint Blocker] animator:Cooldown State=2",
                "Hint 2 Window \"Choose a cell", "Cell(Clone) [Cell Back]\n  " + Blue, "Cell(Clone) [Cell Back]\n  " + Blue,
                "Hover Shadow [Hover Shadow]\n  Block [Cross Mark]", "Hover Shadow [Hover Shadow]\n  Block [Cross Mark]",
                "Blocker [Hint Blocker] animator:Cooldown State=0", "Hint 2 Window (inactive)", "Hint Objects\n  Hint Object(Clone) [Hint Star]",
                "[player] no object at Effects/Hint Objects/#0");
            var cells = output.Substring(output.IndexOf("Cells\n", StringComparison.Ordinal));
            // Between the look of Grid/Cells and the next look, exactly one cell may be painted:
            // the one Hint 1 revealed.
            Assert.Equal(1, Count(cells.Substring(0, cells.IndexOf("Hint 1 [", StringComparison.Ordinal)), Blue));
        }

        [Fact]
        public void BackgroundViewHidesThePuzzleUntilAClick()
        {
            // The background button hides Grid and GUI and shows Extra Text. A click on Background
            // then hides Extra Text and brings GUI back.
            var output = Run(Save("000"), 3, "point Side Panel\nclick Side Panel/Background Button\nlook Extra Text\nlook Grid\nlook GUI\nclick Background\nlook Extra Text\nlook GUI\n");
            PlayerRun.InOrder(output, "Extra Text \"Click to return to the puzzle\"", "Grid (inactive)", "GUI (inactive)", "Extra Text (inactive)", "GUI\n  Level Currency");
        }

        [Fact]
        public void FocusLossPausesAndTheMenuContinuesRestartsAndGoesHome()
        {
            // Focus loss opens the pause window, and while paused the track's look shows no
            // playing state. Continue closes the window and the track plays again. Restart from a
            // second pause leaves cell 0 unpainted, and Home from a third pause returns to the
            // map.
            var output = Run(Save("000"), 3, $"click {Cells}0\nwait 0.3\nfocus off\nlook {Pause}\nlook Audio/Audio GameplayTrack1\n" +
                $"click {Pause}/Menu/Continue\nlook {Pause}\nlook Audio/Audio GameplayTrack1\nfocus off\nlook {Pause}/Menu\nclick {Pause}/Menu/Restart\nwait 0.5\n" +
                $"look {Pause}\nlook {Cells}0\nfocus off\nclick {Pause}/Menu/Home\nwait 2\nlook UI/Map Layer\n");
            PlayerRun.InOrder(output, Pause + "\n  Dark [Pause Dark]\n  Menu [Pause Menu]\n    Header \"Pause\"\n    Continue", "Options [Options Normal]",
                "Audio GameplayTrack1\n", "[player] no object at " + Pause, "Audio GameplayTrack1 playing:",
                "Menu [Pause Menu]", "[player] no object at " + Pause + "\nCell(Clone) [Cell Back]\nMap Layer\n");
        }

        [Fact]
        public void TheTutorialShowsItsStepsOnTheFirstTwoLevelsAndIgnoresWrongPaint()
        {
            // With no tutorial seen, level 1 opens page 1. Clicking a step's text moves on, a
            // wrong click on cell 5 crosses no slot, and the stroke over 0–4 leads to step 3.
            // Level 2, reached through Home and the map, shows page 2, whose steps follow the Hint
            // 2 button and a cell click. After that the tutorial is empty and cell 2 shows a
            // colour.
            var output = Run(Save("00-", tutorials: "00"), 1, "look Tutorial\nclick Tutorial/Page 1/Step 1/Text\nwait 0.1\nlook Tutorial\n" +
                $"click {Cells}5\nwait 0.3\nlook {Cells}5\nlook GUI/Mistakes\n" + Drag(0, 4) + "wait 0.1\nlook Tutorial\nclick Tutorial/Page 1/Step 3/Text\nlook Tutorial\n" +
                "focus off\nclick Pause Window(Clone)/Menu/Home\nwait 2\nclick Scene Background/Content/World 1\nclick UI/Levels Window/Level 2\nwait 2.5\n" +
                $"look Tutorial\nclick GUI/Hint 2\nwait 0.1\nlook Tutorial\nclick {Cells}7\nwait 0.3\nlook Tutorial\nlook {Cells}2\n");
            PlayerRun.InOrder(output, "Page 1\n    Skip [Skip Button]\n      Label \"Skip\"\n    Step 1\n      Text \"The numbers",
                "Step 2\n      Text \"Hold the left button", "Cell(Clone) [Cell Back]\n  Select Shadow [Select Shadow]\n  Hover Shadow [Hover Shadow]\nMistakes\n  Mistake 1 [Mistake Slot]\n  Mistake 2",
                "Step 3\n      Text \"The right button", "Tutorial\nTutorial\n  Page 2", "Step 1\n      Text \"Stuck?", "Step 2\n      Text \"Now click a cell.\"",
                "Tutorial\nCell(Clone) [Cell Back]\n  Color [Cell Texture 1] colour(0.8,0.2,0.2,255)");
        }

        [Fact]
        public void CheatsPassTheLevelAddMoneyAndDeleteTheProfile()
        {
            // The same --data copy and save folder serve both runs, so F10 in the second run
            // deletes the profile that the first run wrote.
            var data = PlayerRun.DataCopy(true);
            var save = Save("000");
            // After F3 and F1, the level finishes with three stars in the Finish window and in the
            // save, and the currency becomes 5002.
            var output = Run(save, 3, "key F3\nkey F1\nwait 8\nlook Windows/Finish/Stars\n", "--data \"" + data + "\"");
            Assert.Contains("Stars\n  Star 1 [Star]\n  Star 2 [Star]\n  Star 3 [Star]", output);
            var saved = File.ReadAllText(Path.Combine(save, "Players"));
            Assert.Contains("\"currencyQuantity\":5002,", saved);
            Assert.Contains("\"isOpen\":true,\"isPassed\":false,\"starsCount\":3}]}", saved);
            // The last profile deleted leaves none in the save.
            Assert.Contains("Create Player Window\n  Header \"Enter your name\"", Run(save, 3, "key F10\nwait 1\nlook Player Controller/Create Player Window\n", "--data \"" + data + "\""));
            Assert.Equal("[]", File.ReadAllText(Path.Combine(save, "Players")));
        }

        [Fact]
        public void PreviewCaptureWritesThePictureAndMovesOn()
        {
            var data = PlayerRun.DataCopy(false);
            // The start time is taken before the run, so the write-time check below shows the
            // picture was written by this run and not left from an earlier one.
            var start = DateTime.UtcNow;
            // With --preview, finishing level 2 and pressing Space logs the picture's path.
            // Afterwards cell 0 shows no mark and the Finish window is inactive.
            var output = Run(Save("10-"), 2,
                "look Level Preview Maker\n" + Drag(1, 3) + Drag(5, 9) + Drag(11, 13) + $"click {Cells}17\nwait 0.3\n" + Drag(21, 23) +
                $"wait 8\nkey Space\nwait 0.5\nlook {Cells}0\nlook Windows/Finish\n", "--data \"" + data + "\" --preview");
            PlayerRun.InOrder(output, "Level Preview Maker\n", "[log] Saved: /Resources/Level Preview/World 1/Level 2.png", "Cell(Clone) [Cell Back]\n", "Finish (inactive)");
            Assert.True(File.GetLastWriteTimeUtc(Path.Combine(data, "Resources/Level Preview/World 1/Level 2.png")) >= start);
        }
    }
}

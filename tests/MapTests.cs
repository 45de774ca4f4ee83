// The map jobs, played through the player: worlds and levels, buildings and currency, the comic, the
// dialog and the cheats' map shortcuts. Each run starts from a profile save written as the game writes it.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>
    /// Each test starts the player on a fresh save through Run, so every command string begins on
    /// the map. Each test checks the printout with PlayerRun.InOrder, which only needs the expected
    /// fragments to appear in the given order. The indentation inside a fragment depends on the
    /// object that was looked at: "World 1" is six spaces deep under "look Scene Background" but
    /// two spaces deep when looked at directly.
    /// </summary>
    public class MapTests
    {
        /// <summary>
        /// Clicks Play and waits two seconds. It is used on its own after returning to the menu, to
        /// enter the map again.
        /// </summary>
        private const string Play = "click Menu/Play\nwait 2\n";
        /// <summary>
        /// Run puts this in front of every command string, so each test's own commands start on the
        /// map.
        /// </summary>
        private const string ToMap = "wait 9.5\n" + Play;
        /// <summary>
        /// Ends in a space so that World + "1" names "World 1". Shops + "1 Shop/Building 2" works
        /// the same way.
        /// </summary>
        private const string World = "Scene Background/Content/World ";
        private const string Levels = "UI/Levels Window/";
        private const string Shops = "UI/Buildings Window/World ";
        private const string Comic = "UI/Comics/Comics 1(Clone)";

        /// <summary>
        /// PlayerRun.Run already strips carriage returns from the commands. This strips them from
        /// the output, so fragments written with "\n" match whatever line endings the player
        /// prints.
        /// </summary>
        private static string Run(string save, string commands, string extraArgs = "") =>
            PlayerRun.Run(save, ToMap + commands, extraArgs).Replace("\r", "");

        [Fact]
        public void MapShowsTheProfileNamesWorldsOnHoverAndOpensWorldsAndLevels()
        {
            // The code "30-" gives world 1 these levels: level 1 open with three stars, level 2
            // open with no stars, level 3 closed. World 2 is closed, so clicking it shows the lock
            // window. Clicking closed Level 3 must not start loading, clicking open Level 2 must
            // start it, and after two seconds the map's controller is gone.
            var output = Run(PlayerRun.Save(PlayerRun.Profile("Ann", "30-")), "look Scene Background\npoint " + World + "1\nlook " + World + "1\npoint " + World + "2\nlook " + World + "1\n" +
                "click " + World + "2\nlook UI/World Lock Window\n" +
                "click UI/World Lock Window/OK\nclick " + World + "1\nlook UI/Levels Window\nclick " + Levels + "Level 3\nlook Loading Screen\n" +
                "click " + Levels + "Level 2\nlook Loading Screen\nwait 2\nlook Map Controller\n");
            // Pointing at World 1 brings its name up; after the pointer moves to World 2, World 1
            // shows Building 1 again instead.
            PlayerRun.InOrder(output, "Scene Background scroll:(0.25,0)",
                "World 1 [World 1 Button]\n      Settlement [World 1 Settlement] animator:Pulsate\n      Building 1",
                "World 2 [World 2 Button]\n      Settlement [World 2 Settlement] animator:State 1\n      Lock [World Lock]",
                "World 1 [World 1 Button]\n  Settlement [World 1 Settlement] animator:Pulsate\n  Name \"Green Valley\"",
                "World 1 [World 1 Button]\n  Settlement [World 1 Settlement] animator:Pulsate\n  Building 1",
                "World Lock Window\n  Text \"This world is closed.",
                "Head \"GREEN VALLEY\"",
                "Level 1 [Level 1 Button]\n    Passed [Level Passed]\n    Star 1 [Star]\n    Star 2 [Star]\n    Star 3 [Star]\n    Preview [Level 1]\n    Name \"Old Mill\"",
                "Level 2 [Level 2 Button]\n    Open [Level Open]\n    Preview",
                "Level 3 [Level 3 Button]\n    Closed [Level Closed]\n    Preview",
                "Loading Screen animator:- Loading=False", "Loading Screen animator:- Loading=True", "[player] no object at Map Controller");
        }

        [Fact]
        public void BuildingsTakeTheirPriceTheLastOneOpensTheNextWorldAndAClickMovesTheMap()
        {
            // The code "333" stars every level of world 1, and world 2 is still shut. There are 3
            // gems, and every building starts unbought.
            var save = PlayerRun.Save(PlayerRun.Profile("Ann", "333", "a--", false, 3));
            // The amounts go 3 → 1 after Building 2 and 1 → 0 after Building 1. After that,
            // Building 3 in the world 2 shop meets the no-currency window. Clicking World 1 then
            // scrolls the map back in stages: 0.49 after half a second, and 0.25 after 1.1
            // seconds.
            var output = Run(save, "click UI/Map Layer/Buildings\nclick " + Shops + "1 Shop/Building 2\nlook " + World + "1/Building 2\nlook UI/Currency\n" +
                "click " + Shops + "1 Shop/Building 1\nlook UI/Currency\nwait 2.5\nlook " + World + "2\nlook Scene Background\n" +
                "click UI/Map Layer/Buildings\nclick " + Shops + "2 Shop/Building 3\nlook UI/No Currency Window\n" +
                "click UI/No Currency Window/OK\nclick UI/Buildings Window/Close\nclick " + World + "1\nwait 0.5\nlook Scene Background\nwait 0.6\nlook Scene Background\n");
            PlayerRun.InOrder(output, "Building 2\n  House [Building 2] spine1:Build spine0:Idle", "Amount \"1\"", "Amount \"0\"",
                "World 2 [World 2 Button]\n  Settlement [World 2 Settlement] animator:Pulsate\n  Building 3", "Scene Background scroll:(0.75,0)",
                "No Currency Window\n  Text \"You do not have enough gems", "Scene Background scroll:(0.49,0)", "Scene Background scroll:(0.25,0)");
            // The save must record buildings 1 and 2 as bought and 3 as not, no gems left, and
            // world 2 open.
            var saved = File.ReadAllText(Path.Combine(save, "Players"));
            Assert.Contains("\"achievedObjects\":[{\"achieved\":true,\"id\":1},{\"achieved\":true,\"id\":2},{\"achieved\":false,\"id\":3}", saved);
            Assert.Contains("\"currencyQuantity\":0", saved);
            Assert.Contains("{\"id\":2,\"isOpen\":true", saved);
        }

        [Fact]
        public void TheComicOpensAtItsProgressPagesThroughAndClosesForGood()
        {
            // Two profiles, neither of which has seen the comic. The selected one has only level 1
            // available. The other, picked later through the profile window, has level 1 with one
            // star and level 2 available.
            var save = PlayerRun.Save(PlayerRun.Profile("Ann", "a--", comics: "0"), PlayerRun.Profile("Bob", "1a-", selected: false, comics: "0"));
            var output = Run(save, "look " + Comic + "\nclick UI/Map Layer/Back\nwait 2\nclick Menu/Profile\n" +
                "click Player Controller/Players Window/Player 2\nclick Player Controller/Players Window/Close\n" + Play +
                "look " + Comic + "\nclick " + Comic + "/Next\nlook " + Comic + "\nclick " + Comic + "/Next\nclick " + Comic + "/Next\n" +
                "look " + Comic + "\nclick UI/Map Layer/Back\nwait 2\n" + Play + "look " + Comic + "\n");
            // Printed for a look at a path with no object, which here means the comic is not
            // shown.
            var gone = "[player] no object at " + Comic;
            // The comic is absent for the first profile and shows frame 1 for the second. One Next
            // turns it to frame 2, and two more close it. It stays closed after leaving the map
            // and returning.
            PlayerRun.InOrder(output, gone, "Comics 1(Clone)\n  Frame 1 [Comics 1 Frame 1]\n  Caption \"A storm swept over the valley in the night.\"",
                "Comics 1(Clone)\n  Frame 2 [Comics 1 Frame 2]\n  Caption \"In the morning", gone, gone);
            // Only the second profile's comic was closed, so this record is the one marking it
            // seen.
            Assert.Contains("\"comicsStates\":[{\"achieved\":true,\"id\":1}]", File.ReadAllText(Path.Combine(save, "Players")));
        }

        [Fact]
        public void TheDialogStepsOnClickTimerAndPreviousIsSkippedAndNotShownAgain()
        {
            // Level 1 has one star and no dialog has been seen. Clicking World 1 starts the
            // dialog.
            var save = PlayerRun.Save(PlayerRun.Profile("Ann", "1a-", dialogs: "0"));
            var output = Run(save, "click " + World + "1\nlook UI/Dialogs\nwait 1\nclick UI/Dialogs/Background\nlook UI/Dialogs\nwait 3.5\n" +
                "look UI/Dialogs\nclick UI/Dialogs/Background/Previous\nlook UI/Dialogs\nclick UI/Dialogs/Background/Skip\nlook UI/Dialogs\nclick " + Levels + "Close\nclick " + World + "1\nlook UI/Dialogs\n");
            PlayerRun.InOrder(output, "Dialogs animator:Character1Show\n  Background [Dialog Background 1]\n    Text \"Hello! Welcome to the valley.\"",
                "Dialogs animator:Character2Show\n  Background [Dialog Background 2]\n    Text \"Each picture",
                "Dialogs animator:Character1Hide\n  Background [Dialog Background 3]\n    Text \"Spend them",
                "Dialogs animator:Character2Show\n  Background [Dialog Background 2]\n    Text \"Each picture",
                "Dialogs animator:Dialogs Idle\nDialogs animator:Dialogs Idle\n");
            Assert.Contains("\"dialogsShowedStates\":[{\"achieved\":true,\"id\":1}]", File.ReadAllText(Path.Combine(save, "Players")));
        }

        [Fact]
        public void CheatsShortcutsChangeTheMapProgress()
        {
            // A copy of the game's data with the Cheats file. It is handed to the player by the
            // --data argument.
            var data = PlayerRun.DataCopy(true);
            // The profile starts with level 1 available and nothing else open in world 1. Each key
            // is followed by a look at what it should have changed: gems, level 2, level 3, world
            // 2, and finally the menu's create-player window and Play button.
            var output = Run(PlayerRun.Save(PlayerRun.Profile("Ann", "a--")), "key F3\nlook UI/Currency\nkey F1\nclick " + World + "1\n" +
                "look " + Levels + "Level 2\nkey F6\nwait 1\nclick " + World + "1\nlook " + Levels + "Level 3\nkey F2\nlook " + World + "2\n" +
                "key F10\nwait 1\nlook Player Controller/Create Player Window/Cancel\nlook Menu/Play\n", "--data \"" + data + "\"");
            PlayerRun.InOrder(output, "Amount \"5000\"", "Level 2 [Level 2 Button]\n  Open [Level Open]",
                "Level 3 [Level 3 Button]\n  Passed [Level Passed]\n  Star 1 [Star]\n  Star 2 [Star]\n  Star 3 [Star]",
                "World 2 [World 2 Button]\n  Settlement [World 2 Settlement] animator:Pulsate\n  Building 3",
                "Cancel [Cancel Disabled] (disabled)", "Play [Play Normal]");
        }
    }
}

// Tests of the faults mended after review (issue 16) that no typed command reaches, each through the game's
// own classes, in-process on the stand-in.
using System.Collections.Generic;
using System.Linq;
using MelsaVo.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>
    /// The Engine collection makes xUnit run these tests one at a time with the other classes in
    /// that collection. That matters because the tests change static state, such as
    /// Game.LevelsCount, Localizator.Text and the screen size.
    /// </summary>
    [Collection("Engine")]
    public class FaultsTests : EngineTest
    {
        [Fact]
        public void AnotherSubgroupOfTheSelectedWorldRenumbersTheLevelSlots()
        {
            // The returned player supplies world 1's data (WorldsData[0]) and the level-state
            // object that the first slot must end up holding.
            var player = Progress(1, 6, 0);
            // This value is kept so that the finally block can put the static level count back for
            // the tests that follow.
            int levelsCount = Game.LevelsCount;
            // Three levels a subgroup: index * 18 / 6.
            Game.LevelsCount = 18;
            Localizator.Text = new Dictionary<string, string>();
            new GameObject("Dialogs").AddComponent<DialogsController>();
            // Three slots are built, each with the three state children and the preview image and
            // name text that MapLevel is given by field name. The same three slots serve every
            // subgroup.
            var slots = Enumerable.Range(1, 3).Select(i =>
            {
                var slot = Build.Node("Level " + i);
                return Build.Add<MapLevel>(slot, "statesObjects", new[] { "Closed", "Open", "Passed" }.Select(s => Build.Node(s, slot)),
                    "levelImage", Build.Image(slot, "Preview"), "levelNameText", Build.Text(slot, "Name"));
            }).ToList();
            // The levels window starts inactive. useSubGroupsLevelsIndex is set, so the slot ids
            // follow the selected subgroup.
            var map = Build.Add<MapController>(new GameObject("Map"), "levels", slots, "uiLayersObjects", new[] { Build.Node("Map Layer"), Build.Node("Levels Window", active: false) },
                "levelWindowHeadText", Build.Text(Build.Node("Head"), "Text"), "useSubGroupsLevelsIndex", true);
            map.enabled = false;
            var world = Build.Add<MapWorld>(new GameObject("World 1"), "id", 1);
            world.Data = player.CurrentPlayerData.WorldsData[0];
            try
            {
                // Subgroup 1 starts after 1 × 18 / 6 = 3 levels, so its slots are 4, 5 and 6.
                // Assert.Same then requires the first slot to hold the player's own level-4 state
                // object by reference, not an equal copy.
                world.SelectSubgroupsLevels(0);
                Assert.Equal(new[] { 1, 2, 3 }, slots.Select(s => s.Id));
                world.SelectSubgroupsLevels(1);
                Assert.Equal(new[] { 4, 5, 6 }, slots.Select(s => s.Id));
                Assert.Same(player.GetLevelState(1, 4), slots[0].Data);
            }
            finally { Game.LevelsCount = levelsCount; }
        }

        [Fact]
        public void OpenOptionsFollowTheScreenModeAndLeaveTheResolutionAlone()
        {
            Progress(1, 1, 0);
            // Options gets a fullscreen toggle. The screen is set to 1024×600 fullscreen before
            // the first frame. After that frame the size must be unchanged and the toggle must
            // show fullscreen. The finally block restores 1366×768 fullscreen so later tests in
            // the collection see that size.
            var toggle = new GameObject("Fullscreen").AddComponent<Toggle>();
            Build.Add<Options>(new GameObject("Options"), "optionsWindow", new GameObject("Options Window").AddComponent<Window>(), "fullScreenToggle", toggle);
            Screen.SetResolution(1024, 600, true);
            try
            {
                Engine.Frame();
                Assert.Equal((1024, 600), (Screen.width, Screen.height));
                Assert.True(toggle.isOn);
            }
            finally { Screen.SetResolution(1366, 768, true); }
        }

        [Fact]
        public void JumpsStopARunningSlideAndSetPageMovesTheCurrentPage()
        {
            var go = Build.Node("Authors", active: false);
            var pages = Build.Add<PagesSwitcher>(go, "page", Build.Node("Pages", go), "maxPages", 3, "stepPagePosition", new Vector3(-1000, 0, 0),
                "speed", 250f, "nextPageButton", Build.StateButton(go, "Next"), "previousPageButton", Build.StateButton(go, "Previous"));
            go.SetActive(true);
            // This helper runs ten frames and then reads where the page sits. Every assert below
            // compares against an end position, so each slide must finish within those frames.
            Vector3 Settled()
            {
                for (int i = 0; i < 10; i++) Engine.Frame();
                return pages.Page.transform.localPosition;
            }
            // The end position is CurrentPage × stepPagePosition. NextPage starts a slide, and
            // LastPage, called before any frame, must stop it and land on page 2 of 0–2, at 2 ×
            // -1000 = -2000.
            pages.NextPage();
            pages.LastPage();
            Assert.Equal(new Vector3(-2000, 0, 0), Settled());
            // PreviousPage followed at once by ResetPage must likewise end at page 0, at zero,
            // with no slide left running.
            pages.PreviousPage();
            pages.ResetPage();
            Assert.Equal(Vector3.zero, Settled());
            Assert.False(pages.MovingPage);
            // SetPage(2) must move to -2000 and set CurrentPage, and on the last page the next
            // button must be in its disabled state.
            pages.SetPage(2);
            Assert.Equal(new Vector3(-2000, 0, 0), Settled());
            Assert.Equal(2, pages.CurrentPage);
            Assert.True(pages.NextPageButton.OnDisabled);
        }

        [Fact]
        public void HoverScalesOverFramesAndLeavingStopsTheGrowth()
        {
            var world = new GameObject("World").AddComponent<WindowSelect>();
            // One frame after the pointer enters, the scale must have grown only a little, between
            // 1.001 and 1.05. After the pointer leaves, 30 frames must bring the scale back to one
            // within Vector3's == tolerance; the message prints the scale if not.
            world.OnMouseEnter();
            Engine.Frame();
            Assert.InRange(world.transform.localScale.x, 1.001f, 1.05f);
            world.OnMouseExit();
            for (int i = 0; i < 30; i++) Engine.Frame();
            Assert.True(world.transform.localScale == Vector3.one, world.transform.localScale.ToString());
        }

        [Fact]
        public void AStepEnabledAgainMonitorsItsCellsAgain()
        {
            var gameplay = new GameObject("Gameplay").AddComponent<GameplayController>();
            gameplay.enabled = false;
            var cell = new GameObject("Cell").AddComponent<Cell>();
            cell.enabled = false;
            cell.MyColor = new Color(1, 0, 0);
            cell.ColorImage = new GameObject("Color").AddComponent<SpriteRenderer>();
            // The single cell sits at Cells[0][0], matching the step's one monitored position,
            // Vector2.zero.
            gameplay.Cells = new List<List<Cell>> { new List<Cell> { cell } };
            var step = Build.Add<TutorialStep>(Build.Node("Step", active: false), "maxNoActionTime", 10f, "cellsToMonitor", new[] { Vector2.zero });
            // done counts how often the step reports its cells finished. The cell shows its own
            // colour only after the step has been disabled and enabled again, so a count of
            // exactly 1 shows that monitoring resumed after the re-enable.
            int done = 0;
            step.CellsDoneEvent.AddListener(() => done++);
            step.gameObject.SetActive(true);
            Engine.Frame();
            // As a page's Reset leaves it and comes back to it.
            step.gameObject.SetActive(false);
            step.gameObject.SetActive(true);
            cell.ColorImage.color = cell.MyColor;
            Engine.Frame();
            Engine.Frame();
            Assert.Equal(1, done);
        }
    }
}

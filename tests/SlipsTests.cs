// Tests of the plain slips of issue 7, each through the game's own classes, in-process on the stand-in.
using System.Collections.Generic;
using MelsaVo.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>
    /// These tests change the same static state as RulesTests, so they share its collection and
    /// never run at the same time.
    /// </summary>
    [Collection("Engine")]
    public class SlipsTests : EngineTest
    {
        [Fact]
        public void BonusCoolsDownOnlyTheHintsOfItsType()
        {
            var gameplay = new GameObject("Gameplay").AddComponent<GameplayController>();
            gameplay.Hints = new List<Hint> { Hint(HintType.Type_1), Hint(HintType.Type_2) };
            // Only the Type_1 hint is set to 12 seconds left. The Type_2 hint keeps the 30 from
            // the Hint helper.
            gameplay.Hints[0].CurrentCooldownTime = 12;
            gameplay.ReduceHintsCooldownTime(HintType.Type_1);
            // A sixth of the cooldown off the time left.
            Assert.Equal(7, gameplay.Hints[0].CurrentCooldownTime, 3);
            // A hint of another type is left at 30.
            Assert.Equal(30, gameplay.Hints[1].CurrentCooldownTime);
        }

        [Fact]
        public void BonusAddsTheAmountItShowsToTheLevelCurrency()
        {
            var gameplay = new GameObject("Gameplay").AddComponent<GameplayController>();
            gameplay.CurrencyOnLevelText = gameplay.gameObject.AddComponent<TextMeshProUGUI>();
            gameplay.BonusObjectParent = new GameObject("Bonuses");
            // The bonus prefab is built with a text and a list of initial texts that has "+" at
            // index 1, the index passed to CreateBonus below.
            gameplay.BonusObjectPrefab = Engine.BuildAsset(() =>
            {
                var bonus = new GameObject("Bonus");
                Build.Add<BonusObject>(bonus, "text", Build.Node("Text", bonus).AddComponent<TextMeshProUGUI>(), "initialTexts", new[] { "", "+", "+" });
                return bonus;
            });
            gameplay.CurrencyOnLevel = 2;
            gameplay.CurrencyAmount = 3;
            // The shown text must be "+" followed by CurrencyAmount, 3. The level's total must go
            // from 2 to 2 + 3 = 5.
            gameplay.CreateBonus(1, Vector3.zero);
            Assert.Equal("+3", gameplay.BonusObjectParent.GetComponentInChildren<BonusObject>().Text.text);
            Assert.Equal(5, gameplay.CurrencyOnLevel);
        }

        [Fact]
        public void FirstCompletionPaysWhatWasCollectedAndAReplayPaysOne()
        {
            var player = Progress(2, 3, 4);
            // Puts a GameplayAnimationController, with its animator and text set, in the scene
            // before FinishLevel runs.
            Build.Add<GameplayAnimationController>(new GameObject("Animation"), "gameplayAnimator", new GameObject("Animator").AddComponent<Animator>(), "animationText", new GameObject("Text").AddComponent<TextMeshProUGUI>());
            var panel = new GameObject("Panel");
            // A single panel object fills every panel field; only the grid gets an object of its
            // own.
            var gameplay = Build.Add<GameplayController>(new GameObject("Gameplay"), "blackPanel", panel, "guiPanelObject", panel, "numbersPanelsParent", panel,
                "bordersParent", panel, "modeChangerObject", panel, "darkGridBack", panel, "gridMainObject", new GameObject("Grid"));
            gameplay.CurrencyOnLevelText = gameplay.gameObject.AddComponent<TextMeshProUGUI>();
            // Far from the grid's scale, so the grid's move to the finish waits for frames that never run here.
            gameplay.FinishSize = new Vector3(0.5f, 0.5f, 1);
            int Finish(int collected)
            {
                // Finishing a level can move the current level on, as RequestOpenNextLevel does.
                // Resetting it makes both runs finish level 1.
                player.CurrentPlayerData.CurrentLevel = 1;
                gameplay.CurrencyOnLevel = collected;
                var run = gameplay.FinishLevel();
                // Runs the coroutine to its end without any frames.
                while (run.MoveNext()) { }
                return player.CurrentPlayerData.CurrencyQuantity;
            }
            // First finish: 0 + 5 collected = 5. Second finish of the same level: 5 + 1 = 6, even
            // though 5 were collected again.
            Assert.Equal(5, Finish(5));
            Assert.Equal(6, Finish(5));
        }

        [Fact]
        public void BuildingWindowOpensAfterAWorldOnlyWhileBuildingsAreLeft()
        {
            // Three worlds with two buildings each: world 2 owns buildings 3 and 4.
            var player = Progress(3, 3, 6);
            // The Map scene is registered with an empty loader, so loading it only needs a frame.
            Game.LastChoosedWorld = 2;
            Engine.RegisterScene(Scenes.Map, () => { });
            bool AfterLastLevel()
            {
                // Reset on each call, so the second result is not a leftover from the first.
                Game.OpenBuildingWindow = false;
                var loading = Build.Add<LoadingScreen>(new GameObject("Loading Screen"), "animator", new GameObject("Animator").AddComponent<Animator>());
                ScenesController.LoadingScreen = loading;
                var finish = new GameObject("Finish").AddComponent<Finish>();
                // Level 3 is the last level of world 2 when a world has three levels.
                finish.World = 2;
                finish.Level = 3;
                finish.NextLevel();
                // The map loads now, so no load stays queued.
                loading.AsyncLoading.allowSceneActivation = true;
                Engine.Frame();
                return Game.OpenBuildingWindow;
            }
            player.SetAchievedObjectState(3, true);
            // Only building 3 of world 2 is bought, so one is still left and the window should
            // open.
            Assert.True(AfterLastLevel());
            player.SetAchievedObjectState(4, true);
            // Buildings 3 and 4, all of world 2's, are bought, so the window should not open.
            Assert.False(AfterLastLevel());
        }

        [Fact]
        public void ComicOpensOnceProgressReachesItsWorldAndLevel()
        {
            var player = Progress(2, 3, 4);
            // Level 1 has three stars, and level 2 is open with none.
            player.SetLevelState(1, 1, true, 3);
            player.SetLevelState(1, 2, true);
            bool Enable(int level, bool afterComplete = false) =>
                new ComicsSettings { Id = 1, World = 1, Level = level, AchievedObjects = new List<int>(), AfterCompleteLevel = afterComplete }.Enable();
            Assert.True(Enable(1));
            Assert.True(Enable(2));
            // Level 3 of world 1 has not been reached.
            Assert.False(Enable(3));
            // Counted from the last completed level, level 1.
            Assert.False(Enable(2, true));
            // Any level of a later world is past every level of world 1.
            player.SetWorldState(2, true);
            player.SetLevelState(2, 1, true);
            // Level 1 of world 2 is now open, which puts progress past level 3 of world 1.
            Assert.True(Enable(3));
            player.SetComicsState(1, true);
            // Once the comic is marked seen, it is not enabled even for a level that was reached.
            Assert.False(Enable(1));
        }

        [Fact]
        public void ScrollMovesToATransformAsToItsPosition()
        {
            var scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
            scroll.vertical = false;
            scroll.content = (RectTransform)Build.Node("Content", scroll.gameObject).transform;
            scroll.content.localPosition = new Vector3(-200, 0, 0);
            // The content starts at x = -200, which is only its starting scroll place.
            scroll.content.sizeDelta = new Vector2(1000, 100);
            var target = (RectTransform)Build.Node("Target", scroll.content.gameObject).transform;
            target.localPosition = new Vector3(250, 0, 0);
            // The mover is built inactive and given its ScrollRect before SetActive(true), so it
            // already has the scroll rect when it is enabled.
            var mover = Build.Node("Mover", active: false).AddComponent<ScrollRectMover>();
            mover.ScrollRect = scroll;
            mover.gameObject.SetActive(true);
            mover.MoveTo(target);
            // 120 frames give the move time to finish.
            for (int i = 0; i < 120; i++) Engine.Frame();
            // Content-local x 250 on a centred content 1000 wide.
            Assert.Equal(0.75, scroll.horizontalNormalizedPosition, 3);
            // The scrollbar drives the axis the scroll rect has.
            mover.OnScrollbarValueChanged(0.3f);
            Assert.Equal(0.3, scroll.horizontalNormalizedPosition, 3);
        }

        [Fact]
        public void LowerCaseFlagLowersTheText()
        {
            // The string table is set straight in, without loading any file.
            Localizator.Text = new Dictionary<string, string> { ["menu_play"] = "Play Now" };
            var module = Build.Add<LocalizationModule>(new GameObject("Label"), "key", "menu_play", "toLower", true);
            module.LocalizableText = module.gameObject.AddComponent<TextMeshProUGUI>();
            // "Play Now" looked up under menu_play must come out lowered because toLower is set.
            module.LocalizeText();
            Assert.Equal("play now", module.LocalizableText.text);
        }

        private static Hint Hint(HintType type)
        {
            // A hint of the given type with an Animator on its own object for BlockerAnimator.
            var hint = new GameObject("Hint").AddComponent<Hint>();
            hint.Type = type;
            hint.BlockerAnimator = hint.gameObject.AddComponent<Animator>();
            // Cooling down from the start.
            hint.CooldownTime = hint.CurrentCooldownTime = 30;
            return hint;
        }
    }
}

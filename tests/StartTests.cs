// The start jobs, played through the player: boot, profiles, options, the title screen, wallpapers, exit.
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>
    /// Each test plays a newline-separated script of wait, look, set, click and key commands
    /// through PlayerRun against a save folder from PlayerRun.NewSave(). The assertions then read
    /// the returned text or the files left in that folder.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Object paths are joined with slashes, parent first, so these window paths prefix each
        /// child control named in the scripts.
        /// </summary>
        private const string Create = "Player Controller/Create Player Window";
        private const string Profiles = "Player Controller/Players Window";
        private const string Options = "Options/Options Window";
        /// <summary>Boots past the splash screens and creates the profile that the first start asks for.</summary>
        private const string FirstProfile = "wait 9.5\nset " + Create + "/Name Ann\nclick " + Create + "/Create\n";

        [Fact]
        public void BootShowsTheSplashScreensThenTheTitle()
        {
            // The waits add up to 1, 5 and 9.5 seconds, so one look falls in each splash and the
            // last one falls on the title menu.
            var output = PlayerRun.Run(PlayerRun.NewSave(), "wait 1\nlook Splash Screens\nwait 4\nlook Splash Screens\nwait 4.5\nlook Menu\n");
            Assert.Contains("Splash 1 [Splash 1]", output);
            Assert.Contains("Splash 2 [Splash 2]", output);
            Assert.Contains("Label \"Play\"", output);
            // Two Space presses skip both splashes, so after 2 seconds the logo is already
            // showing.
            Assert.Contains("Logo [Logo en]", PlayerRun.Run(PlayerRun.NewSave(), "key Space\nkey Space\nwait 2\nlook Logo\n"));
        }

        [Fact]
        public void FirstStartAsksForAProfileAndRefusesBlankOrTakenNames()
        {
            // The script looks at the empty form, blanks the name to a space, creates Ann, then
            // opens a second creation form and retypes Ann so the duplicate check fires.
            var output = PlayerRun.Run(PlayerRun.NewSave(), "wait 9.5\nlook " + Create + "\nset " + Create + "/Name \" \"\nlook " + Create +
                "/Create\n" + "set " + Create + "/Name Ann\nclick " + Create + "/Create\nclick Menu/Profile\nclick " + Profiles +
                "/New\nwait 0.1\nset " + Create + "/Name Ann\nlook " + Create + "\n");
            Assert.Contains("Name input:\"Player\"", output);
            Assert.Contains("Cancel [Cancel Disabled] (disabled)", output);
            // Cutting the output at the first "Exists" limits this check to the text before the
            // taken-name message, so the disabled button must come from the blank name and not the
            // duplicate.
            Assert.Contains("Create [Create Disabled] (disabled)", output.Substring(0, output.IndexOf("Exists")));
            Assert.Contains("Exists \"This name is taken\"", output);
            // A save cut short by an interrupted write counts as no profile.
            var save = PlayerRun.NewSave();
            // The JSON stops mid-array, as a write cut short would leave it.
            File.WriteAllText(Path.Combine(save, "Players"), "[{\"achievedObjects\":[{\"achieved\":false,\"id\":1}");
            // Removing carriage returns lets a two-line expected string match on any line ending.
            Assert.Contains("Create Player Window\n  Header \"Enter your name\"", PlayerRun.Run(save, "wait 9.5\nlook " + Create + "\n").Replace("\r", ""));
        }

        [Fact]
        public void ProfilesAreCreatedSelectedDeletedAndReadBack()
        {
            var save = PlayerRun.NewSave();
            // Ann comes from FirstProfile and Bob is added second; deleting Player 1 and
            // confirming leaves only Bob.
            PlayerRun.Run(save, FirstProfile + "click Menu/Profile\nclick " + Profiles + "/New\nwait 0.1\nset " + Create + "/Name Bob\nclick " +
                Create + "/Create\nclick " + Profiles + "/Player 1\nclick " + Profiles + "/Delete\nclick Player Controller/Delete Player Window/Yes\n");
            // A second run on the same folder checks what was read back from disk, not what stayed
            // in memory.
            var output = PlayerRun.Run(save, "wait 9.5\nclick Menu/Profile\nlook " + Profiles + "\n");
            // Bob, the one profile left, carries the selected border.
            Assert.Contains("Name \"Bob\"\n    Border [Selected Border]", output.Replace("\r", ""));
            Assert.DoesNotContain("Ann", output);
        }

        [Fact]
        public void OptionsReachTheAudioAndAreSavedOnClose()
        {
            var save = PlayerRun.NewSave();
            // The texture button labelled 2 is stored as index 1, and the Advanced toggle is
            // stored as difficultyMode 2.
            var output = PlayerRun.Run(save, FirstProfile + "click Menu/Options\nset " + Options + "/Music 0.25\nset " + Options + "/Sound 0.75\nset " +
                Options + "/Fullscreen off\nset " + Options + "/Cursor off\nclick " + Options + "/Texture 2\nclick " + Options +
                "/Difficulty\nset Options/Difficulty Window/Advanced on\nlook Options/Difficulty Window\nclick Options/Difficulty Window/Close\nclick " +
                Options + "/Close\nlook Audio\n");
            Assert.Contains("Description \"Advanced: clues are struck out only when the whole line is finished\"", output);
            Assert.Contains("Audio TitleTrack playing:0.2", output);
            Assert.Contains("Audio Click playing:0.75", output);
            // The profile file is read after the run to show that closing the options window wrote
            // the settings.
            var profile = File.ReadAllText(Path.Combine(save, "Players"));
            foreach (var saved in new[] { "\"musicVolume\":0.25", "\"soundVolume\":0.75", "\"isFullscreen\":false", "\"isCustomCursor\":false",
                "\"selectedTextureIndex\":1", "\"difficultyMode\":2" })
                Assert.Contains(saved, profile);
        }

        [Fact]
        public void AuthorsPageOnAndASlideCutShortByClosingGoesOnWhenReopened()
        {
            const string authors = "Options/Authors Window";
            // The authors window is closed after one Next and reopened. The slide that was cut off
            // should then finish during the half-second wait.
            var output = PlayerRun.Run(PlayerRun.NewSave(), FirstProfile + "click Menu/Options\nclick " + Options + "/Authors\nlook " + authors +
                "\nclick " + authors + "/Next\nclick " + authors + "/Close\nclick " + Options + "/Authors\nclick " + authors + "/Next\nwait 0.5\nlook " + authors + "\n");
            // InOrder checks that the first look's button states appear before the ones seen after
            // reopening, where Next is disabled and Previous is enabled.
            PlayerRun.InOrder(output.Replace("\r", ""), "Page 3 \"Art and music\"\n  Next [Next Normal]\n  Previous [Previous Disabled] (disabled)",
                "Next [Next Disabled] (disabled)\n  Previous [Previous Normal]");
        }

        [Fact]
        public void PlayAsksForADifficultyFirst()
        {
            var save = PlayerRun.NewSave();
            // Play opens the difficulty window first, and OK accepts its default choice.
            var output = PlayerRun.Run(save, FirstProfile + "click Menu/Play\nlook Title/Difficulty Window\nclick Title/Difficulty Window/OK\nwait 3\nlook Menu\n");
            Assert.Contains("Casual toggle:on", output);
            // Three seconds after OK the menu object is gone, so the game has left the title
            // screen.
            Assert.Contains("[player] no object at Menu", output);
            // The default Casual choice is saved as difficultyMode 1.
            Assert.Contains("\"difficultyMode\":1", File.ReadAllText(Path.Combine(save, "Players")));
        }

        [Fact]
        public void WallpapersLockPastTheUnlockedOnesAndSetWritesTheStyle()
        {
            // Removing the value first means the later check can only pass if Set wrote it.
            // Passing false makes the delete quiet when the value is absent.
            using (var key = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop")) key.DeleteValue("WallpaperStyle", false);
            const string window = "Wallpapers/Wallpapers Window";
            var output = PlayerRun.Run(PlayerRun.NewSave(), FirstProfile + "click Menu/Wallpapers\nlook " + window + "\nclick " + window + "/Next\nclick " +
                window + "/Next\nlook " + window + "\nclick " + window + "/Previous\nclick " + window + "/Set\n");
            Assert.Contains("Previous [Previous Disabled]", output);
            // Background 3 shows the lock, so it lies past the unlocked wallpapers.
            Assert.Contains("Wallpaper [Background 3]\n  Lock [Lock]", output.Replace("\r", ""));
            using (var key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop"))
                Assert.Equal("2", key.GetValue("WallpaperStyle"));
            // The path climbs from the test binary folder back to the game's asset folder.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../Assets/Resources/Backgrounds/Background 2.jpg")));
        }

        [Fact]
        public void ExitQuits()
        {
            var output = PlayerRun.Run(PlayerRun.NewSave(), FirstProfile + "click Menu/Exit\nclick Title/Exit Window/Yes\nlook\n");
            // After the exit is confirmed, a bare look no longer lists the menu.
            Assert.DoesNotContain("Menu", output);
        }
    }
}

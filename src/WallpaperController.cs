/*
 * Lets the player page through background sprites, showing a lock on those beyond what the player
 * has opened, and sets the chosen one as the Windows desktop wallpaper. SetBack is the one place
 * that turns CurrentBack into the image, lock overlay, set button and paging buttons, and it runs
 * on Awake and after every index change. Set writes the style to the current user's registry and
 * then asks Windows, through SystemParametersInfo, to load the matching image file. A separate
 * coroutine runs an osascript command with fullscreen turned off around it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    

    public class WallpaperController : MonoBehaviour
    {

        #region Serialized Fields

        [SerializeField]
        private GameObject wallpapersWindow;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private GameObject lockBackgroundObject;

        [SerializeField]
        private GameObject setWallpaperButton;

        [SerializeField]
        private List<Sprite> backgrounds;

        [SerializeField]
        private ButtonState nextButton;

        [SerializeField]
        private ButtonState previousButton;

        /// <summary>
        /// Index into Backgrounds of the one on display. The only thing keeping it in range is
        /// SetBack disabling the paging buttons at both ends.
        /// </summary>
        [SerializeField]
        private int currentBack;

        [SerializeField]
        private InputField scriptText;

        #endregion

        #region Properties

        public GameObject WallpapersWindow { get => wallpapersWindow; set => wallpapersWindow = value; }
        public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
        public GameObject LockBackgroundObject { get => lockBackgroundObject; set => lockBackgroundObject = value; }
        public GameObject SetWallpaperButton { get => setWallpaperButton; set => setWallpaperButton = value; }
        public List<Sprite> Backgrounds { get => backgrounds; set => backgrounds = value; }
        public ButtonState NextButton { get => nextButton; set => nextButton = value; }
        public ButtonState PreviousButton { get => previousButton; set => previousButton = value; }
        public int CurrentBack { get => currentBack; set => currentBack = value; }
         

        #endregion

        #region Enums 

        /// <summary>
        /// Set maps each style to a pair of WallpaperStyle and TileWallpaper registry values.
        /// </summary>
        public enum Style : int
        {
            Tiled,
            Centered,
            Stretched
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            SetBack();
        }

        #endregion

        #region Public Methods

        public void EnableWallpaperWindow(bool value)
        {
            WallpapersWindow.SetActive(value);

            // Opening the window always starts at the first background.
            if (value)
            {
                CurrentBack = 0;
                SetBack();
            }
        }

        public void NextBack()
        {
            CurrentBack++;

            SetBack();
        }

        /// <summary>
        /// Like NextBack, this has no range check of its own; the previous button is disabled at
        /// index 0.
        /// </summary>
        public void PreviosBack()
        {
            CurrentBack--;

            SetBack();
        }

        public void SetBack()
        {
            // Does nothing until at least one player exists, so the view keeps whatever it showed
            // before.
            if (PlayerController.Instance.Players.Count > 0)
            {
                // Backgrounds below GetMaxOpenBack are open. If it returns 3, indices 0 to 2 show
                // the set button and index 3 shows the lock.
                bool value = PlayerController.Instance.GetMaxOpenBack() - 1 >= CurrentBack;

                LockBackgroundObject.SetActive(!value);

                SetWallpaperButton.SetActive(value);

                // A locked background is still shown, only under the lock overlay and without the
                // set button.
                BackgroundImage.sprite = Backgrounds[CurrentBack];

                if (CurrentBack == 0)
                {
                    PreviousButton.Disabled();
                }
                else
                {
                    PreviousButton.Enabled();
                }

                if (CurrentBack == Backgrounds.Count - 1)
                {
                    NextButton.Disabled();
                }
                else
                {
                    NextButton.Enabled();
                }
            }


        }

        public void SetWallpaper()
        {
            Set(CurrentBack, Style.Stretched);
        }

        /// <summary>
        /// Leaves fullscreen for half a second around the osascript call, then restores the earlier
        /// state. The command is wrapped in single quotes and passed with -e.
        /// </summary>
        private IEnumerator SetWallpaperOnMac(string command)
        {
            bool tempFullScreenState = Screen.fullScreen;

            Screen.fullScreen = false;

            yield return new WaitForSeconds(0.5f);

            Process _process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "osascript",
                    Arguments = string.Format("-e '{0}'", command),
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }
            };
            _process.Start();

            yield return new WaitForSeconds(0.5f);

            Screen.fullScreen = tempFullScreenState;

            yield return null;
        }

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// The Windows API action code for setting the desktop wallpaper, used with the two flags
        /// below.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 20;

        private const int SPIF_UPDATEINIFILE = 0x01;

        private const int SPIF_SENDWININICHANGE = 0x02;

        public static void Set(int index, Style style)
        {
            // The file number is one above the list index, so index 0 picks Background 1.jpg. The
            // path names a file on disk, not a loaded Resources asset.
            string pathToImage = Application.dataPath + "/Resources/Backgrounds/Background " + (index + 1) + ".jpg";

            // The key is opened writable under the current user, so the style change applies to
            // this user only.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);

            // Choose a style
            if (style == Style.Stretched)
            {
                key.SetValue(@"WallpaperStyle", 2.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            if (style == Style.Centered)
            {
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            if (style == Style.Tiled)
            {
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 1.ToString());
            }

            key.Close();

            // Here we go
            try
            {
                // SPIF_UPDATEINIFILE stores the wallpaper in the user profile, and
                // SPIF_SENDWININICHANGE tells running programs about the change. An exception from
                // the call, such as when user32.dll cannot be loaded, is caught and dropped.
                SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, pathToImage, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Private Methods


        #endregion
    }
}

/*
 * Runs a startup splash sequence: Initialize loads numbered logo images from disk into the splash
 * images, and then each splash object is shown alone for 3.75 seconds until all have been seen.
 * SetSplash and NextSplash start each other in a chain and share CurrentSplashScreen and
 * SplashScreenCount. Update lets any key cut the current wait short once loading has finished. At
 * the end the splash objects are hidden, the component disables itself, and LoaderController is
 * told through SplashScreenReady.
 */
using System.Collections.Generic;
using MelsaVo;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine;
using System.IO;

namespace MelsaVo
{
    public class SplashScreenController : MonoBehaviour
    {

        [SerializeField]
        private List<GameObject> splashScreenObjects;

        [SerializeField]
        private List<Image> splashScreenImages;

        [SerializeField]
        private List<RectTransform> splashScreenTransforms;

        /// <summary>
        /// The number of splash objects cycled through, starting at index 0. It is replaced by the
        /// number of loaded images when any are found.
        /// </summary>
        [SerializeField]
        private int splashScreenCount;

        /// <summary>
        /// Index of the splash being shown. It starts from its serialized value and only ever
        /// increases.
        /// </summary>
        [SerializeField]
        private int currentSplashScreen;

        [SerializeField]
        private bool initialized;

        public List<GameObject> SplashScreenObjects { get => splashScreenObjects; set => splashScreenObjects = value; }
        public List<Image> SplashScreenImages { get => splashScreenImages; set => splashScreenImages = value; }
        public List<RectTransform> SplashScreenTransfroms { get => splashScreenTransforms; set => splashScreenTransforms = value; }
        public int SplashScreenCount { get => splashScreenCount; set => splashScreenCount = value; }
        public int CurrentSplashScreen { get => currentSplashScreen; set => currentSplashScreen = value; }
        public bool Initialized { get => initialized; set => initialized = value; }

        /// <summary>
        /// Nothing starts until this is called, since the class has no Start or Awake.
        /// </summary>
        public void Initialize()
        {
            StartCoroutine(ShowSplashScreens());
        }
        private void Update()
        {
            // A key press stops the pending 3.75-second wait and advances at once. Because
            // Initialized is only set after loading, presses during loading are ignored.
            if (Input.anyKeyDown && Initialized)
            {
                StopAllCoroutines();
                StartCoroutine(NextSplash());
            }
        }

        IEnumerator ShowSplashScreens()
        {
            // Looks first in a logo folder one level above Application.dataPath, then in
            // Resources/logo under it. Only the first folder found is used.
            if (Directory.Exists(Application.dataPath + "/../logo"))
            {
                int count = 0;

                // Files are named 1 up to SplashScreenImages.Count, so at most one file per image
                // slot is looked for. A PNG wins over a JPG with the same number.
                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    string tempPathPng = Application.dataPath + "/../logo/" + (i + 1) + ".png";
                    string tempPathJpeg = Application.dataPath + "/../logo/" + (i + 1) + ".jpg";

                    // An empty path means neither file exists for this index, so no image takes
                    // it.
                    string finalPath = File.Exists(tempPathPng) ? tempPathPng : File.Exists(tempPathJpeg) ? tempPathJpeg : "";

                    if (finalPath != "")
                    {
                        var _www = new WWW("file:///" + finalPath);

                        yield return _www;

                        // The files found fill the images in order, so a gap in the numbering
                        // leaves none of them out. With files 1 and 3 present, images 0 and 1
                        // show them and SplashScreenCount becomes 2.
                        SplashScreenImages[count].sprite = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), new Vector2(0, 0), 10f);

                        SplashScreenTransfroms[count].sizeDelta = new Vector2(_www.texture.width, _www.texture.height);

                        _www.Dispose();

                        count++;
                    }
                }

                // When no files are found, the assigned splash objects are shown as they are.
                if (count > 0)
                {
                    SplashScreenCount = count;
                }
                // Each load is awaited inside the loop, so the first splash shows only after every
                // image is in place.
                StartCoroutine(SetSplash(CurrentSplashScreen));

            }
            else if(Directory.Exists(Application.dataPath + "/Resources/logo/"))
            {


                int count = 0;

                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    string tempPathPng = Application.dataPath + "/Resources/logo/" + (i + 1) + ".png";
                    string tempPathJpeg = Application.dataPath + "/Resources/logo/" + (i + 1) + ".jpg";

                    string finalPath = File.Exists(tempPathPng) ? tempPathPng : File.Exists(tempPathJpeg) ? tempPathJpeg : "";

                    if (finalPath != "")
                    {
                        var _www = new WWW("file:///" + finalPath);

                        yield return _www;

                        SplashScreenImages[count].sprite = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), new Vector2(0, 0), 10f);

                        SplashScreenTransfroms[count].sizeDelta = new Vector2(_www.texture.width, _www.texture.height);

                        _www.Dispose();

                        count++;
                    }
                }

                if (count > 0)
                {
                    SplashScreenCount = count;
                }
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }
            else
            {
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }

            // Set after the first splash has started, so key presses can skip from here on.
            Initialized = true;

            yield break;
        }
        IEnumerator NextSplash()
        {
            // The index is increased before the check. With SplashScreenCount 3 and index 2
            // showing, the index becomes 3, fails the test, and the sequence ends.
            CurrentSplashScreen++;

            if (CurrentSplashScreen < SplashScreenCount)
            {
                StartCoroutine(SetSplash(CurrentSplashScreen));

                yield return null;
            }
            else
            {
                for (int i = 0; i < SplashScreenCount; i++)
                {
                    SplashScreenObjects[i].SetActive(false);
                }

                // Disabling the component stops Update, so later key presses do nothing.
                enabled = false;

                LoaderController.Instance.SplashScreenReady = true;
            }
        }
        IEnumerator SetSplash(int value)
        {
            for (int i = 0; i < SplashScreenCount; i++)
            {
                SplashScreenObjects[i].SetActive(false);
            }

            // Hiding every counted object first leaves the chosen one as the only visible splash
            // among them.
            SplashScreenObjects[value].SetActive(true);

            yield return new WaitForSeconds(3.75f);

            // Each splash schedules the next, so the chain runs by itself. StopAllCoroutines in
            // Update breaks the chain, and the NextSplash it starts picks it up again.
            StartCoroutine(NextSplash());
        }


    }


}

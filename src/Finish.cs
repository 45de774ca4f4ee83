/*
 * Shows the end-of-level window. Show turns the mistake count into one to three stars, fills the
 * coin and name texts from the localizer, and starts a coroutine that reveals the stars one by one
 * with sounds. It also stores the world and level, which NextLevel later reads to pick the next
 * scene: the map after world 1 level 1 or after a world's last level, otherwise the gameplay
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class Finish : Window
    {
        /// <summary>
        /// Stars are revealed in list order, so the list needs at least three entries.
        /// </summary>
        [SerializeField] private List<GameObject> stars;
        [SerializeField] private GameObject currencyPanelObject;

        [Space, SerializeField] private TextMeshProUGUI levelWindowNameText;
        [SerializeField] private TextMeshProUGUI levelNameText;
        [SerializeField] private TextMeshProUGUI coinsCountText;

        /// <summary>
        /// Set by Show and read by NextLevel, so Show must run before NextLevel.
        /// </summary>
        [HideInInspector]
        private int world;
        [HideInInspector]
        private int level;

        public List<GameObject> Stars { get => stars; set => stars = value; }
        public GameObject CurrencyPanelObject { get => currencyPanelObject; set => currencyPanelObject = value; }
        public TextMeshProUGUI LevelWindowNameText { get => levelWindowNameText; set => levelWindowNameText = value; }
        public TextMeshProUGUI LevelNameText { get => levelNameText; set => levelNameText = value; }
        public TextMeshProUGUI CoinsCountText { get => coinsCountText; set => coinsCountText = value; }
        public int World { get => world; set => world = value; }
        public int Level { get => level; set => level = value; }

        public void Show(int mistakes, int coins, int world, int level)
        {
            // Zero or fewer mistakes give 3 stars, one gives 2, and two or more give 1, so the
            // window never shows zero stars.
            int starsCount = mistakes <= 0 ? 3 : mistakes <= 1 ? 2 : mistakes <= 2 ? 1 : 1;

            World = world;
            Level = level;

            // The object is activated before StartCoroutine below, because Unity cannot start a
            // coroutine on an inactive GameObject.
            gameObject.SetActive(true);
            CurrencyPanelObject.SetActive(coins > 0);

            CoinsCountText.text = "<sprite=\"Gem Icon\" index=0>" + coins.ToString();

            StartCoroutine(ShowStars(starsCount));

            // With 2 stars the key is finish_quality_2_txt, and the title is shown in upper case.
            LevelWindowNameText.text = Localizator.GetText("finish_quality_" + starsCount.ToString() + "_txt").ToUpper();
            LevelNameText.text = Localizator.GetText("world_" + world.ToString() + "_level_" + level.ToString() + "_name");
        }

        public void NextLevel()
        {
            PlayerController.Instance.GetMaxOpenLevel().IsAvailable = true;

            if (World == 1 && Level == 1)
            {
                ScenesController.LoadSceneAsync(Scenes.Map);
                return;
            }
            else if (Level == Game.LevelsInWorldCount)
            {
                // Only worlds after the first count their objects, so world 1 never sets the
                // building window flag here.
                if (Game.LastChoosedWorld > 1)
                {
                    int achievedWorldTotems = 0;
                    // Each world owns an equal block of achieved-object ids starting at 1. With 12
                    // objects and 4 worlds the block size is 3, so world 2 checks ids 4, 5 and 6.
                    for(int i = 1; i <= Game.AchievedObjectsCount / Game.WorldsCount; i++)
                    {
                        if (PlayerController.Instance.GetAchievedObjectState((Game.LastChoosedWorld - 1) * (Game.AchievedObjectsCount / Game.WorldsCount) + i).Achieved)
                            achievedWorldTotems++;
                    }

                    // The window opens while any of the world's objects is not yet achieved.
                    if (achievedWorldTotems < Game.AchievedObjectsCount / Game.WorldsCount) Game.OpenBuildingWindow = true;
                }

                ScenesController.LoadSceneAsync(Scenes.Map);
            }
            else ScenesController.LoadScene(Scenes.Gameplay);
        }

        IEnumerator ShowStars(int starsCount)
        {
            // The first star appears after 1.25 s and each later one 0.75 s after the previous
            // one, so two stars appear at 1.25 s and 2.0 s.
            yield return new WaitForSeconds(1.25f);

            for (int i = 0; i < starsCount; i++)
            {
                switch (i)
                {
                    case 0:
                        AudioController.PlaySound(AudioKey.Star1);
                        break;
                    case 1:
                        AudioController.PlaySound(AudioKey.Star2);
                        break;
                    case 2:
                        AudioController.PlaySound(AudioKey.Star3);
                        break;
                }
                    
                Stars[i].SetActive(true);
                yield return new WaitForSeconds(0.75f);
            }
        }
    }
}

/*
 * Picks at most one tutorial page to show when the scene wakes, by matching the player's current
 * level and world, and records first-time pages as achieved through PlayerController. The chosen
 * page becomes CurrentPage, a shared reference that Reset, TutorialIsActive and Skip act on.
 * ShowTutorial can open another page later by its list position. Pages are scanned in list order,
 * so the first qualifying match wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Class that controls the showing of the tutorial.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened controller is the one other code reaches
        /// through Instance.
        /// </summary>
        private static TutorialController instance;
        [SerializeField] private List<TutorialPage> pages;
        [SerializeField] private TutorialPage currentPage;

        public static TutorialController Instance { get => instance; set => instance = value; }
        public List<TutorialPage> Pages { get => pages; set => pages = value; }
        public TutorialPage CurrentPage { get => currentPage; set => currentPage = value; }

        private void Awake()
        {
            Instance = this;

            for (int i = 0; i < Pages.Count; i++)
            {
                // A page qualifies only when both its level and its world equal the player's
                // current ones.
                if (Pages[i].PageLevel == PlayerController.Instance.CurrentPlayerData.CurrentLevel && PlayerController.Instance.CurrentPlayerData.CurrentWorld == Pages[i].WorldID)
                {
                    if (!PlayerController.Instance.GetTutorialPageState(Pages[i].Id).Achieved)
                    {
                        Pages[i].gameObject.SetActive(true);
                        CurrentPage = Pages[i];

                        // The page is marked achieved as soon as it is shown, so on a later load
                        // it is shown again only if it is repeatable.
                        PlayerController.Instance.SetTutorialPageState(Pages[i].Id, true);
                        return;
                    }
                    else
                    {
                        // An achieved page that is not repeatable is passed over, and the loop
                        // goes on to the next matching page.
                        if (Pages[i].IsRepeatable)
                        {
                            Pages[i].gameObject.SetActive(true);
                            CurrentPage = Pages[i];
                            return;
                        }
                    }
                }
            }
        }

        public void ShowTutorial(int pageIndex)
        {
            // pageIndex is a position in Pages, not a page Id, and an already achieved page is
            // ignored here even if it is repeatable.
            if (!PlayerController.Instance.GetTutorialPageState(Pages[pageIndex].Id).Achieved)
            {
                Pages[pageIndex].gameObject.SetActive(true);
                CurrentPage = Pages[pageIndex];

                PlayerController.Instance.SetTutorialPageState(Pages[pageIndex].Id, true);
            }
        }

        public void Reset()
        {
            if(CurrentPage != null)
                CurrentPage.Reset();
        }

        public bool TutorialIsActive()
        {
            try
            {
                // When no page was chosen, CurrentPage is null, the access throws and the catch
                // returns false; a page with 3 steps at step 3 also gives false.
                return Instance.CurrentPage.CurrentStep < Instance.CurrentPage.PageSteps.Count;
            }
            catch
            {
                return false;
            }
        }

        public void Skip()
        {
            // NextStep then raises the index to Count + 1, which is still past the last step, so
            // ActivateStep hides every step and the page.
            CurrentPage.CurrentStep = CurrentPage.PageSteps.Count;
            CurrentPage.NextStep();
        }
    }
}

/*
 * Singleton that runs dialog pages on one shared UI. It picks an autoplay page matching the
 * player's furthest world and level, then shows each step's background, text, animation and skip
 * button. It advances on left mouse release or on a per-step timer. Ending or skipping a page
 * hides the background, fires the page's end event and then ClosingDialogEvent. A non-null
 * CurrentPage marks a running dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo
{
    public class DialogsController : MonoBehaviour
    {
        private static DialogsController instance = null;

        [SerializeField]
        private Animator animator;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private TMP_Text dialogText;

        [SerializeField]
        private GameObject skipButtonObject;

        [Space]
        [SerializeField]
        private List<DialogPage> dialogPages;

        [HideInInspector]
        private DialogPage currentPage;

        [Space]
        [SerializeField]
        private UnityEvent closingDialogEvent;

        /// <summary>
        /// Gates mouse advancing: LockClick clears it for a step's lock time, and UnLockClick sets
        /// it after a short delay.
        /// </summary>
        [Space]
        [SerializeField]
        private bool isClickAvailable;

        #region accessors

        public static DialogsController Instance { get => instance; set => instance = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
        public TMP_Text DialogText { get => dialogText; set => dialogText = value; }
        public GameObject SkipButtonObject { get => skipButtonObject; set => skipButtonObject = value; }
        public List<DialogPage> DialogPages { get => dialogPages; set => dialogPages = value; }
        public DialogPage CurrentPage { get => currentPage; set => currentPage = value; }
        public UnityEvent ClosingDialogEvent { get => closingDialogEvent; set => closingDialogEvent = value; }
        public bool IsClickAvailable { get => isClickAvailable; set => isClickAvailable = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Only the first autoplay page that matches the furthest open world and level and is not
        /// yet seen is considered. The method returns there whether or not it opened the page, so
        /// ClosingDialogEvent fires only when no page matched. With attachmentToWorld set, a match
        /// outside Game.LastChoosedWorld also returns without opening.
        /// </summary>
        public void Initialize(bool attachmentToWorld = false)
        {
            for(int i = 0; i < DialogPages.Count; i++)
            {
                if (DialogPages[i].Autoplay)
                {
                    // Any exception from the progress lookups skips this page and moves on to the
                    // next one.
                    try
                    {
                        if (PlayerController.Instance.GetMaxOpenWorld().Id == DialogPages[i].World &&
                           PlayerController.Instance.GetMaxOpenLevel().Id == DialogPages[i].Level &&
                           !PlayerController.Instance.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved)
                        {
                            LevelData levelData = PlayerController.Instance.GetLevelState(DialogPages[i].World, DialogPages[i].Level);

                            if (attachmentToWorld && Game.LastChoosedWorld != DialogPages[i].World)
                                return;

                            // && binds tighter than ||, so the page needs either Available with an
                            // available level or Passed with a passed level.
                            if(DialogPages[i].LevelToAvailableState == LevelStates.Available && levelData.IsAvailable ||
                               DialogPages[i].LevelToAvailableState == LevelStates.Passed && levelData.IsPassed)
                            {
                                EnablePage(i);                        
                                PlayerController.Instance.SetDialogsShowedStateWithId(DialogPages[i].Id, true);
                            }
                    
                            return;
                        }
                    }
                    catch { }
                }
            }

            ClosingDialogEvent.Invoke();
        }

        private void Update()
        {
            // Fires on release of the left button anywhere on screen.
            if (Input.GetMouseButtonUp(0))
            {
                if (IsClickAvailable)
                    NextStep();
            }
        }

        public bool DialogIsActive()
        {
            return CurrentPage != null;
        }

        /// <summary>
        /// Also works with no page running, and the closing event still fires. The animator is
        /// reset to the idle state.
        /// </summary>
        public void SkipDialog()
        {
            StopAllCoroutines();

            Animator.Play("Dialogs Idle");
            IsClickAvailable = false;

            if(CurrentPage != null)            
                CurrentPage.EndDialogEvent.Invoke();
            
            CurrentPage = null;
            BackgroundImage.gameObject.SetActive(false);

            ClosingDialogEvent.Invoke();
        }

        /// <summary>
        /// An out-of-range index, or a page that throws while starting, leaves no page current and
        /// the background off.
        /// </summary>
        public void EnablePage(int value)
        {
            try
            {
                CurrentPage = DialogPages[value];
                CurrentPage.Initialize();
                BackgroundImage.gameObject.SetActive(true);
            }
            catch { CurrentPage = null; }
        }

        /// <summary>
        /// Opens the first page with an equal key; no match does nothing.
        /// </summary>
        public void EnablePage(string key)
        {
            for(int i = 0; i < DialogPages.Count; i++)
            {
                if(DialogPages[i].Key == key)
                {
                    CurrentPage = DialogPages[i];
                    CurrentPage.Initialize();
                    BackgroundImage.gameObject.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Stopping first cancels the previous step's timers, so an old auto-advance cannot skip
        /// the new step. An empty text key keeps the text already shown, and Blank keeps the current
        /// animator state.
        /// </summary>
        public void ShowStep(DialogStep step)
        {
            StopAllCoroutines();

            StartCoroutine(LockClick(step.LockClickTime));
            StartCoroutine(AutoClick(step.AutoClickTime));

            BackgroundImage.sprite = step.StepBackgroundSprite;
            BackgroundImage.color = step.StepColor;
            SkipButtonObject.SetActive(step.AvailableSkipButton);

            if(step.TextKey != "")
                DialogText.text = Localizator.GetText(step.TextKey);

            if (step.Animation != DialogAnimations.Blank)
                Animator.Play(step.Animation.ToString());
        }

        /// <summary>
        /// Ignored while Game.AnyWindowActive is true, including calls from the auto-advance timer.
        /// When IncreaseStep returns false, the page closes the same way as in SkipDialog, minus
        /// the idle animation.
        /// </summary>
        public void NextStep()
        {
            if(CurrentPage != null && !Game.AnyWindowActive)
            {
                if(!CurrentPage.IncreaseStep())
                {
                    StopAllCoroutines();

                    IsClickAvailable = false;
                    BackgroundImage.gameObject.SetActive(false);

                    if (CurrentPage != null)
                        CurrentPage.EndDialogEvent.Invoke();

                    CurrentPage = null;

                    ClosingDialogEvent.Invoke();
                }
            }
        }

        public void PreviousStep()
        {
            if(CurrentPage != null)
                CurrentPage.DecreaseStep();
        }

        public void UnLockClick()
        {
            // Clicks open 0.15 seconds later, unless a new step or a skip stops the coroutines
            // first.
            StartCoroutine(UnLockClick(0.15f));
        }

        private IEnumerator UnLockClick(float time)
        {
            yield return new WaitForSeconds(time);
            IsClickAvailable = true;
        }

        private IEnumerator LockClick(int time)
        {
            IsClickAvailable = false;
            yield return new WaitForSeconds(time);
            IsClickAvailable = true;
        }

        private IEnumerator AutoClick(int time)
        {
            yield return new WaitForSeconds(time);
            NextStep();
        }
    }
}

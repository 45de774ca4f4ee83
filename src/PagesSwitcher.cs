/*
 * Slides a single page object between evenly spaced positions and keeps the next and previous
 * buttons in step with the current index. The target for page n is StartPagePosition +
 * StepPagePosition * n. The MovePages coroutine moves the page there and raises MovingPage while
 * it runs, so NextPage and PreviousPage ignore clicks until the slide ends; a slide cut short by
 * disabling the object goes on when it is enabled again. LastPage and ResetPage stop any slide and
 * jump to their position at once with no animation. Button states are recomputed from CurrentPage
 * and MaxPages after every move.
 */
using System.Collections;
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Контроллер для перемещения страниц
    /// </summary>
    public class PagesSwitcher : MonoBehaviour
    {
        [SerializeField]
        private GameObject page;
        [SerializeField]
        private int currentPage;
        [SerializeField]
        private int maxPages;
        [SerializeField]
        private Vector3 startPagePosition;
        [SerializeField]
        private Vector3 stepPagePosition;
        [SerializeField]
        private float speed;

        /// <summary>
        /// True only while MovePages is running; NextPage and PreviousPage check it so that slides
        /// never overlap.
        /// </summary>
        [SerializeField]
        private bool movingPage;

        [SerializeField]
        private ButtonState nextPageButton;
        [SerializeField]
        private ButtonState previousPageButton;

        public GameObject Page { get => page; set => page = value; }
        /// <summary>
        /// Текущая открытая страница
        /// </summary>
        public int CurrentPage
        {
            get => currentPage;
            // Negative values are clamped to 0, so CurrentPage never drops below the first page,
            // even when callers assign MaxPages - 1 with MaxPages at 0.
            set
            {
                currentPage = value;
                if (currentPage < 0)
                    currentPage = 0;
            }
        }
        /// <summary>
        /// Количество страниц
        /// </summary>
        public int MaxPages
        {
            get => maxPages;
            // Clamped at 0; a count of 0 makes OnEnable and SetPage disable both buttons.
            set
            {
                maxPages = value;
                if (maxPages < 0)
                    maxPages = 0;
            }
        }
        // Позиция начальной страницы
        public Vector3 StartPagePosition { get => startPagePosition; set => startPagePosition = value; }
        // Сдвиг до следующей страницы
        public Vector3 StepPagePosition { get => stepPagePosition; set => stepPagePosition = value; }
        // Скорость перемещения до следующей страницы
        public float Speed { get => speed; set => speed = value; }
        public bool MovingPage { get => movingPage; set => movingPage = value; }
        public ButtonState NextPageButton { get => nextPageButton; set => nextPageButton = value; }
        public ButtonState PreviosPageButton { get => previousPageButton; set => previousPageButton = value; }

        /// <summary>
        /// При активации компонента делает активной кнопку след. страницы и неактивной кнопку пред. страницы
        /// </summary>
        private void OnEnable()
        {
            if (MovingPage)
                StartCoroutine(MovePages(StartPagePosition + StepPagePosition * CurrentPage));
            // With MaxPages 3 and CurrentPage 0, previous is disabled and next enabled; with
            // CurrentPage 2 it is the reverse; with CurrentPage 1 both are enabled.
            if (MaxPages > 0)
            {
                if (CurrentPage == 0)
                    PreviosPageButton.Disabled();
                else
                    PreviosPageButton.Enabled();
                if (CurrentPage == MaxPages - 1)
                    NextPageButton.Disabled();
                else
                    NextPageButton.Enabled();
            }
            else
            {
                PreviosPageButton.Disabled();
                NextPageButton.Disabled();
            }
        }

        /// <summary>
        /// Переключается на следующую страницу
        /// </summary>
        public void NextPage()
        {
            if (MovingPage == false)
            {
                // The increment may pass the end and is then pulled back. With MaxPages 3 and
                // CurrentPage 2, it becomes 3 and then 2 again, so SetPage(2) targets the same
                // position and disables next.
                CurrentPage++;
                if (CurrentPage > MaxPages - 1 && MaxPages >= 0)
                    CurrentPage = MaxPages - 1;
                else if (MaxPages == 0)
                    CurrentPage = 0;
                SetPage(CurrentPage);
            }
        }

        /// <summary>
        /// Переключается на предыдущую страницу
        /// </summary>
        public void PreviousPage()
        {
            if (MovingPage == false)
            {
                // At page 0 the decrement gives -1, which the setter and this check bring back to
                // 0, so SetPage(0) leaves the page where it is.
                CurrentPage--;
                if (CurrentPage < 0)
                    CurrentPage = 0;
                SetPage(CurrentPage);
            }
        }

        /// <summary>
        /// Переключается на последнюю страницу
        /// </summary>
        public void LastPage()
        {
            // Stops a running slide and sets the position directly instead of through MovePages;
            // when MaxPages is 0 the setter turns -1 into 0.
            StopAllCoroutines();
            MovingPage = false;
            CurrentPage = MaxPages - 1;
            PreviosPageButton.Enabled();
            NextPageButton.Disabled();
            Page.transform.localPosition = StartPagePosition + StepPagePosition * CurrentPage;
        }

        /// <summary>
        /// Сбрасывает страницу
        /// </summary>
        public void ResetPage()
        {
            StopAllCoroutines();
            MovingPage = false;
            CurrentPage = 0;
            PreviosPageButton.Disabled();
            NextPageButton.Enabled();
            Page.transform.localPosition = StartPagePosition;
        }

        /// <summary>
        /// Устанваливает страницу, которая в данный момент активна 
        /// </summary>
        public void SetPage()
        {
            // Moves to the page stored in CurrentPage; the button logic below is the same as in
            // OnEnable.
            StartCoroutine(MovePages(StartPagePosition + StepPagePosition * CurrentPage));
            if (MaxPages > 0)
            {
                if (CurrentPage == 0)
                    PreviosPageButton.Disabled();
                else
                    PreviosPageButton.Enabled();
                if (CurrentPage == MaxPages - 1)
                    NextPageButton.Disabled();
                else
                    NextPageButton.Enabled();
            }
            else
            {
                PreviosPageButton.Disabled();
                NextPageButton.Disabled();
            }
        }
        /// <summary>
        /// Устанваливает определенную страницу
        /// </summary>
        /// <param name="page">Страница, на которую нужно перейти</param>
        public void SetPage(int page)
        {
            // The page becomes CurrentPage, which the button state comes from; NextPage and
            // PreviousPage pass CurrentPage itself.
            CurrentPage = page;
            StartCoroutine(MovePages(StartPagePosition + StepPagePosition * page));
            if (MaxPages > 0)
            {
                if (CurrentPage == 0)
                    PreviosPageButton.Disabled();
                else
                    PreviosPageButton.Enabled();
                if (CurrentPage == MaxPages - 1)
                    NextPageButton.Disabled();
                else
                    NextPageButton.Enabled();
            }
            else
            {
                PreviosPageButton.Disabled();
                NextPageButton.Disabled();
            }
        }

        /// <summary>
        /// Перемещение страницы
        /// </summary>
        /// <param name="finishPosition">Конечная позиция страницы</param>
        public IEnumerator MovePages(Vector3 finishPosition)
        {
            MovingPage = true;
            // Speed is a distance per frame, since it goes straight to MoveTowards without frame
            // time: a step of 0.5 over an offset of 2 takes four frames. Speed must be positive,
            // or the position never changes and MovingPage stays true. Vector3 inequality compares
            // approximately, so the loop ends once MoveTowards lands on the target.
            while (Page.transform.localPosition != finishPosition)
            {
                Page.transform.localPosition = Vector3.MoveTowards(Page.transform.localPosition, finishPosition, Speed);
                yield return null;
            }
            MovingPage = false;
        }
    }
}

/*
 * Drives one palette button. Choosing it makes its colour current, shows only that colour's clue
 * numbers and resets cell blocking to match. EnableColor first clears all blocks and restores
 * those recorded for the new colour. It then blocks every row and every column that holds no cell
 * of that colour, and finally calls CheckNumbers. Update keeps the active mark in step with the
 * current colour each frame, and IsDone shows or hides the done mark.
 */
using Gao;
using UnityEngine.UI;
using UnityEngine;

namespace MelsaVo
{
    public class ColorButton : MonoBehaviour
    {
        [SerializeField]
        private Button currentButton = null;

        [SerializeField]
        private Image colorImage = null;

        [SerializeField]
        private GameObject activeImage = null;

        [SerializeField]
        private GameObject doneImage = null;

        [SerializeField]
        private GameObject lockImage = null;

        [SerializeField]
        private bool isDone = false;

        public Button CurrentButton { get => currentButton; set => currentButton = value; }
        public Image ColorImage { get => colorImage; set => colorImage = value; }
        private GameObject ActiveImage { get => activeImage; set => activeImage = value; }
        public GameObject DoneImage { get => doneImage; set => doneImage = value; }
        public GameObject LockImage { get => lockImage; set => lockImage = value; }
        public bool IsDone { get => isDone; set { isDone = value; doneImage.SetActive(isDone); } }
        /// <summary>
        /// The button's colour is its image colour. EnableColor and Update compare it with cell
        /// colours and CurrentColor, so it must match them.
        /// </summary>
        public Color MyColor { get => colorImage.color; set => colorImage.color = value; }

        private void Update()
        {
            activeImage.SetActive(GameplayController.Instance.CurrentColor == MyColor && !IsDone);
        }

        /// <summary>
        /// Unlocks the button by enabling the Button component and hiding the lock image.
        /// </summary>
        public void ActivateColor()
        {
            CurrentButton.enabled = true;
            LockImage.SetActive(false);
        }

        //Use on click in editor
        public void EnableColor()
        {
            // A finished colour can't be chosen again.
            if(isDone)
            return;

            GameplayController.Instance.CurrentColor = MyColor;

            for (int j = 0; j < GameplayController.Instance.ColorsNumbersLeft.Count; j++)
            {
                if (GameplayController.Instance.ColorsNumbersLeft[j].MyColor != MyColor)
                {
                    GameplayController.Instance.ColorsNumbersLeft[j].DisableNumbers();
                }
                else
                {
                    GameplayController.Instance.ColorsNumbersLeft[j].EnableNumbers();
                }
            }

            for (int j = 0; j < GameplayController.Instance.ColorsNumbersUp.Count; j++)
            {
                if (GameplayController.Instance.ColorsNumbersUp[j].MyColor != MyColor)
                {
                    GameplayController.Instance.ColorsNumbersUp[j].DisableNumbers();
                }
                else
                {
                    GameplayController.Instance.ColorsNumbersUp[j].EnableNumbers();
                }
            }

            for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
            {
                for (int i = 0; i < GameplayController.Instance.ColomnsCount; i++)
                {
                    // Order matters here. DisableBlockCell wipes the blocks first, then
                    // CheckColorBlock restores only those recorded for the new colour.
                    GameplayController.Instance.Cells[j][i].DisableBlockCell();
                    GameplayController.Instance.Cells[j][i].CheckColorBlock();
                }
            }

            // Rows with no cell of this colour are cleaned and blocked. For example, if row 3 of a
            // five-column grid has no red cell, choosing red hides its mistake marks and blocks
            // all five cells, except finished coloured ones that EnableBlockCell skips.
            for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
            {
                int count = 0;

                for (int i = 0; i < GameplayController.Instance.ColomnsCount; i++)
                {
                    if (GameplayController.Instance.Cells[j][i].MyColor == MyColor)
                        count++;
                }

                if (count == 0)
                {
                    for (int i = 0; i < GameplayController.Instance.ColomnsCount; i++)
                    {
                        GameplayController.Instance.Cells[j][i].CleanCell(false);
                        GameplayController.Instance.Cells[j][i].EnableBlockCell();
                    }
                }
            }

            // Columns get the same treatment, with the loops swapped over Cells[row][column].
            for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
            {
                int count = 0;

                for (int i = 0; i < GameplayController.Instance.LinesCount; i++)
                {
                    if (GameplayController.Instance.Cells[i][j].MyColor == MyColor)
                        count++;
                }

                if (count == 0)
                {
                    for (int i = 0; i < GameplayController.Instance.LinesCount; i++)
                    {
                        GameplayController.Instance.Cells[i][j].CleanCell(false);
                        GameplayController.Instance.Cells[i][j].EnableBlockCell();
                    }
                }
            }

            // This runs after every cell has been updated for the new colour.
            GameplayController.Instance.CheckNumbers();
        }

        public void PlaySound()
        {
          AudioController.PlaySound(AudioKey.Hit);
         }
    }
}

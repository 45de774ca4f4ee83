/*
 * Keeps the clue numbers of one colour, grouped per grid line, and refreshes which of them show.
 * CheckNumbersLeft treats group i as row i, and CheckNumbersUp treats it as column i. Both
 * re-enable a group and hide finished numbers according to Options difficulty. For the current
 * colour, they block the other cells of a line whose numbers are all hidden. ColorButton calls
 * EnableNumbers and DisableNumbers so that only the chosen colour's clues are visible.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Gao;

namespace MelsaVo
{
    public class ColorNumbers : MonoBehaviour
    {
        [SerializeField]
        private Color myColor = new Color();

        [HideInInspector]
        private List<List<Number>> numbers = new List<List<Number>>();

        [SerializeField]
        private bool isDone = false;

        public Color MyColor { get => myColor; set => myColor = value; }
        public List<List<Number>> Numbers { get => numbers; set => numbers = value; }
        public bool IsDone { get => isDone; set => isDone = value; }

        //Saving values
        public ColorNumbers(Color color, List<List<Number>> numbers)
        {
            MyColor = color;
            Numbers = numbers;
        }

        //Checks
        public void CheckNumbersLeft()
        {
            for (int i = 0; i < Numbers.Count; i++)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    // Every number starts enabled, so any mode other than Casual or Advenced shows
                    // the whole group.
                    Numbers[i][j].EnableNumber();
                }

                //Обычный режим
                if (Options.Instance.DifficultyMode == Difficulty.Casual)
                {
                    //Numbers
                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        // Casual hides each finished number on its own. For example, with clues 3
                        // and 1 where only the 3 is done, just the 1 stays visible.
                        if (Numbers[i][j].Done())
                        {
                            Numbers[i][j].DisableNumber();
                                                        }
                        else
                        {
                            Numbers[i][j].EnableNumber();
                        }
                    }
                }
                //Сложный режим
                else if (Options.Instance.DifficultyMode == Difficulty.Advenced)
                {
                    //Numbers
                    int count = 0;

                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        if (Numbers[i][j].Done())
                        {
                            count++;
                        }
                    }

                    // Advenced hides the group only when all of its numbers are done, so a partly
                    // solved line shows every clue.
                    if (count == Numbers[i].Count)
                    {
                        for (int j = 0; j < Numbers[i].Count; j++)
                        {
                            Numbers[i][j].DisableNumber();
                        }
                    }
                }

                //My color
                if (myColor == GameplayController.Instance.CurrentColor)
                {
                    int count = 0;

                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        if (!Numbers[i][j].IsEnable)
                        {
                            count++;
                        }
                    }

                    // When every number in the current colour's group is disabled, all cells of
                    // other colours in row i are blocked. The Count > 0 test leaves rows without
                    // clues untouched, since for them 0 equals 0.
                    if (count == Numbers[i].Count && Numbers[i].Count > 0)
                    {
                        for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
                        {
                            if (GameplayController.Instance.Cells[i][j].MyColor != GameplayController.Instance.CurrentColor)
                                GameplayController.Instance.Cells[i][j].EnableBlockCell();
                        }
                    }
                }
            }
        }

        public void CheckNumbersUp()
        {
            // Same steps as CheckNumbersLeft, but group i is grid column i, so blocking walks
            // Cells[j][i] down the LinesCount rows.
            for (int i = 0; i < Numbers.Count; i++)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    Numbers[i][j].EnableNumber();
                }

                //Обычный режим
                if (Options.Instance.DifficultyMode == Difficulty.Casual)
                {
                    //Numbers
                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        if (Numbers[i][j].Done())
                        {
                            Numbers[i][j].DisableNumber();
                        }
                        else
                        {
                            Numbers[i][j].EnableNumber();
                        }
                    }
                }
                //Сложный режим
                else if (Options.Instance.DifficultyMode == Difficulty.Advenced)
                {
                    //Numbers
                    int count = 0;

                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        if (Numbers[i][j].Done())
                        {
                            count++;
                        }
                    }

                    if (count == Numbers[i].Count)
                    {
                        for (int j = 0; j < Numbers[i].Count; j++)
                        {
                            Numbers[i][j].DisableNumber();
                        }
                    }
                }

                //My color
                if (myColor == GameplayController.Instance.CurrentColor)
                {
                    int count = 0;

                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        if (!Numbers[i][j].IsEnable)
                        {
                            count++;
                        }
                    }

                    if (count == Numbers[i].Count && Numbers[i].Count > 0)
                    {
                        for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
                        {
                            if (GameplayController.Instance.Cells[j][i].MyColor != GameplayController.Instance.CurrentColor)
                                GameplayController.Instance.Cells[j][i].EnableBlockCell();
                        }
                    }
                }
            }
        }

        public void EnableNumbers()
        {
            for (int i = 0; i < Numbers.Count; i++)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    // Unity's null check catches destroyed objects, which are logged and skipped
                    // so the loop goes on.
                    if (Numbers[i][j].gameObject != null)
                        Numbers[i][j].gameObject.SetActive(true);
                    else
                        Debug.Log("Missing game object");
                }
            }
        }

        public void DisableNumbers()
        {
            for (int i = 0; i < Numbers.Count; i++)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].gameObject != null)
                        Numbers[i][j].gameObject.SetActive(false);
                    else
                        Debug.Log("Missing game object");
                }
            }
        }
    }
}

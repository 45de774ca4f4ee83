/*
 * Runs one cell of a colour picture grid and turns mouse input and controller calls into changes
 * of its visuals and flags. The mouse handlers read shared state from GameplayController.Instance
 * (current colour, drawing type, CurrentIndex, Drawing) and pass the cell to AddToPaintStack.
 * PaintCell, CrossoutCell, Hint and Pass change the cell and report back through
 * IncreaseCellsDone, AddMistake and CheckGrid. A stroke only reaches cells that share a row or
 * column with CurrentIndex. WasBlocked remembers the colours under which the cell was blocked, so
 * ColorButton can restore those blocks when a colour is chosen again.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Gao;

namespace MelsaVo
{
    public class Cell : MonoBehaviour
    {
        [SerializeField]
        private Collider2D collider = null;

        [SerializeField]
        private GameObject colorObject = null;

        [SerializeField]
        private SpriteRenderer colorImage = null;

        [SerializeField]
        private GameObject mistakeObject = null;

        [SerializeField]
        private GameObject selectShadow = null;

        [SerializeField]
        private GameObject mouseEnterShadow = null;

        [SerializeField]
        private GameObject blockObject = null;

        [SerializeField]
        private TextMeshPro myNumber = null;

        [SerializeField]
        private Vector2 index = Vector2.zero;

        [SerializeField]
        private bool isPainted = false;

        /// <summary>
        /// This is the cell's solution colour. Cells whose MyColor equals the controller's
        /// NormalColor are blocked by Pass and hidden by Finish.
        /// </summary>
        [SerializeField]
        private Color myColor = new Color(255, 255, 255);

        [HideInInspector]
        private bool isDrawing = false;

        [HideInInspector]
        private bool isBlock = false;

        [HideInInspector]
        private bool isReady = false;

        /// <summary>
        /// Holds a flag per colour, set when the cell gets blocked while that colour is current.
        /// Initialize fills the keys, and CheckColorBlock reads the flags after a colour switch.
        /// </summary>
        [HideInInspector]
        private Dictionary<Color, bool> wasBlocked = new Dictionary<Color, bool>();

        /// <summary>
        /// True once the shown image colour equals the cell's own colour. Most methods pair it with
        /// MyColor != NormalColor so that finished coloured cells are left alone.
        /// </summary>
        [HideInInspector]
        private bool isDone
        {
            get
            {
                return ColorImage.color == MyColor;
            }
        }

        //Cache

        public Collider2D Collider { get => collider; set => collider = value; }

        public GameObject ColorObject { get => colorObject; set => colorObject = value; }

        public SpriteRenderer ColorImage { get => colorImage; set => colorImage = value; }

        public GameObject MistakeObject { get => mistakeObject; set => mistakeObject = value; }

        public GameObject SelectShadow { get => selectShadow; set => selectShadow = value; }

        public GameObject MouseEnterShadow { get => mouseEnterShadow; set => mouseEnterShadow = value; }

        public GameObject BlockObject { get => blockObject; set => blockObject = value; }

        public TextMeshPro MyNumber { get => myNumber; set => myNumber = value; }

        public Vector2 Index { get => index; set => index = value; }

        public bool IsPainted { get => isPainted; set => isPainted = value; }

        public Color MyColor { get => myColor; set => myColor = value; }

        public bool IsDrawing { get => isDrawing; set => isDrawing = value; }

        public bool IsDone { get => isDone; }

        public bool IsBlock { get => isBlock; set => isBlock = value; }

        public Dictionary<Color, bool> WasBlocked { get => wasBlocked; set => wasBlocked = value; }

        public bool IsReady { get => isReady; set => isReady = value; }

        /// <summary>
        /// Adds one false entry per palette colour. Dictionary.Add throws if a colour is listed
        /// twice or if the method is called again with the same colours.
        /// </summary>
        public void Initialize(List<Color> colors)
        {
            for (int j = 0; j < colors.Count; j++)
            {
                WasBlocked.Add(colors[j], false);
            }
        }

        private void OnMouseDown()
        {
        }

        /// <summary>
        /// Unity calls this every frame the pointer is over the collider, so the GetMouseButtonDown
        /// checks limit it to the frame of a press. An open window, a blocked cell or a running
        /// drawing coroutine cancels it.
        /// </summary>
        private void OnMouseOver()
        {
            if (Game.AnyWindowActive)
                return;
            if (IsBlock)
                return;

            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1))
                return;

            if (GameplayController.Instance.DrawingCoroutineActive)
                return;

            //Без переключения Крест <---> Закрасить
            if (GameplayController.Instance.CrossMode == false)
            {
                //Если закрашиваем
                if (GameplayController.Instance.CurrentDrawingType == DrawingType.Paint)
                {
                    //и нажата ПКМ
                    if (Input.GetMouseButtonDown(1))
                        return;
                }

                //Если крестим
                else if (GameplayController.Instance.CurrentDrawingType == DrawingType.Cross)
                {
                    //и нажата ЛКМ
                    if (Input.GetMouseButton(0))
                        return;
                }

                //Если ЛКМ
                if (Input.GetMouseButtonDown(0))
                {
                    //Тип изменен на Закрасить
                    GameplayController.Instance.CurrentDrawingType = DrawingType.Paint;
                    // This is reached only when the type was not Cross, because a left press also
                    // counts as held and returned above. It makes Paint the type and this cell the
                    // stroke start, so OnMouseEnter extends the stroke along this row or column.
                    GameplayController.Instance.CurrentIndex = Index;
                    GameplayController.Instance.AddToPaintStack(this);
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    // This is reached only when the type was not Paint, since a right press under
                    // Paint returned above.
                    GameplayController.Instance.CurrentDrawingType = DrawingType.Cross;
                    GameplayController.Instance.CurrentIndex = Index;
                    GameplayController.Instance.AddToPaintStack(this);
                }
            }

            //Переключение Крест <---> Закрасить
            else
            {
                //Если крестим
                if (GameplayController.Instance.CurrentDrawingType == DrawingType.Cross)
                {
                    //и нажата ПКМ
                    if (Input.GetMouseButton(1))
                        return;
                }

                //Если ЛКМ
                if (Input.GetMouseButtonDown(0))
                {
                    //Тип изменен на Крест
                    GameplayController.Instance.CurrentDrawingType = DrawingType.Cross;
                    // In cross mode a left press always strokes with Cross. A right press does
                    // nothing, because only the left button is handled here.
                    GameplayController.Instance.CurrentIndex = Index;
                    GameplayController.Instance.AddToPaintStack(this);
                }
            }
        }

        private void OnMouseUp()
        {

        }

        /// <summary>
        /// Shows the hover marks and highlights the row and column. While a stroke is active it
        /// adds the cell if it shares x or y with CurrentIndex. For example, a start at (2,3)
        /// accepts (2,7) and (5,3) but not (4,4).
        /// </summary>
        private void OnMouseEnter()
        {
            if (Game.AnyWindowActive)
                return;
            EnableMouseEnterShadow();

            // Enable Select Shadow
            if (GameplayController.Instance.UseHint)
                GameplayController.Instance.SelectActiveHintsCells(this);

            // Enable Select Lines
            GameplayController.Instance.SelectLines((int)Index.x, (int)Index.y);

            // Enable Cells by DrawingType
            if (GameplayController.Instance.Drawing == true && GameplayController.Instance.DrawingCoroutineActive == false)
            {
                if (Index.x == GameplayController.Instance.CurrentIndex.x || Index.y == GameplayController.Instance.CurrentIndex.y)
                    GameplayController.Instance.AddToPaintStack(this);
            }
        }

        /// <summary>
        /// Undoes the hover marks and line highlight from OnMouseEnter. It does not take the cell
        /// out of a stroke.
        /// </summary>
        private void OnMouseExit()
        {
            if (Game.AnyWindowActive)
                return;
            DisableMouseEnterShadow();

            //Disable Select Shadow
            if (GameplayController.Instance.UseHint)
                GameplayController.Instance.DeselectActiveHintsCells(this);

            //Disable Select Lines
            GameplayController.Instance.DeselectLines();
        }

        //Numbers

        public void SetNumber(int value, Color color)
        {
            // Every paint, cross, clean and block path hides this text again, so a number shown
            // here lasts until the cell next changes.
            MyNumber.gameObject.SetActive(true);
            MyNumber.text = value.ToString();
            MyNumber.color = color;
        }

        //Cell Methods

        public void PaintCell()
        {
            //Block
            if (IsBlock)
            {
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";
                return;
            }

            // A finished coloured cell keeps its paint. A finished NormalColor cell falls through
            // to the colour check below.
            if (IsDone && MyColor != GameplayController.Instance.NormalColor)
            {
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";
                return;
            }

            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";

            //Mistacke
            if (MyColor != GameplayController.Instance.CurrentColor)
            {
                // During the tutorial a wrong colour is ignored with no penalty, and the cell
                // stays open.
                if (TutorialController.Instance.TutorialIsActive())
                    return;

                GameplayController.Instance.AddMistake();
              

                // A wrong colour shows the mistake mark and blocks the cell. Through WasBlocked
                // the block is recorded for the current colour only. No CheckGrid call follows on
                // this path.
                MistakeObject.SetActive(true);
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";
                IsPainted = false;
                IsBlock = true;
                WasBlocked[GameplayController.Instance.CurrentColor] = true;
                return;
            }

            //Is no drawing
            if (GameplayController.Instance.Drawing == false)
            {
                // The first painted cell of a stroke fixes CurrentIndex and sets Drawing, and
                // later cells are measured against it.
                GameplayController.Instance.CurrentIndex = Index;
                GameplayController.Instance.Drawing = true;
            }

            // A cell off the start's row and column is not painted but still reaches CheckGrid.
            // For example, a start at (1,1) paints (1,4) and skips (3,4).
            if (Index.x == GameplayController.Instance.CurrentIndex.x || Index.y == GameplayController.Instance.CurrentIndex.y)
            {
                BlockObject.SetActive(false);

                ColorImage.gameObject.SetActive(true);
                ColorImage.color = GameplayController.Instance.CurrentColor;

                IsReady = true;
                IsPainted = true;

                // Once painted, the image holds the cell's own colour, so a second PaintCell
                // returns at the IsDone check and the cell is counted only once.
                GameplayController.Instance.IncreaseCellsDone(this);
            }

            GameplayController.Instance.CheckGrid(); //Check is done
        }

        /// <summary>
        /// Marks the cell as empty for the current colour, or penalises the cross when the cell
        /// really has that colour.
        /// </summary>
        public void CrossoutCell()
        {
            //Block or Done
            if (IsBlock)
            {
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";
                return;
            }

            if (IsDone && MyColor != GameplayController.Instance.NormalColor)
            {
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";
                return;
            }

            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";

            //Mistacke
            if (MyColor == GameplayController.Instance.CurrentColor)
            {
                // Here the mistake is crossing a cell of the current colour. The tutorial skips it
                // without a penalty.
                if (TutorialController.Instance.TutorialIsActive())
                    return;

                GameplayController.Instance.AddMistake();

                // After the penalty the cell is shown in its true colour, but IncreaseCellsDone is
                // not called on this path.
                BlockObject.SetActive(false);
                ColorObject.SetActive(true);

                ColorImage.color = GameplayController.Instance.CurrentColor;

                IsReady = true;

                IsPainted = true;

                GameplayController.Instance.CheckGrid(); //Check is done
                return;
            }

            //Reset cell
            BlockObject.SetActive(true);
            // A correct cross turns the cell into a blocked empty cell, records the block for the
            // current colour and counts it as done. Unlike PaintCell, there is no row or column
            // check.
            ColorObject.SetActive(false);

            ColorImage.color = GameplayController.Instance.NormalColor;

            IsPainted = false;
            IsBlock = true;

            WasBlocked[GameplayController.Instance.CurrentColor] = true;

            GameplayController.Instance.IncreaseCellsDone(this);
            GameplayController.Instance.CheckGrid(); //Check is done
        }

        /// <summary>
        /// Clears the marks a stroke leaves behind. The number and IsDrawing are always cleared,
        /// and the mistake mark only when enableMistacke is false. Finished coloured cells keep
        /// their paint. Other cells lose the colour image, and cells of the current colour also
        /// lose the block overlay so they can be painted again.
        /// </summary>
        public void CleanCell(bool enableMistacke)
        {
            //Done
            if (IsDone && MyColor != GameplayController.Instance.NormalColor)
            {
                MyNumber.gameObject.SetActive(false);
                MyNumber.text = "";

                if (!enableMistacke)
                {
                    MistakeObject.SetActive(false);
                }

                IsDrawing = false;

                return;
            }

            //Normal situation
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";
            if (!enableMistacke)
            {
                MistakeObject.SetActive(false);
            }

            IsDrawing = false;

            ColorImage.gameObject.SetActive(false);

            if (MyColor == GameplayController.Instance.CurrentColor)
            {
                BlockObject.SetActive(false);
            }
        }

        public void EnableSelectShadow()
        {
            SelectShadow.SetActive(true);
        }

        public void DisableSelectShadow()
        {
            SelectShadow.SetActive(false);
        }

        public void EnableMouseEnterShadow()
        {
            MouseEnterShadow.SetActive(true);
        }

        public void DisableMouseEnterShadow()
        {
            MouseEnterShadow.SetActive(false);
        }

        /// <summary>
        /// Blocks the cell and shows the overlay. Finished coloured cells are skipped, and
        /// WasBlocked is not touched.
        /// </summary>
        public void EnableBlockCell()
        {
            //Done
            if (IsDone && MyColor != GameplayController.Instance.NormalColor)
            {
                return;
            }

            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";

            BlockObject.SetActive(true);

            IsPainted = false;
            IsBlock = true;
        }

        /// <summary>
        /// Unblocks the cell and clears the mistake and block marks. Ready cells of another colour
        /// are the exception and keep their state.
        /// </summary>
        public void DisableBlockCell()
        {
            if (IsReady && MyColor != GameplayController.Instance.CurrentColor)
            {
                return;
            }

            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";

            MistakeObject.SetActive(false);

            BlockObject.SetActive(false);

            IsPainted = false;
            IsBlock = false;
        }

        /// <summary>
        /// Re-blocks the cell if it was blocked earlier under the current colour. A colour missing
        /// from WasBlocked throws KeyNotFoundException, and the empty catch then leaves the cell
        /// unchanged.
        /// </summary>
        public void CheckColorBlock()
        {
            try
            {
                if (WasBlocked[GameplayController.Instance.CurrentColor])
                    EnableBlockCell();
            }
            catch { }
        }

        //Cell Done

        public void Decide()
        {
            //If is NormalColor
            if (MyColor == GameplayController.Instance.NormalColor)
            {
                // Both branches show the overlay, set the image to the cell's own colour
                // (NormalColor equals MyColor in this branch) and mark the cell ready. IsBlock and
                // IsPainted keep their values.
                blockObject.SetActive(true);

                colorImage.color = GameplayController.Instance.NormalColor;
                isReady = true;
            }
            else
            {
                blockObject.SetActive(true);

                colorImage.color = MyColor;
                isReady = true;
            }

            GameplayController.Instance.CheckGrid(); //Check is done
        }

        //Hints

        public void Hint()
        {
            //If need paint cell
            if (MyColor == GameplayController.Instance.CurrentColor)
            {
                // The hinted cell is its own stroke start, so PaintCell paints it whichever cell
                // was painted or pressed before.
                GameplayController.Instance.CurrentIndex = Index;
                PaintCell();
            }

            //Else crossout cell
            else
            {
                // Cells of any other colour are crossed out, which CrossoutCell treats as correct.
                CrossoutCell();
            }
        }

        /// <summary>
        /// Fills in the solution without checks or penalties. Coloured cells are painted and empty
        /// cells are blocked, and each is reported to IncreaseCellsDone. CheckGrid is not called
        /// here.
        /// </summary>
        public void Pass()
        {
            if (MyColor != GameplayController.Instance.NormalColor)
            {
                BlockObject.SetActive(false);

                ColorImage.gameObject.SetActive(true);
                ColorImage.color = MyColor;

                IsReady = true;
                IsPainted = true;

                GameplayController.Instance.IncreaseCellsDone(this);
            }

            else
            {
                BlockObject.SetActive(true);
                ColorObject.SetActive(false);

                ColorImage.color = GameplayController.Instance.NormalColor;
                IsPainted = false;
                IsBlock = true;

                GameplayController.Instance.IncreaseCellsDone(this);
            }
        }

        /// <summary>
        /// Turning the collider off stops all OnMouse handlers for this cell. The overlay is
        /// removed and NormalColor cells are hidden, leaving only the coloured picture.
        /// </summary>
        public void Finish()
        {
            Collider.enabled = false;

            blockObject.SetActive(false);
            isPainted = false;
            isBlock = true;

            if (MyColor == GameplayController.Instance.NormalColor)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

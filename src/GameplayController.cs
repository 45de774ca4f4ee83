/*
 * Runs one puzzle level as a scene-wide singleton. It loads a grid of target colors from a level
 * file and lays out cells, per-color run-length clues for every row and column, header panels,
 * block borders and one color button per distinct color. While the player works, AddToPaintStack
 * and RemoveFromPaintStack grow and shrink a straight-line stroke in CellsMustPainted. Update then
 * commits that stroke through DrawingStack on mouse release or drops it through CancelDrawing.
 * CheckGrid re-evaluates the clues; when every clue of CurrentColor is done it either moves to the
 * next color or starts FinishLevel, which animates the grid away and records currency and stars
 * with PlayerController.
 */
namespace MelsaVo {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.Serialization.Json;
	using System.Text;
	using TMPro;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;


	/// <summary>
	/// A MonoBehaviour whose state is shared through the static Instance, so only the last one to
	/// run Awake is reachable that way.
	/// </summary>
	public class GameplayController : MonoBehaviour {
		[Header("Create Settings")]
		[SerializeField]
		private GameObject gridMainObject;

		[SerializeField]
		private GameObject guiPanelObject;

		[SerializeField]
		private GameObject windowsObject;

		[SerializeField]
		private GameObject extraTextObject;

		[SerializeField]
		private RectTransform blackPanel;


		[Space]
		[SerializeField]
		private GameObject cellPrefab;

		[SerializeField]
		private GameObject cellParent;


		[Space]
		[SerializeField]
		private GameObject numberPrefab;

		[SerializeField]
		private GameObject numberParentLeft;

		[SerializeField]
		private GameObject numberParentUp;


		[Space]
		[SerializeField]
		private GameObject leftUpAngleBorderPrefab;

		[SerializeField]
		private GameObject leftDownAngleBorderPrefab;

		[SerializeField]
		private GameObject rightUpAngleBorderPrefab;

		[SerializeField]
		private GameObject rightDownAngleBorderPrefab;

		[SerializeField]
		private GameObject leftBorderPrefab;

		[SerializeField]
		private GameObject rightBorderPrefab;

		[SerializeField]
		private GameObject upBorderPrefab;

		[SerializeField]
		private GameObject downBorderPrefab;

		[SerializeField]
		private GameObject bordersParent;


		[Space]
		[SerializeField]
		private GameObject numbersPanelUpPrefab;

		[SerializeField]
		private GameObject numbersPanelLeftPrefab;

		[SerializeField]
		private GameObject numbersPanelsParent;



		/// <summary>
		/// Used both as the localScale of each cell and as the spacing between cell centers, so
		/// cells stay edge to edge only when the prefab is one unit wide.
		/// </summary>
		[Space]
		[SerializeField]
		private Vector2 cellSize;


		[Space]
		[SerializeField]
		private Vector2 borderSize;


		/// <summary>
		/// Local position of the top-left cell before block gaps are added; CalculateSettings
		/// overwrites the inspector value from the grid's size.
		/// </summary>
		[Space]
		[SerializeField]
		private Vector2 startPosition;


		[Space]
		[SerializeField]
		private Vector2 startNumbersUpPanelPosition;

		[SerializeField]
		private Vector2 numbersUpPanelStep;

		[SerializeField]
		private Vector3 offsetLeftUpPanelPosition;

		[SerializeField]
		private Vector3 offsetRightUpPanelPosition;

		[SerializeField]
		private Vector3 offsetMidUpPanelPosition;


		[Space]
		[SerializeField]
		private Vector2 startNumbersLeftPanelPosition;

		/// <summary>
		/// Added once per five-row block to StartNumbersLeftPanelPosition, so left panel i sits at
		/// start + step × i.
		/// </summary>
		[SerializeField]
		private Vector2 numbersLeftPanelStep;


		[Space]
		[SerializeField]
		private GameObject modeChangerObject;


		[Space]
		[SerializeField]
		private GameObject bonusObjectPrefab;

		[SerializeField]
		private GameObject bonusObjectParent;


		[Space]
		[SerializeField]
		private GameObject animationTextObjectPrefab;

		[SerializeField]
		private GameObject animationTextObjectParent;

		/// <summary>
		/// Filled by the panel builders in panel order; SelectLines indexes the up list by column
		/// and the left list by row.
		/// </summary>
		[Space]
		[SerializeField]
		private List<GameObject> selectUpPanels = new List<GameObject>();

		[SerializeField]
		private List<GameObject> selectLeftPanels = new List<GameObject>();


		[Space]
		[SerializeField]
		private GameObject levelCompleteWindow;

		[SerializeField]
		private GameObject gameoverWindowObject;


		[Space]
		[SerializeField]
		private GameObject darkGridBack;


		/// <summary>
		/// Target local position and scale the grid animates to when the level ends;
		/// CalculateSettings picks them by grid size.
		/// </summary>
		[Space]
		[SerializeField]
		private Vector3 finishPosition;

		[SerializeField]
		private Vector3 finishSize;


		[Space]
		[SerializeField]
		private Finish finis;


		/// <summary>
		/// Assigned in the inspector; CreateColorButttons indexes it by color, so it must hold at
		/// least as many buttons as the level has non-empty colors.
		/// </summary>
		[Space]
		[SerializeField]
		private List<ColorButton> colorButtons;


		/// <summary>
		/// Sprite choices for cells, indexed by Options.Instance.TextureSelect in CreateCell and
		/// SetCellTexture.
		/// </summary>
		[Header("Level Parameters")]
		[SerializeField]
		private List<Sprite> cellTextures;


		/// <summary>
		/// Row count of the loaded grid; cells are addressed as Cells[row][column] throughout.
		/// </summary>
		[SerializeField]
		private int linesCount;

		[SerializeField]
		private int colomnsCount;


		/// <summary>
		/// True from the start of a stroke until DrawingStack or CancelDrawing ends it; Update only
		/// watches for release and cancel input while it is set.
		/// </summary>
		[SerializeField]
		private bool drawing;

		/// <summary>
		/// The blank color every cell shows at first; cells whose target color equals it count as
		/// empty and get no clues or button.
		/// </summary>
		[SerializeField]
		private Color normalColor;

		[SerializeField]
		private Color currentColor;

		/// <summary>
		/// Anchor of the current stroke as (row, column); AddToPaintStack draws the line from here
		/// to the hovered cell.
		/// </summary>
		[SerializeField]
		private Vector2 currentIndex;

		/// <summary>
		/// Remembers the (row, column) passed to SelectLines so DeselectLines can turn off exactly
		/// the same highlights.
		/// </summary>
		[SerializeField]
		private Vector2 lastSelectIndex;


		/// <summary>
		/// Paint or Cross decides what DrawingStack does to each cell; None means no stroke mode is
		/// set.
		/// </summary>
		[SerializeField]
		private DrawingType currentDrawingType;

		/// <summary>
		/// When true, CurrentDrawingType cannot be set to anything but Cross.
		/// </summary>
		[SerializeField]
		private bool crossMode;


		/// <summary>
		/// Grid of spawned cells, rows outer and columns inner, filled once by BuildLevel.
		/// </summary>
		[Space]
		[Header("Cells")]
		[HideInInspector]
		private List<List<Cell>> cells = new List<List<Cell>>();

		/// <summary>
		/// One entry per non-empty color; each holds that color's clue Numbers grouped per row
		/// (left) or per column (up).
		/// </summary>
		[HideInInspector]
		private List<ColorNumbers> colorsNumbersLeft = new List<ColorNumbers>();

		[HideInInspector]
		private List<ColorNumbers> colorsNumbersUp = new List<ColorNumbers>();

		/// <summary>
		/// Flat list of every clue Number created for both sides, in creation order.
		/// </summary>
		[HideInInspector]
		private List<Number> numbers = new List<Number>();


		/// <summary>
		/// Built first in LoadLevel as every distinct color including the blank one, then replaced
		/// in CreateColorButttons by the non-empty colors in row-major first-seen order.
		/// </summary>
		[HideInInspector]
		private List<Color> currentColors = new List<Color>();

		/// <summary>
		/// Cells of the stroke in order from the anchor outward; replaced by a new list rather than
		/// cleared on reset.
		/// </summary>
		[HideInInspector]
		private List<Cell> cellsMustPainted = new List<Cell>();

		/// <summary>
		/// Guards Update so a second mouse release cannot start another DrawingStack while one is
		/// still running.
		/// </summary>
		[HideInInspector]
		private bool drawingCoroutineActive;


		/// <summary>
		/// Running count of correctly filled cells for the level; multiples of 50 and 125 trigger
		/// bonuses.
		/// </summary>
		[SerializeField]
		private int cellsDone;

		/// <summary>
		/// Count of correct cells since the last mistake or combo message; AddMistake and the combo
		/// message both reset it to 0.
		/// </summary>
		[SerializeField]
		private int cellCombo;


		/// <summary>
		/// Currency collected during the level; its property setter also rewrites the on-screen
		/// text.
		/// </summary>
		[SerializeField]
		private int currencyOnLevel;

		[SerializeField]
		private TextMeshProUGUI currencyOnLevelText;

		/// <summary>
		/// Value added to CurrencyOnLevel by each bonus.
		/// </summary>
		[SerializeField]
		private int currencyAmount;


		/// <summary>
		/// While true, the next stroke start is spent on a hint instead of painting.
		/// </summary>
		[SerializeField]
		private bool useHint;

		[HideInInspector]
		private Hint currentHint;

		[SerializeField]
		private List<Hint> hints;


		/// <summary>
		/// Number of mistakes made so far; it indexes the next Mistake indicator and decides the
		/// star count at the end.
		/// </summary>
		[SerializeField]
		private int mistakesCount;

		[SerializeField]
		private List<Mistake> mistakes;


		/// <summary>
		/// True while EnableBackground has hidden the grid; Update then restores it on the next
		/// press.
		/// </summary>
		[SerializeField]
		private bool showBackground;

		/// <summary>
		/// Set by FinishLevel so PassLevel cannot run on a level that is already finishing.
		/// </summary>
		[SerializeField]
		private bool isFinish;


		/// <summary>
		/// Set in Awake; other code reaches the controller through this rather than a scene
		/// reference.
		/// </summary>
		public static GameplayController Instance {
			get {
				return instance;
			}
			set {
				instance = value;
			}
		}


		public GameObject GridMainObject {
			get {
				return gridMainObject;
			}
			set {
				gridMainObject = value;
			}
		}


		public GameObject GuiPanelObject {
			get {
				return guiPanelObject;
			}
			set {
				guiPanelObject = value;
			}
		}


		public GameObject WindowsObject {
			get {
				return windowsObject;
			}
			set {
				windowsObject = value;
			}
		}


		public GameObject ExtraTextObject {
			get {
				return extraTextObject;
			}
			set {
				extraTextObject = value;
			}
		}


		private RectTransform BlackPanel {
			get {
				return blackPanel;
			}
			set {
				blackPanel = value;
			}
		}


		public GameObject CellPrefab {
			get {
				return cellPrefab;
			}
			set {
				cellPrefab = value;
			}
		}


		public GameObject CellParent {
			get {
				return cellParent;
			}
			set {
				cellParent = value;
			}
		}


		public GameObject NumberPrefab {
			get {
				return numberPrefab;
			}
			set {
				numberPrefab = value;
			}
		}


		public GameObject NumberParentLeft {
			get {
				return numberParentLeft;
			}
			set {
				numberParentLeft = value;
			}
		}


		public GameObject NumberParentUp {
			get {
				return numberParentUp;
			}
			set {
				numberParentUp = value;
			}
		}


		public GameObject LeftUpAngleBorderPrefab {
			get {
				return leftUpAngleBorderPrefab;
			}
			set {
				leftUpAngleBorderPrefab = value;
			}
		}


		public GameObject LeftDownAngleBorderPrefab {
			get {
				return leftDownAngleBorderPrefab;
			}
			set {
				leftDownAngleBorderPrefab = value;
			}
		}


		public GameObject RightUpAngleBorderPrefab {
			get {
				return rightUpAngleBorderPrefab;
			}
			set {
				rightUpAngleBorderPrefab = value;
			}
		}


		public GameObject RightDownAngleBorderPrefab {
			get {
				return rightDownAngleBorderPrefab;
			}
			set {
				rightDownAngleBorderPrefab = value;
			}
		}


		public GameObject LeftBorderPrefab {
			get {
				return leftBorderPrefab;
			}
			set {
				leftBorderPrefab = value;
			}
		}


		public GameObject RightBorderPrefab {
			get {
				return rightBorderPrefab;
			}
			set {
				rightBorderPrefab = value;
			}
		}


		public GameObject UpBorderPrefab {
			get {
				return upBorderPrefab;
			}
			set {
				upBorderPrefab = value;
			}
		}


		public GameObject DownBorderPrefab {
			get {
				return downBorderPrefab;
			}
			set {
				downBorderPrefab = value;
			}
		}


		public GameObject BordersParent {
			get {
				return bordersParent;
			}
			set {
				bordersParent = value;
			}
		}


		public GameObject NumbersPanelUpPrefab {
			get {
				return numbersPanelUpPrefab;
			}
			set {
				numbersPanelUpPrefab = value;
			}
		}


		public GameObject NumbersPanelLeftPrefab {
			get {
				return numbersPanelLeftPrefab;
			}
			set {
				numbersPanelLeftPrefab = value;
			}
		}


		public GameObject NumbersPanelsParent {
			get {
				return numbersPanelsParent;
			}
			set {
				numbersPanelsParent = value;
			}
		}


		public List<GameObject> SelectUpPanels {
			get {
				return selectUpPanels;
			}
			set {
				selectUpPanels = value;
			}
		}


		public List<GameObject> SelectLeftPanels {
			get {
				return selectLeftPanels;
			}
			set {
				selectLeftPanels = value;
			}
		}


		public Vector2 CellSize {
			get {
				return cellSize;
			}
			set {
				cellSize = value;
			}
		}


		public Vector2 BorderSize {
			get {
				return borderSize;
			}
			set {
				borderSize = value;
			}
		}


		public Vector2 StartPosition {
			get {
				return startPosition;
			}
			set {
				startPosition = value;
			}
		}


		public Vector2 StartNumbersUpPanelPosition {
			get {
				return startNumbersUpPanelPosition;
			}
			set {
				startNumbersUpPanelPosition = value;
			}
		}


		public Vector2 NumbersUpPanelStep {
			get {
				return numbersUpPanelStep;
			}
			set {
				numbersUpPanelStep = value;
			}
		}


		public Vector3 OffsetLeftUpPanelPosition {
			get {
				return offsetLeftUpPanelPosition;
			}
			set {
				offsetLeftUpPanelPosition = value;
			}
		}


		public Vector3 OffsetRightUpPanelPosition {
			get {
				return offsetRightUpPanelPosition;
			}
			set {
				offsetRightUpPanelPosition = value;
			}
		}


		public Vector3 OffsetMidUpPanelPosition {
			get {
				return offsetMidUpPanelPosition;
			}
			set {
				offsetMidUpPanelPosition = value;
			}
		}


		public Vector2 StartNumbersLeftPanelPosition {
			get {
				return startNumbersLeftPanelPosition;
			}
			set {
				startNumbersLeftPanelPosition = value;
			}
		}


		public Vector2 NumbersLeftPanelStep {
			get {
				return numbersLeftPanelStep;
			}
			set {
				numbersLeftPanelStep = value;
			}
		}


		public GameObject ModeChangerObject {
			get {
				return modeChangerObject;
			}
			set {
				modeChangerObject = value;
			}
		}


		public GameObject BonusObjectPrefab {
			get {
				return bonusObjectPrefab;
			}
			set {
				bonusObjectPrefab = value;
			}
		}


		public GameObject BonusObjectParent {
			get {
				return bonusObjectParent;
			}
			set {
				bonusObjectParent = value;
			}
		}


		public GameObject AnimationTextObjectPrefab {
			get {
				return animationTextObjectPrefab;
			}
			set {
				animationTextObjectPrefab = value;
			}
		}


		public GameObject AnimationTextObjectParent {
			get {
				return animationTextObjectParent;
			}
			set {
				animationTextObjectParent = value;
			}
		}


		public GameObject LevelCompleteWindow {
			get {
				return levelCompleteWindow;
			}
			set {
				levelCompleteWindow = value;
			}
		}


		public GameObject GameoverWindowObject {
			get {
				return gameoverWindowObject;
			}
			set {
				gameoverWindowObject = value;
			}
		}


		public GameObject DarkGridBack {
			get {
				return darkGridBack;
			}
			set {
				darkGridBack = value;
			}
		}


		public Vector3 FinishPosition {
			get {
				return finishPosition;
			}
			set {
				finishPosition = value;
			}
		}


		public Vector3 FinishSize {
			get {
				return finishSize;
			}
			set {
				finishSize = value;
			}
		}


		public Finish Finish {
			get {
				return finis;
			}
			set {
				finis = value;
			}
		}


		public List<List<Cell>> Cells {
			get {
				return cells;
			}
			set {
				cells = value;
			}
		}


		public List<ColorButton> ColorButtons {
			get {
				return colorButtons;
			}
			set {
				colorButtons = value;
			}
		}


		public List<ColorNumbers> ColorsNumbersLeft {
			get {
				return colorsNumbersLeft;
			}
			set {
				colorsNumbersLeft = value;
			}
		}


		public List<ColorNumbers> ColorsNumbersUp {
			get {
				return colorsNumbersUp;
			}
			set {
				colorsNumbersUp = value;
			}
		}


		public List<Number> Numbers {
			get {
				return numbers;
			}
			set {
				numbers = value;
			}
		}


		public List<Sprite> CellTextures {
			get {
				return cellTextures;
			}
			set {
				cellTextures = value;
			}
		}


		public int LinesCount {
			get {
				return linesCount;
			}
			set {
				linesCount = value;
			}
		}


		public int ColomnsCount {
			get {
				return colomnsCount;
			}
			set {
				colomnsCount = value;
			}
		}


		public bool Drawing {
			get {
				return drawing;
			}
			set {
				drawing = value;
			}
		}


		public List<Color> CurrentColors {
			get {
				return currentColors;
			}
			set {
				currentColors = value;
			}
		}


		public Color NormalColor {
			get {
				return normalColor;
			}
			set {
				normalColor = value;
			}
		}


		public Color CurrentColor {
			get {
				return currentColor;
			}
			set {
				currentColor = value;
			}
		}


		public Vector2 CurrentIndex {
			get {
				return currentIndex;
			}
			set {
				currentIndex = value;
			}
		}


		public Vector2 LastSelectIndex {
			get {
				return lastSelectIndex;
			}
			set {
				lastSelectIndex = value;
			}
		}


		public DrawingType CurrentDrawingType {
			get {
				return currentDrawingType;
			}
			// The assigned value is overridden to Cross while CrossMode is on, so resetting to
			// None after a stroke keeps cross mode in effect; EnableCrossMode clears CrossMode
			// first for that reason.
			set {
				currentDrawingType = value;

				if(CrossMode) {
					currentDrawingType = DrawingType.Cross;
				}
			}
		}


		public bool CrossMode {
			get {
				return crossMode;
			}
			set {
				crossMode = value;
			}
		}


		public List<Cell> CellsMustPainted {
			get {
				return cellsMustPainted;
			}
			set {
				cellsMustPainted = value;
			}
		}


		public bool DrawingCoroutineActive {
			get {
				return drawingCoroutineActive;
			}
			set {
				drawingCoroutineActive = value;
			}
		}


		public int CellsDone {
			get {
				return cellsDone;
			}
			set {
				cellsDone = value;
			}
		}


		public int CellCombo {
			get {
				return cellCombo;
			}
			set {
				cellCombo = value;
			}
		}


		public int CurrencyOnLevel {
			get {
				return currencyOnLevel;
			}
			set {
				currencyOnLevel = value;
				// The label text must be assigned before any write, since every assignment updates
				// it.
				CurrencyOnLevelText.text = "<sprite=\"Gem Icon\" index=0>" + currencyOnLevel.ToString();
			}
		}


		public TextMeshProUGUI CurrencyOnLevelText {
			get {
				return currencyOnLevelText;
			}
			set {
				currencyOnLevelText = value;
			}
		}


		public int CurrencyAmount {
			get {
				return currencyAmount;
			}
			set {
				currencyAmount = value;
			}
		}


		public bool UseHint {
			get {
				return useHint;
			}
			set {
				useHint = value;
			}
		}


		public Hint CurrentHint {
			get {
				return currentHint;
			}
			set {
				currentHint = value;
			}
		}


		public List<Hint> Hints {
			get {
				return hints;
			}
			set {
				hints = value;
			}
		}


		public int MistakesCount {
			get {
				return mistakesCount;
			}
			set {
				mistakesCount = value;
			}
		}


		public List<Mistake> Mistakes {
			get {
				return mistakes;
			}
			set {
				mistakes = value;
			}
		}


		public bool ShowBackground {
			get {
				return showBackground;
			}
			set {
				showBackground = value;
			}
		}


		public bool IsFinish {
			get {
				return isFinish;
			}
			set {
				isFinish = value;
			}
		}


		/// <summary>
		/// Assigning here, before any Start runs, lets other objects use Instance in their own
		/// Start.
		/// </summary>
		private void Awake () {
			Instance = this;
		}


		/// <summary>
		/// Loads and builds the whole level at scene start, then initializes the dialogs without
		/// the flag set.
		/// </summary>
		private void Start () {
			// Unity's Color is not clamped here, so this compares equal only to colors built the
			// same way, as LoadLevel does with alpha 255.
			NormalColor = new Color(255, 255, 255, 255);

			LoadLevel();
			DialogsController.Instance.Initialize(false);
		}


		/// <summary>
		/// Polls mouse input every frame to commit or cancel a stroke, cancel a pending hint and
		/// close the background view.
		/// </summary>
		private void Update () {
			if(Drawing) {
				// Releasing either button ends the stroke; the early return skips the hint and
				// background checks for that frame.
				if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
					if(!DrawingCoroutineActive) {
						StartCoroutine(DrawingStack());
					}

					return;
				} else {
					// Pressing the other button mid-stroke cancels it: right cancels a paint
					// stroke, left cancels a cross stroke, and in cross mode only right cancels.
					if(!CrossMode) {
						if(CurrentDrawingType == DrawingType.Paint) {
							if(Input.GetMouseButtonDown(1)) {
								CancelDrawing();
							}
						} else if(CurrentDrawingType == DrawingType.Cross) {
							if(Input.GetMouseButtonDown(0)) {
								CancelDrawing();
							}
						}
					} else {
						if(Input.GetMouseButtonDown(1)) {
							CancelDrawing();
						}
					}
				}
			}

			// Any press while a hint is armed cancels it, except while the tutorial runs, where
			// the hint must be used.
			if(UseHint && !TutorialController.Instance.TutorialIsActive()) {
				if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
					CurrentHint.Cancel();
					return;
				}
			}

			// Left press or right release returns from the background view to the grid.
			if(ShowBackground) {
				if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(1)) {
					EnableBackground(false);
				}
			}
		}


		/// <summary>
		/// Reads the level for the player's current world and level and hands its colors to
		/// BuildLevel. It first tries "World N/0L.lvl" under the project data folder, then "World
		/// N/L.lvl", and finally the bundled text resource "Levels/World N/L". For world 2, level 7
		/// it checks ".../World 2/07.lvl", then ".../World 2/7.lvl", then resource "Levels/World
		/// 2/7". The text is turned into ASCII bytes and parsed as JSON into DataGridSave.
		/// </summary>
		public void LoadLevel () {
			DataGridSave loadData = new DataGridSave();

			DataContractJsonSerializer serializerLoad = new DataContractJsonSerializer(typeof(DataGridSave));

			if(File.Exists(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/0" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl")) {
				using(MemoryStream streamLoad = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/0" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl")))) {
					loadData = (DataGridSave)serializerLoad.ReadObject(streamLoad);
				}
			} else if(File.Exists(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl")) {
				using(MemoryStream streamLoad = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl")))) {
					loadData = (DataGridSave)serializerLoad.ReadObject(streamLoad);
				}
			} else {
				// Reached only when neither file exists; the resource must exist, since the loaded
				// asset is used without a check.
				using(MemoryStream streamLoad = new MemoryStream(Encoding.ASCII.GetBytes(Resources.Load<TextAsset>("Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld + "/" + PlayerController.Instance.CurrentPlayerData.CurrentLevel).ToString()))) {
					loadData = (DataGridSave)serializerLoad.ReadObject(streamLoad);
				}
			}

			// The loaded grid must hold at least lineCount rows of columnCount colors each, since
			// the loop below reads every one.
			LinesCount = loadData.lineCount;
			ColomnsCount = loadData.columnCount;

			List<List<Color>> colors = new List<List<Color>>();

			for(int i =0; i < LinesCount; i++) {
				List<Color> lines = new List<Color>();
				for(int j = 0; j < ColomnsCount; j++) {
					// Alpha is fixed at 255 to match NormalColor, so a loaded blank cell compares
					// equal to it.
					Color color = new Color(loadData.cellsColors[i][j].r, loadData.cellsColors[i][j].g, loadData.cellsColors[i][j].b, 255);

					lines.Add(color);

					// Collects each distinct color once, including the blank one; every cell
					// receives this list in Initialize.
					if(!CurrentColors.Contains(color)) {
						CurrentColors.Add(color);
					}
				}

				colors.Add(lines);
			}


			BuildLevel(colors);
		}


		/// <summary>
		/// Picks a grid scale, position and finish pose from the grid size, then sizes the black
		/// backing panel and derives startPosition. A size without a case keeps scale 1, position
		/// zero and the previous finish values. For a 10x15 grid it uses scale 0.95 and position
		/// (-5, -100).
		/// </summary>
		public void CalculateSettings () {
			float tempScale = 1;

			Vector3 tempPosition = new Vector3(0, 0, 0);

			// The key is rows then columns, so "15x10" means 15 rows and 10 columns.
			switch(LinesCount.ToString() + "x" + ColomnsCount) {
				case "10x10":
					tempScale = 0.95f;
					tempPosition = new Vector3(0, -105);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.2f, 0.2f, 0.2f);

					break;

				case "10x15":
					tempScale = 0.95f;
					tempPosition = new Vector3(-5, -100);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.2f, 0.2f, 0.2f);

					break;

				case "10x20":
					tempScale = 0.8f;
					tempPosition = new Vector3(-50, -100);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.16f, 0.16f, 0.16f);

					break;

				case "15x10":
					tempScale = 0.72f;
					tempPosition = new Vector3(0, -75);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.13f, 0.13f, 0.13f);

					break;

				case "15x15":
					tempScale = 0.72f;
					tempPosition = new Vector3(0, -75);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.13f, 0.13f, 0.13f);

					break;

				case "15x20":
					tempScale = 0.72f;
					tempPosition = new Vector3(-50, -75);

					FinishPosition = new Vector3(0, 165, 0);
					FinishSize = new Vector3(0.13f, 0.13f, 0.13f);

					break;
			}

			// BuildLevel divides block gaps by this scale, so it must be set before any cell is
			// placed.
			GridMainObject.transform.localScale = new Vector3(tempScale, tempScale, tempScale);
			GridMainObject.transform.localPosition = tempPosition;


			BlackPanel.gameObject.SetActive(true);
			// Width is 50 per column plus one CellsOffset for each five-column block plus one
			// more. With 10 columns that is 500 + 3 × CellsOffset; integer division means 12
			// columns count as 2 blocks.
			BlackPanel.sizeDelta = new Vector2(((ColomnsCount * 5) * 10) + (ColomnsCount / 5 + 1) * Constants.CellsOffset, ((LinesCount * 5) * 10) + (LinesCount / 5 + 1) * Constants.CellsOffset);
			// Half the size in x and minus half in y places the panel's center so its top-left
			// corner sits at its anchor.
			BlackPanel.anchoredPosition = new Vector3((BlackPanel.sizeDelta.x / 2f), -1 * (BlackPanel.sizeDelta.y / 2f));

			// Puts the first cell center half a cell in from the grid's top-left corner. It reads
			// the grid's size before BuildLevel resizes it at its end.
			startPosition = new Vector2(-1 * ((GridMainObject.GetComponent<RectTransform>().sizeDelta.x / 2) - CellSize.x / 2), GridMainObject.GetComponent<RectTransform>().sizeDelta.y / 2 - CellSize.y / 2);
		}


		/// <summary>
		/// Creates every cell row by row, then the clues, header panels, borders and color buttons,
		/// which all read Cells and so must come after. At the end the grid rect is resized to the
		/// cells.
		/// </summary>
		public void BuildLevel (List<List<Color>> colors) {
			CalculateSettings();

			Vector2 currentPosition = startPosition;

			// iU and jU step with i and j and serve only to spot the start of each five-cell
			// block.
			for(int i = 0, iU = 0; i < LinesCount; i++, iU++) {
				List<Cell> line = new List<Cell>();

				// At rows 0, 5, 10 and so on the row cursor moves down by one block gap; these
				// shifts accumulate, so row 5 sits two gaps below startPosition.
				if(iU % 5 == 0) {
					currentPosition = new Vector2(currentPosition.x, currentPosition.y - Constants.CellsOffset / GridMainObject.transform.localScale.y);
				}

				for(int j = 0, jU = 0; j < ColomnsCount; j++, jU++) {
					// At columns 0, 5 and 10 the cursor moves right by a gap. Dividing by the grid
					// scale keeps the gap the same size on screen: at scale 0.95 each gap is
					// CellsOffset / 0.95 local units.
					if(jU % 5 == 0) {
						currentPosition = new Vector2(currentPosition.x + Constants.CellsOffset / GridMainObject.transform.localScale.x, currentPosition.y);
					}

					// The final position is the cursor plus j cells across and i cells down, less
					// one unit on each axis.
					line.Add(CreateCell(new Vector2(currentPosition.x + CellSize.x * j - 1, currentPosition.y - CellSize.y * i - 1), i, j, colors[i][j]));
				}

				// Only x goes back to the start each row; y keeps the block shifts made so far.
				currentPosition = new Vector2(startPosition.x, currentPosition.y);

				Cells.Add(line);
			}

			// Clues must exist before panels and borders, and CreateColorButttons must replace
			// CurrentColors after the cells have used the full list.
			CreateNumbers();
			CreateNumbersPanels();

			CreateBorder();

			CreateColorButttons();

			// 50 units per cell plus 5 × (rows % 5) on both axes; a 10x15 grid becomes 750 by 500,
			// with no extra since 10 % 5 is 0.
			GridMainObject.GetComponent<RectTransform>().sizeDelta = new Vector2((ColomnsCount * 50) + 5 * (LinesCount % 5), (LinesCount * 50) + 5 * (LinesCount % 5));
		}


		/// <summary>
		/// Spawns one cell under cellParent at the given local position, scaled to CellSize. It
		/// records its (row, column), shows it blank with the selected texture, and stores the
		/// target color it must end with.
		/// </summary>
		public Cell CreateCell (Vector2 value, int i, int j, Color color) {
			GameObject tempCell = Instantiate(cellPrefab);

			tempCell.transform.SetParent(cellParent.transform);


			tempCell.transform.localPosition = value;
			tempCell.transform.localScale = new Vector3(CellSize.x, CellSize.y, 1);


			Cell cell = tempCell.gameObject.GetComponent<Cell>();
			cell.Index = new Vector2(i, j);
			// Every cell starts blank; MyColor below is the color the player must reach, not what
			// is shown.
			cell.ColorImage.color = NormalColor;
			cell.ColorImage.sprite = CellTextures[Options.Instance.TextureSelect];

			cell.MyColor = color;


			// Receives the LoadLevel color list, which at this point still includes the blank
			// color.
			cell.Initialize(CurrentColors);


			return cell;
		}


		/// <summary>
		/// Rebuilds CurrentColors as the non-empty colors in row-major first-seen order and binds
		/// button i to color i. It then selects the first button. A level whose cells are all blank
		/// leaves no color to bind, yet button 0 is still enabled.
		/// </summary>
		public void CreateColorButttons () {
			CurrentColors = new List<Color>();

			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					if(Cells[i][j].MyColor != NormalColor && !CurrentColors.Contains(Cells[i][j].MyColor)) {
						CurrentColors.Add(Cells[i][j].MyColor);
					}
				}
			}

			// Buttons past the color count stay untouched, and SwapColor only scans up to the
			// color count.
			for(int i = 0; i < CurrentColors.Count; i++) {
				ColorButtons[i].ActivateColor();
				ColorButtons[i].MyColor = CurrentColors[i];
			}

			// EnableColor on the first button starts play on the first color found.
			ColorButtons[0].EnableColor();
		}


		/// <summary>
		/// Builds the column clues first, then the row clues; both append to the shared Numbers
		/// list.
		/// </summary>
		public void CreateNumbers () {
			CreateColorNumbersUp();
			CreateColorNumbersLeft();
		}


		/// <summary>
		/// Builds the column clues. For each non-empty color it scans every column top to bottom
		/// and turns each run of that color into one Number. A Number holds the run length and the
		/// run's cells. With a column whose rows read R R W R, color R gives clues 2 and 1, holding
		/// two cells and one cell.
		/// </summary>
		public void CreateColorNumbersUp () {
			List<Color> colorsNumber = new List<Color>();

			// Colors are gathered column by column here, so their order can differ from the
			// row-major order used for the left clues and buttons.
			for(int i = 0; i < ColomnsCount; i++) {
				for(int j = 0; j < LinesCount; j++) {
					if(Cells[j][i].MyColor != NormalColor && !colorsNumber.Contains(Cells[j][i].MyColor)) {
						colorsNumber.Add(Cells[j][i].MyColor);
					}
				}
			}


			// A fresh list replaces the old groups; Numbers itself is not cleared here.
			ColorsNumbersUp = new List<ColorNumbers>();


			// Unity's Destroy takes effect at the end of the frame, so the old children still
			// exist while the new ones are added.
			foreach(Transform child in numberParentUp.transform) {
				Destroy(child.gameObject);
			}


			// Each color gets its own empty parent named after the color, so all its clues can be
			// handled as one group.
			for(int i = 0; i < colorsNumber.Count; i++) {
				GameObject colorNumbersParent = new GameObject();
				colorNumbersParent.transform.SetParent(numberParentUp.transform);
				colorNumbersParent.transform.localScale = new Vector3(1, 1, 1);
				colorNumbersParent.transform.localPosition = new Vector3(0, 0, 0);
				colorNumbersParent.name = colorsNumber[i].ToString();


				List<List<Number>> numbersByLine = new List<List<Number>>();

				// j is the column here and k the row, so Cells[k][j] walks down column j.
				for(int j = 0; j < ColomnsCount; j++) {
					List<Number> lineNumbers = new List<Number>();
					List<Cell> cellTemp = new List<Cell>();

					int runLength = 0;


					for(int k = 0; k < LinesCount; k++) {
						if(Cells[k][j].MyColor == colorsNumber[i]) {
							runLength++;
							cellTemp.Add(cells[k][j]);
						} else {
							// A cell of another color closes the open run; cellTemp is then
							// replaced, not cleared, so each Number keeps its own list.
							if(runLength > 0) {
								GameObject tempNumber = Instantiate(numberPrefab);
								tempNumber.transform.SetParent(colorNumbersParent.transform);
								tempNumber.transform.localScale = new Vector3(1, 1, 1);
								tempNumber.GetComponent<Number>().MyValue = runLength.ToString();
								tempNumber.GetComponent<Number>().MyColor = colorsNumber[i];
								tempNumber.GetComponent<Number>().Cells = cellTemp;
								tempNumber.GetComponent<Number>().ResetNumber();
								Numbers.Add(tempNumber.GetComponent<Number>());

								lineNumbers.Add(tempNumber.GetComponent<Number>());

								runLength = 0;
								cellTemp = new List<Cell>();
							}
						}
					}

					// Closes a run that reaches the bottom row, which the loop above never closes.
					if(runLength > 0) {
						GameObject tempNumber = Instantiate(numberPrefab);
						tempNumber.transform.SetParent(colorNumbersParent.transform);
						tempNumber.transform.localScale = new Vector3(1, 1, 1);
						tempNumber.GetComponent<Number>().MyValue = runLength.ToString();
						tempNumber.GetComponent<Number>().MyColor = colorsNumber[i];
						tempNumber.GetComponent<Number>().Cells = cellTemp;
						tempNumber.GetComponent<Number>().ResetNumber();
						Numbers.Add(tempNumber.GetComponent<Number>());

						lineNumbers.Add(tempNumber.GetComponent<Number>());

						runLength = 0;
						cellTemp = new List<Cell>();
					}


					// Stacks the clues above the column. The first run gets the highest slot and
					// the last sits just above the grid: with two clues, the first is placed 35
					// higher than the second.
					for(int k = lineNumbers.Count - 1, k1 = 0; k >= 0; k--, k1++) {
						lineNumbers[k1].gameObject.transform.localPosition = new Vector3(Cells[0][j].transform.localPosition.x + 1, startPosition.y + (cellSize.y + 35 * k));
					}

					numbersByLine.Add(lineNumbers);
				}

				ColorsNumbersUp.Add(new ColorNumbers(colorsNumber[i], numbersByLine));
			}
		}


		/// <summary>
		/// Mirrors CreateColorNumbersUp for rows. It scans each row left to right and places the
		/// clues to the left of the grid, with the first run farthest left.
		/// </summary>
		public void CreateColorNumbersLeft () {
			List<Color> colorsNumber = new List<Color>();

			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					if(Cells[i][j].MyColor != NormalColor && !colorsNumber.Contains(Cells[i][j].MyColor)) {
						colorsNumber.Add(Cells[i][j].MyColor);
					}
				}
			}


			ColorsNumbersLeft = new List<ColorNumbers>();


			foreach(Transform child in numberParentLeft.transform) {
				Destroy(child.gameObject);
			}


			for(int i = 0; i < colorsNumber.Count; i++) {
				GameObject colorNumbersParent = new GameObject();
				colorNumbersParent.transform.SetParent(numberParentLeft.transform);
				colorNumbersParent.transform.localScale = new Vector3(1, 1, 1);
				colorNumbersParent.transform.localPosition = new Vector3(0, 0, 0);
				colorNumbersParent.name = colorsNumber[i].ToString();


				List<List<Number>> numbersByLine = new List<List<Number>>();

				// Grows by CellsOffset at rows 0, 5 and 10, so row 7 is moved down by two offsets,
				// in step with the block gaps between rows.
				float offsetReduction = 0;

				for(int j = 0; j < LinesCount; j++) {
					if(j % 5 == 0) {
						offsetReduction += Constants.CellsOffset;
					}


					List<Number> lineNumbers = new List<Number>();
					List<Cell> cellTemp = new List<Cell>();

					int runLength = 0;


					for(int k = 0; k < ColomnsCount; k++) {
						if(Cells[j][k].MyColor == colorsNumber[i]) {
							runLength++;
							cellTemp.Add(cells[j][k]);
						} else {
							if(runLength > 0) {
								GameObject tempNumber = Instantiate(numberPrefab);
								tempNumber.transform.SetParent(colorNumbersParent.transform);
								tempNumber.transform.localScale = new Vector3(1, 1, 1);
								tempNumber.GetComponent<Number>().MyValue = runLength.ToString();
								tempNumber.GetComponent<Number>().MyColor = colorsNumber[i];
								tempNumber.GetComponent<Number>().Cells = cellTemp;
								tempNumber.GetComponent<Number>().ResetNumber();
								Numbers.Add(tempNumber.GetComponent<Number>());

								lineNumbers.Add(tempNumber.GetComponent<Number>());

								runLength = 0;
								cellTemp = new List<Cell>();
							}
						}
					}

					if(runLength > 0) {
						GameObject tempNumber = Instantiate(numberPrefab);
						tempNumber.transform.SetParent(colorNumbersParent.transform);
						tempNumber.transform.localScale = new Vector3(1, 1, 1);
						tempNumber.GetComponent<Number>().MyValue = runLength.ToString();
						tempNumber.GetComponent<Number>().MyColor = colorsNumber[i];
						tempNumber.GetComponent<Number>().Cells = cellTemp;
						tempNumber.GetComponent<Number>().ResetNumber();
						Numbers.Add(tempNumber.GetComponent<Number>());

						lineNumbers.Add(tempNumber.GetComponent<Number>());

						runLength = 0;
						cellTemp = new List<Cell>();
					}


					// Row j's clues share its height. The first run sits at startPosition.x −
					// cellSize.x − 35 × (count − 1) and the last at startPosition.x − cellSize.x.
					for(int k = lineNumbers.Count - 1, k1 = 0; k >= 0; k--, k1++) {
						lineNumbers[k1].gameObject.transform.localPosition = new Vector3(startPosition.x - (cellSize.x + 35 * k), startPosition.y - cellSize.y * j - offsetReduction);
					}

					numbersByLine.Add(lineNumbers);
				}

				ColorsNumbersLeft.Add(new ColorNumbers(colorsNumber[i], numbersByLine));
			}
		}


		/// <summary>
		/// Builds the column header panels, then the row ones; both feed the selection highlight
		/// lists used by SelectLines.
		/// </summary>
		public void CreateNumbersPanels () {
			CreateNumbersPanelsUp();
			CreateNumberPanelsLeft();
		}


		/// <summary>
		/// Places one header panel per five columns, using integer division, so 12 columns get two
		/// panels. The first and last panels are 2 units wider and aligned from the corner cells
		/// with their own offsets. Middle panels are aligned from the first cell of their block.
		/// </summary>
		public void CreateNumbersPanelsUp () {
			for(int i = 0; i < ColomnsCount / 5; i++) {
				GameObject tempPanel = Instantiate(NumbersPanelUpPrefab);

				NumbersPanel panel = tempPanel.GetComponent<NumbersPanel>();

				tempPanel.transform.SetParent(NumbersPanelsParent.transform);

				tempPanel.transform.localScale = new Vector3(1, 1, 1);

				// With a single block only this first-panel case runs, so that panel is aligned
				// from the left corner.
				if(i == 0) {
					panel.RectTransform.sizeDelta += Vector2.right * 2;
					tempPanel.transform.localPosition = new Vector3((Cells[0][0].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2 - BorderSize.y / 2), CellSize.y * 2 - BorderSize.x / 2, 0)).x, StartNumbersUpPanelPosition.y, 0) + OffsetLeftUpPanelPosition;
				} else {
					if(i == ColomnsCount / 5 - 1) {
						panel.RectTransform.sizeDelta += Vector2.right * 2;
						tempPanel.transform.localPosition = new Vector3((Cells[0][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, CellSize.y * 2 - BorderSize.x / 2, 0)).x, StartNumbersUpPanelPosition.y, 0) + OffsetRightUpPanelPosition;
					} else {
						// Middle panel i takes its x from cell (0, i × 5) shifted right by two
						// cells; only x is used, and y always comes from
						// StartNumbersUpPanelPosition.
						tempPanel.transform.localPosition = new Vector3((Cells[0][i * 5].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2), -1 * (CellSize.x / 2 + BorderSize.x / 2 + 0.5f), 0)).x, StartNumbersUpPanelPosition.y, 0) + OffsetMidUpPanelPosition;
					}
				}


				// Appends in panel order, so column c maps to the c-th select object only if each
				// panel holds its five in left-to-right order.
				for(int j = 0; j < panel.SelectPanels.Count; j++) {
					SelectUpPanels.Add(panel.SelectPanels[j]);
				}
			}
		}


		/// <summary>
		/// One row panel per five rows, stepped evenly from the start position; their select
		/// objects feed SelectLeftPanels in order.
		/// </summary>
		public void CreateNumberPanelsLeft () {
			for(int i = 0; i < LinesCount / 5; i++) {
				GameObject tempPanel = Instantiate(NumbersPanelLeftPrefab);
				tempPanel.transform.SetParent(NumbersPanelsParent.transform);
				tempPanel.transform.localScale = new Vector3(1, 1, 1);
				tempPanel.transform.localPosition = StartNumbersLeftPanelPosition + NumbersLeftPanelStep * i;

				NumbersPanel panel = tempPanel.GetComponent<NumbersPanel>();

				for(int j = 0; j < panel.SelectPanels.Count; j++) {
					SelectLeftPanels.Add(panel.SelectPanels[j]);
				}
			}
		}


		/// <summary>
		/// Frames the grid with corner pieces and, between the outer blocks, edge pieces. Corners
		/// are offset from the four corner cells by two cells less half the border thickness. The
		/// grid needs at least one row and one column, as the corner cells are indexed directly.
		/// </summary>
		private void CreateBorder () {
			Vector3 leftUp = Cells[0][0].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2 - BorderSize.y / 2), CellSize.y * 2 - BorderSize.x / 2, 0);
			Vector3 leftDown = Cells[LinesCount - 1][0].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2 - BorderSize.y / 2), -1 * (CellSize.y * 2 - BorderSize.x / 2), 0);
			Vector3 rightUp = Cells[0][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, CellSize.y * 2 - BorderSize.x / 2, 0);
			Vector3 rightDown = Cells[LinesCount - 1][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, -1 * (CellSize.y * 2 - BorderSize.x / 2), 0);


			GameObject tempLUAngle = Instantiate(leftUpAngleBorderPrefab);
			tempLUAngle.transform.SetParent(BordersParent.transform);
			tempLUAngle.transform.localScale = new Vector3(1, 1, 1);
			tempLUAngle.transform.localPosition = leftUp;


			GameObject tempLDAngle = Instantiate(leftDownAngleBorderPrefab);
			tempLDAngle.transform.SetParent(BordersParent.transform);
			tempLDAngle.transform.localScale = new Vector3(1, 1, 1);
			tempLDAngle.transform.localPosition = leftDown;


			GameObject tempRUAngle = Instantiate(rightUpAngleBorderPrefab);
			tempRUAngle.transform.SetParent(BordersParent.transform);
			tempRUAngle.transform.localScale = new Vector3(1, 1, 1);
			tempRUAngle.transform.localPosition = rightUp;


			GameObject tempRDAngle = Instantiate(rightDownAngleBorderPrefab);
			tempRDAngle.transform.SetParent(BordersParent.transform);
			tempRDAngle.transform.localScale = new Vector3(1, 1, 1);
			tempRDAngle.transform.localPosition = rightDown;


			// Edge pieces go only at inner five-row blocks: 15 rows form 3 blocks and get one left
			// and one right piece at row 5, while 10 rows form 2 blocks and get none.
			if(LinesCount / 5 > 2) {
				for(int i = 1; i < LinesCount / 5 - 1; i++) {
					Vector3 left = Cells[i * 5][0].gameObject.transform.localPosition - new Vector3(CellSize.x / 2 + BorderSize.x / 2 + 0.5f, CellSize.y * 2, 0);
					Vector3 right = Cells[i * 5][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x / 2 + BorderSize.x / 2 + 0.5f), CellSize.y * 2, 0);

					GameObject tempLBorder = Instantiate(leftBorderPrefab);
					tempLBorder.transform.SetParent(BordersParent.transform);
					tempLBorder.transform.localScale = new Vector3(1, 1, 1);
					tempLBorder.transform.localPosition = left;


					GameObject tempRBorder = Instantiate(rightBorderPrefab);
					tempRBorder.transform.SetParent(BordersParent.transform);
					tempRBorder.transform.localScale = new Vector3(1, 1, 1);
					tempRBorder.transform.localPosition = right;
				}
			}

			// Same rule for columns: 20 columns form 4 blocks and get top and bottom pieces at
			// columns 5 and 10.
			if(ColomnsCount / 5 > 2) {
				for(int i = 1; i < ColomnsCount / 5 - 1; i++) {
					Vector3 up = Cells[0][i * 5].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2), -1 * (CellSize.x / 2 + BorderSize.x / 2 + 0.5f), 0);
					Vector3 down = Cells[LinesCount - 1][i * 5].gameObject.transform.localPosition - new Vector3(-1 * (CellSize.x * 2), CellSize.x / 2 + BorderSize.x / 2 + 0.5f, 0);

					GameObject tempUBorder = Instantiate(upBorderPrefab);
					tempUBorder.transform.SetParent(BordersParent.transform);
					tempUBorder.transform.localScale = new Vector3(1, 1, 1);
					tempUBorder.transform.localPosition = up;


					GameObject tempDBorder = Instantiate(downBorderPrefab);
					tempDBorder.transform.SetParent(BordersParent.transform);
					tempDBorder.transform.localScale = new Vector3(1, 1, 1);
					tempDBorder.transform.localPosition = down;
				}
			}
		}


		/// <summary>
		/// Highlights row x and column y: it turns on their header select objects and shades every
		/// cell in both lines. The cell at (x, y) is shaded twice.
		/// </summary>
		public void SelectLines (int x, int y) {
			LastSelectIndex = new Vector2(x, y);


			SelectUpPanels[y].SetActive(true);
			SelectLeftPanels[x].SetActive(true);


			for(int i = 0; i < LinesCount; i++) {
				Cells[i][y].EnableSelectShadow();
			}

			for(int i = 0; i < ColomnsCount; i++) {
				Cells[x][i].EnableSelectShadow();
			}
		}


		/// <summary>
		/// Undoes the last SelectLines using the stored index; before any select this still acts on
		/// row 0 and column 0.
		/// </summary>
		public void DeselectLines () {
			SelectUpPanels[(int)LastSelectIndex.y].SetActive(false);
			SelectLeftPanels[(int)LastSelectIndex.x].SetActive(false);


			for(int i = 0; i < LinesCount; i++) {
				Cells[i][(int)LastSelectIndex.y].DisableSelectShadow();
			}

			for(int i = 0; i < ColomnsCount; i++) {
				Cells[(int)LastSelectIndex.x][i].DisableSelectShadow();
			}
		}


		/// <summary>
		/// Shades the four neighbors of a cell that are not blocked. A neighbor off the grid makes
		/// the list index throw, and the empty catch skips it, so edge and corner cells shade
		/// fewer.
		/// </summary>
		public void SelectActiveHintsCells (Cell value) {
			try {
				if(!Cells[(int)value.Index.x + 1][(int)value.Index.y].IsBlock) {
					Cells[(int)value.Index.x + 1][(int)value.Index.y].EnableMouseEnterShadow();
				}
			} catch {

			}

			try {
				if(!Cells[(int)value.Index.x - 1][(int)value.Index.y].IsBlock) {
					Cells[(int)value.Index.x - 1][(int)value.Index.y].EnableMouseEnterShadow();
				}
			} catch {

			}

			try {
				if(!Cells[(int)value.Index.x][(int)value.Index.y + 1].IsBlock) {
					Cells[(int)value.Index.x][(int)value.Index.y + 1].EnableMouseEnterShadow();
				}
			} catch {

			}

			try {
				if(!Cells[(int)value.Index.x][(int)value.Index.y - 1].IsBlock) {
					Cells[(int)value.Index.x][(int)value.Index.y - 1].EnableMouseEnterShadow();
				}
			} catch {

			}
		}


		/// <summary>
		/// Clears the same four neighbors without checking IsBlock, again skipping off-grid ones
		/// through the empty catches.
		/// </summary>
		public void DeselectActiveHintsCells (Cell value) {
			try {
				Cells[(int)value.Index.x + 1][(int)value.Index.y].DisableMouseEnterShadow();
			} catch {

			}

			try {
				Cells[(int)value.Index.x - 1][(int)value.Index.y].DisableMouseEnterShadow();
			} catch {

			}

			try {
				Cells[(int)value.Index.x][(int)value.Index.y + 1].DisableMouseEnterShadow();
			} catch {

			}

			try {
				Cells[(int)value.Index.x][(int)value.Index.y - 1].DisableMouseEnterShadow();
			} catch {

			}
		}


		/// <summary>
		/// Extends the stroke from CurrentIndex to the given cell, or spends an armed hint on it. A
		/// stroke of two or more cells is first wiped and then rebuilt as a fresh straight line
		/// along the shared row or column. A cell on neither line leaves the list as it was.
		/// </summary>
		public void AddToPaintStack (Cell value) {
			// Every existing cell of a multi-cell stroke is cleaned before the rebuild, so moving
			// back toward the anchor also clears cells that are no longer covered.
			if(CellsMustPainted.Count > 1) {
				for(int i = 0; i < CellsMustPainted.Count; i++) {
					CellsMustPainted[i].CleanCell(true);
				}
			} else {
				// A hint only applies when the stroke holds at most one cell. It hits the cell and
				// its in-grid neighbors, then disarms the hint and clears the stack without
				// drawing.
				if(UseHint) {
					value.Hint();

					try {
						Cells[(int)value.Index.x + 1][(int)value.Index.y].Hint();
					} catch {

					}
					try {
						Cells[(int)value.Index.x - 1][(int)value.Index.y].Hint();
					} catch {

					}
					try {
						Cells[(int)value.Index.x][(int)value.Index.y + 1].Hint();
					} catch {

					}
					try {
						Cells[(int)value.Index.x][(int)value.Index.y - 1].Hint();
					} catch {

					}


					// In the level 2 tutorial, using the hint moves the tutorial to its next step.
					if(PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2 && TutorialController.Instance.TutorialIsActive())
						TutorialController.Instance.CurrentPage.NextStep();


					AudioController.PlaySound(AudioKey.Hint2);

					DisableHint();
					ResetPaintStack();
					return;
				}
			}


			Drawing = true;


			// Same row: walks columns from the anchor toward the cell. Anchor (2, 1) and cell (2,
			// 4) give cells (2,1), (2,2), (2,3), (2,4) in that order.
			if(CurrentIndex.x == value.Index.x) {
				if(CurrentIndex.y > value.Index.y) {
					CellsMustPainted = new List<Cell>();

					for(int i = (int)CurrentIndex.y; i >= value.Index.y; i--) {
						Cells[(int)CurrentIndex.x][i].IsDrawing = true;

						CellsMustPainted.Add(Cells[(int)CurrentIndex.x][i]);
					}
				} else {
					CellsMustPainted = new List<Cell>();

					for(int i = (int)CurrentIndex.y; i <= value.Index.y; i++) {
						Cells[(int)CurrentIndex.x][i].IsDrawing = true;

						CellsMustPainted.Add(Cells[(int)CurrentIndex.x][i]);
					}
				}
			} else {
				// Same column: walks rows from the anchor toward the cell; an anchor equal to the
				// cell is handled by the row branch above as a one-cell stroke.
				if(CurrentIndex.y == value.Index.y) {
					if(CurrentIndex.x > value.Index.x) {
						CellsMustPainted = new List<Cell>();

						for(int i = (int)CurrentIndex.x; i >= value.Index.x; i--) {
							Cells[i][(int)CurrentIndex.y].IsDrawing = true;

							CellsMustPainted.Add(Cells[i][(int)CurrentIndex.y]);
						}
					} else {
						CellsMustPainted = new List<Cell>();

						for(int i = (int)CurrentIndex.x; i <= value.Index.x; i++) {
							Cells[i][(int)CurrentIndex.y].IsDrawing = true;

							CellsMustPainted.Add(Cells[i][(int)CurrentIndex.y]);
						}
					}
				}
			}


			// Numbers the cells 1 to n from the anchor, in the current color lightened by 0.5 per
			// channel; a single cell gets no number.
			if(CellsMustPainted.Count > 1) {
				for(int i = 0; i < CellsMustPainted.Count; i++) {
					CellsMustPainted[i].SetNumber(i + 1, new Color(CurrentColor.r + 0.5f, CurrentColor.g + 0.5f, CurrentColor.b + 0.5f));
				}
			}
		}


		/// <summary>
		/// Shortens the stroke by one when the pointer moves back onto the second-to-last cell.
		/// With cells A, B, C, entering B again cleans and removes C; any other cell changes
		/// nothing.
		/// </summary>
		public void RemoveFromPaintStack (Cell value) {
			if(CellsMustPainted.Count > 1) {
				if(CellsMustPainted[CellsMustPainted.Count - 2] == value) {
					CellsMustPainted[CellsMustPainted.Count - 1].IsDrawing = false;
					CellsMustPainted[CellsMustPainted.Count - 1].CleanCell(true);

					CellsMustPainted.Remove(CellsMustPainted[CellsMustPainted.Count - 1]);
				}
			}
		}


		/// <summary>
		/// Applies the stroke one cell per 0.005 s of real time, painting or crossing according to
		/// CurrentDrawingType. It then ends drawing and clears the stack.
		/// </summary>
		public IEnumerator DrawingStack () {
			DrawingCoroutineActive = true;

			// Snapshot of the color at the start; if the player switches color mid-run, the
			// remaining cells are cleaned instead of drawn.
			Color tempColor = CurrentColor;

			for(int i = 0; i < CellsMustPainted.Count; i++) {
				// Real time keeps the stroke animating even if timeScale is 0.
				if(tempColor == CurrentColor) {
					yield return new WaitForSecondsRealtime(0.005f);

					if(CurrentDrawingType == DrawingType.Paint) {
						CellsMustPainted[i].PaintCell();
					} else {
						if(CurrentDrawingType == DrawingType.Cross) {
							CellsMustPainted[i].CrossoutCell();
						}
					}
				} else {
					// No wait on this branch, so the rest of the stroke is cleaned in the same
					// frame.
					CellsMustPainted[i].CleanCell(false);
				}
			}

			DrawingCoroutineActive = false;


			// Through the CurrentDrawingType setter, None becomes Cross while cross mode is on.
			Drawing = false;
			CurrentDrawingType = DrawingType.None;

			ResetPaintStack();
		}


		/// <summary>
		/// Drops the stroke: cleans every stroke cell and resets the drawing state without painting
		/// anything.
		/// </summary>
		public void CancelDrawing () {
			for(int i = 0; i < CellsMustPainted.Count; i++) {
				CellsMustPainted[i].CleanCell(true);
			}

			Drawing = false;
			CurrentDrawingType = DrawingType.None;

			ResetPaintStack();
		}


		/// <summary>
		/// Swaps in a new list, so a list held elsewhere keeps its old contents.
		/// </summary>
		public void ResetPaintStack () {
			CellsMustPainted = new List<Cell>();
		}


		/// <summary>
		/// Refreshes every clue, then ends the current color if all its clues are done. If another
		/// color is left, SwapColor selects it and the color-complete animation plays; otherwise
		/// the level finishes.
		/// </summary>
		public void CheckGrid () {
			CheckNumbers();

			if(CheckCells()) {
				if(!SwapColor()) {
					StartCoroutine(FinishLevel());
				} else {
					GameplayAnimationController.Instance.ColorCompliteAnimation();
				}
			}
		}


		/// <summary>
		/// Row clues are refreshed before column clues; CheckCells below reads the resulting Done
		/// states.
		/// </summary>
		public void CheckNumbers () {
			for(int i = 0; i < ColorsNumbersLeft.Count; i++) {
				ColorsNumbersLeft[i].CheckNumbersLeft();
			}

			for(int i = 0; i < ColorsNumbersUp.Count; i++) {
				ColorsNumbersUp[i].CheckNumbersUp();
			}
		}


		/// <summary>
		/// Counts clue Numbers, not cells, for CurrentColor on both sides and returns true when
		/// each one reports Done. A color with one row run and one column run needs both done; a
		/// color with no clues gives 0 == 0 and returns true.
		/// </summary>
		public bool CheckCells () {
			int cellsMust = 0;

			int cellsMustDone = 0;


			for(int i = 0; i < ColorsNumbersLeft.Count; i++) {
				if(ColorsNumbersLeft[i].MyColor == CurrentColor) {
					for(int j = 0; j < ColorsNumbersLeft[i].Numbers.Count; j++) {
						for(int k = 0; k < ColorsNumbersLeft[i].Numbers[j].Count; k++) {
							cellsMust++;

							if(ColorsNumbersLeft[i].Numbers[j][k].Done()) {
								cellsMustDone++;
							}
						}
					}
				}
			}


			for(int i = 0; i < ColorsNumbersUp.Count; i++) {
				if(ColorsNumbersUp[i].MyColor == CurrentColor) {
					for(int j = 0; j < ColorsNumbersUp[i].Numbers.Count; j++) {
						for(int k = 0; k < ColorsNumbersUp[i].Numbers[j].Count; k++) {
							cellsMust++;

							if(ColorsNumbersUp[i].Numbers[j][k].Done()) {
								cellsMustDone++;
							}
						}
					}
				}
			}


			// Only the current color is judged; other colors' clues do not affect the result.
			return (cellsMust == cellsMustDone);
		}


		/// <summary>
		/// Called per correctly filled cell; bumps the level total and the combo and may show combo
		/// text or spawn bonuses at the cell.
		/// </summary>
		public void IncreaseCellsDone (Cell cell) {
			CellsDone++;
			CellCombo++;


			// On the 13th combo cell a text pops up and the combo restarts. In world 1, levels 1
			// and 2, this is skipped while the tutorial runs, and the combo keeps growing instead.
			if(CellCombo > 12) {
				if(PlayerController.Instance.CurrentPlayerData.CurrentLevel == 1 || PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2) {
					if(PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1) {
						if(!TutorialController.Instance.TutorialIsActive()) {
							CreateAnimationText(cell.transform.position);

							CellCombo = 0;
						}
					} else {
						CreateAnimationText(cell.transform.position);

						CellCombo = 0;
					}
				} else {
					CreateAnimationText(cell.transform.position);

					CellCombo = 0;
				}
			}


			// Every 50th cell gives a type 1 bonus and cuts type 1 hint cooldowns; every 125th
			// does the same for type 2. Cell 250 meets both and so triggers both. The same
			// tutorial exception applies, and cells counted during it still advance CellsDone.
			if(PlayerController.Instance.CurrentPlayerData.CurrentLevel == 1 || PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2) {
				if(PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1) {
					if(!TutorialController.Instance.TutorialIsActive()) {
						if(CellsDone % 50 == 0) {
							AudioController.PlaySound(AudioKey.Bonus);

							ReduceHintsCooldownTime(HintType.Type_1);

							CreateBonus(1, cell.transform.position);
						}

						if(CellsDone % 125 == 0) {
							AudioController.PlaySound(AudioKey.Bonus);

							ReduceHintsCooldownTime(HintType.Type_2);

							CreateBonus(2, cell.transform.position);
						}
					}
				} else {
					if(CellsDone % 50 == 0) {
						AudioController.PlaySound(AudioKey.Bonus);

						ReduceHintsCooldownTime(HintType.Type_1);

						CreateBonus(1, cell.transform.position);
					}

					if(CellsDone % 125 == 0) {
						AudioController.PlaySound(AudioKey.Bonus);

						ReduceHintsCooldownTime(HintType.Type_2);

						CreateBonus(2, cell.transform.position);
					}
				}
			} else {
				if(CellsDone % 50 == 0) {
					AudioController.PlaySound(AudioKey.Bonus);

					ReduceHintsCooldownTime(HintType.Type_1);

					CreateBonus(1, cell.transform.position);
				}

				if(CellsDone % 125 == 0) {
					AudioController.PlaySound(AudioKey.Bonus);

					ReduceHintsCooldownTime(HintType.Type_2);

					CreateBonus(2, cell.transform.position);
				}
			}
		}


		public void ReduceHintsCooldownTime (HintType type) {
			// Only the hints of the given type have their cooldown reduced.
			for(int i = 0; i < Hints.Count; i++) {
				if(Hints[i].Type == type)
					Hints[i].ReduceCooldownTime();
			}
		}


		/// <summary>
		/// Resets the combo and lights the next mistake indicator. With three indicators, mistakes
		/// one to three light them and the fourth calls Gameover.
		/// </summary>
		public void AddMistake () {
			CellCombo = 0;

			AudioController.PlaySound(AudioKey.Mistake);

			if(MistakesCount < Mistakes.Count) {
				Mistakes[MistakesCount].Enable();
				MistakesCount++;

				if(MistakesCount > Mistakes.Count) {
					Gameover();
				}
			} else {
				Gameover();
			}
		}


		/// <summary>
		/// Spawns a bonus object at a world position, keeping its world placement rather than a
		/// local one under the parent.
		/// </summary>
		public void CreateBonus (int type, Vector3 position) {
			GameObject tempBonusObject = Instantiate(BonusObjectPrefab);

			tempBonusObject.transform.SetParent(BonusObjectParent.transform);

			tempBonusObject.transform.localScale = new Vector3(1, 1, 1);
			tempBonusObject.transform.position = position;

			// Bonus value comes from CurrencyAmount at the moment of creation, and is added to the
			// level's currency.
			tempBonusObject.GetComponent<BonusObject>().Initialize(type, CurrencyAmount);
			CurrencyOnLevel += CurrencyAmount;
		}


		/// <summary>
		/// Shows a combo message one unit above the given world position, its text taken from the
		/// localized key "game_animation_&lt;n&gt;_txt" with n from
		/// GameplayAnimationController.GetRandom.
		/// </summary>
		public void CreateAnimationText (Vector3 position) {
			GameObject tempTextObject = Instantiate(AnimationTextObjectPrefab);

			tempTextObject.transform.SetParent(AnimationTextObjectParent.transform);

			tempTextObject.transform.localScale = new Vector3(1, 1, 1);
			tempTextObject.transform.position = position + new Vector3(0, 1, 0);

			tempTextObject.GetComponent<GameplayAnimationText>().Initialize(Localizator.GetText("game_animation_" + GameplayAnimationController.Instance.GetRandom().ToString() + "_txt"));
		}


		/// <summary>
		/// Marks each button of CurrentColor as done, then enables the first button still not done
		/// among the level's colors. It returns true when one was found and false when all colors
		/// are finished.
		/// </summary>
		public bool SwapColor () {
			for(int i = 0; i < ColorButtons.Count; i++) {
				if(ColorButtons[i].MyColor == CurrentColor) {
					ColorButtons[i].IsDone = true;
				}
			}


			// Scans by color count, so buttons bound to no color are never picked.
			for(int i = 0; i < CurrentColors.Count; i++) {
				if(!ColorButtons[i].IsDone) {
					AudioController.PlaySound(AudioKey.ColorComplete);

					ColorButtons[i].EnableColor();
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Disarms the hint mode and disables and forgets the current hint, if one is set.
		/// </summary>
		public void DisableHint () {
			UseHint = false;

			if(CurrentHint != null) {
				CurrentHint.Disable();
				CurrentHint = null;
			}
		}


		/// <summary>
		/// Switches cross mode and sets the cursor to match when the game cursor option is on.
		/// </summary>
		public void EnableCrossMode (bool value) {
			// Set before the type reset below, because the setter would otherwise force Cross
			// back.
			CrossMode = value;


			AudioController.PlaySound(AudioKey.Click);


			if(!value) {
				CurrentDrawingType = DrawingType.None;

				if(Options.Instance.EnableGameCursor) {
					Cursor.SetCursor((Texture2D)Resources.Load("Cursor"), Vector2.zero, CursorMode.ForceSoftware);
				}
			} else {
				if(Options.Instance.EnableGameCursor) {
					Cursor.SetCursor((Texture2D)Resources.Load("Cursor Cross Mode"), Vector2.zero, CursorMode.ForceSoftware);
				}
			}
		}


		/// <summary>
		/// Switches between the grid view and the background view: the grid, GUI and windows are
		/// hidden while the extra text shows. Update turns it back on the next input.
		/// </summary>
		public void EnableBackground (bool value) {
			GridMainObject.SetActive(!value);
			GuiPanelObject.SetActive(!value);
			WindowsObject.SetActive(!value);
			ExtraTextObject.SetActive(value);

			ShowBackground = value;
		}


		/// <summary>
		/// Reapplies the selected texture to every cell after the option changes.
		/// </summary>
		public void SetCellTexture () {
			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					Cells[i][j].ColorImage.sprite = CellTextures[Options.Instance.TextureSelect];
				}
			}
		}


		/// <summary>
		/// Plays the game-over sound and opens the game-over window; nothing else in the level
		/// state changes here.
		/// </summary>
		public void Gameover () {
			AudioController.PlaySound(AudioKey.Gameover);


			GameoverWindowObject.SetActive(true);
		}


		/// <summary>
		/// Completes the level at once: every cell is passed, SwapColor is called once per button
		/// to mark colors done, and CheckGrid runs. The isFinish check stops this from running
		/// while a finish is under way.
		/// </summary>
		public void PassLevel () {
			if(!isFinish) {
				for(int i = 0; i < LinesCount; i++) {
					for(int j = 0; j < ColomnsCount; j++) {
						Cells[i][j].Pass();
					}
				}

				for(int i = 0; i < ColorButtons.Count; i++) {
					SwapColor();
				}

				CheckGrid();
			}
		}


		/// <summary>
		/// Turns every cell's collider back on, undoing either restriction below.
		/// </summary>
		public void EnableCellColider () {
			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					Cells[i][j].Collider.enabled = true;
				}
			}
		}


		/// <summary>
		/// Turns off colliders in all rows except the given one; it never turns any on, so call
		/// EnableCellColider first to leave exactly that row active.
		/// </summary>
		public void DisableCellColiderByRows (int rows) {
			for(int i = 0; i < LinesCount; i++) {
				if(i != rows) {
					for(int j = 0; j < ColomnsCount; j++) {
						Cells[i][j].Collider.enabled = false;
					}
				}
			}
		}


		/// <summary>
		/// Same as the row version for columns: every column but the given one is turned off and
		/// none are turned on.
		/// </summary>
		public void DisableCellColiderByColomns (int colomn) {
			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					if(j != colomn) {
						Cells[i][j].Collider.enabled = false;
					}
				}
			}
		}


		/// <summary>
		/// Ends the level. It locks input, hides the play UI and shows the completion effects.
		/// After one second it pays out currency and stores the result with a star count. It also
		/// opens the next level and starts RequestFinish to move the grid.
		/// </summary>
		public IEnumerator FinishLevel () {
			// Set first so PassLevel cannot start a second finish.
			isFinish = true;

			// Disabling the component stops Update input handling; coroutines already started by
			// it keep running.
			enabled = false;

			GameplayAnimationController.Instance.LevelCompleteAnimation();

			for(int i = 0; i < LinesCount; i++) {
				for(int j = 0; j < ColomnsCount; j++) {
					Cells[i][j].Finish();
				}
			}

			for(int i = 0; i < ColorsNumbersLeft.Count; i++) {
				ColorsNumbersLeft[i].DisableNumbers();
			}

			for(int i = 0; i < ColorsNumbersUp.Count; i++) {
				ColorsNumbersUp[i].DisableNumbers();
			}


			GuiPanelObject.SetActive(false);

			NumbersPanelsParent.SetActive(false);

			BlackPanel.gameObject.SetActive(false);

			BordersParent.SetActive(false);

			ModeChangerObject.SetActive(false);


			DarkGridBack.SetActive(true);


			AudioController.PlaySound(AudioKey.LevelComplete);


			// Scaled time, unlike the stroke delay, so the pause lengthens if timeScale drops.
			yield return new WaitForSeconds(1f);


			// On a level completed before, which has stars, the reward is set to exactly 1,
			// replacing whatever was collected.
			if(PlayerController.Instance.GetLevelState(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel).StarsCount > 0) {
				CurrencyOnLevel = 1;
			}

			// RequestFinish runs over later frames, so the currency and level state below are
			// saved before the finish window appears.
			StartCoroutine(RequestFinish(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel));


			PlayerController.Instance.AddCurrency(CurrencyOnLevel);
			// Stars from mistakes: 0 gives 3, 1 gives 2, and 2 or more give 1.
			PlayerController.Instance.SetLevelState(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel, true, MistakesCount <= 0 ? 3 : MistakesCount <= 1 ? 2 : MistakesCount <= 2 ? 1 : 1);
			PlayerController.Instance.RequestOpenNextLevel();
		}


		/// <summary>
		/// Moves the grid toward FinishPosition at a fixed step per frame.
		/// </summary>
		private IEnumerator MoveToFinish () {
			double distance = Math.Sqrt(Math.Pow(FinishPosition.x - GridMainObject.transform.localPosition.x, 2) + (Math.Pow(FinishPosition.y - GridMainObject.transform.localPosition.y, 2)));

			// A step of one hundredth of the start distance reaches the target in about 100
			// frames, whatever the frame rate.
			float speed = (float)distance / 100;

			while(GridMainObject.transform.localPosition != FinishPosition) {
				GridMainObject.transform.localPosition = Vector3.MoveTowards(GridMainObject.transform.localPosition, FinishPosition, speed);

				yield return null;
			}
		}


		/// <summary>
		/// Eases the grid's scale toward FinishSize until it is within 0.05.
		/// </summary>
		private IEnumerator ScaleToFinish () {
			float currentTime = 0;
			while(Vector3.Distance(GridMainObject.transform.localScale, FinishSize) > 0.05f) {
				// Lerps from the current scale each frame with t = elapsed / 0.75, so motion
				// speeds up and t reaches 1 at 0.75 s, snapping to the target.
				GridMainObject.transform.localScale = Vector3.Lerp(GridMainObject.transform.localScale, FinishSize, currentTime / 0.75f);
				currentTime += Time.deltaTime;

				yield return null;
			}
		}


		/// <summary>
		/// Waits for the grid to reach its finish pose, then hides the dark backdrop and shows the
		/// finish window.
		/// </summary>
		private IEnumerator ShowFinishWindow (int world, int level) {
			// Keeps waiting only while position and scale both differ, so the wait ends once
			// either one matches.
			while(GridMainObject.transform.localPosition != FinishPosition && GridMainObject.transform.localScale != FinishSize) {
				yield return null;
			}

			DarkGridBack.SetActive(false);


			Finish.Show(MistakesCount, CurrencyOnLevel, world, level);
		}


		/// <summary>
		/// Eases the grid's position and scale toward the finish pose together, then hides the dark
		/// backdrop and shows the finish window with the mistakes, currency, world and level.
		/// </summary>
		private IEnumerator RequestFinish (int world, int level) {
			float currentTime = 0;

			// Loops until scale is within 0.05 and position within 0.1 of their targets.
			while(Vector3.Distance(GridMainObject.transform.localScale, FinishSize) > 0.05f || Vector3.Distance(GridMainObject.transform.localPosition, FinishPosition) > 0.1f) {
				// Each frame covers the fraction elapsed / 5 of the remaining gap: after 1 s that
				// is 20% per frame. At 5 s the fraction hits 1 and the grid snaps to the target,
				// so the move takes at most about 5 s.
				GridMainObject.transform.localPosition = Vector3.Lerp(GridMainObject.transform.localPosition, FinishPosition, currentTime / 5f);

				GridMainObject.transform.localScale = Vector3.Lerp(GridMainObject.transform.localScale, FinishSize, currentTime / 5f);

				currentTime += Time.deltaTime;

				yield return null;
			}


			DarkGridBack.SetActive(false);


			Finish.Show(MistakesCount, CurrencyOnLevel, world, level);
		}


		/// <summary>
		/// Backing field of Instance; static, so it keeps pointing at the controller until another
		/// one's Awake replaces it.
		/// </summary>
		private static GameplayController instance;
	}
}

/*
 * Runs one number label in the puzzle, tied to the Cells it covers. Done reports whether every one
 * of those cells is finished. EnableNumber and DisableNumber switch the text between a bright and
 * a faded, struck-through look. The strike's animator is turned off one second after disabling.
 * Setting MyColor also tints StrikeImage 0.25 lighter. ResetNumber restores the raw text and
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

namespace MelsaVo
{
	public class Number: MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI textValue;

		[SerializeField]
		private string myValue;

		[SerializeField]
		private Color myColor;

		[SerializeField]
		private Image strikeImage;

		[SerializeField]
		private List<Cell> cells;

		[SerializeField]
		private bool isEnable;

		//----------------------------------------------------------------------------
		public TextMeshProUGUI TextValue
		{
			get { return this.textValue; }

			set { this.textValue = value; }
		}

		public string MyValue
		{
			get { return this.myValue; }

			set { this.myValue = value; }
		}

		public Color MyColor
		{
			get { return this.myColor; }

			set
			{
				myColor = value;
				// Color does not clamp here. For a colour of (0.8, 0.2, 0.2), the tint is (1.05,
				// 0.45, 0.45), which is clamped only when drawn.
				StrikeImage.color = new Color(myColor.r + 0.25f, myColor.g + 0.25f, myColor.b + 0.25f, 1f);
			}
		}

		public Image StrikeImage
		{
			get { return this.strikeImage; }

			set { this.strikeImage = value; }
		}

		public List<Cell> Cells
		{
			get { return this.cells; }

			set { this.cells = value; }
		}

		public bool IsEnable
		{
			get { return this.isEnable; }

			set { this.isEnable = value; }
		}

		//----------------------------------------------------------------------------
		public Number(string value, Color color)
		{
			MyValue = value;
			// This writes the field, not MyColor, so the StrikeImage tint is not applied here.
			myColor = color;
		}

		public Number(string value, Color color, List<Cell> cells) : this(value, color)
		{
			Cells = cells;
		}

		public void EnableNumber()
		{
			// The three-argument Color has alpha 1, so the enabled text is fully opaque and 0.4
			// lighter.
			TextValue.color = new Color(MyColor.r + 0.4f, MyColor.g + 0.4f, MyColor.b + 0.4f);
			IsEnable = true;
			StrikeImage.gameObject.SetActive(false);
		}

		public void DisableNumber()
		{
			TextValue.color = new Color(MyColor.r + 0.25f, MyColor.g + 0.25f, MyColor.b + 0.25f, 0.55f);
			IsEnable = false;
			StrikeImage.gameObject.SetActive(true);

			// Invoke looks the method up by name, so renaming DisableAnimation without changing
			// this string makes the call do nothing.
			Invoke("DisableAnimation", 1f);
		}

		public void ResetNumber()
		{
			TextValue.text = MyValue;

			TextValue.color = MyColor;
		}

		public bool Done()
		{
			int doneCells = 0;
			for (int i = 0; i < Cells.Count; i++)
			{
				if (Cells[i].IsDone)
				{
					doneCells++;
				}
			}

			// With an empty Cells list, this compares 0 with 0 and returns true.
			return doneCells == Cells.Count;
		}

		//----------------------------------------------------------------------------
		private void DisableAnimation()
		{
			StrikeImage.gameObject.GetComponent<Animator>().enabled = false;
		}
	}
}

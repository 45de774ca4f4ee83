/*
 * Holds references to the numbers panel's RectTransform and its list of selection panels, for
 * other code to read. It has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelsaVo
{
	public class NumbersPanel: MonoBehaviour
	{
		[SerializeField]
		private RectTransform rectTransform;

		[Space]

		[SerializeField]
		private List<GameObject> selectPanels;

		//----------------------------------------------------------------------------
		public RectTransform RectTransform
		{
			get { return this.rectTransform; }

			set { this.rectTransform = value; }
		}

		public List<GameObject> SelectPanels
		{
			get { return this.selectPanels; }

			set { this.selectPanels = value; }
		}
	}
}

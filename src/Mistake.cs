/*
 * Shows or hides a cross marker object, which is the whole visible state of this component.
 */
using UnityEngine;

namespace MelsaVo
{
	public class Mistake: MonoBehaviour
	{
		[SerializeField]
		private GameObject crossObject;

		public GameObject CrossObject
		{
			get { return this.crossObject; }

			set { this.crossObject = value; }
		}

		//----------------------------------------------------------------------------
		public void Enable()
		{
			CrossObject.SetActive(true);
		}

		public void Disable()
		{
			CrossObject.SetActive(false);
		}
	}
}

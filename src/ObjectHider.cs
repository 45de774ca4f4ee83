/*
 * Slides MainObject between DisablePosition and ActivePosition on mouse hover. Entering waits
 * WaitActiveTime and then slides in. Leaving waits WaitDisableTime and then slides out. Every
 * trigger first stops all running coroutines, so only one motion runs at a time, and a reversal
 * starts from wherever the object is. The public WithWaitTime methods do the same with a
 * caller-given delay. The mouse callbacks need a collider on this object.
 */
using UnityEngine;
using System.Collections;

namespace MelsaVo
{
	public class ObjectHider: MonoBehaviour
	{
		[SerializeField]
		private GameObject mainObject;

		[SerializeField]
		private Vector3 activePosition;

		[SerializeField]
		private Vector3 disablePosition;

		[SerializeField]
		private float waitActiveTime = 0.25f;

		[SerializeField]
		private float waitDisableTime = 0.5f;

		//----------------------------------------------------------------------------
		public GameObject MainObject
		{
			get { return this.mainObject; }

			set { this.mainObject = value; }
		}

		public Vector3 ActivePosition
		{
			get { return this.activePosition; }

			set { this.activePosition = value; }
		}

		public Vector3 DisablePosition
		{
			get { return this.disablePosition; }

			set { this.disablePosition = value; }
		}

		public float WaitActiveTime
		{
			get { return this.waitActiveTime; }

			set { this.waitActiveTime = value; }
		}

		public float WaitDisableTime
		{
			get { return this.waitDisableTime; }

			set { this.waitDisableTime = value; }
		}

		//----------------------------------------------------------------------------
		private void OnMouseEnter()
		{
			// Stopping first cancels a pending or running hide, so a quick re-entry turns the
			// object back from its current spot.
			StopAllCoroutines();
			StartCoroutine(Actived(WaitActiveTime));
		}

		private void OnMouseExit()
		{
			StopAllCoroutines();
			StartCoroutine(Disable(WaitDisableTime));
		}

		private IEnumerator Actived(float waitTime = 0)
		{
			// Checked once when the coroutine starts, not after the wait. If a window is already
			// open, the object stays where it is.
			if (!Game.AnyWindowActive)
			{
				yield return new WaitForSeconds(waitTime);

				while (MainObject.transform.localPosition != ActivePosition)
				{
					// Moves 10 local units per frame, so the slide takes longer at lower frame
					// rates.
					MainObject.transform.localPosition = Vector3.MoveTowards(MainObject.transform.localPosition, ActivePosition, 10);
					yield return null;
				}
			}
		}

		private IEnumerator Disable(float waitTime = 0)
		{
			yield return new WaitForSeconds(waitTime);

			while (MainObject.transform.localPosition != DisablePosition)
			{
				MainObject.transform.localPosition = Vector3.MoveTowards(MainObject.transform.localPosition, DisablePosition, 10);
				yield return null;
			}
		}

		public void ActivedWithWaitTime(float value)
		{
			StopAllCoroutines();
			StartCoroutine(Actived(value));
		}

		public void DisableWithWaitTime(float value)
		{
			StopAllCoroutines();
			StartCoroutine(Disable(value));
		}
	}
}

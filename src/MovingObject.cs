/*
 * Base behaviour that moves its object in local space toward FinishPosition at Speed units per
 * frame, then destroys it one second after it arrives. HintObject hides Move with its own
 * world-space version.
 */
using UnityEngine;
using System.Collections;

namespace MelsaVo
{
	public class MovingObject : MonoBehaviour
	{
		[SerializeField]
		private Vector3 finishPosition;

		[SerializeField]
		private float speed;

		//----------------------------------------------------------------------------
		public Vector3 FinishPosition
		{
			get { return this.finishPosition; }

			set { this.finishPosition = value; }
		}

		public float Speed
		{
			get { return this.speed; }

			set { this.speed = value; }
		}

		//----------------------------------------------------------------------------
		public IEnumerator Move()
		{
			// MoveTowards never overshoots and Unity's Vector3 != compares approximately, so the
			// loop ends once the target is reached. The speed is per frame, not per second.
			while (gameObject.transform.localPosition != FinishPosition)
			{
				gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, FinishPosition, Speed);

				yield return null;
			}

			yield return new WaitForSeconds(1f);

			Destroy(gameObject);
		}
	}
}

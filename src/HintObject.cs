using UnityEngine;
using System.Collections;

namespace MelsaVo
{
	/// <summary>
	/// A hint marker that moves in world space toward a cell. When it arrives it reveals the cell,
	/// then removes itself.
	/// </summary>
	public class HintObject: MovingObject
	{
		[SerializeField]
		private Cell currentCell;

		[SerializeField]
		private Vector3 currentPosition;

		public Cell CurrentCell
		{
			get { return this.currentCell; }

			set { this.currentCell = value; }
		}

		public Vector3 CurrentPosition
		{
			get { return this.currentPosition; }

			set { this.currentPosition = value; }
		}

		//----------------------------------------------------------------------------
		public void Initialize(Vector3 poistion, Cell cell)
		{
			FinishPosition = new Vector3(poistion.x, poistion.y, gameObject.transform.position.z);
			CurrentPosition = gameObject.transform.position;
			CurrentCell = cell;

			StartCoroutine(Move());
		}

		/// <summary>
		/// The 'new' keyword hides MovingObject.Move, which moves in local space. Speed is a
		/// distance per frame, not per second.
		/// </summary>
		public new IEnumerator Move()
		{
			while (gameObject.transform.position != FinishPosition)
			{
				gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, FinishPosition, Speed);

				yield return null;
			}

			// The marker is hidden at once, which stops this coroutine at its next wait, so its
			// destruction a second later is asked for now. The cell is hinted, and any drawing in
			// progress is cancelled.
			gameObject.SetActive(false);
			AudioController.PlaySound(AudioKey.Hint1);
			CurrentCell.Hint();

			GameplayController.Instance.Drawing = false;
			GameplayController.Instance.CurrentDrawingType = DrawingType.None;
			GameplayController.Instance.ResetPaintStack();

			Destroy(gameObject, 1f);
		}
	}
}

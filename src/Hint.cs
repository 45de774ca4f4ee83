/*
 * Runs a hint button whose component enabled flag means "cooldown running". Update counts the
 * cooldown down and drives the blocker animator's State from 0 to 6. At zero it hides the blocker,
 * switches itself off and plays a ready sound. Use registers this hint with GameplayController. A
 * Type_1 hint picks a random unfinished cell of the current colour, sends a HintObject flying to
 * it and starts the cooldown. A Type_2 hint only opens HintWindow, which is closed later by Cancel
 * (no cooldown) or by Disable (cooldown starts).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MelsaVo
{
	public class Hint: MonoBehaviour
	{
		[SerializeField]
		private HintType type;

		[Space]

		[SerializeField]
		private float cooldownTime;

		[SerializeField]
		private float currentCooldownTime;

		[Space]

		[SerializeField]
		private GameObject blockerObject;

		[SerializeField]
		private Animator blockerAnimator;

		[Space]

		[SerializeField]
		private GameObject hintWindow;

		[SerializeField]
		private GameObject hintObjectPrefab;

		[SerializeField]
		private GameObject hintObjectParent;

		[SerializeField]
		private Vector3 creatPosition;

		public HintType Type
		{
			get {return this.type; }

			set { this.type = value; }
		}

		public float CooldownTime
		{
			get { return this.cooldownTime; }

			set { this.cooldownTime = value; }
		}

		public float CurrentCooldownTime
		{
			get { return this.currentCooldownTime; }

			set { this.currentCooldownTime = value; }
		}

		public GameObject BlockerObject
		{
			get { return this.blockerObject; }

			set { this.blockerObject = value; }
		}

		public Animator BlockerAnimator
		{
			get { return this.blockerAnimator; }

			set { this.blockerAnimator = value; }
		}

		public GameObject HintWindow
		{
			get { return this.hintWindow; }

			set { this.hintWindow = value; }
		}

		public GameObject HintObjectPrefab
		{
			get { return this.hintObjectPrefab; }

			set { this.hintObjectPrefab = value; }
		}

		public GameObject HintObjectParent
		{
			get { return this.hintObjectParent; }

			set { this.hintObjectParent = value; }
		}

		public Vector3 CreatPosition
		{
			get { return this.creatPosition; }

			set { this.creatPosition = value; }
		}

		//----------------------------------------------------------------------------
		private void Update()
		{
			if (enabled)
			{
				// State is the elapsed sixths of the cooldown, rounded to nearest. With
				// CooldownTime 30 and 15 left, (30 − 15) / 5 = 3. It starts at 0 and ends near 6.
				BlockerAnimator.SetInteger("State", Convert.ToInt32((CooldownTime - CurrentCooldownTime) / (CooldownTime / 6f)));

				// The countdown can end slightly below zero because it steps by deltaTime. The <=
				// check still catches it.
				if (CurrentCooldownTime <= 0)
				{
					BlockerObject.SetActive(false);
					BlockerAnimator.SetInteger("State", 0);

					// Turning the component off stops Update, so the countdown is idle until
					// Disable turns it back on.
					enabled = false;

					AudioController.PlaySound(AudioKey.HintReady);
				}
				else
				{
					CurrentCooldownTime -= Time.deltaTime;
				}
			}
		}

		public void Use()
		{
			GameplayController.Instance.UseHint = true;
			GameplayController.Instance.CurrentHint = this;

			if (Type == HintType.Type_1)
			{
				List<Cell> cells = new List<Cell>();
				// Scans the whole grid, collecting cells that match the current colour and are not
				// yet done.
				for (int i = 0; i < GameplayController.Instance.LinesCount; i++)
				{
					for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
					{
						if (GameplayController.Instance.Cells[i][j].MyColor == GameplayController.Instance.CurrentColor && !GameplayController.Instance.Cells[i][j].IsDone)
						{
							cells.Add(GameplayController.Instance.Cells[i][j]);
						}
					}
				}
				// The integer Random.Range excludes its upper bound, so it picks an index from 0
				// to Count − 1.
				CreateHintObject(cells[UnityEngine.Random.Range(0, cells.Count)]);
				Disable();
			}
			else if (Type == HintType.Type_2)
			{
				HintWindow.SetActive(true);
			}
		}

		public void CreateHintObject(Cell cell)
		{
			GameObject hintObject = Instantiate(HintObjectPrefab);
			// SetParent keeps the world transform by default, so the local scale and position are
			// reset afterwards to sit at CreatPosition under the parent.
			hintObject.transform.SetParent(HintObjectParent.transform);
			hintObject.transform.localScale = new Vector3(1f, 1f, 1f);
			hintObject.transform.localPosition = CreatPosition;
			// The target is the cell's world position. HintObject keeps its own z and flies there.
			hintObject.GetComponent<HintObject>().Initialize(cell.gameObject.transform.position, cell);
		}

		public void Cancel()
		{
			HintWindow.SetActive(false);
			GameplayController.Instance.UseHint = false;
		}

		public void Disable()
		{
			// Restarts the full cooldown. With the time left equal to CooldownTime, the State
			// expression gives 0.
			CurrentCooldownTime = CooldownTime;
			BlockerObject.SetActive(true);
			BlockerAnimator.SetInteger("State", Convert.ToInt32((CooldownTime - CurrentCooldownTime) / (CooldownTime / 6f)));
			HintWindow.SetActive(false);
			enabled = true;
			GameplayController.Instance.UseHint = false;
		}

		/// <summary>
		/// Only acts while a cooldown is running, and takes a sixth of CooldownTime off the time
		/// left. The new value is clamped so it never exceeds CooldownTime.
		/// </summary>
		public void ReduceCooldownTime()
		{
			if (enabled)
			{
				float reduceTime = CooldownTime / 6f;
				// With CooldownTime 30, this takes 5 off. If 3 were left, it drops to −2 and the
				// next Update ends the cooldown.
				CurrentCooldownTime -= reduceTime;
				if (CurrentCooldownTime > CooldownTime)
				{
					CurrentCooldownTime = CooldownTime;
				}

				BlockerAnimator.SetInteger("State", Convert.ToInt32((CooldownTime - CurrentCooldownTime) / (CooldownTime / 6f)));
			}
		}
	}
}

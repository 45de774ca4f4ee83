/*
 * Runs one buyable unlock that is looked up by Id from PlayerController. Awake calls Initialize,
 * which loads the saved state and fires either the achieved or the not-achieved UnityEvent, and
 * OnEnable fires it again. RequestReceive spends Price if the player has enough currency, marks
 * the object achieved and re-fires the state event. Two seconds later it asks PlayerController to
 * open the next world. DisplayObject and the purchase only act while the state is loaded and not
 * yet achieved.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace MelsaVo
{
	public class AchievedObjectController: MonoBehaviour
	{
		[Space]

		[SerializeField]
		private int id;

		[Space]

		[SerializeField]
		private int price;

		[Space]

		[SerializeField]
		private UnityEvent achievedObjectAchieved;

		[Space]

		[SerializeField]
		private UnityEvent achievedObjectNotAchieved;

		[Space]

		[SerializeField]
		private UnityEvent receivedObject;

		[Space]

		[SerializeField]
		private UnityEvent showObject;

		[Space]

		[SerializeField]
		private UnityEvent hideObject;

		[Space]

		[HideInInspector]
		private AchievedObject achievedObject;

		[Space]

		[HideInInspector]
		private bool initialized;

		//----------------------------------------------------------------------------
		public int Id
		{
			get { return this.id; }

			set { this.id = value; }
		}

		public int Price
		{
			get { return this.price; }

			set { this.price = value; }
		}

		public UnityEvent AchievedObjectAchieved
		{
			get { return this.achievedObjectAchieved; }

			set { this.achievedObjectAchieved= value; }
		}

		public UnityEvent AchievedObjectNotAchieved
		{
			get { return this.achievedObjectNotAchieved; }

			set { this.achievedObjectNotAchieved = value; }
		}

		public UnityEvent ReceivedObject
		{
			get { return this.receivedObject; }

			set { this.receivedObject = value; }
		}

		public UnityEvent ShowObject
		{
			get { return this.showObject; }

			set { this.showObject = value; }
		}

		public UnityEvent HideObject
		{
			get { return this.hideObject; }

			set { this.hideObject = value; }
		}

		public AchievedObject AchievedObject
		{
			get { return this.achievedObject; }

			set { this.achievedObject = value; }
		}

		public bool Initialized
		{
			get { return this.initialized; }

			set { this.initialized = value; }
		}

		//----------------------------------------------------------------------------
		private void OnEnable()
		{
			ResetState();
		}

		private void Awake()
		{
			Initialize();
		}

		public void Initialize()
		{
			Initialized = true;

			// The state may come back null, and then ResetState, RequestReceive and DisplayObject
			// all do nothing.
			AchievedObject = PlayerController.Instance.GetAchievedObjectState(Id);

			ResetState();
		}

		public void ResetState()
		{
			if (Initialized && AchievedObject != null)
			{
				if (AchievedObject.Achieved)
				{
					AchievedObjectAchieved?.Invoke();
				}
				else
				{
					AchievedObjectNotAchieved?.Invoke();
				}
			}
		}

		public void RequestReceive()
		{
			if (Initialized && AchievedObject != null && !AchievedObject.Achieved)
			{
				// The comparison is inclusive, so with 100 currency and a Price of 100 the
				// purchase goes through and leaves 0.
				if (PlayerController.Instance.CurrentPlayerData.CurrencyQuantity >= Price)
				{
					PlayerController.Instance.RemoveCurrency(Price);

					PlayerController.Instance.SetAchievedObjectState(Id, true);

					// The coroutine runs on this component, so deactivating or destroying this
					// GameObject within the 2 seconds stops it and no world-open check happens. If
					// a world opens, the map is rebuilt with Initialize(true).
					StartCoroutine(DoWithDelay(() =>
					{
						if(PlayerController.Instance.RequestOpenNextWorld())
						{
							MapController.Instance.Initialize(true);
						}
					}, 2f));

					ReceivedObject.Invoke();
					// Runs after SetAchievedObjectState, so listeners get the state event once
					// more.
					ResetState();
				}
				else
				{
					// When currency is short, nothing is spent and the map's no-currency window is
					// shown.
					MapController.Instance.NoCurrencyWindow.SetActive(true);
				}
			}
		}

		public void DisplayObject(bool value)
		{
			if (Initialized && AchievedObject != null && !AchievedObject.Achieved)
			{
				if (value)
				{
					ShowObject.Invoke();
				}
				else
				{
					HideObject.Invoke();
				}
			}
		}

		/// <summary>
		/// A general delay helper. The wait uses WaitForSeconds, so it is scaled by Time.timeScale.
		/// </summary>
		public IEnumerator DoWithDelay(UnityAction action, float delay)
		{
			yield return new WaitForSeconds(delay);

			action?.Invoke();
		}
	}
}

/*
 * Gives debug keys that exist only when a file named "Cheats" sits in Application.dataPath.
 * Otherwise the object destroys itself in Awake. On the Map scene, F1, F2, F3 and F6 change the
 * player data and reload the scene, and F10 deletes the profile and returns to Title. In Gameplay,
 * F1 passes the level, F3 adds money and F10 deletes the profile. Holding F11 draws the help text.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace MelsaVo
{
	public class Cheats: MonoBehaviour
	{
		[SerializeField]
		private int numberLevels;

		[SerializeField]
		[TextArea(10, 4)]
		private string cheatsHelpText;

		[SerializeField]
		private GUIStyle textStyle;

		//----------------------------------------------------------------------------
		public int NumberLevels
		{
			get { return this.numberLevels; }

			set { this.numberLevels = value; }
		}

		public string CheatsHelpText
		{
			get { return this.cheatsHelpText; }

			set { this.cheatsHelpText = value; }
		}

		public GUIStyle TextStyle
		{
			get { return this.textStyle; }

			set { this.textStyle = value; }
		}

		//----------------------------------------------------------------------------
		private void Awake()
		{
			if(File.Exists(Application.dataPath + "/Cheats"))
			{
				// The object persists across scene loads, which is what lets it react in both the
				// Map and Gameplay scenes.
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void Update()
		{
			if (ScenesController.GetActiveSceneName() == Scenes.Map)
			{
				if (Input.GetKeyDown(KeyCode.F1))
				{
					OpenTheLastOpenLevel();

					ScenesController.LoadScene(ScenesController.GetActiveSceneName());
				}
				else if (Input.GetKeyDown(KeyCode.F2))
				{
					OpenAllLevels();

					ScenesController.LoadScene(ScenesController.GetActiveSceneName());
				}
				else if (Input.GetKeyDown(KeyCode.F3))
				{
					AddMoney();

					ScenesController.LoadScene(ScenesController.GetActiveSceneName());
				}
				else if (Input.GetKeyDown(KeyCode.F6))
				{
					// The scene reload right after does not stop this coroutine, because this
					// object survives loads. It finishes in the reloaded scene and then
					// reinitialises the map there.
					StartCoroutine(OpenSpecifiedNumberLevels());

					ScenesController.LoadScene(ScenesController.GetActiveSceneName());
				}
				else if (Input.GetKeyDown(KeyCode.F10))
				{
					DeleteCurrentProfile();

					ScenesController.LoadScene(Scenes.Title);
				}
			}
			else if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
			{
				if (Input.GetKeyDown(KeyCode.F1))
				{
					PassCurrentLevel();
				}

				// This is a separate if, not an else-if, so F1 and F3 pressed in the same frame
				// both take effect.
				if (Input.GetKeyDown(KeyCode.F3))
				{
					AddMoney();
				}
				else if (Input.GetKeyDown(KeyCode.F10))
				{
					DeleteCurrentProfile();

					ScenesController.LoadScene(Scenes.Title);
				}
			}
		}

		private IEnumerator OpenSpecifiedNumberLevels()
		{
			for (int i = 0; i < NumberLevels; i++)
			{
				OpenTheLastOpenLevel();
				// Realtime waiting ignores Time.timeScale, so the 0.1 s steps advance even when
				// the game is paused.
				yield return new WaitForSecondsRealtime(0.1f);
			}

			MapController.Instance.Initialize(false);
		}

		private void OpenTheLastOpenLevel()
		{
			// Jumps to the highest open world and level, marks that level with true and 3, then
			// asks PlayerController to open the one after it.
			PlayerController.Instance.CurrentPlayerData.CurrentWorld = PlayerController.Instance.GetMaxOpenWorld().Id;
			PlayerController.Instance.CurrentPlayerData.CurrentLevel = PlayerController.Instance.GetMaxOpenLevel().Id;
			PlayerController.Instance.SetLevelState(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel, true, 3);

			PlayerController.Instance.RequestOpenNextLevel();
		}

		private void OpenAllLevels()
		{
			for (int i = 0; i < PlayerController.Instance.CurrentPlayerData.WorldsData.Count; i++)
			{
				PlayerController.Instance.CurrentPlayerData.WorldsData[i].IsOpen = true;

				for (int j = 0; j < PlayerController.Instance.CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
				{
					// Level ids are one-based. Index 0 is level 1, so a world with 12 levels sets
					// levels 1 to 12.
					PlayerController.Instance.CurrentPlayerData.WorldsData[i].SetLevelData((j + 1), true, 3);
				}
			}

			PlayerController.Instance.CurrentPlayerData.CurrentWorld = PlayerController.Instance.GetMaxOpenWorld().Id;
			PlayerController.Instance.CurrentPlayerData.CurrentLevel = PlayerController.Instance.GetMaxOpenLevel().Id;

			PlayerController.Instance.SaveData();
		}

		private void PassCurrentLevel()
		{
			if (GameplayController.Instance != null)
			{
				// Any exception from PassLevel is caught and ignored, so this cheat cannot break
				// out of Update.
				try
				{
					GameplayController.Instance.PassLevel();
				}
				catch
				{

				}
			}
		}

		private void AddMoney()
		{
			PlayerController.Instance.AddCurrency(5000);
		}

		private void DeleteCurrentProfile()
		{
			PlayerController.Instance.DeletePlayer();
		}

		private void OnGUI()
		{
			// OnGUI can run several times per frame. The label is drawn only while F11 is held
			// down.
			if(Input.GetKey(KeyCode.F11))
			{
				GUI.Label(new Rect(10, 10, 400, 500), CheatsHelpText, TextStyle);
			}
		}
	}
}

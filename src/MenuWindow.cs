/*
 * A pause-menu window that hides itself before each action. Restart reloads the active scene,
 * ToHome loads the Map scene asynchronously, and options are opened through the Options singleton.
 */
using UnityEngine;

namespace MelsaVo
{
	public class MenuWindow: Window
	{
		public void Contineu()
		{
			EnableMainWindow(false);
		}

		public void Restart()
		{
			EnableMainWindow(false);
			ScenesController.LoadScene(ScenesController.GetActiveSceneName());
		}

		public void ToHome()
		{
			EnableMainWindow(false);
			ScenesController.LoadSceneAsync(Scenes.Map);
		}

		public void EnableOptions()
		{
			Options.Instance.EnableOptionsWindow(true);
		}

		public void EnableMainWindow(bool value)
		{
			gameObject.SetActive(value);
		}
	}
}

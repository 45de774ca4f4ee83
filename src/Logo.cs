/*
 * Shows the game logo for Game.Language. Start first takes the matching sprite from the serialized
 * list. LoadLogo then replaces it with a sprite cached in a static field, or with gameLogo.png
 * from that language's Localization folder on disk if the file exists. The loaded sprite is kept
 * in the static field, so later Logo instances reuse it without reading the file again.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	/// <summary>
	/// Pairs a language key, compared with Game.Language, with its logo sprite.
	/// </summary>
	[Serializable]
	public class LogoObject
	{
		public string key;
		public Sprite image;
	}

	public class Logo: MonoBehaviour
	{
		private static Sprite currentLogo;

		[SerializeField]
		private List<LogoObject> logos;

		[SerializeField]
		private Image currentImage;

		//----------------------------------------------------------------------------
		public static Sprite CurrentLogo
		{
			get { return currentLogo; }

			set { currentLogo = value; }
		}

		public List<LogoObject> Logos
		{
			get { return this.logos; }

			set { this.logos = value; }
		}

		public Image CurrentImage
		{
			get { return this.currentImage; }

			set { this.currentImage = value; }
		}

		//----------------------------------------------------------------------------
		void Start()
		{
			// The loop does not stop at the first hit, so if two entries share a key, the last one
			// wins.
			for(int i = 0; i < Logos.Count; i++)
			{
				if(Logos[i].key == Game.Language)
				{
					CurrentImage.sprite = Logos[i].image;
				}
			}

			StartCoroutine(LoadLogo());
		}

		//----------------------------------------------------------------------------
		private IEnumerator LoadLogo()
		{
			// The static cache lives for the whole app run, across scene loads.
			if (CurrentLogo != null)
			{
				CurrentImage.sprite = CurrentLogo;
			}
			else
			{
				if (Directory.Exists(Application.dataPath + "/Resources/Localization/" + Game.Language + "/"))
				{
					WWW www;
					string filePath = Application.dataPath + "/Resources/Localization/" + Game.Language + "/gameLogo.png";

					if (File.Exists(filePath))
					{
						// The texture is read once the request has finished.
						www = new WWW("file:///" + filePath);
						yield return www;
						// The pivot is bottom-left (0, 0) and the sprite uses 10 pixels per unit.
						CurrentLogo = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10);
						CurrentImage.sprite = CurrentLogo;
						www.Dispose();
					}
				}
			}
		}
	}
}

/*
 * Sets the camera's orthographic size once in Awake, so a layout designed for one aspect ratio
 * keeps its horizontal extent on other screens. For example, with a 16:9 design, size 5 and a
 * 1024x768 screen, the result is 1.778 × 5 / 1.333 ≈ 6.67. A 16:9 screen keeps 5.
 */
using UnityEngine;

namespace MelsaVo
{
	public class CameraNormolizer: MonoBehaviour
	{
		[SerializeField]
		private Camera currentCamera;

		[SerializeField]
		private float orthographicSize;

		[SerializeField]
		private float widthAspectRatio;

		[SerializeField]
		private float heightAspectRatio;

		//----------------------------------------------------------------------------
		public Camera CurrentCamera
		{
			get { return this.currentCamera; }
		}

		public float OrthographicSize
		{
			get { return this.orthographicSize; }

			set { this.orthographicSize = value; }
		}

		public float WidthAspectRatio
		{
			get { return this.widthAspectRatio; }

			set { this.widthAspectRatio = value; }
		}

		public float HeightAspectRatio
		{
			get { return this.heightAspectRatio; }

			set { this.heightAspectRatio = value; }
		}

		//----------------------------------------------------------------------------
		private void Awake()
		{
			// Screen.width and Screen.height are ints. Storing them in floats makes width / height
			// a real division instead of an integer one.
			float width = Screen.width;
			float height = Screen.height;
	
			float result = widthAspectRatio / heightAspectRatio;

			CurrentCamera.orthographicSize = result * OrthographicSize / (width / height);
		}
	}
}

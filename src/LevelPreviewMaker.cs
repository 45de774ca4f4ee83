/*
 * Pressing Space renders the camera into a temporary texture and saves it as a PNG named after the
 * world and level of the Finish reference, then moves on to the next level. The red gizmo marks
 * the capture area in the Scene view, with rectangle as its centre and size as its extent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace MelsaVo
{
    public class LevelPreviewMaker : MonoBehaviour
    {
        #region Singleton Class: LevelPreviewMaker

        private static LevelPreviewMaker instance;

        public static LevelPreviewMaker Instance
        {
            get
            {
                
                return instance;
            }

            set
            {

                instance = value;
            }
        }

        #endregion

        [Space]
        [SerializeField] private Camera camera;

        [Space]
        [SerializeField] private Vector2 rectangle;

        [Space]
        [SerializeField] private Vector2 size;

        [Space]
        [SerializeField] private Finish finish;
        /// <summary>
        /// The last instance to run Awake becomes Instance.
        /// </summary>
        private void Awake() => instance = this;
        
        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                StartCoroutine(TakePreview());
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(rectangle, size);
        }

        public IEnumerator TakePreview()
        {
            // Waits until rendering of the frame is done, so ReadPixels reads a finished frame.
            yield return new WaitForEndOfFrame();

            // Temporary texture of size truncated to whole numbers, with a 16-bit depth buffer; it
            // is released at the end.
            camera.targetTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 16);

            RenderTexture renderTexture = camera.targetTexture;

            Texture2D renderResult = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);

            Rect rect = new Rect((int)rectangle.x, (int)rectangle.y, renderTexture.width, renderTexture.height);
            // ReadPixels copies from the active render target, starting at the rectangle offset,
            // into the texture at (0,0).
            renderResult.ReadPixels(rect, 0, 0);

            byte[] byteArray = renderResult.EncodeToPNG();
            Destroy(renderResult);
            // The World folder must already exist, because File.WriteAllBytes creates no
            // directories and otherwise throws DirectoryNotFoundException.
            File.WriteAllBytes(Application.dataPath + "/Resources/Level Preview/World " + finish.World + "/Level " + finish.Level + ".png", byteArray);
            Debug.Log("Saved: " + "/Resources/Level Preview/World " + finish.World + "/Level " + finish.Level + ".png");

            RenderTexture.ReleaseTemporary(renderTexture);
            camera.targetTexture = null;

            // Moving to the next level after saving lets repeated Space presses capture the levels
            // one after another.
            finish.NextLevel();
        }
    }
}

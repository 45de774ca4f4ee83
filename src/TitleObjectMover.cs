/*
 * Moves up to three layers of the title scene after the mouse. While no window is active, each
 * frame maps the cursor to a range of -2 to 2 across the screen, clamps it to each layer's own
 * limits, and moves each enabled layer's local position toward that target. The front layer moves
 * the opposite way from the cursor.
 */
using UnityEngine;

namespace MelsaVo
{
    public class TitleObjectMover : MonoBehaviour
    {
        [SerializeField]
        private GameObject backObject;

        [SerializeField]
        private GameObject midObject;

        [SerializeField]
        private GameObject frontObject;

        /// <summary>
        /// The largest distance a layer moves in one frame, in local units, passed to
        /// Vector3.MoveTowards.
        /// </summary>
        [SerializeField]
        private float sensitivityBack;

        [SerializeField]
        private float sensitivityMid;

        [SerializeField]
        private float sensitivityFront;

        /// <summary>
        /// A disabled layer stays where it is; its target is still computed.
        /// </summary>
        [SerializeField]
        private bool enableBackMove;

        [SerializeField]
        private bool enableMidMove;

        [SerializeField]
        private bool enableFrontMove;

        public GameObject BackObject
        {
            get
            {
                return backObject;
            }

            set
            {
                backObject = value;
            }
        }

        public GameObject MidObject
        {
            get
            {
                return midObject;
            }

            set
            {
                midObject = value;
            }
        }

        public GameObject FrontObject
        {
            get
            {
                return frontObject;
            }

            set
            {
                frontObject = value;
            }
        }

        public float SensitivityBack
        {
            get
            {
                return sensitivityBack;
            }

            set
            {
                sensitivityBack = value;
            }
        }

        public float SensitivityMid
        {
            get
            {
                return sensitivityMid;
            }

            set
            {
                sensitivityMid = value;
            }
        }

        public float SensitivityFront
        {
            get
            {
                return sensitivityFront;
            }

            set
            {
                sensitivityFront = value;
            }
        }

        public bool EnableBackMove
        {
            get
            {
                return enableBackMove;
            }

            set
            {
                enableBackMove = value;
            }
        }

        public bool EnableMidMove
        {
            get
            {
                return enableMidMove;
            }

            set
            {
                enableMidMove = value;
            }
        }

        public bool EnableFrontMove
        {
            get
            {
                return enableFrontMove;
            }

            set
            {
                enableFrontMove = value;
            }
        }

        /// <summary>
        /// Maps pixels into a range of -2 to 2, centred on the screen, before clamping. Example: x
        /// = 960 on a 1920-wide screen gives 0, and x = 1920 gives 2, inside the -3 to 3 back
        /// range.
        /// </summary>
        private float ClampX(float position, float min, float max)
        {
            position = position / Screen.width * 4f - 2f;
            return Mathf.Clamp(position, min, max);
        }

        /// <summary>
        /// The vertical version of ClampX. Example: y = 0 gives -2, and the front layer's -0.5 to 1
        /// limit then turns the whole lower quarter of the screen into -0.5.
        /// </summary>
        private float ClampY(float position, float min, float max)
        {
            position = position / Screen.height * 4f - 2f;
            return Mathf.Clamp(position, min, max);
        }

        /// <summary>
        /// The step is not scaled by Time.deltaTime, so the layers move faster at higher frame
        /// rates.
        /// </summary>
        private void Update()
        {
            // While any window is open, every layer holds still in its current position.
            if (!Game.AnyWindowActive)
            {
                // For the back layer, X limits of ±3 and Y limits of ±2.5 are wider than the ±2
                // mapped range, so they don't bite for positions on the screen.
                Vector3 positon1 = new Vector3(ClampX(Input.mousePosition.x, -3f, 3f), ClampY(Input.mousePosition.y, -2.5f, 2.5f), 0f);
                // X is capped at ±1, so the middle layer stops following once the cursor passes
                // the middle half of the screen. Example: x = 1440 on a 1920-wide screen maps to
                // 1.
                Vector3 positon2 = new Vector3(ClampX(Input.mousePosition.x, -1f, 1f), ClampY(Input.mousePosition.y, -2f, 2f), 0f);
                Vector3 positon3 = new Vector3(ClampX(Input.mousePosition.x, -3.5f, 3.5f), ClampY(Input.mousePosition.y, -0.5f, 1f), 0f);
                if (EnableBackMove)
                {
                    BackObject.transform.localPosition = Vector3.MoveTowards(BackObject.transform.localPosition, positon1, SensitivityBack);
                }
                if (EnableMidMove)
                {
                    MidObject.transform.localPosition = Vector3.MoveTowards(MidObject.transform.localPosition, positon2, SensitivityMid);
                }
                if (EnableFrontMove)
                {
                    // Negating the target mirrors the front layer: its limits become -3.5 to 3.5
                    // in X and -1 to 0.5 in Y.
                    FrontObject.transform.localPosition = Vector3.MoveTowards(FrontObject.transform.localPosition, -positon3, SensitivityFront);
                }
            }
        }
    }
}

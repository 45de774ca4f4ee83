/*
 * Turns a world-space point into the ScrollRect's normalized scroll position and applies it either
 * at once (ScrollTo) or as a one-second animation (MoveTo, which runs MoveToTarget as a
 * coroutine). Both paths use the same mapping: the point is taken into the content's local space,
 * shifted by half the content size, divided by that size, then clamped to 0–1.
 * AddNormolizedPosition and RemoveNormolizedPosition nudge the position by a fixed step. The two
 * value-changed handlers copy values between the ScrollRect and a separate Scrollbar in both
 * directions. Awake records the content's starting local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class ScrollRectMover : MonoBehaviour
    {
        #region Serialized Fields

        [SerializeField, Space]
        private ScrollRect scrollRect;

        [SerializeField, Space]
        private Scrollbar scrollbar;

        [SerializeField, Space]
        private Vector3 offset;

        #endregion

        #region Hidden Fields

        /// <summary>
        /// Filled once in Awake from the content's starting local position; ScrollRectBaseLenght
        /// holds only its x component.
        /// </summary>
        [HideInInspector]
        private float scrollRectBaseLenght;

        [HideInInspector]
        private Vector3 scrollRectBasePosition;

        #endregion

        #region Properties

        public ScrollRect ScrollRect { get => scrollRect; set => scrollRect = value; }

        public Scrollbar Scrollbar { get => scrollbar; set => scrollbar = value; }

        public Vector3 Offset { get => offset; set => offset = value; }

        public float ScrollRectBaseLenght { get => scrollRectBaseLenght; set => scrollRectBaseLenght = value; }

        public Vector3 ScrollRectBasePosition { get => scrollRectBasePosition; set => scrollRectBasePosition = value; }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Reads scrollRect.content, so the serialized ScrollRect must be assigned before the
        /// object wakes, or a NullReferenceException ends initialization.
        /// </summary>
        private void Awake()
        {
            // Init Fields
            ScrollRectBasePosition = scrollRect.content.transform.localPosition;
            ScrollRectBaseLenght = scrollRect.content.transform.localPosition.x;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The mapping treats the content's local origin as its centre. With a content width of
        /// 1000 and a local x of 250, the result is (250 + 500) / 1000 = 0.75. A local x of -700
        /// gives -0.2, which is clamped to 0.
        /// </summary>
        public void ScrollTo(Vector3 targetPosition)
        {
            if (ScrollRect.horizontal)
            {
                ScrollRect.horizontalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetPosition).x + (ScrollRect.content.sizeDelta.x / 2)) / ScrollRect.content.sizeDelta.x, 0, 1);
            }

            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetPosition).y + (ScrollRect.content.sizeDelta.y / 2)) / ScrollRect.content.sizeDelta.y, 0, 1);
            }
        }
        /// <summary>
        /// Uses the same mapping as the Vector3 overload with the target's world position. Each
        /// enabled axis jumps at once, and a MoveTo that is still running overwrites the result on
        /// its next frame.
        /// </summary>
        public void ScrollTo(RectTransform targetTransform)
        {
            if (ScrollRect.horizontal)
            {
                ScrollRect.horizontalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetTransform.position).x + (ScrollRect.content.sizeDelta.x / 2)) / ScrollRect.content.sizeDelta.x, 0, 1);
            }

            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetTransform.position).y + (ScrollRect.content.sizeDelta.y / 2)) / ScrollRect.content.sizeDelta.y, 0, 1);
            }
        }

        /// <summary>
        /// Same as the Vector3 overload, with the transform's world position. Stopping all
        /// coroutines first keeps two moves from fighting over the position.
        /// </summary>
        public void MoveTo(RectTransform targetTransform)
        {
            StopAllCoroutines();
            StartCoroutine(MoveToTarget(targetTransform.position));
        }
        /// <summary>
        /// StopAllCoroutines cancels every coroutine on this component, and in this class those can
        /// only be earlier MoveToTarget runs.
        /// </summary>
        public void MoveTo(Vector3 targetPosition)
        {
            StopAllCoroutines();
            StartCoroutine(MoveToTarget(targetPosition));
        }
        /// <summary>
        /// Shifts each enabled axis by value with no clamping of its own, so the same amount goes
        /// to both axes when both are enabled. A positive value moves toward 1.
        /// </summary>
        public void AddNormolizedPosition(float value)
        {
            if (ScrollRect.horizontal)
            {
                ScrollRect.horizontalNormalizedPosition += value;
            }

            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition += value;
            }
        }
        /// <summary>
        /// Mirrors AddNormolizedPosition by subtracting, so a negative value moves toward 1.
        /// </summary>
        public void RemoveNormolizedPosition(float value)
        {
            if (ScrollRect.horizontal)
            {
                ScrollRect.horizontalNormalizedPosition -= value;
            }

            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition -= value;
            }
        }

        /// <summary>
        /// Targets are computed once before the loop, so content that moves or resizes during the
        /// animation does not change where it ends.
        /// </summary>
        private IEnumerator MoveToTarget(Vector3 targetPosition)
        {
            // Start values are kept apart from the targets; a disabled axis keeps its current
            // value.
            float baseHorizontalNormalizedPosition = ScrollRect.horizontalNormalizedPosition;
            float baseVerticalNormalizedPosition = ScrollRect.verticalNormalizedPosition;

            float horizontalNormalizedPosition = ScrollRect.horizontalNormalizedPosition;
            float verticalNormalizedPosition = ScrollRect.verticalNormalizedPosition;

            float tempTime = 0;

            if (ScrollRect.horizontal)
            {
                horizontalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetPosition).x + (ScrollRect.content.sizeDelta.x / 2)) / ScrollRect.content.sizeDelta.x, 0, 1);
            }

            if (ScrollRect.vertical)
            {
                verticalNormalizedPosition = Mathf.Clamp((ScrollRect.content.transform.InverseTransformPoint(targetPosition).y + (ScrollRect.content.sizeDelta.y / 2)) / ScrollRect.content.sizeDelta.y, 0, 1);
            }

            // The loop ends on the lerp factor, not on what the getters return: the last pass,
            // with the factor at 1 or past it, sets the targets themselves.
            while (tempTime < 1)
            {
                // tempTime counts seconds, so the move lasts about one second at any frame rate.
                // At 60 fps that is about 60 passes, each adding roughly 1/60 to the lerp factor.
                tempTime += Time.deltaTime;

                if (ScrollRect.horizontal)
                {
                    ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(baseHorizontalNormalizedPosition, horizontalNormalizedPosition, tempTime);
                }

                if (ScrollRect.vertical)
                {
                    ScrollRect.verticalNormalizedPosition = Mathf.Lerp(baseVerticalNormalizedPosition, verticalNormalizedPosition, tempTime);
                }

                // One frame a pass, whichever axes are enabled.
                yield return null;
            }
        }

        /// <summary>
        /// Meant for the ScrollRect's value-changed event. When both axes are enabled, the vertical
        /// value is written last and wins, which matches the axis OnScrollbarValueChanged drives.
        /// </summary>
        public void OnScrollRectValueChanged(Vector2 value)
        {
            if (Scrollbar != null)
            {
                if (ScrollRect.horizontal)
                {
                    Scrollbar.value = value.x;
                }

                if (ScrollRect.vertical)
                {
                    Scrollbar.value = value.y;
                }
            }
        }
        /// <summary>
        /// Meant for the Scrollbar's value-changed event. It does nothing when no ScrollRect is
        /// assigned.
        /// </summary>
        public void OnScrollbarValueChanged(float value)
        {
            if (ScrollRect != null)
            {
                // Drives the axis that OnScrollRectValueChanged shows on the scrollbar: the vertical
                // one when it is enabled, else the horizontal one.
                if (ScrollRect.vertical)
                {
                    ScrollRect.verticalNormalizedPosition = value;
                }
                else if (ScrollRect.horizontal)
                {
                    ScrollRect.horizontalNormalizedPosition = value;
                }
            }
        }

        #endregion

        #region Private Methods



        #endregion
    }
}

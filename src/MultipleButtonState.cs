/*
 * Works the same way as ButtonState's pointer logic, but applies each state to every
 * DataButtonState in the list so several images change together, and plays a click on press. The
 * handlers share OnHover and OnPressed: leaving while held shows Normal, coming back while held
 * shows Pressed, and release over the button shows Hover. Enabled and Disabled set every image and
 * Button.interactable, and while OnDisabled is true the pointer handlers do nothing. Pulsate is an
 * endless scale animation that a caller starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MultipleButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Button button;

        [Space]
        [SerializeField] private List<DataButtonState> dataButttonsState;

        [Space]
        [HideInInspector] private bool onNormal;
        [HideInInspector] private bool onHover;
        [HideInInspector] private bool onPressed;
        [HideInInspector] private bool onDisabled;

        public Button Button { get => button; set => button = value; }
        public List<DataButtonState> DataButttonsState { get => dataButttonsState; set => dataButttonsState = value; }

        public bool OnNormal { get => onNormal; set => onNormal = value; }
        public bool OnHover { get => onHover; set => onHover = value; }
        public bool OnPressed { get => onPressed; set => onPressed = value; }
        public bool OnDisabled { get => onDisabled; set => onDisabled = value; }

        private void Awake()
        {
            if (Button == null)
                Button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            // Resets every image to Normal on activation, even when OnDisabled is true; the press
            // and disabled flags keep their values.
            for (int i = 0; i < DataButttonsState.Count; i++)
                DataButttonsState[i].SetNormalState();

            OnHover = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetPressedState();

                // Stays true until pointer up, so coming back while held brings back the pressed
                // sprites.
                OnPressed = true;

                AudioController.PlaySound(AudioKey.Click);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // Release over the button shows Hover, and release elsewhere shows Normal.
                if (OnHover)
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                        DataButttonsState[i].SetHoverState();
                }

                else
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                        DataButttonsState[i].SetNormalState();
                }

                OnPressed = false;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                if (OnPressed)
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                        DataButttonsState[i].SetPressedState();
                }

                else
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                        DataButttonsState[i].SetHoverState();
                }

                OnHover = true;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // Exit always shows Normal, while OnPressed stays set for a later re-entry.
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetNormalState();

                OnHover = false;
            }
        }

        /// <summary>
        /// Clears every flag so no stale press, hover or disabled state carries over when the
        /// button is switched back on.
        /// </summary>
        public void Enabled()
        {
            for (int i = 0; i < DataButttonsState.Count; i++)
                DataButttonsState[i].SetNormalState();

            OnPressed = false;
            OnHover = false;
            OnDisabled = false;

            if (Button != null)
                Button.interactable = true;
        }

        public void Disabled()
        {
            for (int i = 0; i < DataButttonsState.Count; i++)
                DataButttonsState[i].SetDisableState();

            OnDisabled = true;

            if (Button != null)
                Button.interactable = false;
        }

        /// <summary>
        /// Same loop as ButtonState.Pulsate: 0.01 steps between scale 1 and 1.1, so about 18 frames
        /// for each half cycle, running until stopped or until the object is deactivated.
        /// </summary>
        public System.Collections.IEnumerator Pulsate()
        {

            bool growing = true;

            while (true)
            {
                if (growing)
                {
                    // Once within one step, MoveTowards returns the target exactly, so the
                    // direction does flip.
                    if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                    else
                        growing = false;
                }
                else
                {
                    if (gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.01f);
                    else
                        growing = true;
                }
                yield return null;
            }
        }
    }
}

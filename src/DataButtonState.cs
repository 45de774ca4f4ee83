/*
 * Serializable set of four state sprites bound to one Image. MultipleButtonState holds a list of
 * these and calls the same setter on each, so several images change state together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    [Serializable]
    public class DataButtonState
    {
        [SerializeField] private Image image;

        [Space]
        [Header("Sprites")]
        [SerializeField] private Sprite normal;
        [SerializeField] private Sprite hover;
        [SerializeField] private Sprite pressed;
        [SerializeField] private Sprite disable;

        public Image Image { get => image; set => image = value; }
        public Sprite Normal { get => normal; set => normal = value; }
        public Sprite Hover { get => hover; set => hover = value; }
        public Sprite Pressed { get => pressed; set => pressed = value; }
        public Sprite Disable { get => disable; set => disable = value; }

        /// <summary>
        /// Each setter only swaps Image.sprite, and an unassigned Image throws
        /// NullReferenceException.
        /// </summary>
        public void SetNormalState() => Image.sprite = Normal;
        public void SetHoverState() => Image.sprite = Hover;
        public void SetPressedState() => Image.sprite = Pressed;
        public void SetDisableState() => Image.sprite = Disable;
    }
}

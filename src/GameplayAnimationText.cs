/*
 * Shows a floating gameplay text. Initialize sets the text, plays the enable animation and removes
 * the whole object two seconds later.
 */
using MelsaVo;
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class GameplayAnimationText : MonoBehaviour
    {
        [SerializeField] private Animator gameplayAnimator;
        [SerializeField] private TextMeshProUGUI animationText;

        public Animator GameplayAnimator { get => gameplayAnimator; set => gameplayAnimator = value; }
        public TextMeshProUGUI AnimationText { get => animationText; set => animationText = value; }

        public void Initialize(string text)
        {
            AnimationText.text = text;

            GameplayAnimator.Play("Gameplay Text Enable");

            // Invoke finds the private Destroy method below by its name, so renaming that method
            // stops the cleanup.
            Invoke("Destroy", 2f);
        }

        void Destroy()
        {
            Destroy(gameObject);
        }
    }
}

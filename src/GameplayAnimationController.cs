/*
 * Keeps a static reference to the most recently awakened instance and plays the gameplay text
 * animation with localized phrases. The random phrase is picked so that the same one never plays
 * twice in a row.
 */
using MelsaVo;
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class GameplayAnimationController : MonoBehaviour
    {
        static GameplayAnimationController instance;

        [SerializeField] private Animator gameplayAnimator;
        [SerializeField] private TextMeshProUGUI animationText;

        [HideInInspector]
        private int lastRandomText;

        public static GameplayAnimationController Instance { get => instance; set => instance = value; }
        public Animator GameplayAnimator { get => gameplayAnimator; set => gameplayAnimator = value; }
        public TextMeshProUGUI AnimationText { get => animationText; set => animationText = value; }
        public int LastRandomText { get => lastRandomText; set => lastRandomText = value; }

        void Awake()
        {
            Instance = this;
        }

        public void EnableAnimation(string text = "")
        {
            AnimationText.text = text;
            GameplayAnimator.Play("Gameplay Text Enable");
        }

        public void ColorCompliteAnimation() { EnableAnimation(Localizator.GetText("game_color_complete_txt")); }

        public void RandomAnimationText() { EnableAnimation(Localizator.GetText("game_animation_" + GetRandom() + "_txt")); }

        public void LevelCompleteAnimation() { EnableAnimation(Localizator.GetText("game_level_complite_txt")); }

        public int GetRandom()
        {
            // Random.Range with integer arguments excludes the upper bound, so rand is 1, 2 or 3.
            int rand = Random.Range(1, 4);

            // Draws again until the value differs from the previous pick. LastRandomText starts at
            // 0, so the first call never repeats.
            if (rand == LastRandomText) return GetRandom();
            LastRandomText = rand;

            return rand;
        }
    }
}

/*
 * After a 0.05-second delay, finds the smallest current font size among the listed texts and
 * applies it to all of them as both fontSize and fontSizeMax, so the group ends at one shared
 * size.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace MelsaVo
{
    public class TextSizeController : MonoBehaviour
    {
        #region Serialized Fields

        [SerializeField]
        private List<TextMeshProUGUI> texts;

        [SerializeField]
        private float minSize;

        #endregion

        #region Properties
        public List<TextMeshProUGUI> Texts { get => texts; }
        public float MinSize { get => minSize; set => minSize = value; }

        #endregion

        #region MonoBehaviour

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(0.05f);

            // Starting at 999 means an empty list, or one whose sizes all exceed 999, leaves
            // MinSize at 999. With sizes 36, 24 and 30, all three become 24.
            MinSize = 999f;

            //check min size
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i].fontSize < MinSize)
                {
                    MinSize = texts[i].fontSize;
                }
            }

            //set size
            for (int i = 0; i < texts.Count; i++)
            {
                texts[i].fontSizeMax = MinSize;

                texts[i].fontSize = MinSize;
            }

        }

        #endregion

        #region Public Methods



        #endregion

        #region Private Methods



        #endregion
    }
}

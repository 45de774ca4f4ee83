/*
 * Shows a short-lived bonus label. Initialize sets the text to the InitialTexts entry picked by
 * type, followed by the amount. For example, type 1 with amount 50 gives InitialTexts[1] + "50". A
 * coroutine then destroys the object 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;

using TMPro;

using UnityEngine;

namespace MelsaVo
{
    public class BonusObject : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private TMP_Text text;

        [Space]
        [SerializeField]
        private List<string> initialTexts;

        public TMP_Text Text
        {
            get => text;
            set => text = value;
        }

        public List<string> InitialTexts
        {
            get => initialTexts;
            set => initialTexts = value;
        }

        public void Initialize(int type, int amount)
        {
            Text.text = InitialTexts[type] + amount.ToString();
            StartCoroutine(Destroy());
        }

        IEnumerator Destroy()
        {
            yield return new WaitForSeconds(1.5f);
            Destroy(gameObject);
        }
    }
}

/*
 * Sizes and places a shadow rectangle relative to its parent.
 */
using UnityEngine;

namespace MelsaVo
{
    public class CellsShadow : MonoBehaviour
    {
        public void Initialize(Vector2 size, Vector3 position)
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = size;
            gameObject.transform.localPosition = position;
        }
    }
}

/*
 * Scales its object toward 1.1 on mouse enter and back to 1 on mouse exit. It also offers Pulsate,
 * an endless coroutine that swings the scale between those two sizes. Each effect is a coroutine,
 * and every enter or exit stops the running one before it starts its own.
 */
using System.Collections;
using UnityEngine;

namespace MelsaVo
{
    public class WindowSelect : MonoBehaviour
    {
        public void OnMouseEnter()
        {
            StopAllCoroutines();
            StartCoroutine(Scale());
        }
        public void OnMouseExit()
        {
            StopAllCoroutines();
            StartCoroutine(Normalize());
        }
        public IEnumerator Scale()
        {
            while (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
            {
                gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                yield return null;
            }
        }
        public IEnumerator Normalize()
        {
            while (gameObject.transform.localScale != new Vector3(1, 1, 1))
            {
                gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1, 1, 1), 0.1f);
                yield return null;
            }
        }
        public IEnumerator Pulsate()
        {
            // growing is true while growing to 1.1 and false while shrinking to 1. It
            // flips on the frame after the target is reached.
            bool growing = true;
            while (true)
            {
                if (growing == true)
                {
                    if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                    {
                        // MoveTowards measures distance over the whole vector. From 1 to 1.1 on
                        // all three axes the distance is about 0.173, so at 0.025 per frame it
                        // takes seven frames, plus one more frame to flip.
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.025f);
                    }
                    else
                    {
                        growing = false;
                    }
                }
                else
                {
                    if (gameObject.transform.localScale != new Vector3(1, 1, 1))
                    {
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1, 1, 1), 0.025f);
                    }
                    else
                    {
                        growing = true;
                    }
                }
                // The loop never exits, so the pulsing ends only when the caller stops the
                // coroutine or the object is disabled.
                yield return null;
            }
        }
    }
}

/*
 * Base for windows that report through the shared Game.AnyWindowActive flag. The flag is raised on
 * enable, cleared on disable, and raised again every physics step while the window is active, so
 * it goes back to true if another window closes first.
 */
using UnityEngine;

namespace MelsaVo
{
    public class Window : MonoBehaviour
    {
        private void OnEnable()
        {
            Game.AnyWindowActive = true;
        }
        private void OnDisable()
        {
            Game.AnyWindowActive = false;
        }
        private void FixedUpdate()
        {
            Game.AnyWindowActive = true;
        }
        public void SetActive(bool value)
        {
            this.gameObject.SetActive(value);
        }
        public void Destroy()
        {
            Destroy(this.gameObject);
        }
    }
}

/*
 * Pause window that keeps Game.AnyWindowActive raised like Window. On enable it also blocks dialog
 * clicks and pauses the audio track; on disable it unlocks clicks and resumes the track.
 */
using UnityEngine;

namespace MelsaVo
{
    public class WindowPause : Window
    {
        private void OnEnable()
        {
            // Clicks are only locked when a dialog page is currently showing.
            if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
            {
                DialogsController.Instance.IsClickAvailable = false;
            }
            Game.AnyWindowActive = true;
            AudioController.PauseTrack();
        }
        private void OnDisable()
        {
            if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
            {
                DialogsController.Instance.UnLockClick();
            }
            Game.AnyWindowActive = false;
            AudioController.ResumeTrack();
        }
        private void FixedUpdate()
        {
            Game.AnyWindowActive = true;
        }
        /// <summary>
        /// The new keyword hides Window.Destroy, so a call made through a Window-typed reference
        /// runs the base version and skips this ResumeTrack call.
        /// </summary>
        public new void Destroy()
        {
            AudioController.ResumeTrack();
            Destroy(this.gameObject);
        }
    }
}

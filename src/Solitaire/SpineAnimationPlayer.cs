/*
 * Plays a named Spine animation on a chosen track of the referenced SkeletonAnimation and loops it
 * until another animation is set on that track.
 */
using UnityEngine;
using Spine.Unity;

namespace Solitaire
{
	public class SpineAnimationPlayer : MonoBehaviour
	{
		[Space]
		[SerializeField]
		private SkeletonAnimation skeletonAnimation;

		public SkeletonAnimation SkeletonAnimation { get => skeletonAnimation; set => skeletonAnimation = value; }
		public int AnimationLayer { get => animationLayer; set => animationLayer = value; }

		[Space]
		[SerializeField]
		private int animationLayer = 1;

		/// <summary>
		/// SetAnimation replaces whatever is running on AnimationLayer at once, with looping on.
		/// </summary>
		public void PlayAnimation(string animatioName)
        {
			SkeletonAnimation.AnimationState.SetAnimation(AnimationLayer, animatioName, true);
        }
	}
}

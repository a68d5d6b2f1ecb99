/*
 * Abstract base for constraints on a SkeletonUtilityBone: on enable it caches the bone and the
 * SkeletonUtility found on this object or a parent, then registers itself; on disable it
 * unregisters. Subclasses supply DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// ExecuteInEditMode means OnEnable and OnDisable also run in the editor, so registration
	/// happens outside play mode.
	/// </summary>
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

		protected virtual void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		protected virtual void OnDisable () {
			// Uses the reference cached at enable time, not a fresh lookup.
			skeletonUtility.UnregisterConstraint(this);
		}

		public abstract void DoUpdate ();
	}
}

/*
 * Base for components that constrain a skeleton bone. When enabled, it caches the
 * SkeletonUtilityBone on the same object and the nearest SkeletonUtility, then registers with it;
 * when disabled, it unregisters. Subclasses implement DoUpdate.
 */
using UnityEngine;

/**
 * 	The base class for scripts attached to bones that constrain their position or rotation.
 */
namespace Spine.Unity {
	[ExecuteInEditMode]
	[RequireComponent(typeof(SkeletonUtilityBone))]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;
		
		public abstract void DoUpdate();

		protected virtual void OnEnable() {
			utilBone = this.GetComponent<SkeletonUtilityBone>();
			// GetComponentInParent also searches this object itself. A SkeletonUtility must exist
			// here or on an ancestor before RegisterConstraint runs.
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		protected virtual void OnDisable() {
			skeletonUtility.UnregisterConstraint(this);
		}
	}
}

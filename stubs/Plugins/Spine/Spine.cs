// Stand-in for the Spine runtime Unity asset (Spine, Spine.Unity): skeleton renderers as plain components holding their values.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
	}

	public class AnimationState
	{
	}

	public class AtlasPage
	{
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
	}

	public class MeshGenerator
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
	}

	/// <summary>
	/// Holds the name of the animation it plays; nothing is drawn.
	/// </summary>
	public class SkeletonAnimation : SkeletonRenderer
	{
		public string AnimationName;
	}

	public class SkeletonUtilityBone : MonoBehaviour
	{
	}

	public class SkeletonUtility : MonoBehaviour
	{
		readonly List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

		public void RegisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Add(constraint);
		}

		public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Remove(constraint);
		}
	}
}

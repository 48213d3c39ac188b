/*
 * Exposes a Spine Skeleton, three UpdateBonesDelegate events and a LateUpdate method.
 */
using Spine;

using UnityEngine;

public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;

	event UpdateBonesDelegate UpdateWorld;

	event UpdateBonesDelegate UpdateComplete;

	Spine.Skeleton Skeleton { get; }

	void LateUpdate();
}

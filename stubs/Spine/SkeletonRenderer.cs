// Stand-in for the Spine runtime's engine components (SkeletonRenderer, SkeletonAnimator,
// Spine.Unity.SkeletonExtensions): components that keep the skeleton they are given; no mesh is
// built or drawn.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    public Skeleton skeleton;
}

// Driven by the object's animator in the engine; here it only holds its skeleton.
public class SkeletonAnimator : SkeletonRenderer
{
}

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.r = color.r;
            slot.g = color.g;
            slot.b = color.b;
            slot.a = color.a;
        }
    }
}

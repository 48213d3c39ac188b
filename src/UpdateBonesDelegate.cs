/// <summary>See <see cref="ISkeletonAnimation.UpdateComplete"/></summary>
public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

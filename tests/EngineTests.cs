using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests that touch it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("Engine")]
public class EngineTests
{
    public EngineTests() { Engine.Reset(); }

    [Fact]
    public void SinMovingDriftsAlongXAndBobsOnYWithTime()
    {
        var mover = new GameObject("mover").AddComponent<SinMoving>();
        mover.Xspeed = 2f;
        mover.multiY = 3f;
        Engine.RunFrame(0.5f);
        Engine.RunFrame(0.5f);
        Vector3 p = mover.transform.localPosition;
        Assert.Equal(2f, p.x, 4);
        Assert.Equal(3f * Mathf.Sin(1f), p.y, 4);
        Assert.Equal(p.y, p.z, 4);
    }
}

using System.Collections;
using System.Collections.Generic;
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

    class Probe : MonoBehaviour
    {
        public List<string> log = new List<string>();
        public Probe other;
        public Transform part;

        void Awake() { log.Add("Awake"); }
        void OnEnable() { log.Add("OnEnable"); }
        void Start() { log.Add("Start"); StartCoroutine(Wait()); }
        void Update() { log.Add("Update " + Time.frameCount); }

        IEnumerator Wait()
        {
            log.Add("waiting");
            yield return new WaitForSeconds(0.5f);
            log.Add("waited " + Time.frameCount);
        }
    }

    [Fact]
    public void StartPrecedesUpdateAndWaitForSecondsResumesAfterUpdateOnceTheTimeIsUp()
    {
        var probe = new GameObject("probe").AddComponent<Probe>();
        Assert.Equal(new[] { "Awake", "OnEnable" }, probe.log);
        for (int i = 0; i < 3; i++) Engine.RunFrame(0.25f);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "waiting", "Update 1", "Update 2", "Update 3", "waited 3" }, probe.log);
    }

    [Fact]
    public void InstantiateClonesTheHierarchyAndPointsInnerReferencesAtTheClones()
    {
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.SetParent(root.transform);
        child.transform.localPosition = new Vector3(1f, 2f, 3f);
        var outside = new GameObject("outside").AddComponent<Probe>();
        var probe = root.AddComponent<Probe>();
        probe.part = child.transform;
        probe.other = outside;
        probe.log.Add("kept");

        Probe clone = Object.Instantiate(probe);

        Assert.Equal("root(Clone)", clone.name);
        Transform clonedChild = clone.transform.GetChild(0);
        Assert.NotSame(child.transform, clonedChild);
        Assert.Same(clonedChild, clone.part);
        Assert.Equal(new Vector3(1f, 2f, 3f), clonedChild.localPosition);
        Assert.Same(outside, clone.other);
        Assert.NotSame(probe.log, clone.log);
        Assert.Equal(new[] { "Awake", "OnEnable", "kept", "Awake", "OnEnable" }, clone.log);
    }
}

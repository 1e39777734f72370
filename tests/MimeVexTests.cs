/*
 * Checks three MimeVex scripts by the state they leave. For BririVex it checks the raw and
 * filtered accelerometer values and the Caliberate rest pose. For TrafficManager it reads the car
 * spawns back from the Instantiate lines on captured standard output. For
 * SecondayAngleSmoothFollow it checks the camera's position, heading and field of view after many
 * LateUpdate frames. Each class derives from EngineTest, so every test starts at time 0, time
 * scale 1, zero acceleration and 1920x1080. BririVex is read through static members, so its filter
 * and rest pose carry over between tests, and the tests calibrate or settle before they assert.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MimeVex;
using UnityEngine;
using Xunit;

public class BririVexTests : EngineTest
{
    // Each read steps the shared filter; enough reads leave it at the current reading.
    private static void Settle()
    {
        // Each read keeps 0.99 of the gap to the reading, as the last BririVex test shows. So 3000
        // reads leave about 0.99^3000, near 1e-13, far under the 4-digit tolerance.
        for (int read = 0; read < 3000; read++)
        {
            _ = BririVex.x;
        }
    }

    [Fact]
    public void ReadingsFollowTheAccelerometerAndCaliberateTakesTheRestPose()
    {
        // Calibrating at zero acceleration makes the raw values equal Input.acceleration, whatever
        // rest pose an earlier test left.
        BririVex.Caliberate();
        Input.acceleration = new Vector3(0.2f, -0.5f, -0.8f);
        Assert.Equal(0.2f, BririVex.rawX);
        Assert.Equal(-0.5f, BririVex.rawY);
        Assert.Equal(-0.8f, BririVex.rawZ);
        Settle();
        Assert.Equal(0.2f, BririVex.x, 4);
        Assert.Equal(-0.5f, BririVex.y, 4);
        Assert.Equal(-0.8f, BririVex.z, 4);

        // The filtered x and y are asserted with no Settle, so Caliberate is expected to reset the
        // filter along with the rest pose.
        BririVex.Caliberate();
        Assert.Equal(0f, BririVex.rawX);
        Assert.Equal(0f, BririVex.rawY);
        Assert.Equal(0f, BririVex.x, 4);
        Assert.Equal(0f, BririVex.y, 4);
    }

    [Fact]
    public void CaliberateZeroesZAtTheRestPoseToo()
    {
        // At the flat rest pose (0, 0, -1), raw z becomes 0 after Caliberate, and filtered z does
        // too once settled.
        Input.acceleration = new Vector3(0, 0, -1);
        BririVex.Caliberate();
        Assert.Equal(0f, BririVex.rawZ);
        Settle();
        Assert.Equal(0f, BririVex.z, 4);
    }

    [Fact]
    public void FilteredReadingMovesTowardASuddenTiltOverManyReads()
    {
        BririVex.Caliberate();
        Settle();
        Input.acceleration = new Vector3(1, 0, 0);
        // The first read after the jump from 0 to 1 moves 1 percent of the way, so after n reads x
        // = 1 - 0.99^n. Reads 2 to 99 here plus the one in the assert make 100, giving about
        // 0.634.
        Assert.Equal(0.01f, BririVex.x, 4);
        for (int read = 2; read < 100; read++)
        {
            _ = BririVex.x;
        }
        Assert.Equal(1 - MathF.Pow(0.99f, 100), BririVex.x, 3);
    }
}

public class TrafficManagerTests : EngineTest
{
    [Fact]
    public void SpawnsCarsOnTheHorizonFasterAsTheLevelRisesUntilPaused()
    {
        GameObject player = new GameObject("Player");
        // With the player at z 10 and farClipPlane 100, every spawn is expected at z 110, as
        // asserted below.
        player.transform.localPosition = new Vector3(0, 0, 10);
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.farClipPlane = 100;
        TrafficManager traffic = player.AddComponent<TrafficManager>();
        traffic.mainCamera = camera;
        traffic.Player = player.transform;
        traffic.xAxisLanes = new[] { -2f, 0f, 2f };
        traffic.cars = new[] { new GameObject("Car") };
        // Equal bounds fix the gap at 2 s, so the counts are exact: 60 / 2 = 30 by the first
        // minute.
        traffic.MinTimeSpan = 2;
        traffic.MaxTimeSpan = 2;
        player.SendMessage("Start");

        // One car every 2 s up to the first minute, then every 1 s at level 2.
        Run(player, 60);
        Assert.Equal(30, Spawns().Length);
        // From 60 to 70 s at one car a second adds 10, making 40.
        Run(player, 70);
        Assert.Equal(40, Spawns().Length);
        Assert.All(Spawns(), spawn =>
        {
            // Group 1 is the spawn x, which must be one of the lanes; group 2 is y and z.
            Assert.Contains(float.Parse(spawn.Groups[1].Value), traffic.xAxisLanes);
            Assert.Equal("1.20, 110.00", spawn.Groups[2].Value);
        });

        // Once paused, no car appears between 70 and 80 s.
        traffic.pause = true;
        Run(player, 80);
        Assert.Equal(40, Spawns().Length);
    }

    // Frames of half a second up to the given time.
    private static void Run(GameObject player, float until)
    {
        // Only Time.time moves, 0.5 s per Update, so reaching 60 s from 0 takes 120 frames;
        // deltaTime stays as EngineTest set it.
        while (Time.time < until)
        {
            Time.time += 0.5f;
            player.SendMessage("Update");
        }
    }

    private Match[] Spawns()
    {
        // Counts every spawn printed so far in the test, so each check is cumulative.
        return Regex.Matches(output.ToString(), @"Instantiate Car\(Clone\) at \((\S+), (.*)\)").ToArray();
    }
}

public class SecondayAngleSmoothFollowTests : EngineTest
{
    private readonly GameObject target = new GameObject("Target");
    private readonly GameObject cameraObject = new GameObject("Camera");
    private readonly Camera camera;
    private readonly SecondayAngleSmoothFollow follow;

    public SecondayAngleSmoothFollowTests()
    {
        camera = cameraObject.AddComponent<Camera>();
        follow = cameraObject.AddComponent<SecondayAngleSmoothFollow>();
    }

    /// <summary>
    /// Only LateUpdate is sent, at 0.1 s a frame, so 300 frames give the camera 30 s to settle.
    /// </summary>
    private void Frames(int count)
    {
        Time.deltaTime = 0.1f;
        for (int frame = 0; frame < count; frame++)
        {
            cameraObject.SendMessage("LateUpdate");
        }
    }

    private void AssertAt(float x, float y, float z)
    {
        Assert.Equal(x, cameraObject.transform.position.x, 2);
        Assert.Equal(y, cameraObject.transform.position.y, 2);
        Assert.Equal(z, cameraObject.transform.position.z, 2);
    }

    [Fact]
    public void SettlesBehindAndAboveTheTargetThenSwingsToTheSecondaryViewAndZooms()
    {
        follow.target = target.transform;
        cameraObject.SendMessage("Start");
        Frames(300);
        // Settled 10 behind and 5 above, looking at the target: forward is (0, -5, 10) divided by
        // its length √125.
        AssertAt(0, 5, -10);
        Vector3 forward = cameraObject.transform.forward;
        Assert.Equal(-5 / MathF.Sqrt(125), forward.y, 4);
        Assert.Equal(10 / MathF.Sqrt(125), forward.z, 4);

        // 10 behind a heading of 120: x = -10 sin 120, z = -10 cos 120.
        follow.SecondaryView = true;
        follow.ZoomIn = true;
        Frames(300);
        AssertAt(-8.66025f, 5, 5);
        Assert.Equal(120f, cameraObject.transform.eulerAngles.y, 2);
        // With ZoomIn the field of view settles at 50, down from the camera's 60.
        Assert.Equal(50f, camera.fieldOfView, 2);
    }

    [Fact]
    public void WaitsForATargetAndFollowsOneSetAfterStartOrSwappedIn()
    {
        // With no target the camera stays at the origin through 10 frames.
        cameraObject.SendMessage("Start");
        Frames(10);
        AssertAt(0, 0, 0);

        target.transform.localPosition = new Vector3(3, 0, 0);
        follow.target = target.transform;
        follow.SecondaryView = true;
        Frames(300);
        // This is the same offset as in the first test, shifted by the target's x of 3.
        AssertAt(3 - 8.66025f, 5, 5);

        GameObject other = new GameObject("Other");
        other.transform.localPosition = new Vector3(-3, 0, 0);
        // The new target is followed without a new Start.
        follow.target = other.transform;
        Frames(300);
        AssertAt(-3 - 8.66025f, 5, 5);
    }

    [Fact]
    public void TurnsTheShortWayRoundPastNorth()
    {
        // From a heading of 5 toward 350 the short way is -15 degrees. Half of it gives -2.5,
        // which eulerAngles reports as 357.5.
        cameraObject.transform.localRotation = Quaternion.Euler(0, 5, 0);
        target.transform.localRotation = Quaternion.Euler(0, 350, 0);
        follow.target = target.transform;
        cameraObject.SendMessage("Start");

        // Half way at rotationDamping 0.5 over a frame of 1 s: 357.5, not 177.5.
        Time.deltaTime = 1;
        cameraObject.SendMessage("LateUpdate");
        Assert.Equal(357.5f, cameraObject.transform.eulerAngles.y, 2);
    }
}

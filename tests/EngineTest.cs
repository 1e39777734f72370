using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share the engine's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh player's state on a 1920x1080 screen, and collects what the
/// engine reports on standard output.
/// </summary>
public abstract class EngineTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected EngineTest()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        Time.deltaTime = 0.0125f;
        Time.time = 0;
        Time.timeScale = 1;
        Input.mousePosition = Vector3.zero;
        Input.acceleration = Vector3.zero;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}

/// <summary>
/// Records each message it gets, with the time scale at that moment.
/// </summary>
public class Receiver : MonoBehaviour
{
    public readonly List<float> calls = new List<float>();

    void Notify()
    {
        calls.Add(Time.timeScale);
    }
}

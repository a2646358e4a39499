using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own saved-data folder and log; its scene is destroyed after it.</summary>
public abstract class EngineTest : IDisposable
{
    protected GameObject scene;
    protected readonly StringWriter log = new StringWriter();

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(log);
    }

    public virtual void Dispose()
    {
        if (scene != null) UnityEngine.Object.Destroy(scene);
        Time.Step();
    }
}

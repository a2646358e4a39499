using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own saved-data folder, log and server stand-in; its scene is destroyed after it.</summary>
public abstract class EngineTest : IDisposable
{
    protected GameObject scene;
    protected readonly StringWriter log = new StringWriter();
    WebApplication server;

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(log);
    }

    /// <summary>Starts the servers' stand-in on a free port, seeded from the given JSON, and points the game at it.</summary>
    protected void Serve(string _seed)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, _seed);
        server = GameServer.Create(file);
        server.Urls.Add("http://127.0.0.1:0");
        server.StartAsync().Wait();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Urls.First());
    }

    public virtual void Dispose()
    {
        if (scene != null) UnityEngine.Object.Destroy(scene);
        Time.Step();
        server?.StopAsync().Wait();
    }
}

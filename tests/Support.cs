using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test keeps its player prefs in a file of its own.
public abstract class GameTest : IDisposable
{
    readonly string mPrefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", mPrefs);
        Screen.width = 1280;
        Screen.height = 720;
    }

    public void Dispose() => File.Delete(mPrefs);

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Play(line);
        }
    }
}

using System;
using System.IO;
using System.Linq;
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
        (Screen.width, Screen.height) = (1280, 720);
    }

    public void Dispose() => File.Delete(mPrefs);

    protected static void Play(params string[] lines) => Array.ForEach(lines, l => Host.Play(l));
    protected static GameObject Enemy(string name) => GameObject.FindGameObjectsWithTag("Enemy").First(e => e.name == name);
    protected static Animator Anim(GameObject go) => go.GetComponent<Animator>();
    protected static string State(GameObject go) => Anim(go).GetCurrentAnimatorStateInfo(0).name;
}

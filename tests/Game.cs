/*
 * Base for every test: it gives each instance its own PlayerPrefs file in the temp folder, builds
 * the scene under a chosen UI culture and runs the engine briefly so startup work finishes.
 * Restart rebuilds from the same file, and Dispose deletes it.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>각 테스트는 빈 PlayerPrefs 위에 플레이어의 Scene으로 새 씬을 만든다.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "idle-war-tests", Guid.NewGuid() + ".json");

    protected void Start(string culture = "en-US", double seconds = 0.1)
    {
        CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
        Scene.Build(prefs, "http://127.0.0.1:9/");
        Engine.Run(seconds);
    }

    /// <summary>같은 저장 파일로 게임을 다시 시작한다.</summary>
    protected void Restart(double seconds = 0.1)
    {
        // Saving first lets the rebuilt scene load what the previous scene wrote.
        PlayerPrefs.Save();
        Scene.Build(prefs, "http://127.0.0.1:9/");
        Engine.Run(seconds);
    }

    protected static T Get<T>(int n = 0) where T : MonoBehaviour { return Scene.Get<T>(n); }

    public void Dispose() { if (File.Exists(prefs)) File.Delete(prefs); }
}

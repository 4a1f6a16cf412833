using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene would: the component's fields are set before it awakes.
/// </summary>
public abstract class Scene : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Engine.Reset();
        Steamworks.SteamController.Shutdown();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>The example's scene, started by its first frame, with no game chosen.</summary>
    protected static GameScene StartScene()
    {
        CGameManager.gameType = IGame.GameType.Invalid;
        CGameManager.game = null;
        GameScene scene = Program.BuildScene();
        Engine.Step();
        return scene;
    }

    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    protected static T Make<T>(Action<T> setup = null, GameObject on = null) where T : Component, new()
    {
        GameObject go = on ?? new GameObject(typeof(T).Name);
        bool wasActive = go.activeSelf;
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(wasActive);
        return component;
    }
}

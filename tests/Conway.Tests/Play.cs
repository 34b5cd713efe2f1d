using System;
using System.Collections.Generic;
using System.Reflection;
using GameOfLife;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game from its own start as a player would: keys go in through MonoGame's keyboard
/// state and each frame is one Update and Draw of Life (run under xvfb-run where there is no display).
/// </summary>
sealed class Play : IDisposable
{
    static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

    public readonly Life Game = new Life();

    public Play()
    {
        Game.IsFixedTimeStep = false;
        Frames(1);
    }

    public void Frames(int count, params Keys[] held)
    {
        setKeys.Invoke(null, new object[] { new List<Keys>(held) });
        for (int i = 0; i < count; i++)
            Game.RunOneFrame();
    }

    /// <summary>Down for one frame, released on the next (the game acts on the release).</summary>
    public void Press(Keys key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Frames(1, key);
            Frames(1);
        }
    }

    public T Get<T>(string field)
    {
        return (T)typeof(Life).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
    }

    public GameState.State State { get { return Get<GameState>("gameState").CurrentState; } }
    public GameState.State LastState { get { return Get<GameState.State>("lastGameState"); } }
    public Grid Grid { get { return Get<Grid>("gameGrid"); } }
    public string Selected { get { return Get<Menu>("mnuMainMenu").SelectedMenuItem.Name; } }

    /// <summary>From the splash screen: A, then Down to the menu item, then Enter.</summary>
    public void Open(string item)
    {
        Press(Keys.A);
        for (int i = 0; i < 10 && Selected != item; i++)
            Press(Keys.Down);
        Press(Keys.Enter);
    }

    public void Dispose()
    {
        setKeys.Invoke(null, new object[] { new List<Keys>() });
        Game.Dispose();
    }
}

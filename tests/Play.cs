using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the player's commands, as a user types them.</summary>
public abstract class Play : IDisposable
{
    readonly Session session;

    /// <summary>What the player printed for the last command.</summary>
    protected string screen;

    protected Play()
    {
        GlobalVariables.paused = false;
        session = new Session(7);
    }

    protected string Run(params string[] commands)
    {
        foreach (string command in commands)
            screen = session.Run(command);
        return screen;
    }

    protected void Menu() => Run("step 40");

    protected void NewGame() => Run("step 40", "click New Game", "step 2");

    protected string Send(Component target, string message) => Run($"send {target.gameObject.GetInstanceID()} {message}");

    /// <summary>The number of the first control on the screen whose line holds the text.</summary>
    protected int At(string text) => int.Parse(Regex.Match(screen, @"#(\d+) [^\n]*" + Regex.Escape(text)).Groups[1].Value);

    protected static T[] All<T>() where T : Component => Engine.objects.Select(g => g.GetComponent<T>()).Where(c => c).ToArray();

    protected static PlanetControls Home => All<PlanetControls>().Single(p => p.isHome);

    protected static PlanetControls Away => All<PlanetControls>().First(p => !p.isHome);

    protected static ShipControls Ship => All<ShipControls>().Single();

    /// <summary>Selects the planet, then clicks it again.</summary>
    protected void Target(PlanetControls planet)
    {
        Send(planet, "OnMouseDown");
        Send(planet, "OnMouseDown");
    }

    /// <summary>Ends the turn, travelling without cargo if warned, and waits for the ship to dock.</summary>
    protected void EndTurn()
    {
        Run("click End Turn");
        if (screen.Contains("\"Yes\""))
            Run("click Yes");
        Run("step 25");
    }

    /// <summary>Zooms to the home planet, where the ship is docked, and opens its trade window.</summary>
    protected void Dock()
    {
        Target(Home);
        Run("step 15");
    }

    /// <summary>Buys the most of the first good the funds allow; gives its name, price and amount.</summary>
    protected (string name, int price, int amount) BuyMax()
    {
        Match good = Regex.Match(screen, @"Button ""(([^""]+) \(\w\) : \$(\d+) ea)"" \[resourceButton\]");
        Run("click " + good.Groups[1].Value, "click Max");
        int amount = int.Parse(Regex.Match(screen, @"Slider = (\d+)").Groups[1].Value);
        Run("click Buy");
        return (good.Groups[2].Value, int.Parse(good.Groups[3].Value), amount);
    }

    public void Dispose() => Assert.Empty(Engine.errors);
}

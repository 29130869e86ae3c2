using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as a player does, through the host: typed lines, frames, the game's own state.</summary>
static class Play
{
    /// <summary>Starts the game and picks fighters p1 and p2 (FightManager's numbers) from the menu.</summary>
    public static FightManager Fight(int p1, int p2)
    {
        Host.Start();
        Do("click GameMode1");
        for (int i = 1; i < p1; i++)
        {
            Do("P1move1");
        }
        for (int i = 1; i < p2; i++)
        {
            Do("P2move1");
        }
        Do("P1move4", "P2move4", "wait 0.05");
        return Find<FightManager>();
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Do(line);
        }
    }

    public static T Find<T>() where T : Component
    {
        return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static GameObject Named(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    public static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name);
    }

    /// <summary>How many objects of that name appear over the next seconds, each counted once.</summary>
    public static int Spawned(string name, double seconds)
    {
        var seen = new HashSet<GameObject>();
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Host.Do("");
            seen.UnionWith(Engine.Objects.Where(o => o.name == name));
        }
        return seen.Count;
    }
}

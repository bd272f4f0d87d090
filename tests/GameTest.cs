using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene through example/ and plays it with the host's typed commands.
public abstract class GameTest
{
    /// <summary>
    /// Built fresh for each test, as xUnit makes a new instance per test.
    /// </summary>
    protected readonly Scene scene = new Scene();
    /// <summary>
    /// Three taps of G, each followed by 9 waits: ten frames per hit.
    /// </summary>
    protected static readonly string[] Combo = { "hold G 1", "wait 9", "hold G 1", "wait 9", "hold G 1", "wait 9" };
    protected stats1 P1 => scene.P1;
    protected stats1 P2 => scene.P2;

    protected string Run(params string[] lines) => string.Concat(lines.Select(scene.Run));

    protected void Match(string p1 = "naruto", string p2 = "sasuke") =>
        Run("click PlayerSelect", "click Char_Select " + p1, "click P1_Done_selecting", "click Char_Select " + p2, "click P2_Done_selecting", "wait 5");

    // P1 a step in front of P2, who stands at x = 3.
    protected void Close(float x = 1.8f) => P1.transform.position = new Vector3(x, -2, 0);

    /// <summary>
    /// First throws when no sound has that name.
    /// </summary>
    protected AudioSource Sound(string name) => scene.audio.sounds.First(s => s.name == name).source;
}

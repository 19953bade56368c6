using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the start program anew, in MainMenu, and drives it with the start's commands.
public abstract class GameTest {
    protected readonly string started;

    protected GameTest() {
        World.world = 1;
        LoadScreen.curLevel = null;
        Program.Start();
        started = Program.Printed();
    }

    protected static string Run(params string[] lines) { return string.Concat(lines.Select(Program.Run)); }
    protected static T Script<T>() { return Engine.Behaviours().OfType<T>().First(); }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}

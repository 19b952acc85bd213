using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Love.Pop;
using UnityEngine;

/// <summary>
/// Plays the game through the player, in-process, with the saved data in a fresh folder and
/// MgtCore's cache emptied as a new start of the program would find it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    private readonly StringWriter errors = new StringWriter();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Player Player;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        ForgetCache();
        AndroidJavaObject.PayData = string.Empty;
        NGUITools.Played.Clear();
        Console.SetError(errors);
    }

    // No script may throw on the way.
    public void Dispose()
    {
        AndroidJavaObject.PayData = string.Empty;
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Xunit.Assert.Equal(string.Empty, errors.ToString());
    }

    /// <summary>Empties what MgtCore and the billing bridge hold in memory, as a new start would.</summary>
    protected static void ForgetCache()
    {
        foreach (FieldInfo field in typeof(MgtCore).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
        {
            if (field.IsLiteral || field.FieldType.IsArray) continue;
            field.SetValue(null, field.Name == "_GameTipsIndex" ? -1 : field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        var queue = typeof(MgtAndroidSDK).GetField("androidSdkItemList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        queue.GetType().GetMethod("Clear").Invoke(queue, null);
    }

    protected void Start()
    {
        Player = new Player(Output);
        Run("wait 3");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
    }

    protected string Show()
    {
        Output.GetStringBuilder().Clear();
        Run("show");
        return Output.ToString();
    }

    protected static T Find<T>() where T : Component
    {
        return Engine.Roots.SelectMany(All).Select((each) => each.GetComponent<T>()).FirstOrDefault((each) => each != null);
    }

    private static IEnumerable<GameObject> All(GameObject go)
    {
        return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany((each) => All(each.gameObject)));
    }

    protected static MainView Main
    {
        get { return Find<MainView>(); }
    }

    protected static bool Shown(Component panel)
    {
        return panel.transform.localPosition == Vector3.zero;
    }

    protected static void SkipTutorials()
    {
        MgtCore.Tutorial = new MgtCoreTutorial { Step1 = true, Step2 = true, Step3 = true };
    }

    /// <summary>Hearts from rows top first, as the player shows the board: a digit is a colour, '.' none.</summary>
    public static List<DPopItem> Items(params string[] rows)
    {
        var items = new List<DPopItem>();
        for (int row = 0; row < rows.Length; row++)
        {
            for (int x = 0; x < rows[row].Length; x++)
            {
                if (rows[row][x] != '.') items.Add(new DPopItem { X = x, Y = rows.Length - 1 - row, Color = rows[row][x] - '0' });
            }
        }
        return items;
    }

    /// <summary>Saves a game for Resume with this board.</summary>
    protected static void Save(int level, int score, float specialProgress, params string[] rows)
    {
        MgtCore.Pref = new MgtCorePref { ItemList = Items(rows), Level = level, Score = score, SpecialProgress = specialProgress };
    }

    /// <summary>Starts with this game saved and resumes it.</summary>
    protected void Resume(int level, int score, float specialProgress, params string[] rows)
    {
        Save(level, score, specialProgress, rows);
        Start();
        Run("click button_resume", "wait 2.5");
    }

    /// <summary>The board as the player shows it, rows top first.</summary>
    protected string Board()
    {
        string[] lines = Show().TrimEnd().Split('\n');
        return string.Join("\n", lines.Skip(lines.Length - 9));
    }

    /// <summary>The board as DPopManager holds it, in the same form.</summary>
    protected static string Model()
    {
        var rows = Enumerable.Range(0, 9).Select((y) => Enumerable.Repeat('.', 9).ToArray()).ToArray();
        foreach (var item in Main.Manager.ItemList) rows[8 - item.Y][item.X] = (char)('0' + item.Color);
        return string.Join("\n", rows.Select((each) => new string(each)));
    }

    protected void Tap(DPopItem item)
    {
        Run(string.Format("tap {0} {1}", item.X, item.Y));
    }

    protected static bool Played(int sound)
    {
        return NGUITools.Played.Contains(MgtSound.Instance.Sounds[sound]);
    }
}

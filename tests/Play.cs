using System;
using System.IO;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The scripts keep static instances, so one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does and plays it through the console, reading the screen.</summary>
public abstract class Play
{
    protected const string PlayerData = "recv update-player-data {\"cur1\":120,\"cur2\":7,\"trop\":30,\"nick\":\"Ana\",\"email\":\"\",\"char\":1,\"unif\":2,\"boot\":1,\"sk1\":0,\"sk2\":1,\"sk3\":2}";

    protected const string MatchStart = "recv match-start {\"i\":\"u2\",\"m\":\"bo@x.io\",\"n\":\"Bo\",\"c\":2,\"u\":1,\"b\":0}";

    private readonly StringWriter screen = new StringWriter();

    protected Play()
    {
        IAPButton.Paid = false;
        Console.SetOut(screen);
        Scene.Load();
    }

    protected static GUIManager Gui => GUIManager.instance;

    protected static CustomizationManager Custom => CustomizationManager.instance;

    protected static MatchManager Match => MatchManager.instance;

    protected static string Id => SystemInfo.deviceUniqueIdentifier;

    /// <summary>The last event sent to the server.</summary>
    protected static SocketIOEvent LastSent => Engine.Live.OfType<SocketIOComponent>().First().Sent.Last();

    protected string Shown => screen.ToString();

    /// <summary>Types the lines in and returns what they put on screen, which must hold no error.</summary>
    protected string Run(params string[] lines)
    {
        int start = screen.GetStringBuilder().Length;
        foreach (string line in lines)
            Scene.Run(line);
        string shown = Shown.Substring(start);
        Assert.DoesNotContain("exception", shown);
        Assert.DoesNotContain("can't understand", shown);
        return shown;
    }
}

using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A started Player with a fresh data folder; Run sends one command and returns what it printed.</summary>
public sealed class Session
{
    readonly StringWriter output = new StringWriter();
    public readonly Player Player;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "homedesign-test-" + Guid.NewGuid().ToString("N"));

    public Session()
    {
        TextWriter printed = TextWriter.Synchronized(output);
        Player = new Player(DataPath, printed);
        // The server stand-in, on a free port; the ServerAddress setting points at it.
        PlayerPrefs.SetString("ServerAddress", Server.OnFreePort(printed).Address);
        string folder = DataPath;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => { try { Directory.Delete(folder, true); } catch (IOException) { } };
    }

    /// <summary>What was printed since the last Run began (frames and the server's requests too).</summary>
    public string Printed { get { return output.ToString(); } }

    public string Run(string command)
    {
        output.GetStringBuilder().Clear();
        Player.Execute(command);
        return output.ToString();
    }

    /// <summary>Makes a call as the program makes it and returns what it printed.</summary>
    public string Call(Action call)
    {
        output.GetStringBuilder().Clear();
        call();
        return output.ToString();
    }

    /// <summary>Runs frames until the condition holds (background downloads finish between frames).</summary>
    public void FramesUntil(Func<bool> condition)
    {
        for (int i = 0; i < 2000 && !condition(); i++)
        {
            Player.Execute("frame");
            Thread.Sleep(5);
        }
        Assert.True(condition());
    }

    /// <summary>A session with the plan (the example plan by default) in 3D, the room chosen first
    /// as a tap on its floor chooses it, and three frames run.</summary>
    public static Session In3D(string plan = null, string roomGUID = null)
    {
        var session = new Session();
        session.Player.SendPlan(plan ?? ExamplePlan);
        if (roomGUID != null)
            DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID(roomGUID));
        session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 3");
        return session;
    }

    /// <summary>The README's example plan.</summary>
    public static string ExamplePlan { get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "plan.json")); } }

    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}

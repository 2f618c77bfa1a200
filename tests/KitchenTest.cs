using System;
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and the start's kitchen, with every Start run and the
/// analytics records emptied.
/// </summary>
public abstract class KitchenTest : IDisposable
{
    protected Kitchen k;

    protected KitchenTest()
    {
        FrameLoop.Clear();
        DragAndDropItem.draggedItem = null;
        DragAndDropItem.attachedCell = null;
        DragAndDropItem.isDropped = false;
        k = Kitchen.Build();
        FrameLoop.Step();
        FB.LoggedEvents.Clear();
        FirebaseAnalytics.LoggedEvents.Clear();
        AppsFlyer.TrackedEvents.Clear();
    }

    public void Dispose()
    {
        FrameLoop.Clear();
    }

    /// <summary>
    /// The item on top of a cell's root, or null.
    /// </summary>
    protected static DragAndDropItem ItemOn(Cell cell)
    {
        return cell.RootTransform.GetComponentInChildren<DragAndDropItem>();
    }

    /// <summary>
    /// What the action wrote to the log (Debug.Log and the stand-ins' lines).
    /// </summary>
    protected static string Logged(Action action)
    {
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected void StartRound()
    {
        k.Controller.StartGame();
        FrameLoop.Run(0.1f);
    }
}

public class StartTests
{
    [Fact]
    public void TheStartPlaysTheRound()
    {
        FrameLoop.Clear();
        Assert.Equal(0, Program.Main());
    }
}

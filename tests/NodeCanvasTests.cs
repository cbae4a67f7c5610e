/*
 * Drives FishSeek frame by frame against a Player fish and checks where the fish's eat position
 * ends up. It also covers the seek's gizmo and summary, and the property logging and wait timing
 * of DataBindExample. RunUntilDone alternates the action with the fish's Update, so movement only
 * comes from that Update.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using Xunit;

public class NodeCanvasTests
{
    /// <summary>
    /// Each frame runs the action, then advances the fish one Update of 0.05 s. It stops at the
    /// first non-Running status or after the frame cap, and returns Running if the cap is hit. The
    /// everyFrame hook lets a test move the target mid-run.
    /// </summary>
    private static Status RunUntilDone(FishSeek seek, Player fish, int frames, System.Action everyFrame = null)
    {
        Status status = Status.Running;
        for (int i = 0; i < frames && status == Status.Running; i++)
        {
            status = seek.ExecuteAction(fish);
            Time.deltaTime = 0.05f;
            fish.gameObject.SendMessage("Update");
            if (everyFrame != null)
            {
                everyFrame();
            }
        }
        return status;
    }

    [Fact]
    public void FishSeek_SwimsToTheTargetAndStops()
    {
        Player fish = new GameObject("Fish").AddComponent<Player>();
        GameObject food = new GameObject("Food");
        food.transform.position = new Vector3(1, 0, 0);
        FishSeek seek = new FishSeek { target = food };

        Assert.Equal(Status.Success, RunUntilDone(seek, fish, 100));
        // The check uses the eat position, not the transform, within 0.1 plus float slack.
        Assert.True(Vector3.Distance(fish.EatPosition, food.transform.position) <= 0.1f + 1e-5f);
        Vector3 stopped = fish.transform.position;
        // After Success, a further Update leaves the fish where it is, so the seek stops movement
        // on completion.
        fish.gameObject.SendMessage("Update");
        Assert.Equal(stopped, fish.transform.position);
        Assert.Equal("Seek Food", seek.summaryInfo);
    }

    [Fact]
    public void FishSeek_EndsAtOnceInReachAndFollowsAMovingTargetByTheMouth()
    {
        Player fish = new GameObject("Fish").AddComponent<Player>();
        fish.m_EatOffset = new Vector3(0.5f, 0, 0);
        GameObject food = new GameObject("Food");
        food.transform.position = new Vector3(0.55f, 0, 0);
        FishSeek seek = new FishSeek { target = food };
        // The mouth sits at 0.5 and the food at 0.55, 0.05 away and inside 0.1, so the first call
        // succeeds without any Update.
        Assert.Equal(Status.Success, seek.ExecuteAction(fish));

        food.transform.position = new Vector3(2.5f, 0, 0);
        int frame = 0;
        Assert.Equal(Status.Success, RunUntilDone(seek, fish, 200, () =>
        {
            if (++frame == 10)
            {
                // Moving the food at frame 10 shows the seek follows the target's current
                // position.
                food.transform.position = new Vector3(0.5f, 2, 0);
            }
        }));
        Assert.True(Vector3.Distance(fish.EatPosition, food.transform.position) <= 0.1f + 1e-5f);
    }

    [Fact]
    public void FishSeek_DrawsItsGizmoOnlyWithATarget()
    {
        FishSeek seek = new FishSeek();
        Assert.Equal(string.Empty, Output.Of(seek.OnDrawGizmos));
        seek.target = new GameObject("Food");
        Assert.Contains("wire sphere", Output.Of(seek.OnDrawGizmos));
    }

    [Fact]
    public void DataBindExample_LogsThePropertyAndWaits()
    {
        DataBindExample bind = new GameObject("DataBind").AddComponent<DataBindExample>();
        Assert.Contains("Property value set to: 2.5", Output.Of(() => bind.myFloat = 2.5f));

        Time.deltaTime = 0.25f;
        // At 0.25 s per call, the third call completes the 0.5 s wait. The fourth call is Running
        // again, so the timer restarts after success.
        Assert.Equal(Status.Running, bind.WaitAction(0.5f));
        Assert.Equal(Status.Running, bind.WaitAction(0.5f));
        Assert.Equal(Status.Success, bind.WaitAction(0.5f));
        Assert.Equal(Status.Running, bind.WaitAction(0.5f));
    }
}

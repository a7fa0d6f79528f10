/*
 * Checks how ModelControl turns poses, file lines and server lines into frame strings, and how it
 * sends them. Control replaces the shared static settings on each call, so its route holds until
 * the next call. Sending cases read the frames back from a Peer, in order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalmeVex;
using Global;
using Xunit;

public class ModelControlTests
{
    /// <summary>
    /// Route "0" sends over the client, "1" sends to the browser sender and "2" sends to neither,
    /// as the routing test shows.
    /// </summary>
    private static ModelControl Control(ConLink.Enthernet.NetComplexClient client = null, string route = "0")
    {
        ModelManagement.dc_Config = new Dictionary<string, string> { ["playCefType"] = route };
        return new ModelControl(client, null, "//", "Obj", 40, "Robot", 0, 7);
    }

    [Fact]
    public void FramesAreBuiltFromPosesAndFiles()
    {
        ModelControl m = Control();
        // 200 at a 40 spacing gives five steps plus the start, so six frames. The last one writes
        // X 100 as 0.1 and 90 degrees as 1.5708.
        IList<string> relative = m.GeneratePlayData(100, 0, 0, 0, 0, 90, 200);
        Assert.Equal(6, relative.Count);
        Assert.Equal(m.GetSendStr(0, 0, 0, 0, 0, 0), relative[0]);
        Assert.Equal("//Obj|Robot|0|7|0.1|0|0|0|0|1.5708|", relative[5]);

        // X is written divided by 1000 (0, 0.04, 0.08), and each frame's time rises by 0.04 s,
        // starting from 0.04.
        IList<string> timed = m.GeneratePlayData(0, 0, 0, 0, 0, 0, 80, 0, 0, 0, 0, 0, 80, 40);
        Assert.Equal(new[] { "P,T,0.04,N,7,O,0,0,0,0,0,0,F", "P,T,0.08,N,7,O,0.04,0,0,0,0,0,F", "P,T,0.12,N,7,O,0.08,0,0,0,0,0,F" }, timed);
        Assert.Equal("P,R,7,O,0.08,0,0,0,0,0,F", m.GeneratePlayDataP(0, 0, 0, 0, 0, 0, 80, 0, 0, 0, 0, 0, 80, 40).Last());
        Assert.Equal(new[] { "//a", "//b" }, m.GeneratePlayData(new List<string> { "a", "b" }));
        Assert.Equal(new[] { "//Obj?x" }, m.GenerateFramesPlayData(new List<string> { "x;" }));

        // Each line is one axis, and each tab-separated column is one frame.
        string[] pdps = { "X,1000\tX,2000", "Y,0\tY,0", "Z,0\tZ,0", "RX,0\tRX,0", "RY,0\tRY,0", "RZ,180\tRZ,90" };
        Assert.Equal(new[] { "//Obj|Robot|0|7|1|0|0|0|0|3.14159|", "//Obj|Robot|0|7|2|0|0|0|0|1.5708|" }, m.GeneratePdpsPlayData(pdps));
        // Without the header, X is also read as degrees: 1000·π/180 = 17.45329.
        Assert.Equal("A,R,17.45329,0,0,0,0,3.14159,F", m.GeneratePdpsPlayData_NoHead(pdps)[0]);
        Assert.Throws<IndexOutOfRangeException>(() => m.GeneratePdpsPlayData(new[] { "X 1000" }));

        // Six '&'-separated degrees become radians (1° = 0.01745); fewer than six give an all-zero
        // frame.
        Assert.Equal(new[] { "A,R,0.01745,0.03491,0.05236,0.06981,0.08727,0.10472,F", "A,R,0,0,0,0,0,0,F" },
            m.GenerateConnServerPlayData_NoHead(new[] { "a|b|c|1&2&3&4&5&6&", "a|b|c|1&2&3" }));
    }

    [Fact]
    public void PlayDataSendsFramesWhilePlayingAndStopsAtTheEnd()
    {
        using (var peer = new Peer())
        {
            ModelControl m = Control(peer.Connect());
            var seen = new ConcurrentQueue<int>();
            m.CurrRunInfoEvent += (index, frame) => seen.Enqueue(index);
            m.PlayData(Enumerable.Range(0, 200).Select(i => "f" + i).ToList());
            Thread.Sleep(200);
            Assert.Empty(seen);
            m.Play();
            Assert.Equal("f0", peer.Next());
            Assert.Equal("f1", peer.Next());
            m.Suspend();
            Thread.Sleep(200);
            int paused = seen.Count;
            Thread.Sleep(200);
            Assert.Equal(paused, seen.Count);
            // End followed by Play lets at most one more frame through, and the reported indexes
            // run from 1 with no gap.
            m.End();
            m.Play();
            Thread.Sleep(200);
            Assert.True(seen.Count <= paused + 1);
            Assert.Equal(Enumerable.Range(1, seen.Count), seen);
        }
    }

    [Fact]
    public void SendToTakesTheRouteThatTheSettingNames()
    {
        using (var peer = new Peer())
        {
            string browser = null;
            GlobalVar.CefSend_Give(s => browser = s);
            // Route 1 passes on only what follows the third '?'. Route 2 sends nowhere, so the
            // captured value stays "page".
            Control(peer.Connect(), "0").SendTo("a?b?c?tcp");
            Assert.Equal("a?b?c?tcp", peer.Next());
            Assert.Null(browser);
            Control(null, "1").SendTo("a?b?c?page");
            Assert.Equal("page", browser);
            Control(null, "2").SendTo("a?b?c?none");
            Assert.Equal("page", browser);
        }
    }

    [Fact]
    public void DirectPlayMovesInStepsAndEndsAtTheTarget()
    {
        using (var peer = new Peer())
        {
            ModelControl m = Control(peer.Connect());
            m.Play();
            m.DirectPlay(0, 0, 0, 0, 0, 0, 80, 0, 0, 0, 0, 0, 80);
            Assert.Equal("//Obj|0|0|7|0|0|0|0|0|0|", peer.Next());
            Assert.Equal("//Obj|100|0|7|0.04|0|0|0|0|0|", peer.Next());
            Assert.Equal("//Obj|100|0|7|0.08|0|0|0|0|0|", peer.Next());
            Assert.Equal(80, m.End_X);
            // Each frame has seven values. The first joint is at 0.5 on the middle step from 0 to
            // 1, and End_X takes the target 1.
            m.DirectPlayRobot_Rad(new double[6], new[] { 1.0, 0, 0, 0, 0, 0 }, 80);
            Assert.Equal("//Obj|100|0|7|0|0|0|0|0|0|0|", peer.Next());
            Assert.Equal("//Obj|100|0|7|0.5|0|0|0|0|0|0|", peer.Next());
            Assert.Equal(1, m.End_X);
        }
        // The browser route takes what follows a third '?', which these frames lack: each failed
        // frame is passed over, and the closing frame's failure reaches the caller.
        GlobalVar.CefSend_Give(s => { });
        ModelControl page = Control(null, "1");
        page.Play();
        Assert.True(Task.Run(() => page.DirectPlayRobot_Rad(new double[6], new double[6], 80)).Wait(5000));
        Task play = Task.Run(() => page.DirectPlay(0, 0, 0, 0, 0, 0, 80, 0, 0, 0, 0, 0, 80));
        // Waiting on the handle instead of calling Task.Wait keeps the faulted task from throwing
        // here, so its inner exception can be checked.
        Assert.True(((IAsyncResult)play).AsyncWaitHandle.WaitOne(5000));
        Assert.IsType<IndexOutOfRangeException>(play.Exception.InnerException);
    }
}

/*
 * Checks the callback holders the program shares: each _Give stores a delegate, the plain call
 * runs it, and _IsNull tells whether one is set. The second test covers GlobalVar's static browser
 * channels and the page object's ExecMsg event, including that a null delegate turns a call into a
 * silent no-op.
 */
using System;
using DalmeVex;
using Global;
using ModelBasic;
using Xunit;

public class CallbackTests : IMMarker, IProjectMarker, IIERR
{
    [Fact]
    public void EachScreenCallbackReachesTheHandlerGivenToIt()
    {
        IGlobalVar global = this.GetIGlobalVar();
        string got = null;
        // A fresh holder starts with no delegate, and giving one flips _IsNull to false.
        Assert.True(global.TransmitCraftGroup_IsNull());
        global.TransmitCraftGroup_Give((name, code) => { got = name + code; return true; });
        global.TransmitCraftGroup("Weld", 3);
        Assert.Equal("Weld3", got);
        Assert.False(global.TransmitCraftGroup_IsNull());

        IProjectVar project = this.GetIProjHandler();
        // The handler reached through the test class is the very object held in
        // ProjectVarDef.iProjectVar.
        Assert.Same(project, ProjectVarDef.iProjectVar);
        project.ProjectNameFunc_Give(name => { got = name; return true; });
        project.ProjectNameFunc("P1");
        Assert.Equal("P1", got);
        project.CurrTreeSelectModelHandler_SeatOperation_Give((code, name) => { got = name + code; return true; });
        project.CurrTreeSelectModelHandler_SeatOperation(4, "Robot");
        Assert.Equal("Robot4", got);
        // InitVar.GetProjectVar gives a holder that did not receive the delegate given above.
        Assert.True(InitVar.GetProjectVar().ProjectNameFunc_IsNull());

        IErrHandler<string> err = this.GetIErrHandler();
        Assert.True(err.ErrInfoTransmit_IsNull());
        err.ErrInfoTransmit_Give(message => got = message);
        err.ErrInfoTransmit("failed");
        Assert.Equal("failed", got);
    }

    [Fact]
    public void TheBrowserChannelsAndThePageCallbackPassTextOn()
    {
        string sent = null, received = null, fromPage = null;
        GlobalVar.CefSend_Give(s => sent = s);
        GlobalVar.CefRec_Give(s => received = s);
        GlobalVar.CefSend("out");
        GlobalVar.CefRec("in");
        Assert.Equal(("out", "in"), (sent, received));
        // Giving null clears the sender; the later call neither throws nor reaches the old
        // delegate, so sent still holds "out".
        GlobalVar.CefSend_Give(null);
        Assert.True(GlobalVar.CefSend_IsNull());
        GlobalVar.CefSend("dropped");
        Assert.Equal("out", sent);

        var page = new CallbackObjectFromJs();
        // With no ExecMsg subscriber the message is dropped without an exception.
        page.receivemsg("nobody listens");
        page.ExecMsg += s => fromPage = s;
        page.receivemsg("Position|Tcp");
        Assert.Equal("Position|Tcp", fromPage);
        page.invoke("Position|Model");
        Assert.Equal("Position|Model", fromPage);

        // A new GlobalVar, made and dropped, leaves the shared sender in place.
        GlobalVar.CefSend_Give(s => sent = s);
        // The GlobalVar made here is dropped and finalizers are forced to run, showing that its
        // cleanup does not clear the static sender.
        this.GetIGlobalVar();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GlobalVar.CefSend("kept");
        Assert.Equal("kept", sent);
    }
}

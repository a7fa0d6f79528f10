using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using DalmeVex;
using Global;
using Xunit;
using static DalmeVex.SqlOperation;

/// <summary>ModelManagement's jobs from behind the licence check, with a peer on 127.0.0.1 as the 3D view.</summary>
public class ManagementTests
{
    /// <summary>
    /// The two rows get model codes 1 and 2 in this order; later tests rely on Robot1 being 1 and
    /// Robot1_Tcp being 2.
    /// </summary>
    private static void TwoModels()
    {
        SqlModel.AddDataTo_ModelTree("null", "Robot1", 3);
        SqlModel.AddDataTo_ModelTree("null", "Robot1_Tcp", 3);
    }

    [Fact]
    public void ConnectAndLoadTheModelTree()
    {
        string cs = Db.New();
        Assert.True(SelectConnect(cs));
        // A Database part naming no existing file, or an empty string, makes SelectConnect fail
        // rather than create a file.
        Assert.False(SelectConnect(cs.Replace(".db", "-missing.db")));
        Assert.False(SelectConnect(""));
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, TwoModels);
            Assert.Equal(new[] { "Robot1", "Robot1_Tcp" }, ModelManagement.dc_ModelCode_ModelAttribute.Values.Select(a => a.ModelName));
            // Robot1_Tcp, code 2, is found as the tool model.
            Assert.Equal(new List<int> { 2 }, w.ModelCodeFindTcp(0));
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, w.GetModelCodeArray_FromModelTree(1));
        }
    }

    [Fact]
    public void TheTcpLinkCarriesMessagesBothWaysUntilClosed()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, TwoModels);
            // Metres become millimetres and radians degrees: X 0.5 gives 500, Y 1.25 gives 1250,
            // and RX 3.14159 rounds to 180.
            peer.Send("Position|Tcp|1|[{\"X\":0.5,\"Y\":1.25,\"Z\":0,\"RX\":3.14159,\"RY\":0,\"RZ\":0}]");
            var tcp = (CurrPostion)w.Next();
            Assert.Equal((1, "Robot1", 500.0, 1250.0, 180.0), (tcp.ModelCode, tcp.ModelName, tcp.X, tcp.Y, Math.Round(tcp.RX)));
            peer.Send("Position|Model|[{\"ModelCode\":2,\"ModelName\":\"Robot1_Tcp\",\"Visible\":1,\"X\":0.1,\"Y\":0,\"Z\":0,\"RX\":0,\"RY\":0,\"RZ\":1.5708}]");
            var model = (ModelInfo)w.Next();
            // 1.5708 rad is 90.000212 degrees, so equality with 90.00021 shows rounding to five
            // decimals.
            Assert.Equal((2, 100.0, 90.00021), (model.ModelCode, model.X, model.RZ));
            peer.Send("RequestModelName");
            Assert.Equal("//DalmeVex|RequestModelName|[]", peer.Next());
            peer.Send("RequestModelVisible");
            Assert.Equal("//DalmeVex|RequestModelVisible|[]", peer.Next());
            // A Tcp position for model 9, which does not exist, hands nothing up (Seen stays
            // empty), and the link still answers the next request.
            peer.Send("Position|Tcp|9|[{}]");
            peer.Send("RequestModelName");
            Assert.Equal("//DalmeVex|RequestModelName|[]", peer.Next());
            Assert.Equal(0, w.Seen.Count);
            // A robot position for an unknown model fails, and the next one is still handled.
            string[] robot = { "Position", "RobotTcpCurr", "9", "{}" };
            // The second call throws the same way, so one failed lookup leaves no state that
            // changes the next call.
            Assert.Throws<KeyNotFoundException>(() => w.Handler_RobotCurr(robot));
            Assert.Throws<KeyNotFoundException>(() => w.Handler_RobotCurr(robot));
            // Closing all links must reach the peer as a closed connection within 5 s.
            w.ConnDiscon_All();
            Assert.True(peer.Closed.Wait(5000));
        }
    }

    [Fact]
    public void TheBrowserRouteCarriesMessagesBothWays()
    {
        string sent = null;
        // With WebView set to True the window uses the browser channels, so no peer is given.
        Window w = Window.Load(null, TwoModels, "CommunicationMode", "Chinese", "WebView", "True", "是否回放", "False", "CmdHead", "???");
        GlobalVar.CefSend_Give(s => sent = s);
        GlobalVar.CefRec("Position|Tcp|2|[{\"X\":0.001,\"Y\":0,\"Z\":0,\"RX\":0,\"RY\":0,\"RZ\":0}]");
        // 0.001 m arrives as 1.0 mm.
        Assert.Equal(1.0, ((CurrPostion)w.Next()).X);
        GlobalVar.CefRec("RequestModelName");
        // On the browser route replies carry no leading "//", unlike the TCP route.
        Assert.Equal("DalmeVex|RequestModelName|[]", sent);
        w.S_ModelVisible(2, false);
        Assert.Equal("DalmeVexVisible2|0", sent);
    }

    [Fact]
    public void CommandsGoOutAsTheViewReadsThem()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, TwoModels);
            w.S_ModelVisible(1, true);
            w.S_ModelGoHome(1);
            w.S_ModelTransparent(1, 0.5);
            w.S_WebReLoadData();
            w.S_CraftCurrOperation(2);
            w.S_SelectModel(1);
            w.S_DragMove(1);
            w.S_DragRotate(1);
            w.S_Position(1);
            w.S_PlayAct(3);
            w.S_DrawPath("p");
            w.S_ModelRotation(1, "90");
            w.S_RobotJointFreedom(4, new[] { 1, 2, 3, 4, 5, 6, 7 }, "[]");
            // 0.5 is joined to the string with the machine culture, as the program writes it.
            // ReLoadData and PlayAct carry a trailing 0 the calls did not pass.
            string[] expected = { "Visible1|1", "GoHome1", "ModelTransparent1|" + 0.5, "ReLoadData0", "CraftCurrOperation2", "Select1",
                "DragMove1", "DragRotate1", "Position1", "PlayAct3|0", "DrawPathp", "ModelRotation1|90", "RobotJointFreedom4|1,2,3,4,5,6,7|[]" };
            foreach (string e in expected) Assert.Equal("//DalmeVex" + e, peer.Next());
        }
    }

    [Fact]
    public void DirectMotionReachesTheModelsControl()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, TwoModels);
            w.ActualFreedomMotion(1, 1000, 0, 0, 0, 0, 180);
            // 1000 mm goes out as 1 m and 180 degrees as 3.14159 rad; the empty first field and 0
            // precede the model code.
            Assert.Equal("//DalmeVex||0|1|1|0|0|0|0|3.14159|", peer.Next());
            w.ActualThreeAxisMotion(1, 1000, 2000, 5);
            // The three lengths 1000 and 2000 become 1 and 2, while the last argument, 5, goes out
            // unchanged.
            Assert.Equal("//DalmeVex||0|1|1|2|5|", peer.Next());
            w.ActualThreeAxisMotion(1, 1000, 2000, 3000, 4000, 5000, 6);
            Assert.Equal("//DalmeVex||0|1|1|2|3|4|5|6|", peer.Next());
            w.ActualRobotMotion(1, 90, 0, 0, 0, 0, 0, 1);
            // Joint angles are converted too: 90 degrees goes out as 1.5708 rad, and the last
            // argument 1 is kept.
            Assert.Equal("//DalmeVex||0|1|1.5708|0|0|0|0|0|1|", peer.Next());
            w.Actual_Lazy(1, "free");
            Assert.Equal("//DalmeVex||0|1|free", peer.Next());
            // A model that has never played plays the frames and returns.
            Assert.True(System.Threading.Tasks.Task.Run(() => w.DirectPlay_X(1, 1000, 100)).Wait(5000));
            Assert.Equal("//DalmeVex|0|0|1|0|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex|100|0|1|0.5|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex|100|0|1|1|0|0|0|0|0|", peer.Next());
            // From the all-zero pose to X 2000 the frames are 0, 1 and 2 m, the same three-frame
            // split as above.
            w.DirectPlay(1, 0, 0, 0, 0, 0, 0, 2000, 0, 0, 0, 0, 0, 100);
            Assert.Equal("//DalmeVex|0|0|1|0|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex|100|0|1|1|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex|100|0|1|2|0|0|0|0|0|", peer.Next());
            // Move_X sends with an empty first field, like the direct motion commands, not the
            // numbered field DirectPlay uses.
            w.Move_X(2, 1000, 100);
            Assert.Equal("//DalmeVex||0|2|0|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex||0|2|0.5|0|0|0|0|0|", peer.Next());
            Assert.Equal("//DalmeVex||0|2|1|0|0|0|0|0|", peer.Next());
            // Each Move_* moves its own axes by the amount given; rotations step evenly in degrees.
            Thread.Sleep(200);
            w.Move_Y(2, 1000, 100);
            // Y steps 0, 0.5, 1 m over the 1000 mm given.
            foreach (string y in new[] { "0", "0.5", "1" }) Assert.Equal("//DalmeVex||0|2|0.5|" + y + "|0|0|0|0|", peer.Next());
            w.Move_RZ(1, 90, 200);
            // 90 degrees is split into four steps of 22.5 degrees, each 0.3927 rad, giving five
            // frames from 0 to 1.5708.
            foreach (string rz in new[] { "0", "0.3927", "0.7854", "1.1781", "1.5708" }) Assert.Equal("//DalmeVex|100|0|1|0|0|0|0|0|" + rz + "|", peer.Next());
            // These four control calls send nothing the test reads, so the next assertions see no
            // extra frames.
            w.Suspend(2);
            w.Play(2);
            w.End(2);
            w.ReSet(2);
            w.DirectPlay_X(2, 500, 50, 0);
            // The model object remembers the target of its last DirectPlay_X, 500 mm. A code with
            // no object gives null.
            Assert.Equal(500, w.ModelObjectExist(2).End_X);
            Assert.Null(w.ModelObjectExist(9));
        }
    }

    [Fact]
    public void CraftsPlayTheirPointsAndDrawTheirPath()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, () =>
            {
                TwoModels();
                SqlCraft.AddCraft(0, "Weld", 2, 1, 0, 0, 0, 0, 0, 0);
                // Three points on model 1 at X 0, 2000 and 4000 mm, the first with time 0 and the
                // others with 100.
                for (int i = 0; i < 3; i++) SqlProcess.AddModelProcess_AtBack(1, i + 1, i == 0 ? 0 : 100, new double[] { 2000 * i, 0, 0, 0, 0, 0 }, new double[6]);
            });
            w.DrawCraftPath(1, true);
            // The path lists each point in metres, x,y,z in turn: 0,0,0 then 2,0,0 then 4,0,0.
            Assert.Equal("//DalmeVexDrawPathSelect|1|1|0,0,0,2,0,0,4,0,0", peer.Next());
            w.PlayCurrCraft(SqlCraft.ModelCraft_ModelProcess(1));
            // Playing a craft first makes its model visible. Each 2000 mm segment is then played
            // as three frames, and the second segment restarts at 2 with time 0.
            Assert.Equal("//DalmeVexVisible1|1", peer.Next());
            foreach (string frame in new[] { "0|0|1|0", "100|0|1|1", "100|0|1|2", "0|0|1|2", "100|0|1|3", "100|0|1|4" })
                Assert.Equal("//DalmeVex|" + frame + "|0|0|0|0|0|", peer.Next());
            // When the craft ends the window hands up "end " plus the model name.
            Assert.Equal("end Robot1", w.Next());
            w.OutputCraftData(1, 50);
            // With 50 ms per frame the six frames are stored at 0.05 s apart, X following the
            // played frames 0,1,2,2,3,4, ending in CRLF.
            Assert.Equal("//Robot trajectory fileP,T,0.05,N,1,O,0,0,0,0,0,0,FP,T,0.1,N,1,O,1,0,0,0,0,0,FP,T,0.15,N,1,O,2,0,0,0,0,0,F"
                + "P,T,0.2,N,1,O,2,0,0,0,0,0,FP,T,0.25,N,1,O,3,0,0,0,0,0,FP,T,0.3,N,1,O,4,0,0,0,0,0,F\r\n", SqlCraft.SelectCraftTree().Rows[0]["CraftPlayData"]);
            w.PlayRobotJointDataTask(2, "[{\"J1\":1,\"J2\":2,\"J3\":3,\"J4\":4,\"J5\":5,\"J6\":6}]");
            // A single joint set goes out as one frame, the six joints followed by 1.
            Assert.Equal("//DalmeVex||0|2|1|2|3|4|5|6|1|", peer.Next());
            SqlPlayData.UpdatePlayData_Ready(1, "[{\"J1\":1,\"J2\":2,\"J3\":3,\"J4\":4,\"J5\":5,\"J6\":6},{\"J1\":0,\"J2\":0,\"J3\":0,\"J4\":0,\"J5\":0,\"J6\":0}]", "");
            DataTable joints = w.JointDataToDataTable(1, "Robot1");
            // Each array element becomes one row of strings: model code, model name, then J1 to
            // J6; two elements give two rows.
            Assert.Equal(new object[] { "1", "Robot1", "1", "2", "3", "4", "5", "6" }, joints.Rows[0].ItemArray);
            Assert.Equal(2, joints.Rows.Count);
        }
    }

    [Fact]
    public void TagsTriggerTheirHandlersAndActsPlay()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, () =>
            {
                TwoModels();
                // Tag 100 at value 1 shows model 1, tag 101 at value 5 rotates model 2 by 45, and
                // tag 102 at value 1 plays act 3 with 7.
                SqlTag_Handler.AddTagID_Handler(ModelManagement.Type_TagIDHandler_ModelVisible, "100", "1", 1, "1");
                SqlTag_Handler.AddTagID_Handler(ModelManagement.Type_TagIDHandler_ModelRotation, "101", "5", 2, "45");
                SqlTag_Handler.AddTagID_Handler(ModelManagement.Type_TagIDHandler_Act, "102", "1", 3, "7");
                // Act 4 holds its craft data as JSON text nested inside JSON text, hence the
                // escaped quotes.
                TransferProject.Insert_Table("t_SimGantt_Act", "ActCode,ActName,ActData", "4,'Act4','"
                    + "{\"ActCraft\":\"{\\\"ActCraftData\\\":[{\\\"CraftData\\\":\\\"[{\\\\\\\"M\\\\\\\":2}]\\\"}]}\"}'");
            }, "是否存储轨迹", "True");
            w.TagIDTrigger("100", "1");
            Assert.Equal("//DalmeVexVisible1|1", peer.Next());
            w.TriggerTagValue("101", "5");
            Assert.Equal("//DalmeVexModelRotation2|45", peer.Next());
            w.TagIDTrigger("102", "1");
            Assert.Equal("//DalmeVexPlayAct3|7", peer.Next());
            // Tag 100 at a value no handler names sends nothing. Act 5 has no row, yet TriggerAct
            // still sends PlayAct5 with 0.
            w.TagIDTrigger("100", "0");
            w.TriggerAct(5);
            Assert.Equal("//DalmeVexPlayAct5|0", peer.Next());
            // The handler stores the visibility after it has sent the command.
            for (int i = 0; i < 50 && (long)SqlModel.SelectModelTree().Rows[0]["Visible"] != 1; i++) Thread.Sleep(100);
            Assert.Equal(1L, SqlModel.SelectModelTree().Rows[0]["Visible"]);
            w.Init_RunTimeLoaded();
            // Both the window's own call and the view's RunTimeLoaded message resend the rotation
            // and act commands, in no fixed order, so they are sorted before comparing.
            Assert.Equal(new[] { "//DalmeVexModelRotation2|45", "//DalmeVexPlayAct3|7" }, new[] { peer.Next(), peer.Next() }.OrderBy(s => s));
            peer.Send("Position|RunTimeLoaded");
            Assert.Equal(new[] { "//DalmeVexModelRotation2|45", "//DalmeVexPlayAct3|7" }, new[] { peer.Next(), peer.Next() }.OrderBy(s => s));
            // Act 4's nested data is unwrapped to [{"M":2}] and sent after "?"; whitespace is
            // removed because the sent JSON may be indented.
            Assert.Equal(1, w.UseDataPlay(4));
            Assert.Equal("//DalmeVex?[{\"M\":2}]", Regex.Replace(peer.Next(), @"\s", ""));
        }
    }

    [Fact]
    public void PlcLogicComputesTheTagsThatDependOnAPlcValue()
    {
        Window w = Window.Load(null);
        var names = new DataTable();
        names.Columns.Add("ID");
        names.Columns.Add("TagName");
        names.Columns.Add("LogicExpression");
        names.Rows.Add("1", "Lamp", "(TagName.GetPlcValue(\"Start\") && !TagName.GetPlcValue(\"Stop\"))");
        var plc = new DataTable();
        plc.Columns.Add("TagName");
        plc.Rows.Add("Start");
        plc.Rows.Add("Stop");
        var ds = new DataSet();
        ds.Tables.Add(names);
        ds.Tables.Add(plc);
        w.SetTagName(ds);
        // A window whose own tags are not set computes the shared logic without starting an act.
        var other = Window.Load(null);
        // hsTagName is static, so the second window sees the logic the first one set. Start alone
        // lights Lamp; Stop then clears it.
        other.Plc_Trig_3DModel_Movement("Start", true);
        Assert.True((bool)LogicComputer.TagName.hsTagName["Lamp"]);
        other.Plc_Trig_3DModel_Movement("Stop", true);
        Assert.False((bool)LogicComputer.TagName.hsTagName["Lamp"]);
        Assert.True(LogicComputer.TagName.IsRisingEdge("Stop") == false);
    }

    [Fact]
    public void TrajectoryFilesImportsAndRobotScripts()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, TwoModels);
            string pdps = Path.GetTempFileName();
            File.WriteAllLines(pdps, new[] { "J1,90\tJ1,0", "J2,0\tJ2,0", "J3,0\tJ3,0", "J4,0\tJ4,0", "J5,0\tJ5,0", "J6,0\tJ6,0" });
            // In a PDPS file each line is one joint and each tab-separated column one point, so
            // two points come out. J1 90 degrees becomes 1.5708 rad, and raw keeps the file text.
            Assert.Equal("[A,R,1.5708,0,0,0,0,0,FA,R,0,0,0,0,0,0,F]", w.ConvertingFileFormats(1, pdps, "PDPS", out string raw));
            Assert.StartsWith("J1,90", raw);
            File.WriteAllLines(pdps, new[] { "a|b|c|10&-20&30&0&0&0", "a|b|c|1&2&3&4&5&6" });
            // In a txt file the fourth |-field of each line holds six &-separated joint degrees:
            // 10, -20 and 30 become 0.17453, -0.34907 and 0.5236.
            Assert.Equal("[A,R,0.17453,-0.34907,0.5236,0,0,0,FA,R,0.01745,0.03491,0.05236,0.06981,0.08727,0.10472,F]", w.ConvertingFileFormats(1, pdps, "txt", out raw));

            var models = new DataTable();
            models.Columns.Add("Subjection");
            models.Columns.Add("ModelName");
            models.Rows.Add("Robot1", "Gripper");
            models.Rows.Add("Robot1", "Table");
            w.ImportModelToSql(models);
            // Imported models are added after the two already there.
            Assert.Equal(new[] { "Gripper", "Table" }, SqlModel.SelectModelTree().Rows.Cast<DataRow>().Skip(2).Select(r => r["ModelName"].ToString()));
            var signals = new DataTable();
            foreach (string c in new[] { "TagID", "TagName", "DeviceName", "DevPhysicsAddr", "RealData", "CollectMethodRemark", "CollectPeriod" }) signals.Columns.Add(c);
            signals.Rows.Add("100", "Start", "Plc1", "I0.0", "BOOL", "poll", "100");
            signals.Rows.Add("41010001", "Skip", "Plc1", "I0.1", "BOOL", "poll", "100");
            w.ImportSignalToSql(signals);
            // Only the row with TagID 100 is stored; its address joins DeviceName and
            // DevPhysicsAddr, and TagType holds the tag name.
            Assert.Equal("Plc1I0.0", SqlSignal.SelectSignal().Rows.Cast<DataRow>().Single(r => r["TagType"].ToString() == "Start")["TagAddress"]);
            Assert.Single(SqlSignal.SelectSignal().Rows);

            ModelManagement.playIndexPsIsPlayStop = false;
            // The text is cut at each "//", the part before the first is dropped, and each piece
            // is sent with "//" in front.
            w.Robot("head//A|1//B|2");
            Assert.Equal("//A|1", peer.Next());
            Assert.Equal("//B|2", peer.Next());
            ModelManagement.playIndexPsIsPlayStop = true;
            // With the flag set, nothing reaches the peer within 300 ms. The flag is static, so it
            // is set back for later tests.
            w.Robot("head//C//D");
            Thread.Sleep(300);
            Assert.Equal(0, peer.Received.Count);
            ModelManagement.playIndexPsIsPlayStop = false;
        }
    }
}

/*
 * Drives ModelManagement's publishing, project export and import, tag and position history and
 * version windows against a database seeded by Window.Load. When a background call ends in a
 * message box, the test polls Application.OpenForms and closes the box on its own thread. History
 * cases connect a Peer and read the sent frames back in order. They change the static dc_Config
 * and isPlayBack, and set isPlayBack back to true before leaving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalmeVex;
using ModelBasic;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using static DalmeVex.SqlOperation;

/// <summary>Publishing, export and import, history and playback, and the version windows.</summary>
public class PublishTests
{
    /// <summary>
    /// Seeds two model tree rows, one craft with two process points (the second at X 2000), an act
    /// named "Act1" and a link that puts a craft code into that act.
    /// </summary>
    private static void CraftWithPoints()
    {
        SqlModel.AddDataTo_ModelTree("null", "Robot1", 3);
        SqlModel.AddDataTo_ModelTree("null", "Robot01", 3);
        SqlCraft.AddCraft(0, "Weld", 2, 1, 0, 0, 0, 0, 0, 0);
        SqlProcess.AddModelProcess_AtBack(1, 1, 0, new double[6], new double[6]);
        SqlProcess.AddModelProcess_AtBack(1, 2, 100, new double[] { 2000, 0, 0, 0, 0, 0 }, new double[6]);
        SqlSimGantt.AddAct("Act1");
        SqlSimGantt.AddCraftCodeToAct(9, 1);
    }

    private static bool MessageBoxOpen() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.Contains("MessageBox"));

    /// <summary>
    /// Waits for the message box that a background call shows and closes it on its own thread,
    /// drawing nothing here meanwhile (the drawing library takes one thread at a time).
    /// </summary>
    private static void CloseTheMessageBoxShownInTheBackground()
    {
        // Polls up to 100 times at 50 ms, five seconds in all, first for the box to appear and
        // then for it to go.
        for (int i = 0; i < 100 && !MessageBoxOpen(); i++) Thread.Sleep(50);
        Assert.True(MessageBoxOpen());
        CloseMessageBoxes();
        for (int i = 0; i < 100 && MessageBoxOpen(); i++) Thread.Sleep(50);
        Assert.False(MessageBoxOpen());
    }

    private static void CloseMessageBoxes()
    {
        // The list is copied first because closing forms changes OpenForms. BeginInvoke runs Close
        // on the thread that owns each form.
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
            f.BeginInvoke(new Action(f.Close));
    }

    private static string CraftPlayData() => SqlCraft.SelectCraftTree().Rows[0]["CraftPlayData"].ToString();

    [Fact]
    public void PublishingWritesEachCraftsTrajectoryAndSaysSo()
    {
        Window.Load(null, CraftWithPoints);
        var said = new List<string>();
        ErrDef.iErrHandler.ErrInfoTransmit_Give(said.Add);
        new ModelManagement().ReleaceResult();
        // The published data starts with the header line and the first two frames, stamped 0.05
        // and 0.1 s. Exactly one message is raised.
        Assert.StartsWith("//Robot trajectory fileP,T,0.05,N,1,O,0,0,0,0,0,0,FP,T,0.1,N,1,O,1,0,0,0,0,0,F", CraftPlayData());
        Assert.Equal("模型发布成功！", said.Single());

        SqlPlayData.UpdatePlayData(1, "");
        var w = new ModelManagement();
        // With the stored data cleared, this call writes it again in the background and ends with
        // a message box.
        w.OutputCraftDataF(1, 25);
        CloseTheMessageBoxShownInTheBackground();
        // Splitting on "P,T," yields six pieces, so five timed frames were written.
        Assert.Equal(6, CraftPlayData().Split(new[] { "P,T," }, StringSplitOptions.None).Length);
        w.OutputActDataFB(1, 25);
        CloseTheMessageBoxShownInTheBackground();
    }

    [Fact]
    public void ExportWritesEveryTableOfTheProjectAndImportReadsItBack()
    {
        Window.Load(null, CraftWithPoints);
        var said = new List<string>();
        ErrDef.iErrHandler.ErrInfoTransmit_Give(said.Add);
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var w = new ModelManagement();
        // All three formats go to one folder. The message checked comes from the last export, the
        // xls one.
        foreach (string ext in new[] { "json", "xlsx", "xls" }) w.ExportProjectData_FixedTable(Path.Combine(dir, "p." + ext), ext);
        Assert.Equal("数据导出：" + Path.Combine(dir, "p.xls"), said.Last());

        // The JSON is an array of one-property objects, each mapping a table name to its row
        // array, turned here into a lookup by name.
        var tables = JArray.Parse(File.ReadAllText(Path.Combine(dir, "p.json"))).Cast<JObject>().ToDictionary(t => t.Properties().First().Name, t => (JArray)t.Properties().First().Value);
        Assert.Equal(2, tables["t_ModelTree"].Count);
        Assert.Equal(15, tables["t_Program_Config"].Count);
        Assert.DoesNotContain("t_WareHouse", tables.Keys);
        using (var xlsx = new XSSFWorkbook(Path.Combine(dir, "p.xlsx")))
            Assert.Equal("Robot01", xlsx.GetSheet("t_ModelTree").GetRow(2).GetCell(2).StringCellValue);
        using (var stream = File.OpenRead(Path.Combine(dir, "p.xls")))
            Assert.Equal(17, new HSSFWorkbook(stream).NumberOfSheets);

        // Import goes into a fresh database and shows message boxes that wait on this thread. A
        // modal box still pumps messages, so the Forms timer's Tick keeps closing them.
        Db.New();
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) => CloseMessageBoxes();
        timer.Start();
        new ModelManagement().ImportProjectData_FixedTable(Path.Combine(dir, "p.json"));
        timer.Stop();
        Assert.Equal(new[] { "Robot1", "Robot01" }, SqlModel.SelectModelTree().Rows.Cast<DataRow>().Select(r => r["ModelName"].ToString()));
        Assert.Equal(15, SqlSetParam.Select_Config_To_Program_Use().Count);
        Assert.Equal(2, SqlCraft.ModelCraft_ModelProcess(1).Rows.Count);
        // projectCode comes from the static SqlOperation import.
        Assert.Equal("Project1", SqlProject.SetCurrProject(projectCode).Rows[0]["ProjectName"]);
        // After import, the project table holds two rows, both named Project1.
        Assert.Equal(new[] { "Project1", "Project1" }, SqlProject.SelectProjectAll().Rows.Cast<DataRow>().Select(r => r["ProjectName"]));
    }

    [Fact]
    public void ImportQuotesAllButNumbers()
    {
        // Signed integers and decimals pass. Letters anywhere, dates and the empty string fail.
        foreach (string number in new[] { "12", "-3", "0", "1.5", "-0.25" }) Assert.True(Judge.IsIntOrDouble(number), number);
        foreach (string text in new[] { "Robot01", "1abc", "2026-12-13 10:00:00", "", "x1.5" }) Assert.False(Judge.IsIntOrDouble(text), text);
    }

    [Fact]
    public void HistoryIsStoredWhenPlaybackIsOnAndPlayedBack()
    {
        using (var peer = new Peer())
        {
            Window w = Window.Load(peer, () =>
            {
                SqlModel.AddDataTo_ModelTree("null", "Robot1", 3);
                // Tag 100 gets a rotation handler with value 30 and tag 101 a visibility handler.
                // Tag 102 gets none.
                SqlTag_Handler.AddTagID_Handler(ModelManagement.Type_TagIDHandler_ModelRotation, "100", "1", 1, "30");
                SqlTag_Handler.AddTagID_Handler(ModelManagement.Type_TagIDHandler_ModelVisible, "101", "1", 1, "1");
            });
            // Starts a second early so that the query range covers every record made below.
            DateTime start = DateTime.Now.AddSeconds(-1);
            w.Record_Tag("Op1", 100, "1");
            Thread.Sleep(150);
            w.Record_Position("1", "0|0|0");
            // Tag 102 is recorded while this setting is False, and the expected results leave it
            // out.
            ModelManagement.dc_Config["是否回放"] = "False";
            w.Record_Tag("Op1", 102, "1");
            ModelManagement.dc_Config["是否回放"] = "True";
            Thread.Sleep(150);
            w.Record_Tag("Op1", 101, "1");
            Thread.Sleep(150);
            w.Record_Position("1", "1|1|1");
            // Storing happens apart from these calls, so this polls for up to five seconds until
            // four rows exist across the tag and position tables.
            for (int i = 0; i < 50 && TransferProject.Select_Table_Z_Save_Tag().Rows.Count + TransferProject.Select_Table_Z_Save_Position().Rows.Count < 4; i++)
                Thread.Sleep(100);
            Thread.Sleep(200);

            w.GetPlay(start, DateTime.Now.AddSeconds(1), out IDictionary<long, List<ModelManagement.TagContent>> play, out long first, out long last);
            ModelManagement.TagContent[] contents = play.OrderBy(p => p.Key).SelectMany(p => p.Value).ToArray();
            Assert.Equal(new[] { "100 1", "Position 0|0|0", "101 1", "Position 1|1|1" }, contents.Select(c => c.TagID + " " + c.TagValue));
            // first and last are the smallest and largest slot keys.
            Assert.Equal((play.Keys.Min(), play.Keys.Max()), (first, last));
            Assert.True(last - first >= 3 && last - first < 20);

            ModelManagement.isPlayBack = true;
            w.PlayBack(play, first, last);
            // Each stored record plays as one frame, in slot order. The rotation tag sends its
            // handler value 30, and a position sends its three values after "||1|".
            Assert.Equal("//DalmeVexModelRotation1|30", peer.Next());
            Assert.Equal("//DalmeVex||1|0|0|0", peer.Next());
            Assert.Equal("//DalmeVexVisible1|1", peer.Next());
            Assert.Equal("//DalmeVex||1|1|1|1", peer.Next());
            // Without a last key, play starts again at first, so the rotation frame is sent once
            // more.
            w.PlayBack(play, first);
            Assert.Equal("//DalmeVexModelRotation1|30", peer.Next());

            // A time slot whose sending fails is passed over, and the next one plays.
            string page = null;
            ModelManagement.dc_Config["WebView"] = "True";
            ModelManagement.dc_Config["是否回放"] = "False";
            Global.GlobalVar.CefSend_Give(s => page = s);
            var slots = new Dictionary<long, List<ModelManagement.TagContent>>
            {
                [0] = new List<ModelManagement.TagContent> { new ModelManagement.TagContent("1", "1", ModelManagement.Cmd_ReceivePosition, "", 0, "no page part") },
                [1] = new List<ModelManagement.TagContent> { new ModelManagement.TagContent("2", "1", ModelManagement.Cmd_ReceivePosition, "", 1, "a?b?c?page part") },
            };
            w.PlayBack(slots, 0, 1);
            for (int i = 0; i < 50 && page == null; i++) Thread.Sleep(100);
            Assert.Equal("page part", page);
            ModelManagement.isPlayBack = false;
            // With isPlayBack off, playback sends nothing to the peer.
            w.PlayBack(play, first, last);
            Thread.Sleep(300);
            Assert.Equal(0, peer.Received.Count);
            ModelManagement.isPlayBack = true;
        }
    }

    [Fact]
    public void SeeVersionOpensBothVersionWindows()
    {
        new ModelManagement().SeeVersion();
        Form[] open = Application.OpenForms.Cast<Form>().ToArray();
        Form info = open.Single(f => f is MesWork.PLC.VersionsInformation);
        Form list = open.Single(f => f is VersionDescription);
        // The info window shows ProgramVersion in one of its controls, and the list box holds
        // exactly the lines GetVersion returns.
        Assert.Contains(info.Controls.Cast<Control>(), c => c.Text == WriteVersion.ProgramVersion);
        Assert.Equal(WriteVersion.GetVersion(), list.Controls.OfType<ListBox>().Single().Items.Cast<string>());
        info.Close();
        list.Close();
    }
}

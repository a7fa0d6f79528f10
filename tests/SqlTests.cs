using System;
using System.Data;
using System.Linq;
using System.Threading;
using DalmeVex;
using Xunit;
using static DalmeVex.SqlOperation;

/// <summary>Each data area through SqlOperation on a new database made from the schema script.</summary>
public class SqlTests
{
    public SqlTests() { Db.New(); }

    [Fact]
    public void Projects()
    {
        SqlProject.AddProject("P2");
        SqlProject.AddProject("P3");
        Assert.Equal(3, SqlProject.ProjectName_ProjectCode("P3"));
        DataTable active = SqlProject.SetCurrProject(3);
        Assert.Equal("P3", active.Rows.Cast<DataRow>().Single()["ProjectName"]);
        SqlProject.UpdateProjectNameOrUrl(3, "P3b");
        SqlProject.SelectActivityProject(connectionString);
        Assert.Equal(3, projectCode);
        Assert.Equal(1, SqlProject.SelectProjectExist("P3b"));
    }

    [Fact]
    public void Settings()
    {
        var config = SqlSetParam.Select_Config_To_Program_Use();
        Assert.Equal(15, config.Count);
        Assert.Equal("127.0.0.1:9000,DalmeVex", config["ClientAddress"]);
        SqlSetParam.Update_Config("PlayFrameTime", "40");
        SqlSetParam.Update_Config("CmdSub", "it's");
        config = SqlSetParam.Select_Config_To_Program_Use();
        Assert.Equal("40", config["PlayFrameTime"]);
        Assert.Equal("it's", config["CmdSub"]);
    }

    [Fact]
    public void ModelTreeAndAttributes()
    {
        SqlModel.AddDataTo_ModelTree("null", "Robot1", 3);
        SqlModel.AddDataTo_ModelTree("Robot1", "Robot1_J1", 3);
        SqlModel.UpdateModelVisible(2, 1);
        DataTable tree = SqlModel.SelectModelTree();
        Assert.Equal(new[] { 1L, 2L }, tree.Rows.Cast<DataRow>().Select(r => (long)r["ModelCode"]));
        Assert.Equal(1L, tree.Rows[1]["Visible"]);
        SqlModel.UpdateModelAttribute(1, "X", 1);
        SqlModel.UpdateModelAttribute(1, "Y", -1);
        DataTable attributes = SqlModel.SelectModelAttribute();
        Assert.Equal("Y", attributes.Rows.Cast<DataRow>().Single()["Axis"]);
        SqlModel.DeleteModel("1");
        Assert.Equal("Robot1_J1", SqlModel.SelectModelTree().Rows.Cast<DataRow>().Single()["ModelName"]);
    }

    [Fact]
    public void CraftsAndProcessPoints()
    {
        SqlCraft.AddCraftGroup("Group");
        SqlCraft.AddCraft(1, "Weld", 2, 7, 1, 2, 3, 4, 5, 6);
        double[] p = { 1, 2, 3, 4, 5, 6 };
        SqlProcess.AddModelProcess_AtBack(2, 1, 500, p, p);
        SqlProcess.AddModelProcess_AtFront(2, 5, 700, p, p);
        SqlProcess.MoveDownProcess(2, 1);
        SqlProcess.MoveUpProcess(2, 5);
        SqlCraft.CloneCraft(2, "Weld copy");
        SqlCraft.UpdateCraftName(1, "Group A");
        DataTable crafts = SqlCraft.SelectCraftTree();
        Assert.Equal(new[] { "Group A", "Weld", "Weld copy" }, crafts.Rows.Cast<DataRow>().Select(r => r["CraftName"].ToString()));
        Assert.Equal(7L, crafts.Rows[2]["ModelCode"]);
        DataTable points = SqlCraft.ModelCraft_ModelProcess(2);
        Assert.Equal(new[] { 500L, 700L }, points.Rows.Cast<DataRow>().Select(r => (long)r["UseTime"]));
        Assert.Equal(2, SqlCraft.ModelCraft_ModelProcess(3).Rows.Count);
        Assert.Equal(new[] { 2L, 4L }, points.Rows.Cast<DataRow>().Select(r => (long)r["SequenceNo"]));
        SqlPlayData.UpdateRobot_CraftPlayDataFinish_State(2, true);
        Assert.True(SqlPlayData.SelectRobot_IsCraftPlayDataFinish(2));
        SqlPlayData.UpdateRobot_CraftPlayDataFinish_State(2, false);
        Assert.False(SqlPlayData.SelectRobot_IsCraftPlayDataFinish(2));
        SqlProcess.DeleteModelProcess(2, 2);
        Assert.Equal(700L, SqlCraft.ModelCraft_ModelProcess(2).Rows.Cast<DataRow>().Single()["UseTime"]);
    }

    [Fact]
    public void Acts()
    {
        SqlSimGantt.AddAct("Act1");
        SqlSimGantt.AddAct("Act2");
        SqlCraft.AddCraft(0, "Weld", 2, 0, 0, 0, 0, 0, 0, 0);
        SqlSimGantt.AddCraftCodeToAct(2, 1);
        Assert.Equal("Weld", SqlSimGantt.SelectCraftInAct(2).Rows.Cast<DataRow>().Single()["CraftName"]);
        SqlAct.UpdateActName(1, "First");
        SqlSimGantt.DeleteAct(2);
        Assert.Equal("First", SqlSimGantt.SelectActTree().Rows.Cast<DataRow>().Single()["ActName"]);
        Assert.Single(SqlSimGantt.SelectActTree(false).Rows.Cast<DataRow>());
    }

    [Fact]
    public void PsTasks()
    {
        SqlSimGanttPS.InsertTaskPS("Ps1", 1, 100, "1", 0, 10);
        SqlSimGanttPS.InsertTaskPS("Ps2", 1, 101, "0", 5, 10);
        SqlSimGanttPS.ScadaPS_Insert("Ps1", 3, 102, "1");
        Assert.Equal(new[] { "Ps1", "Ps2" }, SqlSimGanttPS.SelectDistinctTaskPS().OrderBy(s => s));
        Assert.Equal(2, SqlSimGanttPS.SelectTaskPS("Ps1").Rows.Count);
        SqlSimGanttPS.ScadaPS_Delete("Ps1");
        Assert.Equal(100L, SqlSimGanttPS.SelectTaskPS("Ps1").Rows.Cast<DataRow>().Single()["TagID"]);
    }

    [Fact]
    public void SignalsAndSimulationPanel()
    {
        SqlSignal.CreateSignal(true, "Bool", "Start", "I0.0", "BOOL", false, "", "", "");
        SqlSignal.AddOrUpdateSignal("Stop", false, "Bool", "Stop", "I0.1", "BOOL", true, "", "", "", "Op1");
        SqlSignal.AddOrUpdateSignal("Stop", false, "Bool", "Stop", "I0.2", "BOOL", true, "", "", "", "Op1");
        DataTable signals = SqlSignal.SelectSignal("Op1");
        Assert.Equal("I0.2", signals.Rows.Cast<DataRow>().Single()["TagAddress"]);
        int id = Convert.ToInt32(signals.Rows[0]["ID"]);
        Assert.Equal(2, SqlSignal.SelectSignal().Rows.Count);
        SqlSignal.CreateSignal(false, "Bool", "Reset", "I0.3", "BOOL", false, "", "", "");
        Assert.Equal(3, SqlSignal.SelectSignal().Rows.Cast<DataRow>().Select(r => r["ID"]).Distinct().Count());
        SqlSignal.UpdateSignal(id, true, "Stop", false, "Bool", "Stop", "I0.2", "BOOL", true, "", "", "");
        SqlSimPanel.UpdateSimSignal(id, 1, 0, 1, "True");
        DataTable sim = SqlSimPanel.SelectSimSignal();
        Assert.Equal("True", sim.Rows.Cast<DataRow>().Single()["TagForceValue"]);
        SqlDeviceSingalSim.AddOrUpdate_DeviceSingalSim("Dev", 1, 1, 100, "1", 0, 5);
        SqlDeviceSingalSim.AddOrUpdate_DeviceSingalSim("Dev", 1, 1, 100, "0", 0, 5);
        SqlDeviceSingalSim.AddOrUpdate_DeviceSingalSim("Dev", 2, 1, 101, "1", 5, 5);
        DataTable device = SqlDeviceSingalSim.Select_DeviceSingalSim("Dev");
        Assert.Equal(new[] { "0", "1" }, device.Rows.Cast<DataRow>().OrderBy(r => (long)r["ID"]).Select(r => r["TagValue"].ToString()));
    }

    [Fact]
    public void TagHandlers()
    {
        SqlTag_Handler.AddTagID_Handler(1, "100", "1", 5, "1");
        SqlTag_Handler.AddTagID_Handler(3, "100", "0", 6, "0");
        DataTable handlers = SqlTag_Handler.SelectTagID_Handler("100");
        Assert.Equal(new[] { 1L, 3L }, handlers.Rows.Cast<DataRow>().Select(r => (long)r["Type"]));
        int id = Convert.ToInt32(handlers.Rows[0]["ID"]);
        SqlTag_Handler.UpdateTagID_Handler(id, "2", "9");
        Assert.Equal("9", SqlTag_Handler.SelectTagID_HandlerType_Handler("100", 1).Rows[0]["HandlerValue"]);
        SqlTag_Handler.DeleteTagID_Handler(id, "100");
        Assert.Equal(6L, SqlTag_Handler.SelectTagID_Handler().Rows.Cast<DataRow>().Single()["HandlerCode"]);
    }

    [Fact]
    public void RobotBinding()
    {
        SqlRobot.InsertOrUpdate_ModelBindRobot(5, "R1");
        SqlRobot.InsertOrUpdate_ModelBindRobot(5, "R2");
        SqlRobot.InsertOrUpdate_ModelBindRobot(6, "R1");
        Assert.Equal("R2", SqlRobot.Select_ModelBindRobot(5).Rows.Cast<DataRow>().Single()["RobotModel"]);
        Assert.Equal(2, SqlRobot.Select_ModelBindRobot().Rows.Count);
    }

    [Fact]
    public void Scripts()
    {
        SqlScript.Insert_InternalVar_Logical("A", "1&&2");
        SqlScript.Insert_InternalVar_Logical("B", "!3");
        Assert.Equal("!3", SqlScript.Select_InternalVar_Logical(2).Rows.Cast<DataRow>().Single()["LogicalExpression"]);
        SqlScript.Delete_InternalVar_Logical("1");
        Assert.Equal("B", SqlScript.Select_InternalVar_Logical().Rows.Cast<DataRow>().Single()["InternalVar"]);
    }

    [Fact]
    public void TransferAndPlayback()
    {
        DataTable tables = TransferProject.Select_DB_Tables();
        Assert.Contains("t_ModelTree", tables.Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
        TransferProject.Insert_Table("t_ModelMotionAttribute", "ModelCode,Axis,Direction", "4,'Z',1");
        Assert.Equal("Z", TransferProject.Select_Table_ModelMotionAttribute().Rows[0]["Axis"]);
        DateTime start = DateTime.Now.AddSeconds(-2);
        PlayBack.Z_Save_Tag("Op1", 100, "1");
        PlayBack.Z_Save_Tag("Op1", 101, "0");
        DataTable saved = null;
        for (int i = 0; i < 50 && (saved == null || saved.Rows.Count < 2); i++)
        {
            Thread.Sleep(100);
            saved = PlayBack.Select_PlayData(start, DateTime.Now.AddSeconds(2)).Tables[0];
        }
        Assert.Equal(new[] { "1", "0" }, saved.Rows.Cast<DataRow>().OrderBy(r => (long)r["TagID"]).Select(r => r["TagValue"].ToString()));
        Assert.Empty(PlayBack.Select_PlayData(start.AddHours(-2), start.AddHours(-1)).Tables[0].Rows);
    }
}

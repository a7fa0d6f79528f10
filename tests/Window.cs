using System;
using System.Collections.Concurrent;
using System.Reflection;
using DalmeVex;
using Xunit;
using static DalmeVex.SqlOperation;

/// <summary>
/// ModelManagement with its screen hooks recorded, loaded as LoadModel loads it after the licence
/// check, on a new database made from the schema script.
/// </summary>
public class Window : ModelManagement
{
    public readonly BlockingCollection<object> Seen = new BlockingCollection<object>();

    public override void WebModel_CurrPostionInfo(CurrPostion e) => Seen.Add(e);
    public override void ModelMotionControl_CurrModelInfo(object sender, ModelInfo m) => Seen.Add(m);
    public override void PlayCurrCraftTaskEnd(int modelCode, string modelName) => Seen.Add("end " + modelName);

    public object Next()
    {
        Assert.True(Seen.TryTake(out object o, 5000), "nothing reached the window");
        return o;
    }

    public static Window Load(Peer peer, Action before = null, params string[] settings)
    {
        string cs = Db.New();
        if (peer != null) SqlSetParam.Update_Config("ClientAddress", peer.Address);
        for (int i = 0; i < settings.Length; i += 2) SqlSetParam.Update_Config(settings[i], settings[i + 1]);
        before?.Invoke();
        var window = new Window();
        GC.SuppressFinalize(window);
        SqlOperation.connectionString = ModelManagement.connectionString = cs;
        SqlProject.SelectActivityProject(cs);
        dc_Config = SqlSetParam.Select_Config_To_Program_Use();
        prefix = dc_Config["CmdHead"];
        objectHeader = dc_Config["CmdSub"];
        typeof(ModelManagement).GetMethod("InitCommunication", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(window, new object[] { dc_Config["CommunicationMode"] });
        window.SelectTagID_Handler();
        window.LoadModelTreeView();
        if (peer != null && dc_Config["CommunicationMode"] == "Tcpip") Assert.Equal("DalmeVex", peer.Next());
        return window;
    }
}

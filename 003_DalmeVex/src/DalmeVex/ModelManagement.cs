/*
 * Connects a database of models, crafts (lists of waypoints) and acts (timed groups of crafts) to
 * a 3D viewer, which it reaches either through a callback registered on Global.GlobalVar or
 * through a ConLink TCP client. LoadModel reads the configuration and tag handlers and opens the
 * channel, and LoadModelTreeView fills the static dc_ModelCode_ModelAttribute map that nearly
 * every method indexes by model code, so both must run before commands are sent. Outgoing commands
 * are strings built from prefix, objectHeader, a command name and arguments, and they go out
 * through SendMsg. Incoming strings reach ReceiveMsg, are split on '|' and are passed to parsers
 * that feed overridable hook methods. Per-model ModelControl objects are created lazily and
 * cached, crafts play on per-model background threads registered in craftThreads, tag changes flow
 * through TagIDTrigger to handler lists, and recorded tag and position rows are grouped into 100
 * ms buckets for playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ConLink;
using ConLink.Enthernet;
using LogicComputer;
using DataLinkMesWork;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using NPOITest;
using JsonTest;
using Newtonsoft.Json;
using PositionJson;

namespace DalmeVex
{
    public partial class ModelManagement : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Only creates the per-instance collections. Unlike the constructor that takes a
        /// connection string it loads nothing, so the static configuration and model map keep
        /// whatever an earlier load left, or null.
        /// </summary>
        public ModelManagement()
        {
            playBackTime = 0;
            modelControls = new ConcurrentDictionary<int, ModelControl>();
            craftThreads = new ConcurrentDictionary<int, Thread>();
            tagNameById = new Dictionary<int, string>();
        }
        /// <summary>
        /// Read by the PlayBack thread before each bucket; setting it to false ends that thread at
        /// its next check. It is static, so it affects playback started from any instance.
        /// </summary>
        public static bool isPlayBack = true;
        /// <summary>
        /// Current playback position, in the 100 ms bucket units produced by GetPlay; the threaded
        /// PlayBack sets it to the range start and adds one per pass.
        /// </summary>
        private long playBackTime = 0;
        public static int playIndexPs = 0;
        /// <summary>
        /// Pause and stop flags for RobotScriptTask. While the pause flag is true the script thread
        /// keeps sleeping without sending, and the stop flag makes it return; both are static and
        /// the script thread does not clear them.
        /// </summary>
        public static bool playIndexPsIsPlayPause = false;
        public static bool playIndexPsIsPlayStop = false;
        /// <summary>
        /// Handler rows grouped by tag ID, rebuilt as a whole by SelectTagID_Handler. It is null
        /// until that runs, and a trigger before then fails inside its own task without reaching
        /// the caller.
        /// </summary>
        private static IDictionary<string, List<OperationResult<string, int, string, string, int, string, string>>> tagHandlers = null;
        /// <summary>
        /// Program configuration loaded from the database by LoadModel. Many methods read fixed
        /// keys such as "是否回放" or "WebView" from it, so a key that the stored configuration lacks
        /// raises KeyNotFoundException at that call.
        /// </summary>
        public static IDictionary<string, string> dc_Config = null;
        /// <summary>
        /// Leading text of every outgoing command, replaced by the CmdHead setting in LoadModel.
        /// RobotScriptTask splits scripts on a literal "//" whatever this holds, then puts this
        /// prefix back in front of each piece.
        /// </summary>
        public static string prefix { get; set; } = "//";
        /// <summary>
        /// Second part of every outgoing command, replaced by the CmdSub setting in LoadModel. In
        /// the S_ methods the command name follows it with no separator, while in the list replies
        /// a '|' follows it.
        /// </summary>
        public static string objectHeader { get; set; } = "undefinded";
        /// <summary>
        /// Milliseconds between script commands in RobotScriptTask, set from PlayFrameTime in
        /// LoadModel and passed to each ModelControl that ModelObjectExist builds.
        /// </summary>
        private static int playFrameTime { get; set; } = 50;
        /// <summary>
        /// LoadModel writes the same string here and into SqlOperation.connectionString, so both
        /// hold the active connection.
        /// </summary>
        public static string connectionString { get; set; } = null;
        /// <summary>
        /// Filled from the WebUrl and WebFilePath settings in LoadModel.
        /// </summary>
        public static string webUrl { get; set; } = null;
        public static string webFilePath { get; set; } = null;
        /// <summary>
        /// Gate for Handler_RobotCurr: it is false while one robot update is being solved, and
        /// position messages arriving meanwhile are dropped rather than queued.
        /// </summary>
        private static bool isRobotCurrReady { get; set; } = true;

        /// <summary>
        /// One ModelControl per model code, filled lazily by ModelObjectExist; this class never
        /// removes entries.
        /// </summary>
        private ConcurrentDictionary<int, ModelControl> modelControls;

        /// <summary>
        /// Model attributes keyed by model code, rebuilt by LoadModelTreeView. ModelTypeCode in
        /// these entries also serves as a parent link: GetModelCodeArray_FromModelTree and
        /// ModelCodeFindTcp find a model's children by matching a child's ModelTypeCode to the
        /// owner's ModelCode.
        /// </summary>
        public static IDictionary<int, ModelAttribute<int, int, string, int, string, int, string, int, double, double, double, double, double, double, double,int>> dc_ModelCode_ModelAttribute = null;

        /// <summary>
        /// Command names that the S_ methods append right after objectHeader. Because they are
        /// virtual, a subclass can rename any of them without touching the message builders.
        /// </summary>
        public virtual string Cmd_Robot { get { return "Robot"; } }
        public virtual string Cmd_Device { get { return "Device"; } }
        public virtual string Cmd_FirstPosition { get { return "FirstPosition"; } }
        public virtual string Cmd_Frames { get { return "Frames"; } }
        public virtual string Cmd_Position { get { return "Position"; } }
        public virtual string Cmd_Select { get { return "Select"; } }
        public virtual string Cmd_DragMove { get { return "DragMove"; } }
        public virtual string Cmd_DragRotate { get { return "DragRotate"; } }

        public virtual string Cmd_Visible { get { return "Visible"; } }

        /// <summary>
        /// Incoming command keys. They are const so that ReceiveMsg can use them as case labels.
        /// Cmd_ReceivePosition also serves playback as the TagID marker that tells a position item
        /// apart from a tag item.
        /// </summary>
        public const string Cmd_RequestModelName = "RequestModelName";
        public const string Cmd_RequestModelVisible = "RequestModelVisible";
        public const string Cmd_ReceivePosition = "Position";
        public const string Cmd_ReceiveClickModel = "ClickModel";
        public const string Cmd_RobotTcpCurr = "RobotTcpCurr";
        public const string Cmd_RobotTcpEnd = "RobotTcpEnd";
        public const string Cmd_RunTimeLoaded = "RunTimeLoaded";
        public virtual string Cmd_PlayAct { get { return "PlayAct"; } }
        public virtual string Cmd_ReLoadData { get { return "ReLoadData"; } }
        public virtual string Cmd_DrawPath { get { return "DrawPath"; } }
        public virtual string Cmd_ModelTransparent { get { return "ModelTransparent"; } }
        public virtual string Cmd_ModelRotation { get { return "ModelRotation"; } }
        public virtual string Cmd_GoHome { get { return "GoHome"; } }
        public virtual string Cmd_CraftCurrOperation { get { return "CraftCurrOperation"; } }

        public virtual string Cmd_RobotJointFreedom { get { return "RobotJointFreedom"; } }

        /// <summary>
        /// Values of the Type column of tag handler rows, matched by the switch in
        /// TagIDTrigger_RunTimeLoaded.
        /// </summary>
        public const int Type_TagIDHandler_ModelVisible = 1;
        public const int Type_TagIDHandler_ModelRotation = 2;
        public const int Type_TagIDHandler_Act = 3;

        public const int Type_CraftDeviceTypeCode_UnSim = 1;
        public const int Type_CraftDeviceTypeCode_Robot_Currency = 2;
        public const int Type_CraftDeviceTypeCode_Device = 3;
        public const int Type_CraftDeviceTypeCode_LinearFlow = 4;
        public const int Type_CraftDeviceTypeCode_Device_Import = 5;
        /// <summary>
        /// The background craft thread for each model code. A play request for a model that already
        /// has an entry is ignored, and the thread removes its own entry when the craft ends, so
        /// the next request for that model can start.
        /// </summary>
        private IDictionary<int, Thread> craftThreads;
        /// <summary>
        /// Builds a display table of joint samples for one craft. The craft's play data is read as
        /// a JSON array of objects holding J1 to J6, and each object becomes a row numbered from 1
        /// that carries the given model name; an array of three samples yields rows "1", "2" and
        /// "3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable JointDataToDataTable(int craftCode, string modelName)
        {
            // Only craftPlayData is used here; the other outputs of SelectCraftStrData are
            // discarded.
            SqlOperation.SqlPlayData.SelectCraftStrData(craftCode, out string str, out string craftPlayData, out string playFrame, out int realFrameValue);
            DataTable dataTable = ModelBasic.CreateTable.CreateDataTableForShowDeviceImportData();
            int index = 1;
            foreach (JToken jTokenTemp in (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(craftPlayData))
            {
                dataTable.Rows.Add(
                    index++.ToString(),
                    modelName,
                    Convert.ToDouble(jTokenTemp["J1"]),
                    Convert.ToDouble(jTokenTemp["J2"]),
                    Convert.ToDouble(jTokenTemp["J3"]),
                    Convert.ToDouble(jTokenTemp["J4"]),
                    Convert.ToDouble(jTokenTemp["J5"]),
                    Convert.ToDouble(jTokenTemp["J6"])
                    );
            }
            return dataTable;
        }


        /// <summary>
        /// Returns seven model codes for a robot. Slot 0 holds the robot itself, and slots 1 to 6
        /// hold its children named robotName + "_J7", "_J1", "_J2", "_J3", "_J4" and "_J5", in that
        /// order, which S_RobotJointFreedom sends unchanged. For robot 10 named "R1" whose only
        /// matching child is "R1_J1" with code 12, the result is [10, 0, 12, 0, 0, 0, 0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetModelCodeArray_FromModelTree(int thisModelCode)
        {
            int[] modelCodeArray = new int[7];
            modelCodeArray[0] = thisModelCode;
            // Throws KeyNotFoundException when the robot's code is not in the loaded model map.
            string modelName = dc_ModelCode_ModelAttribute[thisModelCode].ModelName;
            foreach (var dict in dc_ModelCode_ModelAttribute.Values)
            {
                int modelCode = dict.ModelCode;
                int modelTypeCode = dict.ModelTypeCode;
                // Only direct children are considered: a child belongs to this robot when its
                // ModelTypeCode equals the robot's ModelCode.
                if (modelTypeCode == thisModelCode)
                {
                    string modelNameTemp = dict.ModelName;
                    // Names must match exactly, including case. A slot with no matching child
                    // stays 0, and if two children share a name the later one in enumeration order
                    // wins.
                    if (modelNameTemp == modelName + "_J7") modelCodeArray[1] = modelCode;
                    if (modelNameTemp == modelName + "_J1") modelCodeArray[2] = modelCode;
                    if (modelNameTemp == modelName + "_J2") modelCodeArray[3] = modelCode;
                    if (modelNameTemp == modelName + "_J3") modelCodeArray[4] = modelCode;
                    if (modelNameTemp == modelName + "_J4") modelCodeArray[5] = modelCode;
                    if (modelNameTemp == modelName + "_J5") modelCodeArray[6] = modelCode;
                }
            }
            return modelCodeArray;
        }

        /// <summary>
        /// Plays stored joint data on one robot. The J1 to J6 values of each JSON sample become a
        /// joint command from GetSendStr_Robot_Rad with 1 as the last argument, and the whole list
        /// goes to the model's ModelControl in one PlayData call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayRobotJointDataTask(int modelCode, string craftPlayData_Joint)
        {
            IList<string> jsonCmdList = new List<string>();
            ModelControl modelControl = ModelObjectExist(modelCode);

            // Samples are read in array order, so the command list keeps the order of the stored
            // data.
            foreach (JToken jTokenTemp in (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(craftPlayData_Joint))
            {
                jsonCmdList.Add(modelControl.GetSendStr_Robot_Rad(
                    Convert.ToDouble(jTokenTemp["J1"]),
                    Convert.ToDouble(jTokenTemp["J2"]),
                    Convert.ToDouble(jTokenTemp["J3"]),
                    Convert.ToDouble(jTokenTemp["J4"]),
                    Convert.ToDouble(jTokenTemp["J5"]),
                    Convert.ToDouble(jTokenTemp["J6"]),
                    (double)1
                    ));
            }
            // Play is issued before the data is queued here, whereas UseDataPlay and the Move
            // methods queue the data first and then call Play.
            modelControl.Play();
            modelControl.PlayData(jsonCmdList);
        }


        #region 运行配置文件
        //运行配置文件


        //完成启动画面
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunTimeLoaded()
        {
            // Replays every cached tag value through the tag handlers, for example when the viewer
            // reports RunTimeLoaded, so that visibility, rotation and act states set earlier are
            // applied again. Any exception ends the replay silently.
            try
            {
                // Iterates over a snapshot copy because TagIDTrigger keeps writing tagValueCache
                // from other threads. The local name hides the static dc_Config only inside this
                // method.
                IDictionary<string, string> dc_Config = new Dictionary<string, string>(tagValueCache);
                foreach (var item in dc_Config)
                {
                    // Uses the handler-only path, so the replay does not rewrite the cache it is
                    // reading; each call starts its own task.
                    TagIDTrigger_RunTimeLoaded(item.Key, item.Value);
                }
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Reads the crafts that no act uses and writes each one to the act table, with the craft
        /// code passed in the act code position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddOrUpdate_NotActUsedCraft_ToAct()
        {
            DataTable dt_NotActUsedCraft = SqlOperation.SqlPlayData.SelectNotActUsedCraft();
            for (int i = 0; i < dt_NotActUsedCraft.Rows.Count; i++)
            {
                int actCode = Convert.ToInt32(dt_NotActUsedCraft.Rows[i]["CraftCode"]);
                int modelCode = Convert.ToInt32(dt_NotActUsedCraft.Rows[i]["ModelCode"]);
                string craftName = dt_NotActUsedCraft.Rows[i]["CraftName"].ToString();
                string craftData = dt_NotActUsedCraft.Rows[i]["CraftData"].ToString();
                SqlOperation.SqlPlayData.AddOrUpdate_NotActUsedCraft_ToAct(actCode, modelCode, craftName, craftData);
            }
        }

        /// <summary>
        /// Publishes the project in three steps shown on a progress window: per-craft play data
        /// through OutputCraftDataF, per-act play data through OutputActDataFB, and then act
        /// entries for crafts that no act uses. All three run on the calling thread, which is
        /// blocked until they are written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaceResult()
        {

            T_ProgressBar T_ProgressBar = new T_ProgressBar("项目发布进度", 3);
            T_ProgressBar.Show();
            // PlayFrameTime is the frame length in milliseconds for both outputs; a non-numeric
            // setting throws here, before anything is written.
            int frameValue = Convert.ToInt32(dc_Config["PlayFrameTime"]);
            //1，为所有轨迹添加缓存
            OutputCraftDataF(frameValue);
            T_ProgressBar.ShowProgress(1);
            //2，根据动作发布动画缓存
            OutputActDataFB(frameValue);
            T_ProgressBar.ShowProgress(2);
            //3，为动作列表添加本项目未使用的轨迹名称
            AddOrUpdate_NotActUsedCraft_ToAct();
            T_ProgressBar.ShowProgress(3);
            ModelBasic.ErrDef.iErrHandler.ErrInfoTransmit("模型发布成功！");
        }

        /// <summary>
        /// Starts a background thread that plays a craft on a robot by solving each waypoint with
        /// inverse kinematics. The model code of the first row keys craftThreads, so an empty table
        /// throws, and a second call for the same model while one is running does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayCurrCraft_Robot_Self(DataTable dt)
        {
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            if (!craftThreads.ContainsKey(currModelCode))
            {
                Thread thread = new Thread(PlayCurrCraft_Robot_SelfTask);
                thread.IsBackground = true;
                thread.Start(dt);
                // The entry is added after Start, and the thread removes it when it finishes.
                craftThreads.Add(currModelCode, thread);
            }
        }

        /// <summary>
        /// Plays each pair of consecutive rows as one segment: the start and end waypoints are
        /// solved to joint angles, and the robot moves between them in the UseTime of the end row.
        /// A table of n rows gives n − 1 segments, so a single row plays nothing but still runs the
        /// end hook.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlayCurrCraft_Robot_SelfTask(object arguments)
        {
            DataTable dt = arguments as DataTable;
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            string modelName = dt.Rows[0]["ModelName"].ToString();
            // The model is made visible before its first segment.
            S_ModelVisible(currModelCode, true);

            for (int i = 0; i < dt.Rows.Count - 1; i++)
            {
                var p0 = new double[6];
                // X, Y and Z are divided by 1000, while RX, RY and RZ pass through unchanged; 1500
                // becomes 1.5.
                p0[0] = Convert.ToDouble(dt.Rows[i]["X"]) / 1000;
                p0[1] = Convert.ToDouble(dt.Rows[i]["Y"]) / 1000;
                p0[2] = Convert.ToDouble(dt.Rows[i]["Z"]) / 1000;
                p0[3] = Convert.ToDouble(dt.Rows[i]["RX"]);
                p0[4] = Convert.ToDouble(dt.Rows[i]["RY"]);
                p0[5] = Convert.ToDouble(dt.Rows[i]["RZ"]);
                var p = new double[6];
                // A segment's duration comes from the row it ends on, so the first row's UseTime
                // is never read.
                int times = Convert.ToInt32(dt.Rows[i + 1]["UseTime"]);
                p[0] = Convert.ToDouble(dt.Rows[i + 1]["X"]) / 1000;
                p[1] = Convert.ToDouble(dt.Rows[i + 1]["Y"]) / 1000;
                p[2] = Convert.ToDouble(dt.Rows[i + 1]["Z"]) / 1000;
                p[3] = Convert.ToDouble(dt.Rows[i + 1]["RX"]);
                p[4] = Convert.ToDouble(dt.Rows[i + 1]["RY"]);
                p[5] = Convert.ToDouble(dt.Rows[i + 1]["RZ"]);
                // Both waypoints go through ThreeJsToMatlab before solving, the same conversion
                // that Handler_RobotCurr applies to incoming viewer positions.
                p0 = UnitConverter.ThreeJsToMatlab(p0);
                p = UnitConverter.ThreeJsToMatlab(p);
                // This all-zero array is passed as the base for both solves.
                var p0_j = new double[6];
                var j = InverseKinematics_BT(currModelCode, p0, p0_j, out bool success);
                var j1 = InverseKinematics_BT(currModelCode, p, p0_j, out bool success2);
                // Each segment goes through DirectPlayRobot_Rad, which calls Play on the model
                // before handing it the start and end joints.
                DirectPlayRobot_Rad(currModelCode, j, j1, times);
            }
            // The end hook runs before the craftThreads entry is removed, so a new craft for this
            // model started from inside the hook is ignored.
            PlayCurrCraftTaskEnd(currModelCode, modelName);
            craftThreads.Remove(currModelCode);
        }


        /// <summary>
        /// Follows the same start rule as PlayCurrCraft_Robot_Self, but the thread runs
        /// PlayCurrCraft_RobotTask, which interpolates joints through a time point pose and sends
        /// each frame itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayCurrCraft_Robot(DataTable dt)
        {
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            if (!craftThreads.ContainsKey(currModelCode))
            {
                Thread thread = new Thread(PlayCurrCraft_RobotTask);
                thread.IsBackground = true;
                thread.Start(dt);
                craftThreads.Add(currModelCode, thread);
            }
        }

        /// <summary>
        /// For each pair of consecutive rows, asks the solver for an interpolated joint path
        /// through the start pose, the end pose and a time point pose taken from the end row's
        /// TimeX to TimeRZ columns. It then sends one joint command per frame, with a fixed 50 ms
        /// pause between frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlayCurrCraft_RobotTask(object arguments)
        {
            DataTable dt = arguments as DataTable;
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            string modelName = dt.Rows[0]["ModelName"].ToString();
            S_ModelVisible(currModelCode, true);

            for (int i = 0; i < dt.Rows.Count - 1; i++)
            {
                var p0 = new double[6];
                p0[0] = Convert.ToDouble(dt.Rows[i]["X"]) / 1000;
                p0[1] = Convert.ToDouble(dt.Rows[i]["Y"]) / 1000;
                p0[2] = Convert.ToDouble(dt.Rows[i]["Z"]) / 1000;
                p0[3] = Convert.ToDouble(dt.Rows[i]["RX"]);
                p0[4] = Convert.ToDouble(dt.Rows[i]["RY"]);
                p0[5] = Convert.ToDouble(dt.Rows[i]["RZ"]);
                var p = new double[6];
                int times = Convert.ToInt32(dt.Rows[i + 1]["UseTime"]);
                p[0] = Convert.ToDouble(dt.Rows[i + 1]["X"]) / 1000;
                p[1] = Convert.ToDouble(dt.Rows[i + 1]["Y"]) / 1000;
                p[2] = Convert.ToDouble(dt.Rows[i + 1]["Z"]) / 1000;
                p[3] = Convert.ToDouble(dt.Rows[i + 1]["RX"]);
                p[4] = Convert.ToDouble(dt.Rows[i + 1]["RY"]);
                p[5] = Convert.ToDouble(dt.Rows[i + 1]["RZ"]);
                // The time point pose is scaled like the waypoints, with position divided by 1000
                // and angles unchanged; unlike PlayCurrCraft_Robot_SelfTask, none of the three
                // poses goes through ThreeJsToMatlab.
                var p1 = new double[6];
                p1[0] = Convert.ToDouble(dt.Rows[i + 1]["TimeX"]) / 1000;
                p1[1] = Convert.ToDouble(dt.Rows[i + 1]["TimeY"]) / 1000;
                p1[2] = Convert.ToDouble(dt.Rows[i + 1]["TimeZ"]) / 1000;
                p1[3] = Convert.ToDouble(dt.Rows[i + 1]["TimeRX"]);
                p1[4] = Convert.ToDouble(dt.Rows[i + 1]["TimeRY"]);
                p1[5] = Convert.ToDouble(dt.Rows[i + 1]["TimeRZ"]);

                // The frame count is the segment time divided by 50 using integer division.
                // UseTime 1000 gives 20 frames and 20 pauses of 50 ms, about one second; UseTime
                // 120 gives 2 frames, and anything under 50 gives 0.
                var times2 = times / 50;
                List<double[]> jointDataG = InterpolateJoints(currModelCode, p0, p, p1, times2);
                foreach (var item in jointDataG)
                {
                    // Each interpolated array supplies six joint values to the _Rad command
                    // builder with 1 as the last argument. They are sent straight to the
                    // ModelControl rather than queued through PlayData.
                    ActualRobotMotion_Rad(currModelCode, item[0], item[1], item[2], item[3], item[4], item[5], 1);
                    Thread.Sleep(50);
                }

            }
            PlayCurrCraftTaskEnd(currModelCode, modelName);
            craftThreads.Remove(currModelCode);
        }

        /// <summary>
        /// Exports every database table whose name lacks "History" into one JSON file. JsonHelper
        /// serializes each non-empty table, and the pieces are wrapped in a single array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportProjectData()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            DialogResult result = sfd.ShowDialog();
            if (result != DialogResult.OK) return;
            // ".json" is always appended to the chosen name, so choosing "p.json" writes
            // "p.json.json".
            string localFilePath = sfd.FileName + ".json";
            List<string> jsonList = new List<string>();
            DataTable dt_TableName = SqlOperation.TransferProject.Select_DB_Tables();
            foreach (DataRow item in dt_TableName.Rows)
            {
                string tableName = item[0].ToString();
                // The match is case-sensitive, so a table whose name contains a lowercase
                // "history" is still exported.
                if (!tableName.Contains("History"))
                {
                    DataTable dt_Curr = SqlOperation.TransferProject.Select_Curr_Tables(tableName);
                    // Empty tables produce no entry, so the file holds nothing for them.
                    if (dt_Curr.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(tableName, dt_Curr));
                }
            }

            // The result is "[" + the pieces joined by commas + "]", which is the shape
            // ImportProjectData_FixedTable reads: an array whose elements each name one table.
            string jsonResult = "[" + string.Join(",", jsonList.ToArray()) + "]";
            File.WriteAllText(localFilePath, jsonResult);
        }


        /// <summary>
        /// Asks for a target file and passes its lowercased extension to
        /// ExportProjectData_FixedTable, which chooses JSON or Excel output from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportProjectData_FixedTable_Dialog()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            // FilterIndex 1 preselects the JSON filter; the Excel filter accepts both xlsx and
            // xls.
            saveFileDialog.Filter = "JSON数据文件(*.json)|*.json|Excel文件(*.xlsx;*.xls)|*.xlsx;*.xls";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            System.Windows.Forms.DialogResult result = saveFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string localFilePath = saveFileDialog.FileName;
                // The extension is whatever follows the last '.', so "Save.XLSX" gives "xlsx"; a
                // path with no dot gives the whole path, which matches no format.
                string fileExtension = localFilePath.Substring(localFilePath.LastIndexOf(".") + 1);//截取文件后缀
                string fileExtensionToLower = fileExtension.ToLower();
                ExportProjectData_FixedTable(localFilePath, fileExtensionToLower);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("没有选择文件");
            }
        }

        /// <summary>
        /// Exports a fixed list of sixteen tables, in a fixed order, to either a JSON array or an
        /// Excel workbook chosen by the extension. Both forms are built in full before the format
        /// is checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportProjectData_FixedTable(string localFilePath, string fileExtensionToLower)
        {
            // The progress window is given a maximum of 18 and is advanced after each table.
            T_ProgressBar T_ProgressBar = new T_ProgressBar("项目保存进度", 18);
            T_ProgressBar.Show();
            DataSet dataSet = new DataSet();
            List<string> jsonList = new List<string>();

            DataTable dt_Ge_ActList = SqlOperation.TransferProject.Select_Table_ActList();
            // Each table is copied before it is added because a DataTable can belong to only one
            // DataSet; the copy keeps the table name.
            dataSet.Tables.Add(dt_Ge_ActList.Copy());
            // The JSON list skips empty tables while the DataSet does not, so an Excel export
            // contains all sixteen tables and a JSON export only the non-empty ones.
            if (dt_Ge_ActList.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_ActList.TableName, dt_Ge_ActList));
            T_ProgressBar.ShowProgress(1);
            DataTable dt_Ge_CraftAlign = SqlOperation.TransferProject.Select_Table_CraftAlign();
            dataSet.Tables.Add(dt_Ge_CraftAlign.Copy());
            if (dt_Ge_CraftAlign.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_CraftAlign.TableName, dt_Ge_CraftAlign));
            T_ProgressBar.ShowProgress(2);
            DataTable dt_Ge_CraftTree = SqlOperation.TransferProject.Select_Table_CraftTree();
            dataSet.Tables.Add(dt_Ge_CraftTree.Copy());
            if (dt_Ge_CraftTree.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_CraftTree.TableName, dt_Ge_CraftTree));
            T_ProgressBar.ShowProgress(3);
            DataTable dt_Ge_InternalVar_Logical = SqlOperation.TransferProject.Select_Table_InternalVar_Logical();
            dataSet.Tables.Add(dt_Ge_InternalVar_Logical.Copy());
            if (dt_Ge_InternalVar_Logical.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_InternalVar_Logical.TableName, dt_Ge_InternalVar_Logical));
            T_ProgressBar.ShowProgress(4);
            DataTable dt_Ge_ModelMotionAttribute = SqlOperation.TransferProject.Select_Table_ModelMotionAttribute();
            dataSet.Tables.Add(dt_Ge_ModelMotionAttribute.Copy());
            if (dt_Ge_ModelMotionAttribute.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_ModelMotionAttribute.TableName, dt_Ge_ModelMotionAttribute));
            T_ProgressBar.ShowProgress(5);
            DataTable dt_Ge_ModelProcess = SqlOperation.TransferProject.Select_Table_ModelProcess();
            dataSet.Tables.Add(dt_Ge_ModelProcess.Copy());
            if (dt_Ge_ModelProcess.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_ModelProcess.TableName, dt_Ge_ModelProcess));
            T_ProgressBar.ShowProgress(6);
            DataTable dt_Ge_ModelRobotRelation = SqlOperation.TransferProject.Select_Table_ModelRobotRelation();
            dataSet.Tables.Add(dt_Ge_ModelRobotRelation.Copy());
            if (dt_Ge_ModelRobotRelation.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_ModelRobotRelation.TableName, dt_Ge_ModelRobotRelation));
            T_ProgressBar.ShowProgress(7);
            DataTable dt_Ge_ModelTree = SqlOperation.TransferProject.Select_Table_ModelTree();
            dataSet.Tables.Add(dt_Ge_ModelTree.Copy());
            if (dt_Ge_ModelTree.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Ge_ModelTree.TableName, dt_Ge_ModelTree));
            T_ProgressBar.ShowProgress(8);
            DataTable dt_Program_Config = SqlOperation.TransferProject.Select_Table_Program_Config();
            dataSet.Tables.Add(dt_Program_Config.Copy());
            if (dt_Program_Config.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Program_Config.TableName, dt_Program_Config));
            T_ProgressBar.ShowProgress(9);
            DataTable dt_ProjectList = SqlOperation.TransferProject.Select_Table_ProjectList();
            dataSet.Tables.Add(dt_ProjectList.Copy());
            if (dt_ProjectList.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_ProjectList.TableName, dt_ProjectList));
            T_ProgressBar.ShowProgress(10);
            DataTable dt_SimDeviceSingal = SqlOperation.TransferProject.Select_Table_DeviceSingalSim();
            dataSet.Tables.Add(dt_SimDeviceSingal.Copy());
            if (dt_SimDeviceSingal.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_SimDeviceSingal.TableName, dt_SimDeviceSingal));
            T_ProgressBar.ShowProgress(11);
            DataTable dt_SignalViewer = SqlOperation.TransferProject.Select_Table_SignalViewer();
            dataSet.Tables.Add(dt_SignalViewer.Copy());
            if (dt_SignalViewer.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_SignalViewer.TableName, dt_SignalViewer));
            T_ProgressBar.ShowProgress(12);
            DataTable dt_SimulationPanel = SqlOperation.TransferProject.Select_Table_SimulationPanel();
            dataSet.Tables.Add(dt_SimulationPanel.Copy());
            if (dt_SimulationPanel.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_SimulationPanel.TableName, dt_SimulationPanel));
            T_ProgressBar.ShowProgress(13);
            DataTable dt_TagTriggerHandler = SqlOperation.TransferProject.Select_Table_TagTriggerHandler();
            dataSet.Tables.Add(dt_TagTriggerHandler.Copy());
            if (dt_TagTriggerHandler.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_TagTriggerHandler.TableName, dt_TagTriggerHandler));
            T_ProgressBar.ShowProgress(14);
            DataTable dt_WareHouse = SqlOperation.TransferProject.Select_Table_WareHouse();
            dataSet.Tables.Add(dt_WareHouse.Copy());
            if (dt_WareHouse.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_WareHouse.TableName, dt_WareHouse));
            T_ProgressBar.ShowProgress(16);
            DataTable dt_Z_Save_Position = SqlOperation.TransferProject.Select_Table_Z_Save_Position();
            dataSet.Tables.Add(dt_Z_Save_Position.Copy());
            if (dt_Z_Save_Position.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Z_Save_Position.TableName, dt_Z_Save_Position));
            T_ProgressBar.ShowProgress(17);
            DataTable dt_Z_Save_Tag = SqlOperation.TransferProject.Select_Table_Z_Save_Tag();
            dataSet.Tables.Add(dt_Z_Save_Tag.Copy());
            if (dt_Z_Save_Tag.Rows.Count > 0) jsonList.Add(JsonHelper.DataTableToJson(dt_Z_Save_Tag.TableName, dt_Z_Save_Tag));
            T_ProgressBar.ShowProgress(18);
            // Both "json" and "txt" write the JSON array. The non-short-circuit | gives the same
            // result as || here, because both sides are plain comparisons.
            if (fileExtensionToLower == "json" | fileExtensionToLower == "txt")
            {
                string jsonResult = "[" + string.Join(",", jsonList.ToArray()) + "]";
                File.WriteAllText(localFilePath, jsonResult);
            }
            // Any other extension writes no file, yet the export message below is still sent.
            if (fileExtensionToLower == "xlsx" | fileExtensionToLower == "xls")
            {
                ExeclHelper.DataSetToExcel(dataSet, localFilePath);
            }
            // Reports the path through the shared error handler's message channel.
            ModelBasic.ErrDef.iErrHandler.ErrInfoTransmit("数据导出：" + localFilePath);
        }

        /// <summary>
        /// Asks for confirmation, then for a file, and imports that file with
        /// ImportProjectData_FixedTable. Declining either prompt shows the same "no file chosen"
        /// message and imports nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportProjectData()
        {
            if (System.Windows.Forms.MessageBox.Show("导入会清空掉原来数据，请确认是否进行导入操作？", "警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                DialogResult result = ofd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    //获取文件路径
                    string localFilePath = ofd.FileName;
                    ImportProjectData_FixedTable(localFilePath);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("没有选择文件");
                }
            }
            else
                System.Windows.Forms.MessageBox.Show("没有选择文件");
        }

        /// <summary>
        /// Imports a JSON file written by the export methods. Each array element is an object whose
        /// first property names a table and holds that table's rows, and each row is inserted with
        /// its own SQL statement. Timings for reading and for inserting are shown at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportProjectData_FixedTable(string localFilePath)
        {
            // FILETIME values count 100 ns ticks, so dividing a difference by 10000 gives
            // milliseconds.
            long jsonTime1 = DateTime.Now.ToFileTimeUtc();
            string dataJson = File.ReadAllText(localFilePath);
            long jsonTime2 = DateTime.Now.ToFileTimeUtc();
            string jsonCostTime = ((jsonTime2 - jsonTime1) / 10000).ToString();
            // The file must hold a JSON array at its root; anything else fails this cast.
            JArray ja = (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(dataJson);
            int i = 1;
            T_ProgressBar_2 T_ProgressBar_2 = new T_ProgressBar_2("导入数据进度", ja.Count);
            T_ProgressBar_2.Show();
            foreach (JToken jToken in ja)
            {
                JObject root = JObject.Parse(jToken.ToString());
                // For a plain property name the Path of the first property is the name itself, so
                // {"t_ModelTree":[...]} yields "t_ModelTree".
                string tableName = root.First.Path;  //root.First.Path是表名
                string json_ChildTable = root[tableName].ToString();  //其子表的JSON

                DataTable dt_0 = JsonHelper.JsonToDataTable(json_ChildTable);     //然后转成datatable 
                string[] columnsNames = GetColumnsByDataTable(dt_0);
                columnsNames = columnsNames.Where(name => name != "ProjectCode").ToArray();  // Insert_Table gives each row the current project's code
                string strName = String.Join(",", columnsNames.ToList().ToArray());//Command的列名语句
                // Only t_Program_Config is emptied here before its rows go in; every other table
                // receives its rows through Insert_Table with no delete in this method.
                if (tableName == "t_Program_Config") SqlOperation.TransferProject.Delete_Curr_Program_Config();
                // The second bar tracks rows within the current table, while ShowProgress_All
                // below tracks whole tables.
                T_ProgressBar_2.ShowProgressSet(dt_0.Rows.Count);
                for (int j = 0; j < dt_0.Rows.Count; j++)
                {
                    List<string> listHerf = new List<string>();
                    for (int c = 0; c < columnsNames.Length; c++)
                    {
                        string str1 = dt_0.Rows[j][columnsNames[c]].ToString();
                        // Values that are not numbers are wrapped in single quotes, with inner
                        // quotes doubled, so it's becomes 'it''s', while 12 and 3.5 stay bare.
                        // Column and table names are inserted as given.
                        if (ModelBasic.Judge.IsIntOrDouble(str1) == false) str1 = "'" + str1.Replace("'", "''") + "'";
                        listHerf.Add(str1);
                    }
                    string strValues = String.Join(",", listHerf.ToArray());//Command的值语句
                    // strName and strValues line up column by column because both come from the
                    // same filtered columnsNames array.
                    SqlOperation.TransferProject.Insert_Table(tableName, strName, strValues);
                    T_ProgressBar_2.ShowProgress(j);
                }
                T_ProgressBar_2.ShowProgress_All(i);
                i++;
            }
            long jsonTime3 = DateTime.Now.ToFileTimeUtc();
            string importCostTime = ((jsonTime3 - jsonTime2) / 10000).ToString();
            System.Windows.Forms.MessageBox.Show("读取文件花费时间：" + jsonCostTime + "ms" + " 数据库导入花费时间：" + importCostTime + "ms" + "导入成功!");
        }
        #endregion
        /// <summary>
        /// Returns the column names of a table in column order; a table with no columns yields null
        /// rather than an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetColumnsByDataTable(DataTable dt)
        {
            string[] sTemp = null;
            if (dt.Columns.Count > 0)
            {
                int i = 0;
                i = dt.Columns.Count;
                sTemp = new string[i];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    sTemp[j] = dt.Columns[j].ColumnName;
                }
            }
            return sTemp;
        }


        /// <summary>
        /// Plays an act by sending the PlayAct command for its code with "0" as the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TriggerAct(int actCode)
        {
            S_PlayAct(actCode);
        }


        /// <summary>
        /// Loads recorded tag and position rows between two times and groups them by time bucket
        /// for PlayBack. Each save time is turned into a FILETIME and divided by 10000 and then by
        /// 100, which gives 100 ms buckets: two saves 40 ms apart usually share a key, while saves
        /// 250 ms apart never do. The play range runs from the smallest to the largest of the first
        /// and last row times of each table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetPlay(DateTime startTime, DateTime endTime, out IDictionary<long, List<TagContent>> dc_Time_PlayContent, out long startTime_Play, out long endTime_Play)
        {
            dc_Time_PlayContent = new Dictionary<long, List<TagContent>>();
            // These values change once the range is computed; if both tables are empty, Min on the
            // empty list throws InvalidOperationException, so callers see an exception rather than
            // -1.
            startTime_Play = -1;
            endTime_Play = -1;
            IList<long> time = new List<long>();
            IList<TagContent> tagContentList = new List<TagContent>();
            // Table 0 holds tag saves and table 1 holds position saves; the code relies on that
            // order.
            DataSet dataSet = SqlOperation.PlayBack.Select_PlayData(startTime, endTime);
            DataTable dataTable_Tag = dataSet.Tables[0];
            DataTable dataTable_Position = dataSet.Tables[1];
            int count_Tag = dataTable_Tag.Rows.Count;
            int count_Position = dataTable_Position.Rows.Count;
            for (int i = 0; i < count_Tag; i++)
            {
                string id = dataTable_Tag.Rows[i]["ID"].ToString();
                string opName = dataTable_Tag.Rows[i]["OpName"].ToString();
                string tagID = dataTable_Tag.Rows[i]["TagID"].ToString();
                string tagValue = dataTable_Tag.Rows[i]["TagValue"].ToString();
                string opTime = dataTable_Tag.Rows[i]["SaveTime"].ToString();
                // The saved time text is parsed with DateTime.Parse under the current culture.
                long usageTime1 = DateTime.Parse(opTime).ToFileTimeUtc();
                long usageTime2 = usageTime1 / 10000;
                long usageTime = usageTime2 / 100;
                // Only the first and last row of each table contribute to the range, so the range
                // is right only when each table comes back sorted by save time.
                if (i == 0) time.Add(usageTime);
                if (i == count_Tag - 1) time.Add(usageTime);
                // Tag items keep their own TagID, which sends them to TagIDTrigger during
                // playback.
                tagContentList.Add(new TagContent(id, opName, tagID, tagValue, usageTime, Cmd_ReceivePosition));
            }

            for (int i = 0; i < count_Position; i++)
            {
                string id = dataTable_Position.Rows[i]["ID"].ToString();
                // In position rows the OpName column holds the model code.
                string modelCode = dataTable_Position.Rows[i]["OpName"].ToString();
                string tagValue = dataTable_Position.Rows[i]["PositionData"].ToString();
                string opTime = dataTable_Position.Rows[i]["SaveTime"].ToString();
                long usageTime1 = DateTime.Parse(opTime).ToFileTimeUtc();
                long usageTime2 = usageTime1 / 10000;
                long usageTime = usageTime2 / 100;

                if (i == 0) time.Add(usageTime);
                if (i == count_Position - 1) time.Add(usageTime);

                var modelName_DeviceType = dc_ModelCode_ModelAttribute[Convert.ToInt32(modelCode)].DeviceTypeName;
                // Each position item is stored as a finished outgoing message, prefix +
                // objectHeader + '|' + device type name + '|' + model code + '|' + position data,
                // so playback can send it unchanged. A model code that is not in the loaded map
                // throws here.
                string handlerValue = prefix + objectHeader + '|' + modelName_DeviceType + '|' + modelCode + '|' + tagValue;
                tagContentList.Add(new TagContent(id, modelCode, Cmd_ReceivePosition, tagValue, usageTime, handlerValue));
            }
            // Tag and position items in the same bucket share one list, with tags first because
            // they were added first.
            dc_Time_PlayContent = tagContentList.GroupBy(o => o.OperationTime).ToDictionary(o => o.Key, o => o.ToList());


            startTime_Play = time.Min();
            endTime_Play = time.Max();
        }

        /// <summary>
        /// 回放程序入口
        /// </summary>
        /// <param name="dc_Time_PlayContent"></param>
        /// <param name="startTime_Play"></param>
        /// <param name="endTime_Play"></param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayBack(IDictionary<long, List<TagContent>> dc_Time_PlayContent, long startTime_Play, long endTime_Play)
        {
            // Plays recorded content on a new foreground thread, from the start bucket to the end
            // bucket. Each pass checks one bucket: if the bucket holds content, the time hook is
            // called and positions are sent as stored messages with a 30 ms pause, while tags go
            // to TagIDTrigger with a 100 ms pause. Empty buckets cost no wait, so playback speed
            // follows these pauses rather than recorded time.
            playBackTime = startTime_Play;
            new Thread(
                () =>
                {
                    while (true)
                    {
                        // The end bucket is still played, and the thread returns once the counter
                        // passes it; for start 100 and end 102, buckets 100, 101 and 102 are
                        // checked.
                        if (playBackTime > endTime_Play) return;
                        try
                        {
                            // Checked before each bucket, so clearing isPlayBack stops the thread
                            // between buckets, not in the middle of one.
                            if (isPlayBack == false) return;
                            if (dc_Time_PlayContent.ContainsKey(playBackTime))
                            {
                                IList<TagContent> tagContentList = dc_Time_PlayContent[playBackTime];
                                // The hook fires only for buckets that hold content.
                                CurrTime_Play(playBackTime);
                                foreach (var item in tagContentList)
                                {
                                    string tagID = item.TagID;
                                    string tagValue = item.TagValue;
                                    string directData = item.DirectData;
                                    if (tagID == Cmd_ReceivePosition)
                                    {
                                        SendMsg(directData);
                                        Thread.Sleep(30);
                                    }
                                    else
                                    {
                                        TagIDTrigger(tagID, tagValue);
                                        Thread.Sleep(100);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // An exception in one bucket skips the rest of that bucket, but the
                        // counter still advances.
                        playBackTime++;
                    }
                }
                ).Start();
        }
        /// <summary>
        /// 回放程序入口
        /// </summary>
        /// <param name="dc_Time_PlayContent"></param>
        /// <param name="currTime_Play"></param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayBack(IDictionary<long, List<TagContent>> dc_Time_PlayContent, long currTime_Play)
        {

            // Plays a single bucket on the caller's thread, with the same dispatch and pauses as
            // the threaded overload and without touching playBackTime. A bucket that is not in the
            // map does nothing.
            try
            {
                if (dc_Time_PlayContent.ContainsKey(currTime_Play))
                {
                    IList<TagContent> tagContentList = dc_Time_PlayContent[currTime_Play];

                    foreach (var item in tagContentList)
                    {
                        string tagID = item.TagID;
                        string tagValue = item.TagValue;
                        string directData = item.DirectData;
                        if (tagID == Cmd_ReceivePosition)
                        {
                            SendMsg(directData);
                            Thread.Sleep(30);
                        }
                        else
                        {
                            TagIDTrigger(tagID, tagValue);
                            Thread.Sleep(100);
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Treats d as TimeSpan ticks of 100 ns each, counted from 1970-01-01 after that date has
        /// passed through the current time zone's ToLocalTime; a value of 10,000,000 lands one
        /// second after that start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime ConvertLongToDateTime(long d)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = new TimeSpan(d);
            DateTime dtResult = dtStart.Add(toNow);
            return dtResult;
        }

        /// <summary>
        /// Overridable hook that the threaded PlayBack calls with the bucket being played; this
        /// class does nothing with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CurrTime_Play(long currTime_Play)
        {
        }

        /// <summary>
        /// Runs a script of commands on a new foreground thread, so the caller returns while the
        /// per-command delays run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Robot(string scriptText)
        {
            Thread thread = new Thread(RobotScriptTask);
            thread.Start(scriptText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RobotScriptTask(object arguments)
        {
            // Splits the script on the literal "//" and drops the text before the first "//". For
            // "//A1//B2" the pieces are "", "A1" and "B2", and the commands sent are prefix + "A1"
            // and then prefix + "B2".
            string[] s1 = Regex.Split((string)arguments, "//", RegexOptions.IgnoreCase);
            // A script with no "//" has one piece and sends nothing.
            if (s1.Length < 2) return;
            int i = 1;
            while (true)
            {
                // Checked before each send, so a stop takes effect within one frame time. The flag
                // is not cleared here, so a stop left set from an earlier run makes later scripts
                // return at once.
                if (playIndexPsIsPlayStop)
                    return;
                if (!playIndexPsIsPlayPause)
                {
                    SendMsg(prefix + s1[i]);
                    // After each send i moves to the next piece, and the thread returns right
                    // after sending the last piece, without a final sleep.
                    if (i++ >= s1.Length - 1) return;
                }

                // The sleep also runs while paused, so a paused script checks again every
                // playFrameTime milliseconds.
                Thread.Sleep(playFrameTime);
            }
        }


        /// <summary>
        /// Regenerates play data for every distinct act code, one after another, on the caller's
        /// thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputActDataFB(int frameValue)
        {
            var dt = SqlOperation.SqlPlayData.SelectDistinctActCode();
            foreach (var actCode in dt)
                OutputActData(actCode, frameValue);
        }

        /// <summary>
        /// Regenerates one act on a thread-pool task and shows a message box from that task when it
        /// is done, so the caller returns at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputActDataFB(int actCode, int frameValue)
        {
            new System.Threading.Tasks.Task(
                () =>
                {
                    OutputActData(actCode, frameValue);
                    System.Windows.Forms.MessageBox.Show("输出完毕！");
                }
                ).Start();
        }

        /// <summary>
        /// Builds and stores the frame-by-frame play text for one act. OutputCraftDataP turns each
        /// craft in the act into per-frame strings, these are shifted to the frame where the
        /// craft's start time falls, and all crafts are merged frame by frame up to the act's last
        /// end time. Each frame is frameValue milliseconds long.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputActData(int actCode, int frameValue)
        {

            IDictionary<int, string> dictInitData = new Dictionary<int, string>();
            // Each row is one craft of the act, with its start offset (usageTime) and its duration
            // (CraftTime) in milliseconds.
            DataTable dt = SqlOperation.SqlSimGantt.SelectCraftInAct(actCode);
            // An act with no crafts keeps its stored data unchanged.
            if (dt.Rows.Count < 1) return;
            List<int> listEndTime = new List<int>();
            IDictionary<int, FrameD<long, IList<string>>> dictTcpData = new Dictionary<int, FrameD<long, IList<string>>>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int craftCode = Convert.ToInt32(dt.Rows[i]["CraftCode"]);
                int startTime = Convert.ToInt32(dt.Rows[i]["usageTime"]);
                int craftTime = Convert.ToInt32(dt.Rows[i]["CraftTime"]);

                // The act length is the largest start plus duration over all of its crafts.
                listEndTime.Add(startTime + craftTime);

                // Keyed by craft code, so a craft listed twice in one act throws on Add. The start
                // frame uses integer division: a start of 520 ms with 50 ms frames is frame 10.
                dictTcpData.Add(craftCode, new FrameD<long, IList<string>>
                {
                    StartFrame = startTime / frameValue,
                    Data = OutputCraftDataP(craftCode, frameValue)
                });
            }
            int maxTime = listEndTime.Max();
            // Frames run from 0 to maxFrame − 1, and a craft frame at or past maxFrame is dropped.
            // With frameValue 50 and crafts ending at 1000 ms and 800 ms, maxFrame is 20, so
            // frames 0 to 19 are built.
            long maxFrame = maxTime / frameValue;

            IDictionary<int, IDictionary<long, string>> dict_ModelCode_FrameDt = new Dictionary<int, IDictionary<long, string>>();
            foreach (var item in dictTcpData)
            {
                int modelCode = item.Key;
                long startFrame = item.Value.StartFrame;
                IList<string> dt_TempData = item.Value.Data;
                // Each craft's first frame string is kept for frame 0; a craft that produced no
                // frames throws here.
                dictInitData.Add(modelCode, dt_TempData[0]);
                //重定义帧开始点
                IDictionary<long, string> dict_FrameDt = new Dictionary<long, string>();
                for (int i = 0; i < dt_TempData.Count; i++)
                {
                    // A craft's i-th string lands on absolute frame startFrame + i, so a craft
                    // starting at frame 10 fills frames 10, 11, 12 and onward.
                    dict_FrameDt.Add((long)(startFrame + i), dt_TempData[i]);
                }
                dict_ModelCode_FrameDt.Add(modelCode, dict_FrameDt);
            }
            IDictionary<long, IList<string>> dict_FrameMark_StrList = new Dictionary<long, IList<string>>();
            // Every frame index scans every stored entry of every craft, so the work grows with
            // the number of frames times the total number of entries.
            for (int i = 0; i < maxFrame; i++)
            {
                //一帧数据
                IList<string> dt_Temp = new List<string>();
                foreach (IDictionary<long, string> temp in dict_ModelCode_FrameDt.Values)
                {
                    foreach (KeyValuePair<long, string> item1 in temp)
                    {
                        long frameMark = item1.Key;
                        string strArrayTemp = item1.Value;
                        if (i == frameMark) dt_Temp.Add(strArrayTemp);
                    }
                }
                // Frame 0 also receives each craft's first string if it is not already there, so a
                // craft that starts later still shows its starting pose from the first frame on.
                if (i == 0)
                {
                    foreach (string strArrayTemp in dictInitData.Values)
                    {
                        if (!dt_Temp.Contains(strArrayTemp)) dt_Temp.Add(strArrayTemp);
                    }
                }
                if (!dict_FrameMark_StrList.ContainsKey(i)) dict_FrameMark_StrList.Add(i, dt_Temp);
            }
            IList<string> strList = new List<string>();
            int frameTime = 0;
            foreach (IList<string> dt_FrameData in dict_FrameMark_StrList.Values)

            {
                // Each frame begins with a header whose time is cumulative and starts at one frame
                // length: with frameValue 50 the first header reads 0.05 and the second 0.1. The
                // assignment inside the expression advances frameTime once per frame.
                dt_FrameData.Insert(0, "Frame;FrameTime[s]:" + ((frameTime = (frameTime + frameValue)) / 1000.0f));
                // A fixed column caption string is appended to the end of every frame.
                dt_FrameData.Add("TCP_X(mm);TCP_Y[mm];TCP_Z[mm];TCP_Rx[°];TCP_Ry[°];TCP_Rz[°];X_Base[mm];Y_Base[mm];Z_Base[mm];Rx_Base[mm];Ry_Base[mm];Rz_Base[mm]");
                // The parts of a frame are joined with ';', and every ';' is removed again below,
                // so the parts end up directly concatenated and any ';' inside the generated
                // strings disappears as well.
                string strTemp = String.Join(";", dt_FrameData.ToArray());
                strList.Add(strTemp);
            }
            // The file header is placed before all frames.
            strList.Insert(0, "// Robot trajectory file");
            strList.Add("\n");
            // After the ';' are stripped the join adds nothing, so line breaks come only from the
            // trailing "\n" item and from any "\n" inside the generated strings.
            string strTemp1 = String.Join(";", strList.ToArray());
            strTemp1 = strTemp1.Replace(";", "");
            // Every "\n" becomes "\r\n" before storing; text that already held "\r\n" becomes
            // "\r\r\n".
            strTemp1 = strTemp1.Replace("\n", "\r\n");
            // The finished text replaces the act's stored play data.
            SqlOperation.SqlPlayData.UpdateActPlayData(actCode, strTemp1);
        }

        /// <summary>
        /// Loads a craft's waypoints and returns its per-frame strings through the DataTable
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> OutputCraftDataP(int currCraftCode, int frameValue)
        {
            DataTable dt = SqlOperation.SqlCraft.ModelCraft_ModelProcess(currCraftCode);
            return OutputCraftDataP(currCraftCode, dt, frameValue);
        }

        /// <summary>
        /// Returns per-frame strings for a whole craft by concatenating, in row order, the output
        /// of each consecutive pair of waypoints; the model of the first row generates every
        /// segment. A table of n rows gives n − 1 segments, and an empty table throws at Rows[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> OutputCraftDataP(int currCraftCode, DataTable _dt, int frameValue)
        {
            DataTable dt = _dt;
            int modelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            IList<string> moverList = new List<string>();

            for (int i = 0; i < dt.Rows.Count - 1; i++)
            {
                double p0_x = Convert.ToDouble(dt.Rows[i]["X"]);
                double p0_y = Convert.ToDouble(dt.Rows[i]["Y"]);
                double p0_z = Convert.ToDouble(dt.Rows[i]["Z"]);
                double p0_RX = Convert.ToDouble(dt.Rows[i]["RX"]);
                double p0_RY = Convert.ToDouble(dt.Rows[i]["RY"]);
                double p0_RZ = Convert.ToDouble(dt.Rows[i]["RZ"]);
                // As in the other craft players, a segment's duration comes from the row the
                // segment ends on.
                int useTime = Convert.ToInt32(dt.Rows[i + 1]["UseTime"]);
                double p0_Tx = Convert.ToDouble(dt.Rows[i + 1]["X"]);
                double p0_Ty = Convert.ToDouble(dt.Rows[i + 1]["Y"]);
                double p0_Tz = Convert.ToDouble(dt.Rows[i + 1]["Z"]);
                double p0_TRX = Convert.ToDouble(dt.Rows[i + 1]["RX"]);
                double p0_TRY = Convert.ToDouble(dt.Rows[i + 1]["RY"]);
                double p0_TRZ = Convert.ToDouble(dt.Rows[i + 1]["RZ"]);
                // Concat followed by ToList rebuilds the whole list for each segment, so the
                // copying grows with the square of the frame count.
                moverList = moverList
                    .Concat(GenerateCraftPlayDataP(modelCode, p0_x, p0_y, p0_z, p0_RX, p0_RY, p0_RZ, p0_Tx, p0_Ty, p0_Tz, p0_TRX, p0_TRY, p0_TRZ, useTime, frameValue))
                    .ToList();
            }
            return moverList;
        }

        /// <summary>
        /// Asks the model's ModelControl for the per-frame strings of one segment. When the model
        /// code is not in the map, ModelObjectExist returns null and this call throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<string> GenerateCraftPlayDataP(int modelCode, double x0, double y0, double z0, double rx0, double ry0, double rz0, double x, double y, double z, double rx, double ry, double rz, int useTime, int frameValue)
        {
            return ModelObjectExist(modelCode).GeneratePlayDataP(x0, y0, z0, rx0, ry0, rz0, x, y, z, rx, ry, rz, useTime, frameValue);
        }

        /// <summary>
        /// Plays an act from its stored JSON. The act data holds ActCraft, whose ActCraftData array
        /// lists the crafts, each with a CraftData array; one ModelControl combines all crafts into
        /// frames, queues them and plays them, and the method returns the number of frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UseDataPlay(int currActCode)
        {


            IList<string> commands = new List<string>();
            string actData = SqlOperation.SqlSimGantt.SelectActData(currActCode);
            // Each level is parsed again from its ToString text, so ActCraft and ActCraftData are
            // read the same way whether they are stored as nested JSON or as JSON text inside a
            // string.
            JObject rootData = (JObject)JsonConvert.DeserializeObject(actData);
            JObject craftJsonData = (JObject)JsonConvert.DeserializeObject(rootData["ActCraft"].ToString());
            JArray craftDataArrary = (JArray)JsonConvert.DeserializeObject(craftJsonData["ActCraftData"].ToString());
            foreach (JToken jcraftData in craftDataArrary)
            {
                var craftDataTemp = (JArray)JsonConvert.DeserializeObject(jcraftData["CraftData"].ToString());
                commands.Add(craftDataTemp.ToString());
            }
            // The controlling model is the "M" value of the first element of the first craft. An
            // act with no crafts throws here, and crafts of other models are still generated by
            // this one ModelControl.
            ModelControl modelControl = ModelObjectExist(Convert.ToInt32(((JObject)JsonConvert.DeserializeObject(((JArray)JsonConvert.DeserializeObject(commands[0]))[0].ToString()))["M"]));
            IList<string> framesPlayData = modelControl.GenerateFramesPlayData(commands);
            // The data is queued before Play is called.
            modelControl.PlayData(framesPlayData);
            modelControl.Play();
            return framesPlayData.Count;
        }

        /// <summary>
        /// Starts a background thread that launches each craft of the act at its start time,
        /// measured on the wall clock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UseTriggerPlay(int currActCode)
        {
            var dt = SqlOperation.SqlSimGantt.SelectCraftInAct(currActCode);
            Thread threadTrigger = new Thread(TriggerPlayTask);
            threadTrigger.IsBackground = true;
            threadTrigger.Start(dt);
        }

        /// <summary>
        /// Tracks the time elapsed since the thread started and, on each pass of roughly 100 ms,
        /// launches every craft whose start time lies within 150 ms of it. The loop ends once the
        /// elapsed time passes the latest craft end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TriggerPlayTask(object arguments)
        {
            DataTable dt = arguments as DataTable;
            // Two clocks are read: the FILETIME drives the schedule and the DateTime drives the
            // stopwatch text, and they differ only by the time between these two calls.
            long originTime = DateTime.Now.ToFileTimeUtc();
            DateTime dt_Now = DateTime.Now;
            List<long> listEndTime = new List<long>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                long startTime = Convert.ToInt32(dt.Rows[i]["usageTime"]);
                long craftTime = Convert.ToInt32(dt.Rows[i]["CraftTime"]);
                listEndTime.Add(startTime + craftTime);
            }
            // The loop ends at the latest start plus duration; an act with no crafts throws here
            // on Max.
            long endTimeMax = listEndTime.Max();
            while (true)
            {
                try
                {
                    TimeSpan ts = DateTime.Now - dt_Now;
                    // The elapsed time is shown by placing the span's ticks in a DateTime, so 65.2
                    // s is shown as "00:01:05:200".
                    DateTime dt1 = new DateTime(ts.Ticks);
                    ShowStopwatch(dt1.ToString("HH:mm:ss:fff"));
                    long currFileTime = DateTime.Now.ToFileTimeUtc();
                    // Milliseconds elapsed since the thread started.
                    long currCostTime = (currFileTime - originTime) / 10000;
                    if (currCostTime > endTimeMax)
                    {
                        break;
                    }
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        long startTime = Convert.ToInt32(dt.Rows[i]["usageTime"]);
                        int currCraftCode = Convert.ToInt32(dt.Rows[i]["CraftCode"]);
                        // The match window is 300 ms wide and is checked every 100 ms or more, so
                        // one start time can match on two or three passes; a craft at 1000 ms
                        // matches on any pass between 850 and 1150 ms. PlayCurrCraft drops a
                        // repeat only while that model's craft thread is still registered.
                        if (Math.Abs(startTime - currCostTime) <= 150)
                        {
                            new System.Threading.Tasks.Task(
                                () =>
                                {
                                    // Each launch reads the craft's waypoints from the database on
                                    // its own task and then plays them with PlayCurrCraft.
                                    var dtCraft = SqlOperation.SqlCraft.ModelCraft_ModelProcess(currCraftCode);
                                    PlayCurrCraft(dtCraft);
                                }
                                ).Start();
                        }
                    }
                }
                catch (Exception)
                {

                }
                // This pause sets the scheduling resolution, and together with the window a craft
                // can start up to about 150 ms early or late.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Overridable hook that receives the stopwatch text from TriggerPlayTask on every pass;
        /// this class displays nothing itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ShowStopwatch(string stopwatch)
        {
        }
        #region 三种方法格式化轨迹加工数据，MES端计算轨迹用
        /// <summary>
        /// Converts an external trajectory file into bracketed command text. Files with the "pdps"
        /// extension go through GeneratePdpsPlayData_NoHead of the model's ModelControl, and every
        /// other extension through GenerateConnServerPlayData_NoHead. The whole raw file text is
        /// returned separately through sourceData_Raw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        //根据文件格式化加工数据
        public string ConvertingFileFormats(int modelCode, string localFilePath, string extension, out string sourceData_Raw)
        {
            string testStringAll = "";
            sourceData_Raw = "";
            // ReadLines is lazy, so the lines are read only when the parser enumerates them, after
            // the full read below.
            IEnumerable<string> readLines = System.IO.File.ReadLines(localFilePath);
            sourceData_Raw = System.IO.File.ReadAllText(localFilePath);
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> commands = null;
            switch (extension.ToLower())
            {
                case "pdps":
                    commands = modelControl.GeneratePdpsPlayData_NoHead(readLines);
                    break;
                default:
                    commands = modelControl.GenerateConnServerPlayData_NoHead(readLines);
                    break;
            }
            // The commands are joined with nothing between them, wrapped in "[" and "]", and each
            // "\n" is turned into "\r\n".
            testStringAll = String.Join("", commands);
            testStringAll = "[" + testStringAll + "]";
            testStringAll = testStringAll.Replace("\n", "\r\n");

            //输出cs加工命令
            return testStringAll;
        }
        #endregion


        /// <summary>
        /// Chooses how the viewer is reached. "Chinese" registers ReceiveMsg through
        /// Global.GlobalVar.CefRec_Give, "Tcpip" opens mainClient to the ClientAddress setting, and
        /// any other mode sets up no receive channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitCommunication(string mode)
        {
            switch (mode)
            {
                case "Chinese":
                    Global.GlobalVar.CefRec_Give(new Action<string>(ReceiveMsg));
                    break;
                case "Tcpip":
                    // The address must be in the "ip:port,alias" form that ClientConnection
                    // parses.
                    mainClient = ClientConnection(dc_Config["ClientAddress"]);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Reloads all tag handler rows and groups them by TagID into tagHandlers, replacing the
        /// previous map in one assignment rather than editing it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectTagID_Handler()
        {
            DataTable dt = SqlOperation.SqlTag_Handler.SelectTagID_Handler();
            IList<OperationResult<string, int, string, string, int, string, string>> g_ListResult = new List<OperationResult<string, int, string, string, int, string, string>>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                g_ListResult.Add(new OperationResult<string, int, string, string, int, string, string>()
                {
                    ID = dt.Rows[i]["ID"].ToString(),
                    HandlerType = Convert.ToInt32(dt.Rows[i]["Type"]),
                    TagID = dt.Rows[i]["TagID"].ToString(),
                    TagValue = dt.Rows[i]["TagValue"].ToString(),
                    HandlerCode = Convert.ToInt32(dt.Rows[i]["HandlerCode"]),
                    HandlerValue = dt.Rows[i]["HandlerValue"].ToString(),
                    HandlerName = "none"

                });
            }
            // Grouping and then taking First().TagID gives one key per distinct TagID. The
            // comparison is ordinal and case-sensitive, so "a1" and "A1" form separate groups.
            tagHandlers =g_ListResult
                .GroupBy(p => p.TagID)
                .ToDictionary(p => p.First().TagID, p => p.ToList());
        }


        /// <summary>
        /// Runs the handlers for a tag value and records that value as the tag's latest, so
        /// RunTimeLoaded can replay it later. The handlers run on their own task, so the cache may
        /// be updated before they finish.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TagIDTrigger(string tagID, string tagValue)
        {
            TagIDTrigger_RunTimeLoaded(tagID, tagValue);
            try
            {
                // Updating or adding keeps one entry per tag ID, holding the last value seen.
                if (tagValueCache.ContainsKey(tagID))
                    tagValueCache[tagID] = tagValue;
                else
                    tagValueCache.Add(tagID, tagValue);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Latest value of each tag ID. TagIDTrigger writes it from any thread and RunTimeLoaded
        /// reads it as a snapshot; it is static and so is shared by all instances.
        /// </summary>
        private static IDictionary<string, string> tagValueCache = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Runs the handlers registered for a tag and value on a new task, so the caller does not
        /// wait and any exception stays inside that task.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TagIDTrigger_RunTimeLoaded(string tagID, string tagValue)
        {
            new Task(
                () =>
                {
                    // A tag with no handler rows does nothing.
                    if (tagHandlers.ContainsKey(tagID))
                    {
                        var OperationResult = tagHandlers[tagID];
                        // Handlers whose TagValue equals the value exactly run in descending
                        // numeric order of HandlerValue, so values "0", "5" and "2" run as 5, 2,
                        // 0. A HandlerValue that is not an integer throws here and stops every
                        // handler for this trigger.
                        var Result = OperationResult
                           .Where(p => p.TagValue == tagValue)
                           .ToList()
                           .OrderByDescending(p => Convert.ToInt32(p.HandlerValue))
                           .ToList();
                        foreach (var item in Result)
                        {
                            int handlerType = item.HandlerType;
                            int handlerCode = item.HandlerCode;
                            string handlerValue = item.HandlerValue;
                            switch (handlerType)
                            {
                                // Visibility handlers act only when the 开启网页交互 setting is "True",
                                // and the new visibility is also written to the model table when
                                // 是否存储轨迹 is "True".
                                case Type_TagIDHandler_ModelVisible:
                                    if (dc_Config["开启网页交互"] == "True")
                                    {
                                        S_ModelVisible(handlerCode, handlerValue);
                                        if (dc_Config["是否存储轨迹"] == "True")
                                            SqlOperation.SqlModel.UpdateModelVisible(handlerCode, Convert.ToInt32(handlerValue));

                                    }
                                    break;
                                // Rotation and act handlers run whatever those settings hold, and
                                // they pass HandlerValue through unchanged.
                                case Type_TagIDHandler_ModelRotation:
                                    S_ModelRotation(handlerCode, handlerValue);
                                    break;
                                case Type_TagIDHandler_Act:
                                    S_PlayAct(handlerCode, handlerValue);
                                    break;
                                default:
                                    break;
                            }
                            // A 10 ms pause separates handlers, so the viewer receives their
                            // messages one after another in the sorted order.
                            Thread.Sleep(10);
                        }
                    }
                }
                ).Start();
        }

        /// <summary>
        /// Imports signal rows from a DataTable into the signal table with one add-or-update per
        /// row, using fixed values for check, comment, upload flag and network area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportSignalToSql(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string tagID = dt.Rows[i]["TagID"].ToString();
                // TagID must parse as an integer; other text throws and stops the import at that
                // row, after the earlier rows have been written.
                int id = Convert.ToInt32(tagID);
                // Rows at or above this ID are skipped.
                if (id >= 41010001) continue;
                bool check = false;
                string name = dt.Rows[i]["TagName"].ToString();
                string comment = "自动标记";
                // Device name and physical address are joined with no separator, so "PLC1" and
                // "DB1.0" become "PLC1DB1.0".
                string devPhysicsAddr = dt.Rows[i]["DeviceName"].ToString() + dt.Rows[i]["DevPhysicsAddr"].ToString();
                string realData = dt.Rows[i]["RealData"].ToString();
                bool uploadFlag = true;
                string networkArea = "自动标记";
                string sampling = dt.Rows[i]["CollectMethodRemark"].ToString();
                string samplingPeriod = dt.Rows[i]["CollectPeriod"].ToString();
                SqlOperation.SqlSignal.AddOrUpdateSignal(tagID, check, name, comment, devPhysicsAddr, realData, uploadFlag, networkArea, sampling, samplingPeriod, dt.Rows[i]["DeviceName"].ToString());
            }
        }

        /// <summary>
        /// Adds each row's model name under its Subjection text to the model tree, always with
        /// model type code 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportModelToSql(DataTable dt_ModelName)
        {
            for (int i = 0; i < dt_ModelName.Rows.Count; i++)
            {
                string subjection = dt_ModelName.Rows[i]["Subjection"].ToString();
                string modelName = dt_ModelName.Rows[i]["ModelName"].ToString();
                int modelTypeCode = 1;

                SqlOperation.SqlModel.AddDataTo_ModelTree(subjection, modelName, modelTypeCode);
            }
        }

        #region 从此处开始执行
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadRobot()
        {
            try
            {
                ModelBasic.ErrDef.iErrHandler.ErrInfoTransmit("生成知行协议机器人成功");
            }
            catch (Exception ex)
            {
                ModelBasic.ErrDef.iErrHandler.ErrInfoTransmit("生成知行协议机器人失败," + ex);
            }
        }


        /// <summary>
        /// Creates the collections and then runs the whole load sequence during construction.
        /// LoadModel can return early when the KeyWordNew check or the database connection fails,
        /// and LoadModelTreeView still runs afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModelManagement(string connectionString)
        {
            playBackTime = 0;
            modelControls = new ConcurrentDictionary<int, ModelControl>();
            craftThreads = new ConcurrentDictionary<int, Thread>();
            tagNameById = new Dictionary<int, string>();
            Load_Trig_3DModel_Movement_Interface(connectionString);

        }


        /// <summary>
        /// Maps trigger IDs to logic tag names; SetTagName fills it and TriggerLogicTag scans it by
        /// name to find which IDs to play.
        /// </summary>
        private Dictionary<int, string> tagNameById;
        /// <summary>
        /// Prepares the program for a database in a fixed order: the KeyWordNew check, storing and
        /// testing the connection, selecting the active project, reading the configuration, warning
        /// about costly settings, applying command and timing settings, opening communication and
        /// loading tag handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadModel(string connectionStringCurr)
        {

            string wordKeyTime = null;
            // When the check fails, the Reg form is shown modally and the check is run once more;
            // a second failure ends the load with nothing set.
            if (!KeyWordTest.KeyWordNew(ref wordKeyTime))
            {
                Form form = new Reg();
                form.ShowDialog();
                if (!KeyWordTest.KeyWordNew(ref wordKeyTime))
                    return;
            }

            // Both static fields receive the same string, so SqlOperation queries and this class
            // use the same connection.
            connectionString = SqlOperation.connectionString = connectionStringCurr;


            if (!SqlOperation.SelectConnect(connectionString))
            {
                // For the message, the string is split on ';' and '=', and its first four parts
                // are read as server, database, user name and password, in that fixed order.
                string[] parts = connectionString.Split(';');
                string server = parts[0].Split('=')[1];
                string database = parts[1].Split('=')[1];
                string userName = parts[2].Split('=')[1];
                string password = parts[3].Split('=')[1];
                System.Windows.Forms.MessageBox.Show("无法找到数据库;服务器:" + server + ";数据库:" + database + ";用户名:" + userName + ";密码:" + password);
                return;
            }

            SqlOperation.SqlProject.SelectActivityProject(connectionString);

            // The configuration replaces dc_Config; WebUrl and WebFilePath sit outside the try
            // below, so if either key is absent the load stops with KeyNotFoundException.
            dc_Config = SqlOperation.SqlSetParam.Select_Config_To_Program_Use();
            webUrl = dc_Config["WebUrl"];
            webFilePath = dc_Config["WebFilePath"];

            try
            {
                string tips = "";
                List<string> strList = new List<string>();
                // Each enabled setting that the messages flag as slowing the program or affecting
                // playback adds one warning, and all warnings are shown together in one box.
                if (dc_Config["是否存储轨迹"] == "True")
                {
                    strList.Add("检测到 是否存储轨迹 已开启，程序可能会变慢！");
                }
                if (dc_Config["是否回放"] == "False")
                {
                    strList.Add("检测到 是否回放 未开启，可能导致回放功能异常！");
                }
                if (dc_Config["OPCDA启用"] == "True")
                {
                    strList.Add("检测到 OPCDA启用 已开启，可能导致程序变慢，请使用OPCDA！");
                }
                if (dc_Config["Enthernet_读取PLC"] == "True")
                {
                    strList.Add("检测到 Enthernet_读取PLC 已开启，可能导致程序变慢，请使用OPCDA！");
                }
                if (dc_Config["是否存储状态"] == "True")
                {
                    strList.Add("检测到 是否存储状态 已开启，可能导致程序变慢！");
                }
                if (strList.Count > 0)
                {
                    tips = String.Join("\r\n", strList.ToArray());
                    System.Windows.Forms.MessageBox.Show(tips);
                }
            }
            catch (Exception)
            {

                // A missing key in any of the five checked settings lands here, so this message
                // points to a changed configuration layout rather than a bad value.
                System.Windows.Forms.MessageBox.Show("配置界面 数据包发生变化无法读取，可能程序读取顺序异常，关闭程序，并打开配置界面重新配置");
            }
            // Applied after the warnings. ModelObjectExist passes these values to each controller
            // it builds, so controllers cached before a later LoadModel were built with the
            // earlier values.
            prefix = dc_Config["CmdHead"];
            objectHeader = dc_Config["CmdSub"];
            playFrameTime = Convert.ToInt32(dc_Config["PlayFrameTime"]);
            // Communication is opened after prefix and header are set, so replies to the viewer's
            // requests use the loaded values.
            InitCommunication(dc_Config["CommunicationMode"]);
            // Handlers load last; a tag trigger that arrives before this finds tagHandlers still
            // null.
            SelectTagID_Handler();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperationResult<IList<string>, string, string> GetOrderFromFile(string fileName, int modelCode)
        {
            OperationResult<IList<string>, string, string> ord = new OperationResult<IList<string>, string, string>() { };

            return ord;

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperationResult<IList<string>, string, string> GetOrderFromPdps(string fileName, int modelCode)
        {
            OperationResult<IList<string>, string, string> ord = new OperationResult<IList<string>, string, string>() { };

            return ord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperationResult<IList<string>, string, string> GetOrder(double setX, double setY, double setZ, double setRX, double setRY, double setRZ, int modelCode, int time)
        {
            OperationResult<IList<string>, string, string> ord = new OperationResult<IList<string>, string, string>() { };

            return ord;
        }



        /// <summary>
        /// Overridable hook that receives a parsed TCP position from Get_Position or
        /// Handler_RobotEnd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void WebModel_CurrPostionInfo(CurrPostion e)
        {


        }


        /// <summary>
        /// Overridable hook that receives model state parsed by Get_ModelInfo, with this instance
        /// as the sender.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ModelMotionControl_CurrModelInfo(object sender, ModelInfo m)
        {

        }

        /// <summary>
        /// Overridable hook that receives Handler_RobotCurr's two viewer arrays followed by their
        /// ThreeJsToMatlab conversions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RobotData(double[] threejsTcp, double[] threejsBase, double[] matlabTcp, double[] matlabBase)
        {

        }

        /// <summary>
        /// Play, Suspend, End and ReSet forward to the model's ModelControl and create it if
        /// needed. For a model code that is not in the model map, ModelObjectExist returns null and
        /// the call throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Play(int modelCode)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Suspend(int modelCode)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Suspend();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void End(int modelCode)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.End();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReSet(int modelCode)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.ReSet();
        }
        /// <summary>
        /// Returns the cached ModelControl for a model code, or builds one from the model map
        /// entry, the current prefix, header and frame time, and both clients, subscribes to its
        /// run-info event and caches it. Any failure, such as a code that is not in
        /// dc_ModelCode_ModelAttribute, is swallowed and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModelControl ModelObjectExist(int modelCode)
        {
            ModelControl modelControl = null;
            try
            {
                if (modelControls.ContainsKey(modelCode))
                {
                    modelControl = modelControls[modelCode];
                }
                else
                {
                    var deviceTypeName = dc_ModelCode_ModelAttribute[modelCode].DeviceTypeName;
                    var modelTypeCode = dc_ModelCode_ModelAttribute[modelCode].ModelTypeCode;
                    modelControl = new ModelControl(mainClient, secondaryClient, prefix, objectHeader, playFrameTime, deviceTypeName, modelTypeCode, modelCode);
                    // Subscribed only when the controller is built, so a cached controller does
                    // not collect duplicate handlers.
                    modelControl.CurrRunInfoEvent += ModelControl_CurrRunInfoEvent;
                    //指定键没有找到，新増
                    modelControls.TryAdd(modelCode, modelControl);
                }
            }
            catch (Exception)
            {
            }
            return modelControl;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ModelControl_CurrRunInfoEvent(int arg1, string arg2)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void LoadFilePlayData()
        {
        }

        //数据库连接成功后显示界面上内容
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable LoadModelTreeView()
        {
            // Rebuilds the model map from the model tree table and returns the raw table.
            // modelCode is declared outside the loop so the error message can name the last code
            // read.
            int modelCode = -1;
            DataTable dt = SqlOperation.SqlModel.SelectModelTree();
            try
            {
                // A fresh dictionary replaces the old one before any rows are read, so during
                // loading, and after a failure, the map holds only the rows read so far.
                dc_ModelCode_ModelAttribute = new Dictionary<int,
                    ModelAttribute<int, int, string, int, string, int, string, int, double, double, double, double, double, double, double,int>>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    modelCode = Convert.ToInt32(dt.Rows[i]["ModelCode"]);
                    var modelTypeCode = Convert.ToInt32(dt.Rows[i]["ModelTypeCode"]);
                    var modelName = dt.Rows[i]["ModelName"].ToString();
                    var deviceTypeCode = Convert.ToInt32(dt.Rows[i]["DeviceTypeCode"]);
                    var deviceTypeName = dt.Rows[i]["DeviceTypeName"].ToString();
                    // IsParentNode and Subjection are not read from the table; every entry gets -1
                    // and "未知".
                    int isParentNode = -1;
                    string subjection = "未知";
                    int dataSource = Convert.ToInt32(dt.Rows[i]["DataSource"]);
                    double initX = Convert.ToDouble(dt.Rows[i]["InitX"]);
                    double initY = Convert.ToDouble(dt.Rows[i]["InitY"]);
                    double initZ = Convert.ToDouble(dt.Rows[i]["InitZ"]);
                    double initRX = Convert.ToDouble(dt.Rows[i]["InitRX"]);
                    double initRY = Convert.ToDouble(dt.Rows[i]["InitRY"]);
                    double initRZ = Convert.ToDouble(dt.Rows[i]["InitRZ"]);
                    double progressNum = Convert.ToDouble(dt.Rows[i]["ProgressNum"]);
                    int visible = Convert.ToInt32(dt.Rows[i]["Visible"]);
                    // The first row for a code wins, and later duplicates are skipped silently. A
                    // conversion error, such as DBNull in a numeric column, stops the loop and
                    // reaches the message below.
                    if (!dc_ModelCode_ModelAttribute.ContainsKey(modelCode))
                    {
                        dc_ModelCode_ModelAttribute.Add(modelCode, new ModelAttribute<int, int, string, int, string, int, string, int, double, double, double, double, double, double, double,int>()
                        {
                            ModelCode = modelCode,
                            ModelTypeCode = modelTypeCode,
                            ModelName = modelName,
                            DeviceTypeCode = deviceTypeCode,
                            DeviceTypeName = deviceTypeName,
                            IsParentNode = isParentNode,
                            Subjection = subjection,
                            DataSource = dataSource,
                            InitX = initX,
                            InitY = initY,
                            InitZ = initZ,
                            InitRX = initRX,
                            InitRY = initRY,
                            InitRZ = initRZ,
                            ProgressNum = progressNum,
                            Visible = visible
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // Rows read before the error stay loaded, and the table is still returned.
                MessageBox.Show("加载物体:" + modelCode + "重复代码" + e);
            }
            return dt;
        }


        /// <summary>
        /// Regenerates play data for every distinct craft code, one after another, on the caller's
        /// thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputCraftDataF(int frameValue)
        {
            var dt = SqlOperation.SqlPlayData.SelectDistinctCraftCode();
            // The loop variable holds the craft codes returned by SelectDistinctCraftCode and
            // passes them on as craft codes.
            foreach (var modelCode in dt)
                OutputCraftData(modelCode, frameValue);
        }

        /// <summary>
        /// Regenerates one craft on a thread-pool task and shows a completion message box from that
        /// task.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputCraftDataF(int currCraftCode, int frameValue)
        {
            new System.Threading.Tasks.Task(
                () =>
                {
                    OutputCraftData(currCraftCode, frameValue);
                    System.Windows.Forms.MessageBox.Show("输出完毕！");
                }
                ).Start();
        }

        /// <summary>
        /// Loads the craft's waypoints and passes them to the DataTable overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputCraftData(int currCraftCode, int frameValue)
        {
            DataTable dt = SqlOperation.SqlCraft.ModelCraft_ModelProcess(currCraftCode);
            OutputCraftData(currCraftCode, dt, frameValue);
        }


        /// <summary>
        /// Builds a craft's play text segment by segment through GeneratePlayData and stores it as
        /// that craft's play data. The layout matches OutputActData: a header, the pieces with ';'
        /// stripped, and "\r\n" line breaks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OutputCraftData(int currCraftCode, DataTable _dt, int frameValue)
        {
            DataTable dt = _dt;
            //规划默认只规划一条工艺工装，只有一个ModelCode
            int modelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            IList<string> moverList = new List<string>();

            for (int i = 0; i < dt.Rows.Count - 1; i++)
            {
                double p0_x = Convert.ToDouble(dt.Rows[i]["X"]);
                double p0_y = Convert.ToDouble(dt.Rows[i]["Y"]);
                double p0_z = Convert.ToDouble(dt.Rows[i]["Z"]);
                double p0_RX = Convert.ToDouble(dt.Rows[i]["RX"]);
                double p0_RY = Convert.ToDouble(dt.Rows[i]["RY"]);
                double p0_RZ = Convert.ToDouble(dt.Rows[i]["RZ"]);
                // A segment's duration comes from the end row, as in the other craft generators.
                int useTime = Convert.ToInt32(dt.Rows[i + 1]["UseTime"]);
                double p0_Tx = Convert.ToDouble(dt.Rows[i + 1]["X"]);
                double p0_Ty = Convert.ToDouble(dt.Rows[i + 1]["Y"]);
                double p0_Tz = Convert.ToDouble(dt.Rows[i + 1]["Z"]);
                double p0_TRX = Convert.ToDouble(dt.Rows[i + 1]["RX"]);
                double p0_TRY = Convert.ToDouble(dt.Rows[i + 1]["RY"]);
                double p0_TRZ = Convert.ToDouble(dt.Rows[i + 1]["RZ"]);
                // Segments are appended in row order, and Concat followed by ToList rebuilds the
                // list each time.
                moverList = moverList
                    .Concat(
                    GenerateCraftPlayData(modelCode, p0_x, p0_y, p0_z, p0_RX, p0_RY, p0_RZ,
                        p0_Tx, p0_Ty, p0_Tz, p0_TRX, p0_TRY, p0_TRZ,
                        useTime, frameValue))
                    .ToList();
            }
            // The header goes first and a "\n" item last, which becomes the trailing "\r\n".
            moverList.Insert(0, "//Robot trajectory file");
            moverList.Add("\n");

            // Joining with ';' and then removing every ';' concatenates the pieces directly, and
            // also removes any ';' inside them.
            string testStringAll = String.Join(";", moverList.ToArray());
            testStringAll = testStringAll.Replace(";", "");
            testStringAll = testStringAll.Replace("\n", "\r\n");
            // The stored text replaces the craft's play data.
            SqlOperation.SqlPlayData.UpdatePlayData(currCraftCode, testStringAll);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<string> GenerateCraftPlayData(int modelCode, double x0, double y0, double z0, double rx0, double ry0, double rz0, double x, double y, double z, double rx, double ry, double rz, int useTime, int frameValue)
        {
            return ModelObjectExist(modelCode).GeneratePlayData(x0, y0, z0, rx0, ry0, rz0, x, y, z, rx, ry, rz, useTime, frameValue);
        }
        #region 请求解析

        /// <summary>
        /// Handles "Position|Tcp|code|..." messages. The model code comes from the third field and
        /// the position JSON from TryParseFourthRecord; X, Y and Z go through UnitConverter.MToMM
        /// and the angles through RadToAngle before the result reaches WebModel_CurrPostionInfo.
        /// Any exception goes back to ReceiveMsg, which discards it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_Position(string[] dataSplit)
        {
            int modelCode = Convert.ToInt32(dataSplit[2]);
            PositionJsonReader.TryParseFourthRecord(dataSplit, out JObject jObject);
            var TcpPosition = new CurrPostion()
            {
                ModelCode = modelCode,
                ModelName = dc_ModelCode_ModelAttribute[modelCode].ModelName,
                X = UnitConverter.MToMM(jObject["X"].ToString()),
                Y = UnitConverter.MToMM(jObject["Y"].ToString()),
                Z = UnitConverter.MToMM(jObject["Z"].ToString()),
                RX = UnitConverter.RadToAngle(jObject["RX"].ToString()),
                RY = UnitConverter.RadToAngle(jObject["RY"].ToString()),
                RZ = UnitConverter.RadToAngle(jObject["RZ"].ToString()),
                X_Base = Math.E,
                Y_Base = Math.E,
                Z_Base = Math.E,
                RX_Base = Math.E,
                RY_Base = Math.E,
                RZ_Base = Math.E
            };
            WebModel_CurrPostionInfo(TcpPosition);
        }


        /// <summary>
        /// Handles "Position|Model|..." messages. The object from TryParseThirdRecord gives the
        /// model's code, name, visibility and pose, which go through the same MToMM and RadToAngle
        /// conversions before reaching ModelMotionControl_CurrModelInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_ModelInfo(string[] dataSplit)
        {
            PositionJsonReader.TryParseThirdRecord(dataSplit, out JObject jObject);
            ModelInfo mi = new ModelInfo()
            {
                ModelCode = Convert.ToInt32(jObject["ModelCode"]),
                ModelName = jObject["ModelName"].ToString(),
                Visible = Convert.ToInt32(jObject["Visible"]),
                X = UnitConverter.MToMM(jObject["X"]),
                Y = UnitConverter.MToMM(jObject["Y"]),
                Z = UnitConverter.MToMM(jObject["Z"]),
                RX = UnitConverter.RadToAngle(jObject["RX"]),
                RY = UnitConverter.RadToAngle(jObject["RY"]),
                RZ = UnitConverter.RadToAngle(jObject["RZ"]),

            };
            ModelMotionControl_CurrModelInfo(this, mi);
        }


        /// <summary>
        /// Handles live robot position messages: it converts the viewer positions, reports them
        /// through RobotData, solves joint angles and moves the robot when the solve succeeds.
        /// Messages that arrive while one is being handled are dropped, and the gate reopens in
        /// finally even when parsing or solving throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Handler_RobotCurr(string[] dataSplit)
        {
            if (isRobotCurrReady)
            {
                isRobotCurrReady = false;
                try
                {
                    int modelCode = Convert.ToInt32(dataSplit[2]);
                    // The robot that moves is the model at the message model's ModelTypeCode, not
                    // the code in the message; both the solver and the motion use that owner code.
                    int modelTypeCode = dc_ModelCode_ModelAttribute[modelCode].ModelTypeCode;
                    string jsonData = dataSplit[3];
                    // The fourth field holds the position JSON.
                    PositionJsonReader.ParseRawPositions(jsonData, out double[] pos_J7, out double[] pos_J1_J7, out double[] tcp);
                    var pos_J7_m = UnitConverter.ThreeJsToMatlab(pos_J7);
                    var pos_J1_J7_m = UnitConverter.ThreeJsToMatlab(pos_J1_J7);
                    RobotData(pos_J7, pos_J1_J7, pos_J7_m, pos_J1_J7_m);
                    // pos_J7_m is the target and pos_J1_J7_m the base for the solve.
                    double[] j = InverseKinematics_BT(modelTypeCode, pos_J7_m, pos_J1_J7_m, out bool success);
                    if (success)
                    {
                        // Joint values go through the _Rad builder with 1 as the last argument,
                        // the same form the craft players use.
                        ActualRobotMotion_Rad(modelTypeCode, j[0], j[1], j[2], j[3], j[4], j[5], 1);
                    }
                }
                finally
                {
                    isRobotCurrReady = true;
                }
            }
        }

        /// <summary>
        /// Handles "Position|RobotTcpEnd|code|json" messages. Both poses from
        /// ParseConvertedPositions go through ThreeJsToMatlab only, with none of the MToMM or
        /// RadToAngle conversions that Get_Position applies; the first pose fills X to RZ and the
        /// second fills the _Base fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Handler_RobotEnd(string[] dataSplit)
        {
            int modelCode = Convert.ToInt32(dataSplit[2]);
            PositionJsonReader.ParseConvertedPositions(dataSplit[3], out double[] tcp_B, out double[] tcp_E, out double[] pos_J7);
            var posm = UnitConverter.ThreeJsToMatlab(tcp_B);
            var postm = UnitConverter.ThreeJsToMatlab(tcp_E);
            WebModel_CurrPostionInfo(new CurrPostion()
            {
                ModelCode = modelCode,
                ModelName = dc_ModelCode_ModelAttribute[modelCode].ModelName,
                X = posm[0],
                Y = posm[1],
                Z = posm[2],
                RX = posm[3],
                RY = posm[4],
                RZ = posm[5],
                X_Base = postm[0],
                Y_Base = postm[1],
                Z_Base = postm[2],
                RX_Base = postm[3],
                RY_Base = postm[4],
                RZ_Base = postm[5],
            });
        }

        #endregion

        #region 列表请求


        /// <summary>
        /// Builds the reply to RequestModelName: a JSON array of parent models with name, progress
        /// and visibility, sent as prefix + objectHeader + '|' + request name + '|' + JSON. With
        /// the default settings the reply starts "//undefinded|RequestModelName|[".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildModelNameDataMsg(string requestName)
        {
            var modelList = new List<ModelNameData>();
            var db = SqlOperation.SqlWebRequest.SelectParentModelNameData();
            for (int i = 0; i < db.Rows.Count; i++)
            {
                var modelName = db.Rows[i]["ModelName"].ToString();
                var progressNum = Convert.ToDouble(db.Rows[i]["ProgressNum"]);
                var visible = Convert.ToInt32(db.Rows[i]["Visible"]);
                modelList.Add(new ModelNameData(modelName, progressNum, visible));
            }
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(modelList);
            return prefix + objectHeader + '|' + requestName + '|' + json;
        }


        /// <summary>
        /// Builds the reply to RequestModelVisible in the same layout, with code, type code, name
        /// and visibility for each parent model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildModelNameVisibleMsg(string requestName)
        {
            var modelList = new List<ModelNameVisible>();
            var db = SqlOperation.SqlWebRequest.SelectParentModelNameVisible();
            for (int i = 0; i < db.Rows.Count; i++)
            {
                var modelCode = Convert.ToInt32(db.Rows[i]["ModelCode"]);
                var modelTypeCode = Convert.ToInt32(db.Rows[i]["ModelTypeCode"]);
                var modelName = db.Rows[i]["ModelName"].ToString();
                var visible = Convert.ToInt32(db.Rows[i]["Visible"]);
                modelList.Add(new ModelNameVisible(modelCode, modelTypeCode, modelName, visible));
            }
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(modelList);
            return prefix + objectHeader + '|' + requestName + '|' + json;
        }

        #endregion

        #region 执行部分

        #region 运行部分

        /// <summary>
        /// Runs LoadModel and then LoadModelTreeView; the second call runs even when the first one
        /// returned early.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load_Trig_3DModel_Movement_Interface(string connectionString)
        {
            LoadModel(connectionString);
            LoadModelTreeView();
        }

        #region 运行部分（开始部分）NEW
        /// <summary>
        /// Entry point for a PLC boolean change: the value is stored and every logic expression
        /// that mentions the tag is evaluated again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Plc_Trig_3DModel_Movement(string tagNamePlc, bool inputValue)
        {
            PlcVarName_Trig_3DModel_Movement_Internal(tagNamePlc, inputValue);
        }
        #endregion

        /// <summary>
        /// Public entry point for a tag change; it does the same as TagIDTrigger.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TriggerTagValue(string thisTagID, string thisValue)
        {
            TagIDTrigger(thisTagID, thisValue);
        }

        #region 存储
        /// <summary>
        /// Saves a tag change for later playback only when 是否回放 is "True"; these rows are what
        /// GetPlay reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Record_Tag(string opName, int tagID, string value)
        {
            if (dc_Config["是否回放"] == "True")
                SqlOperation.PlayBack.Z_Save_Tag(opName, tagID, value);
        }
        /// <summary>
        /// Saves a position for playback under the same setting; GetPlay later turns these rows
        /// into ready-to-send position messages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Record_Position(string opName, string value)
        {
            if (dc_Config["是否回放"] == "True")
                SqlOperation.PlayBack.Z_Save_Position(opName, value);
        }
        #endregion
        #endregion

        #endregion

        #region 指令发送（与Cmd_有关）
        /// <summary>
        /// Public entry point that replays the cached tag values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init_RunTimeLoaded()
        {
            RunTimeLoaded();
        }
        #region 模型状态指令发送（与Cmd_无关，已与Plc_Trig_3DModel_Movemen函数合并）
        /// <summary>
        /// Sends visibility as prefix + objectHeader + "Visible" + code + '|' + 1 or 0, with no
        /// separator before the code. Making model 7 visible with prefix "//" and header "H" sends
        /// "//HVisible7|1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_ModelVisible(int modelCode, bool visible)
        {
            SendMsg(prefix + objectHeader + Cmd_Visible + modelCode.ToString() + '|' + Convert.ToInt32(visible).ToString());
        }
        /// <summary>
        /// Sends the same message with the handler's value text as given, instead of 1 or 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_ModelVisible(int modelCode, string handlerValue)
        {
            SendMsg(prefix + objectHeader + Cmd_Visible + modelCode.ToString() + '|' + handlerValue);
        }
        /// <summary>
        /// The S_ methods below share one layout: prefix, objectHeader, the command name and the
        /// argument run together, with '|' only between the argument and any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_ModelGoHome(int modelCode)
        {
            SendMsg(prefix + objectHeader + Cmd_GoHome + modelCode.ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_ModelTransparent(int modelCode, double percentage)
        {
            SendMsg(prefix + objectHeader + Cmd_ModelTransparent + modelCode.ToString() + '|' + percentage.ToString());
        }
        /// <summary>
        /// ReLoadData is sent with the fixed argument "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_WebReLoadData()
        {
            SendMsg(prefix + objectHeader + Cmd_ReLoadData + "0");
        }
        /// <summary>
        /// Sends the craft device type code as the argument of CraftCurrOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_CraftCurrOperation(int craftDeviceTypeCode)
        {
            SendMsg(prefix + objectHeader + Cmd_CraftCurrOperation + craftDeviceTypeCode.ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_SelectModel(int modelCode)
        {
            SendMsg(prefix + objectHeader + Cmd_Select + modelCode.ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_DragMove(int modelCode)
        {
            SendMsg(prefix + objectHeader + Cmd_DragMove + modelCode.ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_DragRotate(int modelCode)
        {
            SendMsg(prefix + objectHeader + Cmd_DragRotate + modelCode.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_Position(int modelCode)
        {
            SendMsg(prefix + objectHeader + Cmd_Position + modelCode.ToString());
        }

        /// <summary>
        /// The one-argument form sends "0" as the act's value; TagIDTrigger_RunTimeLoaded uses the
        /// two-argument form with the handler's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_PlayAct(int actCode)
        {
            SendMsg(prefix + objectHeader + Cmd_PlayAct + actCode.ToString() + '|' + "0");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_PlayAct(int actCode, string handlerValue)
        {
            SendMsg(prefix + objectHeader + Cmd_PlayAct + actCode.ToString() + '|' + handlerValue);
        }
        /// <summary>
        /// jsonV is appended directly after the command name; DrawCraftPath passes a '|'-separated
        /// text here, not JSON.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_DrawPath(string jsonV)
        {
            SendMsg(prefix + objectHeader + Cmd_DrawPath + jsonV);
        }
        /// <summary>
        /// Sends the handler's rotation value unchanged after the model code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_ModelRotation(int modelCode, string handlerValue)
        {
            SendMsg(prefix + objectHeader + Cmd_ModelRotation + modelCode.ToString() + '|' + handlerValue);
        }
        #endregion
        /// <summary>
        /// Sends a joint play command for a robot: the seven model codes from
        /// GetModelCodeArray_FromModelTree as a comma list, followed by the joint data. An array
        /// shorter than seven throws IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void S_RobotJointFreedom(int craftCode, int[] modelCodeArray, string craftPlayData_Joint)
        {
            var ma = modelCodeArray;
            var modelCodeList = ma[0].ToString() + ',' + ma[1].ToString() + ',' + ma[2].ToString() + ',' + ma[3].ToString() + ',' + ma[4].ToString() + ',' + ma[5].ToString() + ',' + ma[6].ToString();
            // The layout is prefix + objectHeader + "RobotJointFreedom" + craft code + '|' + codes
            // + '|' + data, for example "//HRobotJointFreedom5|10,0,12,0,0,0,0|[...]".
            SendMsg(prefix + objectHeader + Cmd_RobotJointFreedom + craftCode.ToString() + '|' + modelCodeList + '|' + craftPlayData_Joint);
        }
        #endregion

        #region 功能类

        /// <summary>
        /// Opens the version information form and the version description form, both non-modal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SeeVersion()
        {
            MesWork.PLC.VersionsInformation versionsInformation = new MesWork.PLC.VersionsInformation();
            versionsInformation.Show();
            VersionDescription versionDescription = new VersionDescription();
            versionDescription.Show();
        }

        /// <summary>
        /// Closes whichever clients exist; the static fields still refer to the closed clients
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConnDiscon_All()
        {
            if (mainClient != null) mainClient.ClientClose();
            if (secondaryClient != null) secondaryClient.ClientClose();
        }
        #endregion

        #region 插补函数(多）


        /// <summary>
        /// The Actual methods build one command with the model's ModelControl and send it through
        /// that controller's SendTo rather than SendMsg, so the WebView and 是否回放 checks in SendMsg
        /// do not apply to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Actual_Lazy(int modelCode, string content)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Lazy(content);
            modelControl.SendTo(sendSr);
        }


        /// <summary>
        /// Builds a six-value pose command with GetSendStr and sends it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualFreedomMotion(int modelCode, double x, double y, double z, double rx, double ry, double rz)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr(x, y, z, rx, ry, rz);
            modelControl.SendTo(sendSr);
        }

        /// <summary>
        /// The ActualThreeAxisMotion overloads map 3, 4, 5 or 6 values plus h, in argument order,
        /// to the matching GetSendStr_Device overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualThreeAxisMotion(int modelCode, double x, double y, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Device(x, y, h);
            modelControl.SendTo(sendSr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualThreeAxisMotion(int modelCode, double x, double y, double z, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Device(x, y, z, h);
            modelControl.SendTo(sendSr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualThreeAxisMotion(int modelCode, double x, double y, double z, double a, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Device(x, y, z, a, h);
            modelControl.SendTo(sendSr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualThreeAxisMotion(int modelCode, double x, double y, double z, double a, double b, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Device(x, y, z, a, b, h);
            modelControl.SendTo(sendSr);
        }
        /// <summary>
        /// ActualRobotMotion uses GetSendStr_Robot and ActualRobotMotion_Rad uses the _Rad builder;
        /// the craft players and Handler_RobotCurr use the _Rad builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualRobotMotion(int modelCode, double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Robot(j1, j2, j3, j4, j5, j6, h);
            modelControl.SendTo(sendSr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualRobotMotion_Rad(int modelCode, double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Robot_Rad(j1, j2, j3, j4, j5, j6, h);
            modelControl.SendTo(sendSr);
        }

        /// <summary>
        /// Eight-value form in which j7 is passed first, ahead of j1 to j6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActualRobotMotion(int modelCode, double j7, double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            string sendSr = modelControl.GetSendStr_Robot(j7, j1, j2, j3, j4, j5, j6, h);
            modelControl.SendTo(sendSr);
        }

        /// <summary>
        /// The DirectPlay methods call Play on the model and then hand ModelControl.DirectPlay
        /// either a target or a start and a target, together with a duration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay(int modelCode, double x0, double y0, double z0, double rx0, double ry0, double rz0,
           double x, double y, double z, double rx, double ry, double rz, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(x0, y0, z0, rx0, ry0, rz0, x, y, z, rx, ry, rz, usageTime);
        }

        /// <summary>
        /// Joint form that PlayCurrCraft_Robot_SelfTask uses for each segment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlayRobot_Rad(int modelCode, double[] j0, double[] j, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlayRobot_Rad(j0, j, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay(int modelCode, double x, double y, double z, double rx, double ry, double rz, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(x, y, z, rx, ry, rz, usageTime);
        }

        /// <summary>
        /// The single-axis forms replace one coordinate and keep the other five at the controller's
        /// Curr_ values. With a current pose of (1,2,3,0,0,0), DirectPlay_Z with 9 targets
        /// (1,2,9,0,0,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_X(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(changeValue, modelControl.Curr_Y, modelControl.Curr_Z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }
        /// <summary>
        /// Moves first and then sets the play state from isPlay: 0 suspends, 1 plays, 2 resets and
        /// any other value ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_X(int modelCode, double changeValue, int usageTime, int isPlay)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.DirectPlay(changeValue, modelControl.Curr_Y, modelControl.Curr_Z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
            switch (isPlay)
            {
                case 0:
                    modelControl.Suspend();
                    break;
                case 1:
                    modelControl.Play();
                    break;
                case 2:
                    modelControl.ReSet();
                    break;
                default:
                    modelControl.End();
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_Y(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, changeValue, modelControl.Curr_Z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_Z(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, modelControl.Curr_Y, changeValue, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_RX(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, modelControl.Curr_Y, modelControl.Curr_Z, changeValue, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_RY(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, modelControl.Curr_Y, modelControl.Curr_Z, modelControl.Curr_RX, changeValue, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_RZ(int modelCode, double changeValue, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, modelControl.Curr_Y, modelControl.Curr_Z, modelControl.Curr_RX, modelControl.Curr_RY, changeValue, usageTime);
        }

        /// <summary>
        /// The two- and three-axis forms work the same way, replacing two or three coordinates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_XY(int modelCode, double x, double y, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(x, y, modelControl.Curr_Z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_XZ(int modelCode, double x, double z, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(x, modelControl.Curr_Y, z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_YZ(int modelCode, double y, double z, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(modelControl.Curr_X, y, z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay_XYZ(int modelCode, double x, double y, double z, int usageTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            modelControl.Play();
            modelControl.DirectPlay(x, y, z, modelControl.Curr_RX, modelControl.Curr_RY, modelControl.Curr_RZ, usageTime);
        }

        /// <summary>
        /// The Move methods put the value in one slot of GeneratePlayData with zeros in the other
        /// five, queue the resulting frames with PlayData and then call Play; Move_X puts distance
        /// in the X slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_X(int modelCode, double distance, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(distance, 0, 0, 0, 0, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_Y(int modelCode, double distance, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, distance, 0, 0, 0, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_Z(int modelCode, double distance, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, 0, distance, 0, 0, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_RX(int modelCode, double angular, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, 0, 0, angular, 0, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_RY(int modelCode, double angular, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, 0, 0, 0, angular, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_RZ(int modelCode, double angular, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, 0, 0, 0, 0, angular, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        /// <summary>
        /// Move_XYZ fills the three position slots and Move_RxRyRz the three angle slots, leaving
        /// the other slots zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_XYZ(int modelCode, double x, double y, double z, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(x, y, z, 0, 0, 0, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move_RxRyRz(int modelCode, double rx, double ry, double rz, int useTime)
        {
            ModelControl modelControl = ModelObjectExist(modelCode);
            IList<string> playDataList = modelControl.GeneratePlayData(0, 0, 0, rx, ry, rz, useTime);
            modelControl.PlayData(playDataList);
            modelControl.Play();
        }



        /// <summary>
        /// Starts a background craft player for the model of the first row unless one is already
        /// running for that model; this check is what drops the repeated launches from
        /// TriggerPlayTask.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayCurrCraft(DataTable dt)
        {
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            if (!craftThreads.ContainsKey(currModelCode))
            {
                Thread thread = new Thread(PlayCurrCraftTask);
                thread.IsBackground = true;
                thread.Start(dt);
                craftThreads.Add(currModelCode, thread);
            }
        }

        /// <summary>
        /// Plays consecutive rows as Cartesian segments through DirectPlay, each with the UseTime
        /// of its end row and with no unit scaling or kinematics; n rows give n − 1 segments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlayCurrCraftTask(object arguments)
        {
            DataTable dt = arguments as DataTable;
            int currModelCode = Convert.ToInt32(dt.Rows[0]["ModelCode"]);
            string modelName = dt.Rows[0]["ModelName"].ToString();
            // The model is made visible before the first segment.
            S_ModelVisible(currModelCode, true);
            for (int i = 0; i < dt.Rows.Count - 1; i++)
            {
                double x0 = Convert.ToDouble(dt.Rows[i]["X"]);
                double y0 = Convert.ToDouble(dt.Rows[i]["Y"]);
                double z0 = Convert.ToDouble(dt.Rows[i]["Z"]);
                double rx0 = Convert.ToDouble(dt.Rows[i]["RX"]);
                double ry0 = Convert.ToDouble(dt.Rows[i]["RY"]);
                double rz0 = Convert.ToDouble(dt.Rows[i]["RZ"]);
                int useTime = Convert.ToInt32(dt.Rows[i + 1]["UseTime"]);
                double x = Convert.ToDouble(dt.Rows[i + 1]["X"]);
                double y = Convert.ToDouble(dt.Rows[i + 1]["Y"]);
                double z = Convert.ToDouble(dt.Rows[i + 1]["Z"]);
                double rx = Convert.ToDouble(dt.Rows[i + 1]["RX"]);
                double ry = Convert.ToDouble(dt.Rows[i + 1]["RY"]);
                double rz = Convert.ToDouble(dt.Rows[i + 1]["RZ"]);
                DirectPlay(currModelCode, x0, y0, z0, rx0, ry0, rz0, x, y, z, rx, ry, rz, useTime);
            }
            // The end hook runs while the model is still registered in craftThreads.
            PlayCurrCraftTaskEnd(currModelCode, modelName);
            // Removing the entry lets the next request for this model start.
            craftThreads.Remove(currModelCode);
        }

        /// <summary>
        /// Overridable hook called when a craft player finishes, with the model code and name taken
        /// from its first row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void PlayCurrCraftTaskEnd(int modelCode, string modelName)
        {
        }


        /// <summary>
        /// Sends a craft's waypoint path to the viewer to draw or hide it. The X, Y and Z of every
        /// row, each divided by 1000, form one comma list, so rows (1000, 2000, 0) and (1500, 2000,
        /// 0) give "1,2,0,1.5,2,0"; a craft with no rows sends nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawCraftPath(int craftCode, bool visible)
        {
            DataTable dt = SqlOperation.SqlCraft.ModelCraft_ModelProcess(craftCode);
            int countRows = dt.Rows.Count;
            if (countRows > 0)
            {
                string strTemp = "";
                for (int i = 0; i < countRows; i++)
                {
                    string x = (Convert.ToDouble(dt.Rows[i]["X"]) / 1000).ToString();
                    string y = (Convert.ToDouble(dt.Rows[i]["Y"]) / 1000).ToString();
                    string z = (Convert.ToDouble(dt.Rows[i]["Z"]) / 1000).ToString();
                    // Each point adds a leading comma, and Substring(1) below removes the first
                    // one.
                    strTemp += "," + x + "," + y + "," + z;
                }
                // The path text reads "Select|craftCode|1 or 0|coords" and is sent after the
                // DrawPath command name.
                string pathValueData = Cmd_Select + '|' + craftCode.ToString() + '|' + Convert.ToInt32(visible).ToString() + '|' + strTemp.Substring(1);
                S_DrawPath(pathValueData);
            }
        }
        #endregion

        #region 功能性函数
        /// <summary>
        /// Lists the codes of a model's direct children whose name contains "_Tcp", matched
        /// case-sensitively and returned in the map's enumeration order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> ModelCodeFindTcp(int thisModelCode)
        {
            List<int> modelCodeList = new List<int>();
            foreach (var dict in dc_ModelCode_ModelAttribute)
            {
                int modelCode = dict.Key;
                string modelName = dict.Value.ModelName;
                int modelTypeCode = dict.Value.ModelTypeCode;
                if (modelName.Contains("_Tcp"))
                {
                    if (modelTypeCode == thisModelCode)
                    {
                        modelCodeList.Add(modelCode);
                    }
                }
            }
            return modelCodeList;
        }
        #endregion

        #region 网页-Wpf通讯

        /// <summary>
        /// Opens a ConLink TCP client from text of the form "ip:port,alias". The IP must be a
        /// literal address for IPAddress.Parse and the port an integer. Received strings go to
        /// ReceiveMsg and alerts go to OnMessageAlert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConLink.Enthernet.NetComplexClient ClientConnection(string ipPortName)
        {
            string ip = ipPortName.Split(':')[0];
            // The port is the text between the first ':' and the next ','.
            string port = ipPortName.Split(':')[1].Split(',')[0];
            // If the text holds more commas, only the part between the first and second comma
            // becomes the alias.
            string aliasName = ipPortName.Split(',')[1];
            var _client = new ConLink.Enthernet.NetComplexClient();
            _client.ClientAlias = aliasName;
            _client.EndPointServer = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), int.Parse(port));
            _client.AcceptString += (session, handle, buffer) => { ReceiveMsg(buffer); };
            _client.MessageAlerts += OnMessageAlert;
            // 启动TCP客户端
            _client.ClientStart();
            return _client;
        }

        /// <summary>
        /// Dispatches one incoming message. The text is split on '|', and the first field selects
        /// RequestModelName, RequestModelVisible or Position; for Position the second field selects
        /// Tcp, Model, RobotTcpCurr, RobotTcpEnd or RunTimeLoaded. "Position|Tcp|7|..." reaches
        /// Get_Position with "7" as the model code, unknown commands are ignored and any exception
        /// is swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]


        public void ReceiveMsg(string msg)
        {
            try
            {
                string[] dataSplit = msg.Split('|');
                string str1 = dataSplit[0];
                switch (str1)
                {
                    case Cmd_RequestModelName:
                        // List requests are answered at once, through SendMsg.
                        SendMsg(BuildModelNameDataMsg(str1));
                        break;
                    case Cmd_RequestModelVisible:
                        SendMsg(BuildModelNameVisibleMsg(str1));
                        break;
                    case Cmd_ReceivePosition:
                        {
                            string str = dataSplit[1];
                            switch (str)
                            {
                                case "Tcp":
                                    {
                                        Get_Position(dataSplit);
                                        break;
                                    }
                                case "Model":
                                    {
                                        Get_ModelInfo(dataSplit);
                                        break;
                                    }
                                case Cmd_RobotTcpCurr:
                                    {
                                        Handler_RobotCurr(dataSplit);
                                        break;
                                    }
                                case Cmd_RobotTcpEnd:
                                    {
                                        Handler_RobotEnd(dataSplit);
                                        break;
                                    }
                                case Cmd_RunTimeLoaded:
                                    {
                                        // The viewer reports that it has loaded, so the cached tag
                                        // values are replayed to it.
                                        RunTimeLoaded();
                                        break;
                                    }
                                default:
                                    break;
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

        }

        // 向服务器发送数据


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendMsg(string msg)
        {

            // Sends a message by up to two paths. When WebView is "True" and the sender on
            // Global.GlobalVar is set, the fourth '?'-separated field goes to CefSend; when 是否回放
            // is "True", the whole message goes to mainClient and, if it exists, to
            // secondaryClient with handle 1.
            if (dc_Config["WebView"] == "True")
            {
                //防止没刷新界面就发送，客户端会出现异常，所以要屏蔽
                if (!Global.GlobalVar.CefSend_IsNull())
                    Global.GlobalVar.CefSend(msg.Split('?')[3]);
            }
            // TCP sending depends on the 是否回放 setting, not on the communication mode chosen in
            // InitCommunication.
            if (dc_Config["是否回放"] == "True")
            {
                mainClient.Send((NetHandle)1, msg);
                if (secondaryClient != null)
                {
                    secondaryClient.Send((NetHandle)1, msg);
                }

            }
        }
        /// <summary>
        /// Second TCP client: it receives every message mainClient does and is handed to each new
        /// ModelControl. It is static and so shared by all instances.
        /// </summary>
        private static NetComplexClient secondaryClient = null;

        /// <summary>
        /// Main TCP client, opened by InitCommunication in Tcpip mode; it is static and shared by
        /// all instances.
        /// </summary>
        private static NetComplexClient mainClient = null;
        #endregion

        #region 通讯处理

        /// <summary>
        /// Closes the static clients when any instance is finalized, which also ends the connection
        /// for the other instances that share them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~ModelManagement()
        {
            if (secondaryClient != null) secondaryClient.ClientClose();
            if (mainClient != null) mainClient.ClientClose();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMessageAlert(string message)
        {
            try
            {
                // Alerts raised on the client's thread are invoked again on the form's thread;
                // exceptions from Invoke, for example before the window handle exists, are
                // swallowed.
                if (InvokeRequired)
                {
                    Invoke(new Action<string>(OnMessageAlert), new object[] { message });
                    return;
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #endregion


        #region 模型

        /// <summary>
        /// Registers logic tags and PLC tags from two tables: table 0 gives ID, name and logic
        /// expression, and table 1 gives PLC tag names. New names start as false, existing entries
        /// are kept, and the expression methods are prepared once all names are in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTagName(DataSet ds_Init)
        {
            DataTable dt_TagName = ds_Init.Tables[0];
            DataTable dt_TagNamePlc = ds_Init.Tables[1];
            for (int i = 0; i < dt_TagName.Rows.Count; i++)
            {
                int id = Convert.ToInt32(dt_TagName.Rows[i]["ID"]);
                string tagName = dt_TagName.Rows[i]["TagName"].ToString();
                string logicExpression = dt_TagName.Rows[i]["LogicExpression"].ToString();
                if (!TagName.hsTagName.ContainsKey(tagName))
                {
                    TagName.hsTagName.Add(tagName, false);
                }
                if (!TagName.hsTagNameLogicExpression.ContainsKey(tagName))
                {
                    TagName.hsTagNameLogicExpression.Add(tagName, logicExpression);
                }
                // Maps each trigger ID to its logic tag name for TriggerLogicTag; the first name
                // seen for an ID is kept.
                if (!tagNameById.ContainsKey(id))
                {
                    tagNameById.Add(id, tagName);
                }
            }

            // Each PLC tag gets a current entry and a history entry, both false at first.
            for (int i = 0; i < dt_TagNamePlc.Rows.Count; i++)
            {
                string tagNamePlc = dt_TagNamePlc.Rows[i]["TagName"].ToString();
                if (!TagName.hsTagNamePlc.ContainsKey(tagNamePlc))
                {
                    TagName.hsTagNamePlc.Add(tagNamePlc, false);
                }
                if (!TagName.hsTagNamePlcHistory.ContainsKey(tagNamePlc))
                {
                    TagName.hsTagNamePlcHistory.Add(tagNamePlc, false);
                }
            }
            // Called after every expression has been registered.
            TagName.InitTagNameLogicComputeMethodInfo();
        }

        /// <summary>
        /// Stores a PLC boolean and then evaluates the logic tags that depend on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlcVarName_Trig_3DModel_Movement_Internal(string tagNamePlc, bool inputValue)
        {
            //将变量存放到字典里
            SetPlcTagValue(tagNamePlc, inputValue);
            string commandString = ComputeLogicExpressions(tagNamePlc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPlcTagValue(string tagNamePlc, bool value)
        {
            // Names not registered by SetTagName are ignored rather than added.
            if (TagName.hsTagNamePlc.ContainsKey(tagNamePlc))
            {
                TagName.hsTagNamePlc[tagNamePlc] = value;
            }
        }

        /// <summary>
        /// Evaluates each logic tag whose expression text contains the PLC tag name and triggers
        /// its acts, then returns one "name:value" line for each tag evaluated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ComputeLogicExpressions(string tagNamePlc)
        {
            string result = "";
            foreach (DictionaryEntry entry in TagName.hsTagNameLogicExpression)
            {
                string expression = entry.Value.ToString();
                // This is a plain substring match, so a change to "A1" also evaluates expressions
                // that mention only "A10".
                if (expression.Contains(tagNamePlc))
                {
                    string tagName = entry.Key.ToString();
                    bool value = false;
                    value = TagName.ExpressionCompute(tagName);
                    // The trigger runs for every tag evaluated, whether the result is true or
                    // false.
                    TriggerLogicTag(tagName, value);
                    result = result + tagName + ":" + value.ToString() + "\r\n";
                }
            }
            // The history value is updated only after all dependent expressions have been
            // evaluated, so during evaluation it still holds the value from before this change.
            TagName.hsTagNamePlcHistory[tagNamePlc] = TagName.hsTagNamePlc[tagNamePlc];
            return result;
        }

        /// <summary>
        /// Starts UseTriggerPlay for every trigger ID mapped to this tag name, using the ID as the
        /// act code; the value argument does not change what is started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TriggerLogicTag(string tagName, bool value)
        {
            foreach (var item in tagNameById)
            {
                int id = item.Key;
                string name = item.Value;
                if (tagName == name)
                {
                    UseTriggerPlay(id);
                }
            }
        }

        #region 特定函数

        //逆运动学
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double[] InverseKinematics_BT(int modelCode, double[] pt1, double[] _base, out bool success)
        {
            // Delegates to the shared solver, with pt1 as the target pose and _base as the base;
            // the solver sets success.
            return RobotSolver.InverseKinematics_BT(modelCode, pt1, _base, out success);
        }

        /// <summary>
        /// Shared solver instance for every kinematics call in this class.
        /// </summary>
        private static Robot_I_P_Sln robotSolver;

        // Made once: its constructor fills static tables that a second one would add to again.
        private static Robot_I_P_Sln RobotSolver => robotSolver ?? (robotSolver = new Robot_I_P_Sln());

        //正运动学
        [MethodImpl(MethodImplOptions.NoInlining)]

        public double[] PositiveSolution_BT(int modelCode, double[] j, double[] _base, out bool success)
        {
            // Forward kinematics through the same shared solver.
            return RobotSolver.fkine_R1_BT(modelCode, j, _base, out success);
        }



        /// <summary>
        /// Asks the solver for frames joint sets running through start, end and the time point
        /// pose; PlayCurrCraft_RobotTask sends each returned array as six joint values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<double[]> InterpolateJoints(int modelCode, double[] start
    , double[] end, double[] timePoint, int frames)
        {
            return RobotSolver.ikine_P2_BT(modelCode, start, end, timePoint, frames);
        }

        /// <summary>
        /// Passes a list of joint sets to the solver's plot_R_BT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void plot_R_BT(int modelCode, List<double[]> listGrop)
        {
            RobotSolver.plot_R_BT(modelCode, listGrop);
        }


        #endregion

        #endregion
        #region 类
        /// <summary>
        /// One playback item. For position rows TagID is "Position" and DirectData holds the
        /// complete message to send; for tag rows, TagID and TagValue go to TagIDTrigger.
        /// OperationTime is the 100 ms bucket in which the item plays.
        /// </summary>
        public class TagContent
        {
            public TagContent(string id, string opName, string tagID, string tagValue, long operationTime, string directData)
            {
                this.ID = id;
                this.OpName = opName;
                this.TagID = tagID;
                this.TagValue = tagValue;
                this.OperationTime = operationTime;
                this.DirectData = directData;
            }
            public string ID { get; set; }
            public string OpName { get; set; }
            public string TagID { get; set; }
            public string TagValue { get; set; }
            public long OperationTime { get; set; }
            public string DirectData { get; set; }
        }

        #endregion

    }
}

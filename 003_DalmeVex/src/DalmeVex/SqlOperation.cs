/*
 * Static data-access layer for a project-scoped simulation database. Each method builds SQL text,
 * runs it through DataLinkMesWork.SQLCommon.ExecuteDataset and usually hands back the first result
 * table, a list or a dictionary. Nested classes group the statements by area: playback logs,
 * project transfer, robots, signals, acts, crafts, processes, models, configuration and projects.
 * Nearly every statement filters or tags rows with the static projectCode, which stays -1 until
 * SqlProject.SelectActivityProject finds an active project, so that call or a direct assignment
 * has to come before project-scoped work. New codes are computed inside each INSERT by subqueries
 * that OutMax builds, and text values pass through SqlText before concatenation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using ModelBasic;

namespace DalmeVex
{
    /// <summary>
    /// Holds the state that all nested query classes share. connectionString and projectCode are
    /// read at the moment each statement string is built, so assigning projectCode redirects every
    /// later statement to another project.
    /// </summary>
    public class SqlOperation
    {
        /// <summary>
        /// Supplies the WHERE clause for the current project. Because that clause is already open,
        /// callers add further conditions with " and ...", as Select_ModelIsRobot does.
        /// </summary>
        public class Project
        {
            public static string Where()
            {
                // projectCode is read on each call, so a string built before a project switch
                // keeps the old code. With projectCode 4 the result is " where ProjectCode=4 ",
                // and the surrounding spaces let it sit between a table name and a following order
                // by.
                return " where ProjectCode=" + SqlOperation.projectCode + " ";
            }
        }

        /// <summary>
        /// Code of the current project, where -1 means none is selected. SelectActivityProject sets
        /// it and Delete_CurrProject resets it. Most methods read it when they build their SQL, but
        /// the PlayBack inserts read it only when their background task runs.
        /// </summary>
        public static int projectCode = -1;

        /// <summary>
        /// Backing value for projectName. Each assignment in this class sets it in a chained
        /// statement before the projectName setter runs, so the setter forwards the new name.
        /// </summary>
        private static string currProjectName = "";
 
        /// <summary>
        /// The getter returns currProjectName. The setter does not store anything itself: it passes
        /// the current currProjectName to ProjectVarDef.iProjectVar.ProjectNameFunc, which is why
        /// callers assign currProjectName first in the same chained assignment.
        /// </summary>
        public static string projectName
        {
            get { return currProjectName; }
            set
            {
                // Any exception from the ProjectVarDef calls is caught here, so setting the name
                // never throws to the caller. The failure is reported through ErrDef.iErrHandler
                // instead.
                try
                {
                    // The callback is invoked only when ProjectNameFunc_IsNull reports false.
                    if (!ProjectVarDef.iProjectVar.ProjectNameFunc_IsNull())
                    {
                        ProjectVarDef.iProjectVar.ProjectNameFunc(projectName);
                    }
                }
                catch (Exception ex)
                {
                    // If reporting the error also throws, the empty catch swallows that second
                    // exception as well.
                    try
                    {
                        ErrDef.iErrHandler.ErrInfoTransmit("projectName 为 null, 无法设置");
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The static initializer copies ModelManagement.connectionString once, when SqlOperation
        /// is first initialized. A later change to the source field does not reach the statements
        /// here. SelectConnect and SelectActivityProject take their own connection string instead.
        /// </summary>
        public static string connectionString = ModelManagement.connectionString;

        private static string SqlText(string value)
        {
            // Prepares text for use between single quotes by doubling each quote, so it''s stays
            // one literal where the input was it's. Null comes back as null, and concatenating
            // null adds nothing, so the column then receives an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        public static bool SelectConnect(string connStrTemp)
        {
            // A trivial query checks that the connection string can reach a server. The method
            // returns the success flag that ExecuteDataset reports, and the DataSet and error text
            // are discarded.
            string sql_Str = "select 1";
            DataSet dataSet;
            string err1;
            return DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connStrTemp, out dataSet, out err1);
        }

        /// <summary>
        /// Records tag and position changes as they happen and reads them back by time window.
        /// Every row is scoped to projectCode.
        /// </summary>
        public class PlayBack
        {
            /// <summary>
            /// Per-tag time of the previous Z_Save_Tag call, in FILETIME ticks (100 ns units from
            /// DateTime.ToFileTimeUtc). The field is static, so it spans all projects and lasts for
            /// the process. Entries are added here and never removed.
            /// </summary>
            private static IDictionary<int, long> playBack_OpTime = new Dictionary<int, long>();

            public static DataSet Select_PlayData(DateTime startTime, DateTime endTime)
            {
                // The first select of the batch produces Tables[0] with Z_Save_Tag rows and embeds
                // DateTime.ToString(), whose text follows the current culture. Both bounds are
                // inclusive.
                string sql_Str = "select * from Z_Save_Tag where SaveTime>='" + startTime.ToString() + "' "
                                + " and SaveTime<='" + endTime.ToString() + "'"
                                + " and ProjectCode=" + SqlOperation.projectCode + "";
                // The second select produces Tables[1] with Z_Save_Position rows for the same
                // window and project, passing its bounds as typed parameters.
                string sql_Position = " select * from Z_Save_Position where SaveTime>=@StartTime and SaveTime<=@EndTime and ProjectCode=@ProjectCode";
                // The parameter array goes with the whole batch, although only the position query
                // refers to @StartTime, @EndTime and @ProjectCode.
                SqlParameter[] parameters = { new SqlParameter("@StartTime", startTime), new SqlParameter("@EndTime", endTime), new SqlParameter("@ProjectCode", SqlOperation.projectCode) };
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str + sql_Position, connectionString, parameters, out dataSet, out err1);
                // The DataSet is returned as ExecuteDataset produced it; its flag and error text
                // are not examined here.
                return dataSet;
            }

            public static void Z_Save_Tag(string opName, int tagID, string value)
            {
                // -1 marks the first recorded change for a tagID, when no earlier time is known.
                long elapse = -1;
                if (playBack_OpTime.ContainsKey(tagID))
                {
                    long end = System.DateTime.Now.ToFileTimeUtc();
                    long huaTime = end - playBack_OpTime[tagID];
                    // FILETIME ticks are 100 ns, so dividing by 1000 and then by 10 gives
                    // milliseconds. A gap of 25,000,000 ticks becomes 2500 ms, and integer
                    // division drops any remainder below 1 ms.
                    elapse = huaTime / 1000 / 10;
                    // The stored time is a fresh DateTime.Now reading rather than end, so it can
                    // be a few ticks later than the value just used for elapse.
                    playBack_OpTime[tagID] = System.DateTime.Now.ToFileTimeUtc();
                }
                else
                {
                    // First call for this tagID: only the start time is remembered, and elapse
                    // stays -1 in the inserted row.
                    playBack_OpTime.Add(tagID, System.DateTime.Now.ToFileTimeUtc());
                }
                // The timestamp is taken here, before the task is queued, so SaveTime reflects the
                // call rather than the moment the insert runs. The .fff part keeps milliseconds.
                string currTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

                // Start schedules the insert on the current task scheduler, and nothing awaits it,
                // so the method returns at once. The success flag and any exception stay inside
                // the task, and projectCode is read when the task body runs.
                Task t = new Task(() =>
                {
                    // opName and value go through SqlText, while tagID and elapse are integers
                    // written as plain numbers.
                    string sql_Str = "Insert into Z_Save_Tag(OpName,TagID,TagValue,Elapse,SaveTime,ProjectCode) values('" + SqlText(opName) + "'," + tagID + ",'" + SqlText(value) + "'," + elapse + ",'" + currTime + "'," + SqlOperation.projectCode + ")";
                    DataSet dataSet;
                    string err1;
                    DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                });
                t.Start();
            }

            /// <summary>
            /// Same background-insert pattern as Z_Save_Tag, but without any elapsed-time tracking.
            /// </summary>
            public static void Z_Save_Position(string opName, string value)
            {
                // As in Z_Save_Tag, the timestamp is taken before the task is created.
                string currTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                Task t = new Task(() =>
                {
                    string sql_Str = "Insert into Z_Save_Position(OpName,PositionData,SaveTime,ProjectCode) values('" + SqlText(opName) + "'"
                                    + ",'" + SqlText(value) + "','" + currTime + "'," + SqlOperation.projectCode + ")";

                    DataSet dataSet;
                    string err1;
                    DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                });
                t.Start();
            }
        }

        public class InitInjection
        {
            public static void Injection_Init()
            {
                string sql_Str = "delete from Z_Save_Tag where 1=0";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            /// <summary>
            /// Removes the configuration rows of the given project and of code -1, the value
            /// projectCode holds while no project is selected. With projectCode 5 the filter
            /// becomes ProjectCode in (5,-1).
            /// </summary>
            public static void Injection_Config(int projectCode)
            {
                string sql_Str = "delete from t_Program_Config where ProjectCode in (" + projectCode + ",-1)";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }
        }

        /// <summary>
        /// Reads each project table for the current project, inserts rows under the current
        /// projectCode, and deletes the project row and its configuration.
        /// </summary>
        public class TransferProject
        {
            public static DataTable Select_DB_Tables()
            {
                // Lists user tables from the sys.tables catalog view in name order. Type 'U' is
                // the catalog code for user tables.
                string sql_Str = "select name,type_desc,create_date,modify_date from sys.tables where type='U' order by name";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                // The caller receives the first result table directly.
                return dataSet.Tables[0];
            }

            public static DataTable Select_Curr_Tables(string tableName)
            {
                // tableName is placed into the SQL unquoted, so it has to be an existing table
                // that has a ProjectCode column. Project.Where() adds the current-project filter.
                string sql_Str = "select * from " + tableName + " " + Project.Where() + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            /// <summary>
            /// Deletes only the t_Project row, then clears the in-memory selection: projectCode
            /// goes back to -1 and both names become empty.
            /// </summary>
            public static void Delete_CurrProject()
            {
                string sql_Str = "Delete from t_Project where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);

                // From here on, project-scoped statements match rows with ProjectCode -1.
                SqlOperation.projectCode = -1;

                // Assignment runs right to left: currProjectName is set first, then the
                // projectName setter runs and forwards the now-empty name through ProjectVarDef.
                SqlOperation.projectName = SqlOperation.currProjectName = "";
            }

            public static void Delete_Curr_Program_Config()
            {
                // Deletes all configuration rows of the current project. Injection_Config does the
                // same for an explicit code and also removes the -1 rows.
                string sql_Str = "Delete from t_Program_Config where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            /// <summary>
            /// rowData is a ready-made SQL values list and columnNameRows the matching column list.
            /// Both are used verbatim, after a leading ProjectCode column.
            /// </summary>
            public static void Insert_Table(string tableName, string columnNameRows, string rowData)
            {
                string sql_Str = "";
                DataSet dataSet;
                string err1;
                // t_Project is handled separately: only the name is taken from rowData, and the
                // code is always the current projectCode, so the row adopts this project's code
                // instead of the source one.
                if (tableName == "t_Project")
                {
                    // Takes the first comma-separated field, removes every N' sequence in it and
                    // trims quotes from both ends. For example, N'Line A',3 yields Line A.
                    string projectName = rowData.Split(',')[0].Replace("N\'", "").Trim('\'');
                    sql_Str = "Insert into t_Project(ProjectName,ProjectCode) Values('" + projectName + "'," + SqlOperation.projectCode + ")";
                }
                else
                {
                    // Example: tableName t_ModelTree, columnNameRows ModelName,Visible, rowData
                    // 'Base',1 and projectCode 7 give Insert into
                    // t_ModelTree(ProjectCode,ModelName,Visible) Values(7,'Base',1).
                    sql_Str = "Insert into " + tableName + "(ProjectCode," + columnNameRows + ") Values(" + SqlOperation.projectCode + "," + rowData + ")";
                }
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            /// <summary>
            /// Each Select_Table_* method reads one table for the current project. It then names
            /// the resulting DataTable after its source table, so the table carries the name it
            /// came from once it leaves the method.
            /// </summary>
            public static DataTable Select_Table_ActList()
            {
                string sql_Str = "select * from t_SimGantt_Act " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable act = dataSet.Tables[0];
                // The TableName literal matches the table in the query; the two have to change
                // together if the table is renamed.
                act.TableName = "t_SimGantt_Act";
                return act;
            }

            /// <summary>
            /// Craft alignment rows of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_CraftAlign()
            {
                string sql_Str = "select * from t_SimGantt_CraftAlign " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable craftAlign = dataSet.Tables[0];
                craftAlign.TableName = "t_SimGantt_CraftAlign";
                return craftAlign;
            }

            /// <summary>
            /// Craft tree rows of the current project. SqlCraft.SelectCraftTree reads the same
            /// rows, ordered by CraftCode and without renaming.
            /// </summary>
            public static DataTable Select_Table_CraftTree()
            {
                string sql_Str = "select * from t_SimGantt_CraftTree " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable craftTree = dataSet.Tables[0];
                craftTree.TableName = "t_SimGantt_CraftTree";
                return craftTree;
            }

            /// <summary>
            /// Internal-variable logic rows of the current project, returned under their table
            /// name.
            /// </summary>
            public static DataTable Select_Table_InternalVar_Logical()
            {
                string sql_Str = "select * from t_Script_InternalVar_Logical " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable internalVar_Logical = dataSet.Tables[0];
                internalVar_Logical.TableName = "t_Script_InternalVar_Logical";
                return internalVar_Logical;
            }

            /// <summary>
            /// Motion attribute rows of the current project. SqlModel.SelectModelAttribute runs the
            /// same query without renaming.
            /// </summary>
            public static DataTable Select_Table_ModelMotionAttribute()
            {
                string sql_Str = "select * from t_ModelMotionAttribute " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable modelMotionAttribute = dataSet.Tables[0];
                modelMotionAttribute.TableName = "t_ModelMotionAttribute";
                return modelMotionAttribute;
            }

            /// <summary>
            /// All process points of the current project, across every craft.
            /// </summary>
            public static DataTable Select_Table_ModelProcess()
            {
                string sql_Str = "select * from t_ModelProcess " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable modelProcess = dataSet.Tables[0];
                modelProcess.TableName = "t_ModelProcess";
                return modelProcess;
            }

            /// <summary>
            /// Model-to-robot bindings of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_ModelRobotRelation()
            {
                string sql_Str = "select * from t_ModelRobotRelation " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable modelRobotRelation = dataSet.Tables[0];
                modelRobotRelation.TableName = "t_ModelRobotRelation";
                return modelRobotRelation;
            }

            /// <summary>
            /// Model tree rows of the current project, without the OrderNo sorting that
            /// SqlModel.SelectModelTree adds.
            /// </summary>
            public static DataTable Select_Table_ModelTree()
            {
                string sql_Str = "select * from t_ModelTree " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable modelTree = dataSet.Tables[0];
                modelTree.TableName = "t_ModelTree";
                return modelTree;
            }

            /// <summary>
            /// Same rows as SqlSetParam.Select_Config, but renamed after the table.
            /// </summary>
            public static DataTable Select_Table_Program_Config()
            {
                string sql_Str = "select * from t_Program_Config " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable program_Config = dataSet.Tables[0];
                program_Config.TableName = "t_Program_Config";
                return program_Config;
            }

            /// <summary>
            /// Project.Where() limits t_Project to the current project's own row.
            /// </summary>
            public static DataTable Select_Table_ProjectList()
            {
                string sql_Str = "select * from t_Project " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable project = dataSet.Tables[0];
                project.TableName = "t_Project";
                return project;
            }

            /// <summary>
            /// Device signal simulation steps of the current project, returned under their table
            /// name.
            /// </summary>
            public static DataTable Select_Table_DeviceSingalSim()
            {
                string sql_Str = "select * from t_Device_SignalSim " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable signalSim = dataSet.Tables[0];
                signalSim.TableName = "t_Device_SignalSim";
                return signalSim;
            }

            /// <summary>
            /// Signal rows of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_SignalViewer()
            {
                string sql_Str = "select * from t_Signal_Viewer " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable signalViewer = dataSet.Tables[0];
                signalViewer.TableName = "t_Signal_Viewer";
                return signalViewer;
            }

            /// <summary>
            /// Simulation panel rows of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_SimulationPanel()
            {
                string sql_Str = "select * from t_Simulation_Panel " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable panel = dataSet.Tables[0];
                panel.TableName = "t_Simulation_Panel";
                return panel;
            }

            /// <summary>
            /// Tag trigger handler rows of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_TagTriggerHandler()
            {
                string sql_Str = "select * from t_Tag_Trigger_Handler " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable tagTrigger_Handler = dataSet.Tables[0];
                tagTrigger_Handler.TableName = "t_Tag_Trigger_Handler";
                return tagTrigger_Handler;
            }

            /// <summary>
            /// Warehouse rows of the current project, returned under their table name.
            /// </summary>
            public static DataTable Select_Table_WareHouse()
            {
                string sql_Str = "select * from t_WareHouse " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable warehouse = dataSet.Tables[0];
                warehouse.TableName = "t_WareHouse";
                return warehouse;
            }

            /// <summary>
            /// Recorded position log rows of the current project, with no time limit, unlike
            /// PlayBack.Select_PlayData.
            /// </summary>
            public static DataTable Select_Table_Z_Save_Position()
            {
                string sql_Str = "select * from Z_Save_Position " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable save_Position = dataSet.Tables[0];
                save_Position.TableName = "Z_Save_Position";
                return save_Position;
            }

            /// <summary>
            /// Recorded tag log rows of the current project, with no time limit.
            /// </summary>
            public static DataTable Select_Table_Z_Save_Tag()
            {
                string sql_Str = "select * from Z_Save_Tag " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable save_Tag = dataSet.Tables[0];
                save_Tag.TableName = "Z_Save_Tag";
                return save_Tag;
            }
        }

        /// <summary>
        /// Robot catalog lookups, plus the binding between models and robot types.
        /// </summary>
        public class SqlRobot
        {
            /// <summary>
            /// Collects the RobotBrand value of every Robot_BrandList row in row order, so an empty
            /// table gives an empty list. The query has no ProjectCode filter, so the list is the
            /// same for every project.
            /// </summary>
            public static IList<string> SelectRobotBrandList()
            {
                IList<string> model = new List<string>();
                string sql_Str = "select * from Robot_BrandList";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                        model.Add(table.Rows[i]["RobotBrand"].ToString());
                }
                return model;
            }

            /// <summary>
            /// Same approach for the RobotModel column of Robot_ModelList, which is also not
            /// filtered by project.
            /// </summary>
            public static IList<string> SelectRobotModelList()
            {
                IList<string> model = new List<string>();
                string sql_Str = "select * from Robot_ModelList";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                        model.Add(table.Rows[i]["RobotModel"].ToString());
                }
                return model;
            }

            public static DataTable Select_RobotInfo(string robotModel)
            {
                // Returns every Robot_ModelList row whose RobotModel equals robotModel, so an
                // unknown model gives an empty table.
                string sql_Str = "select * from Robot_ModelList where RobotModel='" + SqlText(robotModel) + "'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable Select_ModelIsRobot()
            {
                // Project.Where() has already opened the WHERE clause, so the device-type
                // condition joins it with and. Only rows whose DeviceTypeCode is C1, C2 or C3 are
                // returned.
                string base_sql = "select * from t_ModelTree " + Project.Where()
                                + " and DeviceTypeCode in('C1','C2','C3') ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable Select_RobotModel()
            {
                // Same rows as SelectRobotModelList, but returned as a whole table with all
                // columns.
                string base_sql = "select * from Robot_ModelList";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void InsertOrUpdate_ModelBindRobot(int modelCode, string robotModel)
            {
                // Two statements in one batch replace a binding. The delete removes rows with this
                // ModelCode in every project, then the insert adds one row tagged with the current
                // projectCode, so a successful batch leaves a single binding row for the model.
                string sql_Str = "delete from t_ModelRobotRelation where ModelCode=" + modelCode
                                + " Insert into t_ModelRobotRelation(ModelCode,RobotModel,ProjectCode) values(" + modelCode + ",'" + SqlText(robotModel) + "'," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void Delete_ModelBindRobot(int modelCode)
            {
                // Unlike InsertOrUpdate_ModelBindRobot, this delete is limited to the current
                // project.
                string sql_Str = "Delete from t_ModelRobotRelation where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable Select_ModelBindRobot()
            {
                // All bindings of the current project; the overload below narrows the result to
                // one model.
                string sql_Str = "select * from t_ModelRobotRelation where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable Select_ModelBindRobot(int modelCode)
            {
                // Zero rows means the model has no robot bound in the current project.
                string sql_Str = "select * from t_ModelRobotRelation where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        /// <summary>
        /// Maintains named device signal simulation sequences in t_Device_SignalSim. Each row is
        /// one step, keyed by DeviceName and ID.
        /// </summary>
        public class SqlDeviceSingalSim
        {
            public static void AddOrUpdate_DeviceSingalSim(string deviceSingalSimName, int id, int type, int tagID, string tagValue, int startTime, int keepTime)
            {
                // Replace-by-key batch: the row with this DeviceName and ID is deleted, then the
                // new values are inserted. The delete is not limited to the current project, while
                // the inserted row carries projectCode. Two calls with the same key leave one row
                // holding the latest values.
                string sql_Str = "delete from t_Device_SignalSim where DeviceName='" + SqlText(deviceSingalSimName) + "' and ID=" + id + ""
                            + " Insert into t_Device_SignalSim(DeviceName,ID,Type,TagID,TagValue,StartTime,KeepTime,ProjectCode) "
                            + " values('"
                            + SqlText(deviceSingalSimName) + "'"
                            + "," + id + ""
                            + "," + type + ""
                            + "," + tagID + ""
                            + ",'" + SqlText(tagValue) + "'"
                            + "," + startTime + ""
                            + "," + keepTime + ""
                            + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void Delete_DeviceSingalSim(string deviceSingalSimName)
            {
                // Removes every step of one device within the current project.
                string sql_Str = "delete from t_Device_SignalSim where DeviceName='" + SqlText(deviceSingalSimName) + "' and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable Select_DeviceSingalSim(string deviceSingalSimName)
            {
                // Rows are sorted by Type, and the order among rows of equal Type is left to the
                // database.
                string sql_Str = "select * from t_Device_SignalSim where DeviceName='" + SqlText(deviceSingalSimName) + "' and ProjectCode=" + SqlOperation.projectCode + " order by Type";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void Delete_TagID_In_DeviceSingalSim(int id)
            {
                // Deletes by ID alone within the project, across every DeviceName that uses that
                // ID.
                string sql_Str = "delete from t_Device_SignalSim where ID=" + id + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static IList<string> SelectDistinctDeviceSignalSimName()
            {
                IList<string> list = new List<string>();
                // DISTINCT makes each device name appear once in the returned list.
                string sql_Str = "select DISTINCT DeviceName from t_Device_SignalSim where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                        list.Add(table.Rows[i]["DeviceName"].ToString());
                }
                return list;
            }

            public static DataTable ActCode_To_ActData(int actCode)
            {
                // Full t_SimGantt_Act rows for one ActCode in the current project.
                // SqlSimGanttPS.ActCode_To_ActData builds the same query.
                string sql_Str = "select * from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        /// <summary>
        /// Builds SQL fragments, not values. Each method returns a select that callers wrap in
        /// parentheses as a scalar subquery inside their INSERT, so the number is computed by the
        /// database when the statement runs.
        /// </summary>
        public class OutMax
        {
            public static string GetMax(string tableName, string columnName)
            {
                // IsNull turns the Max of an empty table into 0. The alias is the column name
                // followed by Max, for example ActCodeMax.
                return "Select IsNull(Max(" + columnName + "),0) as " + columnName + "Max  from " + tableName + " ";
            }

            public static string GetMax(string tableName, string columnName, string projectCode)
            {
                // Per-project form. projectCode is a string placed in the SQL unquoted, so it has
                // to hold numeric text such as the result of int.ToString().
                return "Select IsNull(Max(" + columnName + "),0) as " + columnName + "Max  from " + tableName + " where ProjectCode=" + projectCode + " ";
            }

            public static string GetMax_AddOne(string tableName, string columnName)
            {
                // Next free code over the whole table: the largest value plus one, or 1 for an
                // empty table. With ActCode values 3, 8 and 5 it yields 9.
                return "Select IsNull(Max(" + columnName + "),0) + 1 as " + columnName + "Max_AddOne  from " + tableName + " ";
            }

            public static string GetMax_AddOne(string tableName, string columnName, string projectCode)
            {
                // Only rows of the given project count, so codes start at 1 in each project and
                // can repeat across projects. If project 2 holds codes 1 and 4 and project 3 holds
                // 10, project 2 gets 5.
                return "Select IsNull(Max(" + columnName + "),0) + 1 as " + columnName + "Max_AddOne  from " + tableName + " where ProjectCode=" + projectCode + " ";
            }
        }

        /// <summary>
        /// Reads and updates the key/value rows of t_Program_Config.
        /// </summary>
        public class SqlSetParam
        {
            public static DataTable Select_Config()
            {
                // Returns the raw configuration table of the current project; the next method
                // turns the same rows into a dictionary.
                string sql_Str = "select * from t_Program_Config " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static IDictionary<string, string> Select_Config_To_Program_Use()
            {
                IDictionary<string, string> dict = new Dictionary<string, string>();
                // Builds a ConfigKey to ConfigValue map for the current project. DBNull values
                // turn into empty strings through ToString.
                string sql_Str = "select * from t_Program_Config " + Project.Where();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        string key = table.Rows[i]["ConfigKey"].ToString();
                        string value = table.Rows[i]["ConfigValue"].ToString();
                        // A ConfigKey stored twice for the project makes Dictionary.Add throw
                        // ArgumentException.
                        dict.Add(key, value);
                    }
                }
                return dict;
            }

            public static void Update_Config(string configKey, string configValue)
            {
                // Updates only an existing row matched by project and key; when none exists, the
                // statement affects zero rows and adds nothing. ConfigUpdateTime is written from
                // DateTime.Now.ToString(), so its text follows the current culture and the
                // database has to parse it.
                string sql_Str = "update t_Program_Config set ConfigValue='" + SqlText(configValue) + "',ConfigUpdateTime='" + System.DateTime.Now.ToString() + "' where ProjectCode=" + SqlOperation.projectCode + " and ConfigKey='" + SqlText(configKey) + "'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void Update_Config(string configKey, string configValue,int projectCodeCurr)
            {
                // Same update, but for an explicitly given project instead of the static
                // projectCode.
                string sql_Str = "update t_Program_Config set ConfigValue='" + SqlText(configValue) + "',ConfigUpdateTime='" + System.DateTime.Now.ToString() + "' where ProjectCode=" + projectCodeCurr + " and ConfigKey='" + SqlText(configKey) + "'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static IDictionary<string, string> Select_Config_WebFilePath(int projectCode)
            {
                IDictionary<string, string> dict = new Dictionary<string, string>();
                // Limited to four fixed keys for the given project. Keys with no row are simply
                // absent, and reading an absent key through the indexer throws
                // KeyNotFoundException.
                string sql_Str = "select * from t_Program_Config where ProjectCode="+ projectCode+ " and ConfigKey in ('WebFilePath','OutLog','Render','SaveImage')";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        string key = table.Rows[i]["ConfigKey"].ToString();
                        string value = table.Rows[i]["ConfigValue"].ToString();
                        // Add throws ArgumentException if one of the four keys has two rows for
                        // the project.
                        dict.Add(key, value);
                    }
                }
                return dict;
            }
        }

        /// <summary>
        /// Handlers bound to tag values in t_Tag_Trigger_Handler, plus the list of simulated
        /// signals.
        /// </summary>
        public class SqlTag_Handler
        {
            public static DataTable SelectSimSignal()
            {
                // Signals of the current project with IsSigSim=1. SqlSimPanel.SelectSimSignal()
                // issues the same query.
                string sql_Str = "select * from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + " and IsSigSim=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable AddTagID_Handler(int handlerType, string tagID, string tagValue, int handlerCode, string handlerValue)
            {
                // Inserts one handler row without checking for duplicates, so two identical calls
                // store two rows. tagID, tagValue and handlerValue are quoted text, and
                // handlerType and handlerCode are plain numbers.
                string base_sql = "Insert into t_Tag_Trigger_Handler(Type,TagID,TagValue,HandlerCode,HandlerValue,ProjectCode) values("
                                    + handlerType + ",'" + SqlText(tagID) + "'"
                                    + ",'" + SqlText(tagValue) + "'"
                                    + "," + handlerCode + ""
                                    + ",'" + SqlText(handlerValue) + "'"
                                    + "," + SqlOperation.projectCode + ""
                                    + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void UpdateTagID_Handler(int id, string tagValue, string handlerValue)
            {
                // Rewrites the value pair of one handler selected by ID. Type, TagID and
                // HandlerCode keep their inserted values.
                string sql_Str = "update t_Tag_Trigger_Handler set TagValue='" + SqlText(tagValue) + "',HandlerValue='" + SqlText(handlerValue) + "' where ID=" + id + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable DeleteTagID_Handler(int id, string tagID)
            {
                // Both ID and TagID have to match, so an ID paired with a different tag deletes
                // nothing.
                string sql_Str = "delete from t_Tag_Trigger_Handler where ID=" + id + " and TagID='" + SqlText(tagID) + "' and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectTagID_Handler(string tagID)
            {
                // All handlers of one tag in the current project, ordered by Type.
                string sql_Str = "select * from t_Tag_Trigger_Handler where TagID='" + SqlText(tagID) + "' and ProjectCode=" + SqlOperation.projectCode + " order by Type";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectTagID_HandlerType_Handler(string tagID, int handlerType)
            {
                // Narrows SelectTagID_Handler(tagID) to a single handler type.
                string sql_Str = "select * from t_Tag_Trigger_Handler where TagID='" + SqlText(tagID) + "' and Type=" + handlerType + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectTagID_Handler()
            {
                // Every handler of the project, in ID order.
                string sql_Str = "select * from t_Tag_Trigger_Handler where  ProjectCode=" + SqlOperation.projectCode + " order by ID";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectDistinctTagID_Handler()
            {
                // One row for each tag that has at least one handler in the current project.
                string sql_Str = "select DISTINCT  TagID from t_Tag_Trigger_Handler where  ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        public class SqlAct
        {
            public static void UpdateAct_TagID(string actCode, string tagID)
            {
                // actCode is a string placed in the SQL without quotes, so it has to be numeric
                // text such as 12. tagID is quoted and escaped.
                string sql_Str = "update t_SimGantt_Act set TagID='" + SqlText(tagID) + "' where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static string Select_TagID_TagName(string tagID)
            {
                // Checks whether a signal with this name exists in the project. The union adds a
                // constant 'No' row, so the result is never empty: when no signal matches, the
                // only row is 'No' and that is what the method returns.
                string sql_Str = "select TagName from t_Signal_Viewer where TagName='" + SqlText(tagID) + "' and ProjectCode=" + SqlOperation.projectCode + ""
                            + " union all "
                            + "select 'No'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                // When the tag matches, the table also holds the TagName row, and row 0 is
                // whichever row the database returns first. The empty-string branch covers a null
                // or empty table.
                if (table != null && table.Rows.Count > 0)
                    return table.Rows[0][0].ToString();
                else
                    return "";
            }

            public static void UpdateActName(int actCode, string actName)
            {
                // Renames one act of the current project; actName is escaped through SqlText.
                string sql_Str = "update t_SimGantt_Act set ActName='" + SqlText(actName) + "' where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static string SelectActPlayData(int actCode)
            {
                // ActCode with the project filter selects at most the rows of one act, so the
                // descending order only matters if duplicates exist.
                string sql_Str = "select ActPlayData from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + " order by ActCode desc";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                // DBNull becomes an empty string, but when no row matches, Rows[0] throws
                // IndexOutOfRangeException.
                return dataSet.Tables[0].Rows[0][0].ToString();
            }

            public static DataTable Select_Act_LogicExpression(int actCode)
            {
                // Returns a one-column table, which is empty when the act does not exist in the
                // current project.
                string sql_Str = "select ActLogicExpression from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        /// <summary>
        /// Queries for the crafts linked to an act and for named PS step sequences in
        /// t_SimGantt_Ps.
        /// </summary>
        public class SqlSimGanttPS
        {
            public static DataTable SelectCraftInActPs(int actCode)
            {
                // The inner query lists crafts linked to the act through t_SimGantt_CraftAct rows
                // of the current project, together with craft tree data and the pose X..RZ; the
                // craft tree side is matched by CraftCode only. The outer left join adds ModelName
                // from the project's model tree, leaving it null when no model matches.
                string sql_Str = @"Select craft.CraftCode, craft.CraftName, craft.CraftTypeCode,craft.ModelCode,model.ModelName,craft.X,craft.Y,craft.Z,craft.RX,craft.RY,craft.RZ from
                                (select t1.CraftCode, t2.CraftName, t2.CraftTypeCode,t2.ModelCode,t2.X,t2.Y,t2.Z,t2.RX,t2.RY,t2.RZ from t_SimGantt_CraftAct as t1 inner join t_SimGantt_CraftTree as t2
                                on t1.CraftCode=t2.CraftCode where t1.ActCode=" + actCode + " and t1.ProjectCode=" + SqlOperation.projectCode + " ) as craft"
                        + " left outer join"
                        + " (select * from t_ModelTree where ProjectCode = " + SqlOperation.projectCode + ") as model "
                        + " on craft.ModelCode = model.ModelCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void InsertTaskPS(string PsName, int Type, int TagID, string TagValue, int StartTime, int KeepTime)
            {
                // Appends one step to a PS sequence. SelectTaskPS returns steps ordered by ID, so
                // reading order follows that column.
                string sql_Str = "Insert into t_SimGantt_Ps(PsName,Type,TagID,TagValue,StartTime,KeepTime,ProjectCode)"
                             + " values"
                             + "('" + SqlText(PsName) + "'," + Type + "," + TagID + ",'" + SqlText(TagValue) + "'," + StartTime + "," + KeepTime + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable SelectTaskPS(string PsName)
            {
                // All steps of one sequence in ID order, across every Type.
                string sql_Str = "select * from t_SimGantt_Ps where PsName='" + SqlText(PsName) + "' and ProjectCode=" + SqlOperation.projectCode + " order by ID";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void DeleteTaskPS(string PsName)
            {
                // Removes every step of the sequence, including the Type 2 rows that
                // ScadaPS_Delete targets alone.
                string sql_Str = "Delete from t_SimGantt_Ps where PsName='" + SqlText(PsName) + "' and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static IList<string> SelectDistinctTaskPS()
            {
                IList<string> list = new List<string>();
                // One entry per sequence name in the current project.
                string sql_Str = "select DISTINCT PsName from t_SimGantt_Ps where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                        list.Add(table.Rows[i]["PsName"].ToString());
                }
                return list;
            }

            public static void ScadaPS_Insert(string psName, int playIndex, int tagID, string tagValue)
            {
                // These steps are stored with Type 2, zero StartTime and KeepTime, and their
                // position held in PlayIndex.
                string sql_Str = "Insert into t_SimGantt_Ps(PsName,Type,PlayIndex,TagID,TagValue,StartTime,KeepTime,ProjectCode)"
                            + " values('" + SqlText(psName) + "',2," + playIndex + "," + tagID + ",'" + SqlText(tagValue) + "'," + 0 + "," + 0 + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void ScadaPS_Delete(string psName)
            {
                // Removes only the Type 2 rows of the sequence and leaves its other steps in
                // place.
                string sql_Str = "Delete from t_SimGantt_Ps where PsName='" + SqlText(psName) + "' and Type=2 and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable ActCode_To_ActData(int actCode)
            {
                // Same query as SqlDeviceSingalSim.ActCode_To_ActData.
                string sql_Str = "select * from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectTagID_PlayAct(string tagID)
            {
                // Acts whose TagID equals the given text, in ActCode order.
                string sql_Str = "select * from t_SimGantt_Act where TagID='" + SqlText(tagID) + "' and ProjectCode=" + SqlOperation.projectCode + " order by ActCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        /// <summary>
        /// Acts and the crafts linked to them in the Gantt tables.
        /// </summary>
        public class SqlSimGantt
        {
            public static DataTable SelectCraftInAct(int actCode)
            {
                // Same query text as SqlSimGanttPS.SelectCraftInActPs.
                string sql_Str = @"Select craft.CraftCode, craft.CraftName, craft.CraftTypeCode,craft.ModelCode, model.ModelName,craft.X,craft.Y,craft.Z,craft.RX,craft.RY,craft.RZ from
                                (select t1.CraftCode, t2.CraftName, t2.CraftTypeCode,t2.ModelCode,t2.X,t2.Y,t2.Z,t2.RX,t2.RY,t2.RZ from t_SimGantt_CraftAct as t1 inner join t_SimGantt_CraftTree as t2
                                on t1.CraftCode=t2.CraftCode where t1.ActCode=" + actCode + " and t1.ProjectCode=" + SqlOperation.projectCode + " ) as craft"
                        + " left outer join"
                        + " (select * from t_ModelTree where ProjectCode = " + SqlOperation.projectCode + ") as model "
                        + " on craft.ModelCode = model.ModelCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void UpdateCraftStartTime(int craftCode, double startTime)
            {
                // Sets StartTime on every t_SimGantt_CraftAct row of the craft in the project, so
                // a craft linked to several acts gets the same start time in each.
                string sql_Str = "update t_SimGantt_CraftAct set StartTime=" + startTime + " where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable SelectActTree()
            {
                // All act columns, ordered by ActCode. The overload below narrows the result to
                // two columns and one kind of act.
                string sql_Str = "select * from t_SimGantt_Act " + Project.Where() + " order by ActCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectActTree(bool isComplexAct)
            {
                // isComplexAct maps to 1 or 0 in the IsComplexAct filter.
                string sql_Str = "select ActCode,ActName from t_SimGantt_Act where IsComplexAct=" + (isComplexAct ? 1 : 0) + ""
                        + " and ProjectCode=" + SqlOperation.projectCode + " order by ActCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable AddAct(string actName)
            {
                // ActCode comes from the unfiltered GetMax_AddOne, so it is one more than the
                // largest ActCode of any project in the table. If that is 15, the new act gets 16
                // even when the current project's highest is 3.
                string base_sql = "Insert into t_SimGantt_Act(ActName,ProjectCode,ActCode) values('" + SqlText(actName) + "'," + SqlOperation.projectCode + ""
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_Act", "ActCode") + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static bool SelectCraftActUsed(int craftCode)
            {
                string sql_Str = "select count(*) from t_SimGantt_CraftAct where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                // The count becomes a bool: 0 gives false and any other count gives true, so the
                // craft counts as used once at least one act link exists in the project.
                return Convert.ToBoolean(dataSet.Tables[0].Rows[0][0]);
            }

            public static DataTable AddCraftCodeToAct(int actCode, int craftCode)
            {
                // Adds a link without checking for an existing one, so repeated calls create
                // repeated links.
                string base_sql = "Insert into t_SimGantt_CraftAct(ActCode,CraftCode,ProjectCode) values(" + actCode + "," + craftCode + ""
                                + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable DeleteAct(int actCode)
            {
                // Deletes the act row only; its links in t_SimGantt_CraftAct are left in place
                // here.
                string base_sql = "Delete from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void DeleteCraftInAct(int craftCode)
            {
                // Removes every act link of the craft in the project, from all acts at once.
                string sql_Str = "Delete from t_SimGantt_CraftAct where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static string SelectActData(int actCode)
            {
                // ActData is returned as text.
                string sql_Str = "select ActData from t_SimGantt_Act where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                // No matching act yields an empty string, and a DBNull ActData yields an empty
                // string through ToString as well.
                if (table.Rows.Count > 0)
                    return table.Rows[0][0].ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// Reads and stores play-data strings for crafts and acts, and turns crafts that no act
        /// uses into acts of their own.
        /// </summary>
        public class SqlPlayData
        {
            public static IList<int> SelectDistinctCraftCode()
            {
                IList<int> list = new List<int>();
                // DISTINCT gives each linked craft once, even when several acts use it.
                string sql_Str = "select DISTINCT CraftCode from t_SimGantt_CraftAct where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                // An empty table yields an empty list. A DBNull CraftCode would make
                // Convert.ToInt32 throw InvalidCastException.
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                        list.Add(Convert.ToInt32(table.Rows[i]["CraftCode"]));
                }
                return list;
            }

            public static void UpdatePlayData_Ready(int craftCode, string craftPlayData_Joint, string craftPlayData_Raw)
            {
                // Writes a craft's joint and raw play data together in one update, so both fields
                // always change at the same time.
                string sql_Str = "update t_SimGantt_CraftTree set CraftPlayData_Joint='" + SqlText(craftPlayData_Joint) + "',CraftPlayData_Raw='" + SqlText(craftPlayData_Raw) + "' where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdatePlayData(int craftCode, string craftPlayData)
            {
                // Stores the combined play data of one craft in the current project.
                string sql_Str = "update t_SimGantt_CraftTree set CraftPlayData='" + SqlText(craftPlayData) + "' where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdateCraftDeviceTypeCode(int craftCode, int craftDeviceTypeCode)
            {
                // Changes the craft type within the current project; SqlCraft.UpdateCraftTypeCode
                // issues the same statement.
                string sql_Str = "update t_SimGantt_CraftTree set CraftTypeCode=" + craftDeviceTypeCode + " where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdateActPlayData(int actCode, string craftPlayData)
            {
                // Stores play data on the act row rather than on a craft.
                string sql_Str = "update t_SimGantt_Act set ActPlayData='" + SqlText(craftPlayData) + "' where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static IList<int> SelectDistinctActCode()
            {
                IList<int> list = new List<int>();
                // One code per act of the project, read back as integers.
                string sql_Str = "select DISTINCT ActCode from t_SimGantt_Act where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                        list.Add(Convert.ToInt32(table.Rows[i]["ActCode"]));
                }
                return list;
            }

            public static DataTable SelectNotActUsedCraft()
            {
                // Crafts of the project that no act references: the NOT IN subquery lists the
                // craft codes linked in t_SimGantt_CraftAct for the same project.
                string sql_Str = "select CraftCode from t_SimGantt_CraftTree where ProjectCode=" + SqlOperation.projectCode + " and CraftCode not in"
                        + " (select CraftCode from t_SimGantt_CraftAct where ProjectCode=" + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void AddOrUpdate_NotActUsedCraft_ToAct(int craftDeviceTypeCode, int craftCode, string craftName, string craftPlayData)
            {
                // Batch of two statements. The first sets the craft's type, matched by CraftCode
                // alone; the second creates an act named after the craft that holds its play data.
                // ActCode is the project's largest plus one, so with codes 1 to 6 the new act gets
                // 7.
                string sql_Str = "Update t_SimGantt_CraftTree set CraftTypeCode=" + craftDeviceTypeCode + " Where CraftCode=" + craftCode + ""
                            + " Insert into t_SimGantt_Act(ActName,ActPlayData,ProjectCode,ActCode)"
                            + " values('" + SqlText(craftName) + "','" + SqlText(craftPlayData) + "'," + SqlOperation.projectCode + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_Act", "ActCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void SelectCraftStrData(int craftCode, out string craftPlayData, out string craftPlayData_Joint, out string craftPlayData_Raw, out int modelCode)
            {
                // Outputs are preset so that the caller sees empty strings and -1 when no craft
                // row matches.
                craftPlayData = craftPlayData_Joint = craftPlayData_Raw = "";
                modelCode = -1;
                // The filter selects one craft of the current project, and only the first row is
                // read.
                string sql = "select * from t_SimGantt_CraftTree where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                if (table.Rows.Count > 0)
                {
                    craftPlayData = table.Rows[0]["CraftPlayData"].ToString();
                    craftPlayData_Joint = table.Rows[0]["CraftPlayData_Joint"].ToString();
                    craftPlayData_Raw = table.Rows[0]["CraftPlayData_Raw"].ToString();
                    // ModelCode goes through Convert.ToInt32, so a DBNull ModelCode throws
                    // InvalidCastException, while the string fields turn DBNull into empty
                    // strings.
                    modelCode = Convert.ToInt32(table.Rows[0]["ModelCode"]);
                }
            }

            public static bool SelectRobot_IsCraftPlayDataFinish(int craftCode)
            {
                bool isTrue = false;
                // Only the finish flag column is selected.
                string sql_Str = "select CraftPlayDataFinish from t_SimGantt_CraftTree where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                if (table.Rows.Count > 0)
                {
                    // The flag passes through Convert.ToInt32 and then Convert.ToBoolean, so 0
                    // maps to false and any nonzero value to true. isTrue stays false when no row
                    // matches.
                    isTrue = Convert.ToBoolean(Convert.ToInt32(table.Rows[0]["CraftPlayDataFinish"]));
                }
                return isTrue;
            }

            public static void UpdateRobot_CraftPlayDataFinish_State(int craftCode, bool craftPlayDataFinish)
            {
                // The bool is written as the quoted text 'True' or 'False' from bool.ToString();
                // SQL Server converts those strings when the column is bit.
                string sql_Str = "update t_SimGantt_CraftTree set CraftPlayDataFinish='" + craftPlayDataFinish + "' where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }
        }

        public class SqlWebRequest
        {
            public static DataTable SelectParentModelNameData()
            {
                // The <>'null' test drops rows whose ModelParentName is the text null. SQL NULL
                // values drop out as well, because a comparison with NULL is never true.
                string sql_Str = "select ModelParentName from t_ModelTree where ProjectCode=" + SqlOperation.projectCode + " and ModelParentName<>'null'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectParentModelNameVisible()
            {
                // Same parent filter plus ModelVisible=1, returning only ModelCode.
                string sql_Str = "select ModelCode from t_ModelTree where ProjectCode=" + SqlOperation.projectCode + " and ModelParentName<>'null' and ModelVisible=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        public class SqlTransition
        {
            public static void Update_Act_InternalVar(int actCode, string internalVarCode)
            {
                // internalVarCode is placed unquoted into the SET clause, so it has to be numeric
                // text such as 4.
                string sql_Str = "update t_SimGantt_Act set InternalVarCode=" + internalVarCode + " where ActCode=" + actCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }
        }

        public class SqlScript
        {
            public static DataTable Select_InternalVar_Logical()
            {
                // All internal variables of the current project.
                string sql_Str = "select * from t_Script_InternalVar_Logical where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable Select_InternalVar_Logical(int internalVarCode)
            {
                // At most the rows of one variable code within the project.
                string sql_Str = "select * from t_Script_InternalVar_Logical where InternalVarCode=" + internalVarCode+ " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void Insert_InternalVar_Logical(string internalVar, string logicalExpression)
            {
                // InternalVarCode is the project's largest plus one, computed by the subquery at
                // insert time, so with codes 2 and 5 the new variable gets 6. The line break kept
                // by the verbatim string is whitespace to SQL.
                string sql_Str = @"Insert into t_Script_InternalVar_Logical(InternalVar,LogicalExpression,ProjectCode,InternalVarCode) 
                                values('"+SqlText(internalVar)+ "'" + " ,'" + SqlText(logicalExpression) + "',"+SqlOperation.projectCode+
                                    ",(" + SqlOperation.OutMax.GetMax_AddOne("t_Script_InternalVar_Logical", "InternalVarCode", SqlOperation.projectCode.ToString()) + "))";
      
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void Delete_InternalVar_Logical(string internalVarCode)
            {
                // internalVarCode is a string placed unquoted, so numeric text is expected.
                string sql_Str = "Delete from t_Script_InternalVar_Logical where InternalVarCode="+ internalVarCode+" and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable Select_InternalVar_Logical_Quote(string internalVarCode)
            {
                // Same query as Select_InternalVar_Logical(int), but the code arrives as text and
                // is placed unquoted.
                string sql_Str = "select * from t_Script_InternalVar_Logical where InternalVarCode=" + internalVarCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        public class SqlSimPanel
        {
            public static IList<string> SelectDistinctOpName()
            {
                IList<string> list = new List<string>();
                // Distinct operation names come from t_Simulation_Panel here, while
                // SqlSignal.SelectDistinctOpName reads t_Signal_Viewer.
                string sql_Str = "select DISTINCT OpName from t_Simulation_Panel where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if(count>0)
                {
                    for(int i=0;i<count;i++)
                    {
                        string opName = table.Rows[i]["OpName"].ToString();
                        list.Add(opName);
                    }
                }
                return list;
            }

            public static DataTable SelectSimSignal()
            {
                // Simulated signals of the current project; SqlTag_Handler.SelectSimSignal runs
                // the same query.
                string sql_Str = "select * from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + " and IsSigSim=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectSimSignal(string opName)
            {
                // Simulated signals of one operation, ordered by TagID.
                string sql_Str = "select * from t_Signal_Viewer where IsSigSim=1 and OpName='" + SqlText(opName) + "' and ProjectCode=" + SqlOperation.projectCode + " order by TagID";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable UpdateSimSignal(int id,int input, int output,int force, string forceValue)
            {
                // Sets the input, output and force flags and the force value of one signal row,
                // found by ID.
                string sql_Str = "update t_Signal_Viewer set TagInput=" + input + ",TagOutput=" + output+ ",TagForce="+force+",TagForceValue='"+SqlText(forceValue)+"'  where ID=" + id + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataSet SelectSignal_ForInit()
            {
                // Returns the whole DataSet rather than one table: the signals that are simulated
                // and have TagOutput 1.
                string sql_Str = "select * from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + " and IsSigSim=1 and TagOutput=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet;
            }

            public static DataTable UpdateSimSignal(string signalName, int output)
            {
                // Matches by TagName instead of ID, so every row of the project with that name
                // changes.
                string sql_Str = "update t_Signal_Viewer set TagOutput=" + output + "  where TagName='" + SqlText(signalName) + "' and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable AddSimSignal()
            {
                // Creates an empty simulated signal whose ID is the project's row count plus one,
                // so with 4 signals the new ID is 5. Only IsSigSim, ProjectCode and ID are set;
                // other columns are left to the table's defaults or NULL.
                string sql_Str = "Insert into t_Signal_Viewer(IsSigSim,ProjectCode,ID) values(1," + SqlOperation.projectCode + ",(select count(*) from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + ") +1)";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable DeleteSimSignal(int id)
            {
                // Deletes one signal by ID within the current project.
                string sql_Str = "Delete from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + " and ID=" + id + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        public class SqlSignal
        {
            public static DataTable CreateSignal(bool memory, string type, string robotSignalName, string address, string iecFormat, bool plcConnection, string externalConnection, string resources, string explain)
            {
                // Inserts a signal whose ID is the largest ID in the project plus one. Booleans
                // become 1 or 0, and robotSignalName fills TagName.
                string sql_Str = "Insert into t_Signal_Viewer(TagMemory,TagType,TagName,TagAddress,TagIecFormat,TagPlcConnection,TagExternalConnection,TagResources,TagExplain,ProjectCode,ID)"
                                + " values(" + (memory ? 1 : 0)
                                + ",'" + SqlText(type) + "'"
                                + ",'" + SqlText(robotSignalName) + "'"
                                + ",'" + SqlText(address) + "'"
                                + ",'" + SqlText(iecFormat) + "'"
                                + "," + (plcConnection ? 1 : 0)
                                + ",'" + SqlText(externalConnection) + "'"
                                + ",'" + SqlText(resources) + "'"
                                + ",'" + SqlText(explain) + "'"
                                + "," + SqlOperation.projectCode + ""
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_Signal_Viewer", "ID", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void AddOrUpdateSignal(string signalName, bool memory, string type, string robotSignalName, string address, string iecFormat, bool plcConnection, string externalConnection, string resources, string explain,string opName)
            {
                // Upsert keyed by signalName. The update rewrites the fields and sets TagName to
                // robotSignalName, and IF @@ROWCOUNT=0 runs the insert only when no row with
                // signalName existed in the project. The inserted ID is the largest ID in the
                // whole table plus one, counted across all projects.
                string sql_Str = "update t_Signal_Viewer set TagMemory=" + (memory ? 1 : 0)+",TagType='"+SqlText(type)+"'"
                                + ",TagName='"+SqlText(robotSignalName)+"'"
                                + ",TagAddress='"+SqlText(address)+"'"
                                + ",TagIecFormat='"+SqlText(iecFormat)+"'"
                                + ",TagPlcConnection="+(plcConnection ? 1 : 0)
                                + ",TagExternalConnection='"+SqlText(externalConnection)+"'"
                                + ",TagResources='"+SqlText(resources)+"'"
                                + ",TagExplain='"+SqlText(explain)+"',OpName='"+SqlText(opName)+"'"
                                + " where TagName='" + SqlText(signalName) + "' and ProjectCode=" + SqlOperation.projectCode + ""
                                + " IF @@ROWCOUNT=0"
                                + " Insert into t_Signal_Viewer(TagMemory,TagType,TagName,TagAddress,TagIecFormat,TagPlcConnection,TagExternalConnection,TagResources,TagExplain,ProjectCode,ID)"
                                + " values(" + (memory ? 1 : 0)
                                + ",'" + SqlText(type) + "'"
                                + ",'" + SqlText(robotSignalName) + "'"
                                + ",'" + SqlText(address) + "'"
                                + ",'" + SqlText(iecFormat) + "'"
                                + "," + (plcConnection ? 1 : 0)
                                + ",'" + SqlText(externalConnection) + "'"
                                + ",'" + SqlText(resources) + "'"
                                + ",'" + SqlText(explain) + "'"
                                + "," + SqlOperation.projectCode + ""
                                + ",(select IsNull(Max(ID),0)+1 from t_Signal_Viewer))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable SelectSignal()
            {
                // Every signal of the current project, in no stated order.
                string sql_Str = "select * from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable SelectSignal(string opName)
            {
                // Signals of one operation, ordered by TagName.
                string sql_Str = "select * from t_Signal_Viewer where OpName='" + SqlText(opName) + "' and ProjectCode=" + SqlOperation.projectCode + " order by TagName";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static IList<string> SelectDistinctOpName()
            {
                IList<string> list = new List<string>();
                // Each OpName used by the project's signals appears once; a DBNull OpName becomes
                // an empty string.
                string sql_Str = "select DISTINCT OpName from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        string opName = table.Rows[i]["OpName"].ToString();
                        list.Add(opName);
                    }
                }
                return list;
            }

            public static DataTable UpdateSignal(int id,bool checkedThis, string signalName, bool memory, string type, string robotSignalName, string address, string iecFormat, bool plcConnection, string externalConnection, string resources, string explain)
            {
                // Rewrites every editable field of one row found by ID, including IsSigSim, which
                // is taken from checkedThis.
                string sql_Str = "update t_Signal_Viewer set IsSigSim="+(checkedThis ? 1 : 0)+",TagMemory=" + (memory ? 1 : 0) + ",TagType='" + SqlText(type) + "'"
                                + ",TagName='" + SqlText(robotSignalName) + "'"
                                + ",TagAddress='" + SqlText(address) + "'"
                                + ",TagIecFormat='" + SqlText(iecFormat) + "'"
                                + ",TagPlcConnection=" + (plcConnection ? 1 : 0)
                                + ",TagExternalConnection='" + SqlText(externalConnection) + "'"
                                + ",TagResources='" + SqlText(resources) + "'"
                                + ",TagExplain='" + SqlText(explain) + "'"
                                + " where ID="+id+" and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable DeleteSignal(int id)
            {
                // Deletes by ID within the current project; IDs of the remaining rows are not
                // renumbered.
                string sql_Str = "Delete from t_Signal_Viewer where ProjectCode=" + SqlOperation.projectCode + " and ID=" + id + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }
        }

        /// <summary>
        /// Process points of a craft in t_ModelProcess. Each row has a SequenceNo within its craft,
        /// a pose X..RZ and a base pose.
        /// </summary>
        public class SqlProcess
        {
            public static DataTable AddModelProcess_AtFront(int craftCode, int sequenceNo, int useTime, double[] p, double[] p_Base)
            {
                // p and p_Base each supply six values in the order X, Y, Z, RX, RY, RZ, and
                // shorter arrays throw IndexOutOfRangeException. SequenceNo comes from the caller,
                // and ProcessCode is the project's largest plus one.
                string sql_Str = "Insert into t_ModelProcess(CraftCode,SequenceNo,UseTime,X,Y,Z,RX,RY,RZ,BaseX,BaseY,BaseZ,BaseRX,BaseRY,BaseRZ,ProjectCode,ProcessCode)"
                                + " values(" + craftCode + ""
                                + "," + sequenceNo + ""
                                + "," + useTime + ""
                                + "," + p[0] + ""
                                + "," + p[1] + ""
                                + "," + p[2] + ""
                                + "," + p[3] + ""
                                + "," + p[4] + ""
                                + "," + p[5] + ""
                                + "," + p_Base[0] + ""
                                + "," + p_Base[1] + ""
                                + "," + p_Base[2] + ""
                                + "," + p_Base[3] + ""
                                + "," + p_Base[4] + ""
                                + "," + p_Base[5] + ""
                                + "," + SqlOperation.projectCode + ""
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelProcess", "ProcessCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable AddModelProcess_AtBack(int craftCode, int sequenceNo, int useTime, double[] p, double[] p_Base)
            {
                // Builds the same insert as AddModelProcess_AtFront; where the point lands depends
                // only on the sequenceNo the caller passes.
                string sql_Str = "Insert into t_ModelProcess(CraftCode,SequenceNo,UseTime,X,Y,Z,RX,RY,RZ,BaseX,BaseY,BaseZ,BaseRX,BaseRY,BaseRZ,ProjectCode,ProcessCode)"
                                + " values(" + craftCode + ""
                                + "," + sequenceNo + ""
                                + "," + useTime + ""
                                + "," + p[0] + ""
                                + "," + p[1] + ""
                                + "," + p[2] + ""
                                + "," + p[3] + ""
                                + "," + p[4] + ""
                                + "," + p[5] + ""
                                + "," + p_Base[0] + ""
                                + "," + p_Base[1] + ""
                                + "," + p_Base[2] + ""
                                + "," + p_Base[3] + ""
                                + "," + p_Base[4] + ""
                                + "," + p_Base[5] + ""
                                + "," + SqlOperation.projectCode + ""
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelProcess", "ProcessCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable UpdateModelProcess_Change(int processCode, int craftCode, string processName, int useTime, double x, double y, double z, double rx, double ry, double rz)
            {
                // Updates name, craft, duration and pose of one point by ProcessCode; the base
                // pose is left unchanged.
                string sql_Str = "update t_ModelProcess set CraftCode=" + craftCode 
                                + ",ProcessName='" + SqlText(processName) + "'" 
                                + ",UseTime=" + useTime 
                                + ",X="+x
                                + ",Y="+y
                                + ",Z="+z
                                + ",RX="+rx
                                + ",RY="+ry
                                + ",RZ="+rz
                                + " where ProcessCode=" + processCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable DeleteModelProcess(int craftCode, int sequenceNo)
            {
                // Deletes by craft and sequence number. Later rows keep their numbers, which
                // leaves a gap.
                string sql_Str = "Delete from t_ModelProcess where CraftCode=" + craftCode + " and SequenceNo=" + sequenceNo + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void UpdateCurrPosition(int processCode, double[] p, double[] p_Base)
            {
                // Overwrites both poses of one process point from the two six-element arrays.
                string sql_Str = "update t_ModelProcess set X=" + p[0] + ""
                    + ",Y=" + p[1] + ""
                    + ",Z=" + p[2] + ""
                    + ",RX=" + p[3] + ""
                    + ",RY=" + p[4] + ""
                    + ",RZ=" + p[5] + ""
                    + ",BaseX=" + p_Base[0] + ""
                    + ",BaseY=" + p_Base[1] + ""
                    + ",BaseZ=" + p_Base[2] + ""
                    + ",BaseRX=" + p_Base[3] + ""
                    + ",BaseRY=" + p_Base[4] + ""
                    + ",BaseRZ=" + p_Base[5] + ""
                    + " where ProcessCode=" + processCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void MoveUpProcess(int craftCode, int sequenceNo)
            {
                // Only the row at sequenceNo changes. For a craft with rows 1, 2 and 3,
                // MoveUpProcess(c, 3) leaves two rows numbered 2 until the other row is updated.
                string sql_Str = "update t_ModelProcess set SequenceNo=SequenceNo-1 where CraftCode=" + craftCode + " and SequenceNo=" + sequenceNo + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void MoveDownProcess(int craftCode, int sequenceNo)
            {
                // Mirror of MoveUpProcess that adds one instead of subtracting.
                string sql_Str = "update t_ModelProcess set SequenceNo=SequenceNo+1 where CraftCode=" + craftCode + " and SequenceNo=" + sequenceNo + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }
        }

        public class SqlCraft
        {
            public static DataTable SelectCraftTree()
            {
                // All craft tree rows of the project, groups included, ordered by CraftCode.
                string sql_Str = "select * from t_SimGantt_CraftTree where ProjectCode=" + SqlOperation.projectCode + " order by CraftCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable ModelCraft_ModelProcess(int craftCode)
            {
                // The process points of one craft, in sequence order.
                string sql_Str = "select * from t_ModelProcess where CraftCode=" + craftCode+ "  and ProjectCode=" + SqlOperation.projectCode + " order by SequenceNo";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void AddCraftGroup(string craftGroupName)
            {
                  // A group is a craft tree row that has only a name; its CraftCode is the
                  // project's largest plus one.
                  string sql_Str = "Insert into t_SimGantt_CraftTree(CraftName,ProjectCode,CraftCode)"
                                +" values('"+SqlText(craftGroupName)+"',"+SqlOperation.projectCode+",("+SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_CraftTree", "CraftCode", SqlOperation.projectCode.ToString()) +"))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void AddCraft_UnSim(int craftTypeCode, string craftName, int keepTime)
            {
                // Inserts a craft with type, name and KeepTime only, leaving out the model and
                // pose columns that AddCraft fills.
                string sql_Str = "Insert into t_SimGantt_CraftTree(CraftTypeCode,CraftName,KeepTime,ProjectCode,CraftCode)"
                            + " values(" + craftTypeCode
                            + ",'" + SqlText(craftName) + "'"
                            + "," + keepTime
                            + "," + SqlOperation.projectCode + ""
                            + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_CraftTree", "CraftCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void AddCraft(int craftGroupCode, string craftName, int craftTypeCode, int modelCode, double x0, double y0, double z0, double rx0, double ry0, double rz0)
            {
                // Both numbers are computed in the same statement: CraftCode from
                // t_SimGantt_CraftTree and SequenceNo from the next ProcessCode of t_ModelProcess,
                // each counted per project. With a largest CraftCode of 9 and a largest
                // ProcessCode of 20, the row gets CraftCode 10 and SequenceNo 21.
                string sql_Str = "Insert into t_SimGantt_CraftTree(CraftGroupCode,CraftName,CraftTypeCode,ModelCode,ProjectCode,"
                                + "X0,Y0,Z0,RX0,RY0,RZ0,CraftCode,SequenceNo)"
                                + " values(" + craftGroupCode
                                + ",'" + SqlText(craftName) + "'"
                                + "," + craftTypeCode
                                + "," + modelCode
                                + "," + SqlOperation.projectCode + ""
                                + "," + x0
                                + "," + y0
                                + "," + z0
                                + "," + rx0
                                + "," + ry0
                                + "," + rz0
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_CraftTree", "CraftCode", SqlOperation.projectCode.ToString()) + ")"
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelProcess", "ProcessCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void DeleteCraft(int craftCode)
            {
                // Deletes one craft row of the project; its process points and act links stay in
                // their tables.
                string sql_Str = "Delete from t_SimGantt_CraftTree where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void CloneCraft(int craftCode, string craftName)
            {
                // One batch declares @CraftCode, copies the source craft row with the new name, a
                // new CraftCode and a new SequenceNo, then selects the source craft's process
                // rows. The INSERT ... SELECT returns no result set, so Tables[0] holds those
                // process rows.
                string sql_Str = "declare @CraftCode int=" + craftCode + ""
                            + " Insert into t_SimGantt_CraftTree(CraftGroupCode,CraftName,CraftTypeCode,ModelCode,ProjectCode,X0,Y0,Z0,RX0,RY0,RZ0,CraftCode,SequenceNo)"
                            + " select CraftGroupCode,'" + SqlText(craftName) + "',CraftTypeCode,ModelCode," + SqlOperation.projectCode + ",X0,Y0,Z0,RX0,RY0,RZ0"
                            + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_SimGantt_CraftTree", "CraftCode", SqlOperation.projectCode.ToString()) + ")"
                            + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelProcess", "ProcessCode", SqlOperation.projectCode.ToString()) + ")"
                            + " from t_SimGantt_CraftTree where CraftCode=@CraftCode"
                            + " select * from t_ModelProcess where CraftCode=@CraftCode order by SequenceNo";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                // table keeps the process rows even though each insert inside the loop overwrites
                // dataSet.
                int count = table.Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        int sequenceNo = Convert.ToInt32(table.Rows[i]["SequenceNo"]);
                        int useTime = Convert.ToInt32(table.Rows[i]["UseTime"]);
                        // Each copy keeps SequenceNo and UseTime but not the poses. Its CraftCode
                        // is Max(CraftCode) over the whole craft tree, taken as the craft just
                        // inserted, and its ProcessCode is the project's next free value.
                        DataLinkMesWork.SQLCommon.ExecuteDataset("Insert into t_ModelProcess(SequenceNo,UseTime,CraftCode,ProjectCode,ProcessCode)" +
                            " values(" + sequenceNo + "," + useTime + ",(select Max(CraftCode) from t_SimGantt_CraftTree)," + SqlOperation.projectCode + "" +
                            ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelProcess", "ProcessCode", SqlOperation.projectCode.ToString()) + "))", connectionString, out dataSet, out err1);
                    }
                }
            }

            public static void DeleteCraftGroup(int craftCode)
            {
                // Same statement as DeleteCraft, so a group is removed like any other craft row.
                string sql_Str = "Delete from t_SimGantt_CraftTree where CraftCode="+craftCode+" and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdateCraftSequenceNo(int craftCode, int sequenceNo)
            {
                // Sets the ordering number of one craft within the project.
                string sql_Str = "update t_SimGantt_CraftTree set SequenceNo=" + sequenceNo+" where CraftCode="+craftCode+" and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdateCraftTypeCode(int craftCode, int craftTypeCode)
            {
                // Changes the type code of one craft within the project.
                string sql_Str = "update t_SimGantt_CraftTree set CraftTypeCode=" + craftTypeCode + " where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void UpdateCraftName(int craftCode, string craftName)
            {
                // Renames one craft; craftName is escaped through SqlText.
                string sql_Str = "update t_SimGantt_CraftTree set CraftName='" + SqlText(craftName) + "' where CraftCode=" + craftCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }
        }

        public class SqlModel
        {
            public static DataTable SelectModelTree()
            {
                // Model tree of the current project, ordered by OrderNo.
                string base_sql = "select * from t_ModelTree where ProjectCode=" + SqlOperation.projectCode + " order by OrderNo";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void AddDataTo_ModelTree(string modelParentName, string modelName, int deviceTypeCode)
            {
                // New models start with every base coordinate at -1, a Z offset of 0, OrderNo 1
                // and Visible 0.
                double max = -1;
                double xb = max, yb = max, zb = max, rxb = max, ryb = max, rzb = max;
                double zb_offset = 0;
                int orderNo = 1;
                int visible = 0;
                // ModelCode, SequenceNo and ModelIndex use the same subquery within one statement,
                // so all three see the same pre-insert maximum. With a largest ModelCode of 12,
                // all three become 13.
                string base_sql = "Insert into t_ModelTree(ModelParentName,ModelName,ProjectCode,DeviceTypeCode,Visible,BaseX,BaseY,BaseZ,BaseRx,BaseRy,BaseRz,BaseZOffset,OrderNo,ModelCode,SequenceNo,ModelIndex)"
                                + " values('" + SqlText(modelParentName) + "','" + SqlText(modelName) + "'," + SqlOperation.projectCode + ""
                                + "," + deviceTypeCode + ""
                                + "," + visible + ""
                                + "," + xb + ""
                                + "," + yb + ""
                                + "," + zb + ""
                                + "," + rxb + ""
                                + "," + ryb + ""
                                + "," + rzb + ""
                                + "," + zb_offset + ""
                                + "," + orderNo + ""
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelTree", "ModelCode", SqlOperation.projectCode.ToString()) + ")"
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelTree", "ModelCode", SqlOperation.projectCode.ToString()) + ")"
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_ModelTree", "ModelCode", SqlOperation.projectCode.ToString()) + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(base_sql, connectionString, out dataSet, out err1);
            }

            public static void UpdateModelVisible(int modelCode, int visible)
            {
                // visible is written as given; the inserts in this class use 0 for a hidden model.
                string sql_Str = "update t_ModelTree set Visible=" + visible + " where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static DataTable SelectModelAttribute()
            {
                // All motion attributes of the current project.
                string sql_Str = "select * from t_ModelMotionAttribute where ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void UpdateModelAttribute(int modelCode, string axis, int direction)
            {
                // Update-or-insert: when the update matches no row, @@ROWCOUNT is 0 and the insert
                // runs, so after the batch the model has at least one attribute row with these
                // values.
                string sql_Str = "update t_ModelMotionAttribute set Axis='" + SqlText(axis) + "',Direction=" + direction + " where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + ""
                                + " IF @@ROWCOUNT=0 insert into t_ModelMotionAttribute(ModelCode,Axis,Direction,ProjectCode) values(" + modelCode + ",'" + SqlText(axis) + "'," + direction + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void DeleteModelAttribute(int modelCode)
            {
                // Removes every attribute row of the model within the project.
                string sql_Str = "delete from t_ModelMotionAttribute where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void InsertModelAttribute(int modelCode, string axis, int direction)
            {
                // Plain insert without an existence check; UpdateModelAttribute covers the
                // update-or-insert case.
                string sql_Str = "insert into t_ModelMotionAttribute(ModelCode,Axis,Direction,ProjectCode) values(" + modelCode + ",'" + SqlText(axis) + "'," + direction + "," + SqlOperation.projectCode + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static int SelectModelAttributeExist(int modelCode)
            {
                string sql_Str = "select count(*) from t_ModelMotionAttribute where ModelCode=" + modelCode + " and ProjectCode=" + SqlOperation.projectCode + " ";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                // Returns the count itself, so 0 means no attribute row and values above 1 are
                // possible.
                return Convert.ToInt32(dataSet.Tables[0].Rows[0][0]);
            }

            public static void DeleteModel(string modelCodeGroup)
            {
                // modelCodeGroup is a comma-separated list of codes placed inside IN (...), for
                // example 3,5,8. An empty string produces IN (), which the database rejects.
                string sql_Str = "Delete from t_ModelTree where ProjectCode=" + SqlOperation.projectCode + " and ModelCode in (" + modelCodeGroup + ")";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static IDictionary<int, string> SelectModelExist_Craft(string modelCodeGroup)
            {
                // Finds the crafts that reference any of the listed models and maps CraftCode to
                // CraftName; an empty dictionary means no craft does.
                string sql_Str = "select * from t_SimGantt_CraftTree where ProjectCode=" + SqlOperation.projectCode + " and ModelCode in (" + modelCodeGroup + ")";
                IDictionary<int, string> dict = new Dictionary<int, string>();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    int key = Convert.ToInt32(table.Rows[i]["CraftCode"]);
                    string value = table.Rows[i]["CraftName"].ToString();
                    // A CraftCode that appears twice in the result makes Dictionary.Add throw
                    // ArgumentException.
                    dict.Add(key, value);
                }
                return dict;
            }

            public static IDictionary<int, string> SelectModelExist_Attribute(string modelCodeGroup)
            {
                // Maps ModelCode to Direction for the listed models that have motion attributes.
                string sql_Str = "select * from t_ModelMotionAttribute where ProjectCode="
                    + SqlOperation.projectCode + " and ModelCode in (" + modelCodeGroup + ")";
                IDictionary<int, string> dict = new Dictionary<int, string>();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    int key = Convert.ToInt32(table.Rows[i]["ModelCode"]);
                    string value = table.Rows[i]["Direction"].ToString();
                    // Two attribute rows for the same model make Add throw ArgumentException.
                    dict.Add(key, value);
                }
                return dict;
            }

            public static IDictionary<int, string> SelectModelExist_Handler(string modelCodeGroup)
            {
                // Matches handlers whose HandlerValue is one of the listed codes, using the same
                // comma-separated format as DeleteModel.
                string sql_Str = "select * from t_Tag_Trigger_Handler where ProjectCode=" + SqlOperation.projectCode + " and HandlerValue in (" + modelCodeGroup + ")";
                IDictionary<int, string> dict = new Dictionary<int, string>();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    // TagID is converted to int, so a TagID that is not numeric text makes
                    // Convert.ToInt32 throw, and two handlers on one tag make Add throw
                    // ArgumentException.
                    int key = Convert.ToInt32(table.Rows[i]["TagID"]);
                    string value = table.Rows[i]["HandlerValue"].ToString();
                    dict.Add(key, value);
                }
                return dict;
            }

            public static IDictionary<string, int> Select_Basic_ModelDeviceType()
            {
                // Lookup table of device type names and codes, with no project filter.
                string sql_Str = "select * from t_ModelTree_DeviceTypeName_Code order by Code";
                IDictionary<string, int> dict = new Dictionary<string, int>();
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    string key = table.Rows[i]["TypeName"].ToString();
                    int value = Convert.ToInt32(table.Rows[i]["Code"]);
                    // Rows arrive ordered by Code and a repeated TypeName is skipped, so each name
                    // keeps its lowest Code. TypeName rows with Codes 3 and 7 give 3.
                    if(dict.ContainsKey(key))
                    {
                        continue;
                    }
                    dict.Add(key, value);
                }
                return dict;
            }
        }

        public class SqlProject
        {
            public static void SelectActivityProject(string connStrTemp)
            {
                // Queries through connStrTemp rather than the static connectionString.
                string sql_Str = "select * from t_Project where IsActivity=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connStrTemp, out dataSet, out err1);
                DataTable table = dataSet.Tables[0];
                // When at least one project is active, the first row supplies the code and the
                // name. With none, projectCode and the names keep their previous values, which are
                // -1 and empty at startup.
                if (table.Rows.Count > 0)
                {
                    SqlOperation.projectCode = Convert.ToInt32(table.Rows[0]["ProjectCode"]);
                    // The chained assignment sets currProjectName first, so the projectName setter
                    // forwards the new name.
                    SqlOperation.projectName = SqlOperation.currProjectName = table.Rows[0]["ProjectName"].ToString();
                }
            }

            public static int ProjectName_ProjectCode(string projectName)
            {
                // Looks up across all projects by name; the name is escaped through SqlText.
                string sql_Str = "select ProjectCode from t_Project where ProjectName='" + SqlText(projectName) + "'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                // The cell text is parsed with int.Parse. When no project has that name, Rows[0]
                // throws IndexOutOfRangeException.
                return int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
            }

            public static DataTable SelectProjectAll()
            {
                // Every project, ordered by code, regardless of which one is active.
                string sql_Str = "select * from t_Project order by ProjectCode";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static DataTable AddProject(string projectName)
            {
                // ProjectCode is the largest code in t_Project plus one, or 1 for an empty table,
                // because the unfiltered GetMax_AddOne is used.
                string sql_Str = "Insert into t_Project(ProjectName,ProjectCode) values('" + SqlText(projectName) + "'"
                                + ",(" + SqlOperation.OutMax.GetMax_AddOne("t_Project", "ProjectCode") + "))";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static int SelectProjectExist(string projectName)
            {
                // Counts the projects with this name, so 0 means the name is free.
                string sql_Str = "select count(*) from t_Project where ProjectName='" + SqlText(projectName) + "'";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
            }

            public static DataTable SetCurrProject(int projectCode)
            {
                // One update sets IsActivity to 1 on the chosen project and to 0 on every other,
                // then the batch selects the active rows. An unknown code leaves no project active
                // and returns an empty table. SqlOperation.projectCode is not changed here;
                // SelectActivityProject reads the new state.
                string sql_Str = "update t_Project set IsActivity=case when ProjectCode=" + projectCode + " then 1 else 0 end"
                                + " select * from t_Project where IsActivity=1";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
                return dataSet.Tables[0];
            }

            public static void UpdateProjectNameOrUrl(int projectCode, string projectName)
            {
                // Only ProjectName changes; the code stays the same.
                string sql_Str = "update t_Project set ProjectName='" + SqlText(projectName) + "' where ProjectCode=" + projectCode + "";
                DataSet dataSet;
                string err1;
                DataLinkMesWork.SQLCommon.ExecuteDataset(sql_Str, connectionString, out dataSet, out err1);
            }

            public static void CreateProject()
            {
            }
        }
    }
}

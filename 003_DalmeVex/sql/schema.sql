-- The tables and columns that SqlOperation and its callers use, for SQLite (the stand-in that
-- runs the program's SQL), with one active project and its settings.
-- Make a database: sqlite3 dalmevex.db < 003_DalmeVex/sql/schema.sql
CREATE TABLE t_Project (ProjectCode INTEGER, ProjectName TEXT, IsActivity INTEGER DEFAULT 0);
CREATE TABLE t_Program_Config (ProjectCode INTEGER, ConfigKey TEXT, ConfigValue TEXT, ConfigUpdateTime TEXT);
CREATE TABLE t_ModelTree (ModelCode INTEGER, ModelParentName TEXT, ModelName TEXT, ProjectCode INTEGER,
  DeviceTypeCode INTEGER DEFAULT 0, DeviceTypeName TEXT DEFAULT '', ModelTypeCode INTEGER DEFAULT 0,
  Visible INTEGER DEFAULT 0, ModelVisible INTEGER DEFAULT 0, DataSource INTEGER DEFAULT 0, ProgressNum REAL DEFAULT 0,
  BaseX REAL DEFAULT 0, BaseY REAL DEFAULT 0, BaseZ REAL DEFAULT 0, BaseRx REAL DEFAULT 0, BaseRy REAL DEFAULT 0,
  BaseRz REAL DEFAULT 0, BaseZOffset REAL DEFAULT 0, InitX REAL DEFAULT 0, InitY REAL DEFAULT 0, InitZ REAL DEFAULT 0,
  InitRX REAL DEFAULT 0, InitRY REAL DEFAULT 0, InitRZ REAL DEFAULT 0, OrderNo INTEGER DEFAULT 0,
  SequenceNo INTEGER DEFAULT 0, ModelIndex INTEGER DEFAULT 0);
CREATE TABLE t_ModelTree_DeviceTypeName_Code (Code INTEGER, TypeName TEXT);
CREATE TABLE t_ModelMotionAttribute (ModelCode INTEGER, Axis TEXT, Direction INTEGER, ProjectCode INTEGER);
CREATE TABLE t_ModelRobotRelation (ModelCode INTEGER, RobotModel TEXT, ProjectCode INTEGER);
CREATE TABLE Robot_BrandList (RobotBrand TEXT);
CREATE TABLE Robot_ModelList (RobotModel TEXT);
CREATE TABLE t_ModelProcess (ProcessCode INTEGER, CraftCode INTEGER, ProcessName TEXT DEFAULT '', SequenceNo INTEGER DEFAULT 0,
  UseTime INTEGER DEFAULT 0, ModelCode INTEGER, ModelName TEXT DEFAULT '',
  X REAL DEFAULT 0, Y REAL DEFAULT 0, Z REAL DEFAULT 0, RX REAL DEFAULT 0, RY REAL DEFAULT 0, RZ REAL DEFAULT 0,
  BaseX REAL DEFAULT 0, BaseY REAL DEFAULT 0, BaseZ REAL DEFAULT 0, BaseRX REAL DEFAULT 0, BaseRY REAL DEFAULT 0, BaseRZ REAL DEFAULT 0,
  TimeX REAL DEFAULT 0, TimeY REAL DEFAULT 0, TimeZ REAL DEFAULT 0, TimeRX REAL DEFAULT 0, TimeRY REAL DEFAULT 0, TimeRZ REAL DEFAULT 0,
  ProjectCode INTEGER);
CREATE TABLE t_SimGantt_CraftTree (CraftCode INTEGER, CraftName TEXT, CraftGroupCode INTEGER DEFAULT 0, CraftTypeCode INTEGER DEFAULT 0,
  ModelCode INTEGER DEFAULT 0, SequenceNo INTEGER DEFAULT 0, KeepTime INTEGER DEFAULT 0,
  X0 REAL DEFAULT 0, Y0 REAL DEFAULT 0, Z0 REAL DEFAULT 0, RX0 REAL DEFAULT 0, RY0 REAL DEFAULT 0, RZ0 REAL DEFAULT 0,
  X REAL DEFAULT 0, Y REAL DEFAULT 0, Z REAL DEFAULT 0, RX REAL DEFAULT 0, RY REAL DEFAULT 0, RZ REAL DEFAULT 0,
  CraftPlayData TEXT DEFAULT '', CraftPlayData_Joint TEXT DEFAULT '', CraftPlayData_Raw TEXT DEFAULT '',
  CraftPlayDataFinish INTEGER DEFAULT 0, ProjectCode INTEGER);
CREATE TABLE t_SimGantt_Act (ActCode INTEGER, ActName TEXT, ActPlayData TEXT DEFAULT '', ActData TEXT DEFAULT '',
  ActLogicExpression TEXT DEFAULT '', TagID TEXT DEFAULT '', IsComplexAct INTEGER DEFAULT 0, InternalVarCode INTEGER DEFAULT 0,
  ProjectCode INTEGER);
CREATE TABLE t_SimGantt_CraftAct (ActCode INTEGER, CraftCode INTEGER, StartTime REAL DEFAULT 0, ProjectCode INTEGER);
CREATE TABLE t_SimGantt_CraftAlign (ProjectCode INTEGER);
CREATE TABLE t_SimGantt_Ps (ID INTEGER, PsName TEXT, Type INTEGER, PlayIndex INTEGER DEFAULT 0, TagID INTEGER, TagValue TEXT,
  StartTime INTEGER, KeepTime INTEGER, ProjectCode INTEGER);
CREATE TABLE t_Script_InternalVar_Logical (InternalVarCode INTEGER, InternalVar TEXT, LogicalExpression TEXT, ProjectCode INTEGER);
CREATE TABLE t_Signal_Viewer (ID INTEGER, TagName TEXT DEFAULT '', OpName TEXT DEFAULT '', TagMemory INTEGER DEFAULT 0, TagType TEXT DEFAULT '',
  TagAddress TEXT DEFAULT '', TagIecFormat TEXT DEFAULT '', TagPlcConnection INTEGER DEFAULT 0, TagExternalConnection TEXT DEFAULT '',
  TagResources TEXT DEFAULT '', TagExplain TEXT DEFAULT '', IsSigSim INTEGER DEFAULT 0, TagInput INTEGER DEFAULT 0,
  TagOutput INTEGER DEFAULT 0, TagForce INTEGER DEFAULT 0, TagForceValue TEXT DEFAULT '', ProjectCode INTEGER);
CREATE TABLE t_Simulation_Panel (OpName TEXT, ProjectCode INTEGER);
CREATE TABLE t_Device_SignalSim (DeviceName TEXT, ID INTEGER, Type INTEGER, TagID INTEGER, TagValue TEXT, StartTime INTEGER,
  KeepTime INTEGER, ProjectCode INTEGER);
CREATE TABLE t_Tag_Trigger_Handler (ID INTEGER, Type INTEGER, TagID TEXT, TagValue TEXT, HandlerCode INTEGER, HandlerValue TEXT,
  ProjectCode INTEGER);
CREATE TABLE t_WareHouse (ProjectCode INTEGER);
CREATE TABLE Z_Save_Tag (ID INTEGER, OpName TEXT, TagID INTEGER, TagValue TEXT, Elapse INTEGER, SaveTime TEXT,
  ProjectCode INTEGER);
CREATE TABLE Z_Save_Position (ID INTEGER, OpName TEXT, PositionData TEXT, SaveTime TEXT, ProjectCode INTEGER);

-- Rows written without an ID get the next one.
CREATE TRIGGER t_SimGantt_Ps_ID AFTER INSERT ON t_SimGantt_Ps WHEN NEW.ID IS NULL
BEGIN UPDATE t_SimGantt_Ps SET ID=(SELECT ifnull(max(ID),0)+1 FROM t_SimGantt_Ps) WHERE rowid=NEW.rowid; END;
CREATE TRIGGER t_Tag_Trigger_Handler_ID AFTER INSERT ON t_Tag_Trigger_Handler WHEN NEW.ID IS NULL
BEGIN UPDATE t_Tag_Trigger_Handler SET ID=(SELECT ifnull(max(ID),0)+1 FROM t_Tag_Trigger_Handler) WHERE rowid=NEW.rowid; END;
CREATE TRIGGER Z_Save_Tag_ID AFTER INSERT ON Z_Save_Tag WHEN NEW.ID IS NULL
BEGIN UPDATE Z_Save_Tag SET ID=(SELECT ifnull(max(ID),0)+1 FROM Z_Save_Tag) WHERE rowid=NEW.rowid; END;
CREATE TRIGGER Z_Save_Position_ID AFTER INSERT ON Z_Save_Position WHEN NEW.ID IS NULL
BEGIN UPDATE Z_Save_Position SET ID=(SELECT ifnull(max(ID),0)+1 FROM Z_Save_Position) WHERE rowid=NEW.rowid; END;
-- A point written without its model gets the model that its craft names.
CREATE TRIGGER t_ModelProcess_Model AFTER INSERT ON t_ModelProcess WHEN NEW.ModelCode IS NULL
BEGIN UPDATE t_ModelProcess SET (ModelCode, ModelName)=(SELECT c.ModelCode, m.ModelName FROM t_SimGantt_CraftTree c
  LEFT JOIN t_ModelTree m ON m.ModelCode=c.ModelCode AND m.ProjectCode=c.ProjectCode
  WHERE c.CraftCode=NEW.CraftCode AND c.ProjectCode=NEW.ProjectCode) WHERE rowid=NEW.rowid; END;
-- 'True' and 'False' in a bit column are stored as 1 and 0, as SQL Server stores them.
CREATE TRIGGER t_SimGantt_CraftTree_Finish AFTER UPDATE OF CraftPlayDataFinish ON t_SimGantt_CraftTree
  WHEN NEW.CraftPlayDataFinish IN ('True', 'False')
BEGIN UPDATE t_SimGantt_CraftTree SET CraftPlayDataFinish=(NEW.CraftPlayDataFinish='True') WHERE rowid=NEW.rowid; END;

INSERT INTO t_Project (ProjectCode, ProjectName, IsActivity) VALUES (1, 'Project1', 1);
INSERT INTO t_Program_Config (ProjectCode, ConfigKey, ConfigValue) VALUES
  (1, 'playCefType', '0'),
  (1, 'PlayFrameTime', '50'),
  (1, '开启网页交互', 'True'),
  (1, '是否存储轨迹', 'False'),
  (1, 'WebUrl', 'http://127.0.0.1:8080/'),
  (1, 'WebFilePath', 'web'),
  (1, '是否回放', 'True'),
  (1, 'OPCDA启用', 'False'),
  (1, 'Enthernet_读取PLC', 'False'),
  (1, '是否存储状态', 'False'),
  (1, 'CmdHead', '//'),
  (1, 'CmdSub', 'DalmeVex'),
  (1, 'ClientAddress', '127.0.0.1:9000,DalmeVex'),
  (1, 'WebView', 'False'),
  (1, 'CommunicationMode', 'Tcpip');

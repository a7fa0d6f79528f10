/*
 * Declares shared contracts and contains no behaviour: a plain value struct for one tagged data
 * point, interfaces for loading 3D models and driving their motion, interfaces for passing
 * notifications between parts of the program through registered callbacks, and a generic delegate
 * for error text. Nothing here holds state or runs logic, so every rule on order or content
 * belongs to the implementing classes. The callback interfaces share one shape: a `_Give` method
 * takes a delegate, an `_IsNull` method reports on it, and a method with the bare name is the call
 * side, so a caller can check for a registration before invoking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
#pragma warning disable CS1591

namespace BasicData
{
    /// <summary>
    /// Being a struct, each assignment or pass by value copies all ten fields, so changing a copy
    /// leaves the original unchanged. Every field is public and mutable, and nothing here enforces
    /// ranges or links between them.
    /// </summary>
    public struct QualityDataType
    {
        public int tagValueType;
        public int tagTypeID;
        public string opName;
        public int tagID;
        /// <summary>
        /// Stored as object, so numeric or boolean readings are boxed and must be cast back by
        /// readers. `tagValueType` sits alongside it, but nothing in this declaration ties the two
        /// together.
        /// </summary>
        public object tagValue;
        public int tagQuality;
        public int tagOrderBy;
        public int tagItemOrderBy;
        public int tagProperty;
        public int isGoodBad;
    }

}

namespace DalmeVex
{
    /// <summary>
    /// Gathers every operation a model-management implementation must expose: loading, order
    /// retrieval, playback control, absolute and stepwise motion, craft data output, PLC-triggered
    /// movement, client connection and SQL import.
    /// </summary>
    public interface IModelManagement
    {
        /// <summary>
        /// The two `LoadModel` overloads differ only by the second `ipPortOpName` string. All other
        /// settings pass through unchanged in the same order.
        /// </summary>
        void LoadModel(string ipPortOpName_1,string prefix0, string objectHeader0,int sendInterval0, string connectionStringCurr, string projectNameCurr);
        void LoadModel(string ipPortOpName_1, string ipPortOpName_2, string prefix0, string objectHeader0, int sendInterval0, string connectionStringCurr, string projectNameCurr);
        /// <summary>
        /// Each order query returns an `OperationResult` with three type arguments: a list of
        /// strings and two further strings. What the two strings carry is left to the implementer.
        /// </summary>
        OperationResult<IList<string>, string ,string> GetOrderFromFile(string fileName, string modelName);
        OperationResult<IList<string>, string, string> GetOrderFromPdps(string fileName, string modelName);
        /// <summary>
        /// Takes a full six-value pose (three positions, three rotations) plus a model name and an
        /// integer time, rather than reading a file as the two methods above do.
        /// </summary>
        OperationResult<IList<string>, string, string> GetOrder(double setX, double setY, double setZ, double setRX, double setRY, double setRZ, string modelName, int time);
        /// <summary>
        /// The `(object sender, CurrPostion e)` signature matches the usual .NET event-handler
        /// shape, so this method can be attached directly to an event that raises `CurrPostion`.
        /// </summary>
        void ModelMotionControl_CurrPostionInfoEvent(object sender, CurrPostion e);
        void Play动作(int playID);
        void Play(string modelName);
        void Suspend(string modelName);
        void End(string modelName);
        void ReSet(string modelName);
        /// <summary>
        /// Unlike the other playback calls, this returns a list of strings rather than void.
        /// </summary>
        IList<string> DeleteOrder(int playID);
        void SelectModel(string modelName);
        string SelectPlayID(int playID);
        IList<string> GetModeList();
        void FileDataMotion(string modelName);
        DataTable LoadModelTreeView();
        void ActualRobotMotion(string modelName,double j1, double j2, double j3, double j4, double j5, double j6, double h);
        void ActualThreeAxisMotion(string modelName, double x, double y, double z, double h);
        void ActualFreedomMotion(string modelName, double x, double y, double z, double rx, double ry, double rz);

        /// <summary>
        /// This overload takes both a start pose (`x0`…`rz0`) and an end pose. The next overload
        /// takes only the target pose, so the starting point must come from elsewhere.
        /// </summary>
        void DirectPlay(string modelName, double x0, double y0, double z0, double rx0, double ry0, double rz0, double x, double y, double z, double rx, double ry, double rz, int usageTime);
        void DirectPlay(string modelName, double x, double y, double z, double rx, double ry, double rz, int usageTime);
        void DirectPlay_X(string modelName, double changeValue, int usageTime);
        /// <summary>
        /// Identical to the overload above apart from the extra integer `isPlay`.
        /// </summary>
        void DirectPlay_X(string modelName, double changeValue, int usageTime,int isPlay);
        void DirectPlay_Y(string modelName, double changeValue, int usageTime);
        void DirectPlay_Z(string modelName, double changeValue, int usageTime);
        void DirectPlay_RX(string modelName, double changeValue, int usageTime);
        void DirectPlay_RY(string modelName, double changeValue, int usageTime);
        void DirectPlay_RZ(string modelName, double changeValue, int usageTime);
        void DirectPlay_XY(string modelName, double x, double y, int usageTime);
        void DirectPlay_XZ(string modelName, double x, double z, int usageTime);
        void DirectPlay_YZ(string modelName, double y, double z, int usageTime);
        void DirectPlay_XYZ(string modelName, double x, double y, double z, int usageTime);

        /// <summary>
        /// The linear moves take a `distance` and the rotational ones take an `angular` value, each
        /// with an integer `useTime`.
        /// </summary>
        void Move_X(string modelName, double distance, int useTime);
        void Move_Y(string modelName, double distance, int useTime);
        void Move_Z(string modelName, double distance, int useTime);
        void Move_RX(string modelName, double angular, int useTime);
        void Move_RY(string modelName, double angular, int useTime);
        void Move_RZ(string modelName, double angular, int useTime);
        void Move_XYZ(string modelName, double x, double y, double z, int useTime);
        void Move_RxRyRz(string modelName, double rx, double ry, double rz, int useTime);

        /// <summary>
        /// One overload takes a craft code and one does not, so the shorter form must settle the
        /// craft code by other means.
        /// </summary>
        void OutputCraftDataF(int frameValue);
        void OutputCraftDataF(string currCraftCode, int frameValue);

        void OutputCraftData(string currCraftCode, int frameValue);
        /// <summary>
        /// This overload passes a `DataTable` directly instead of only a craft code.
        /// </summary>
        void OutputCraftData(string currCraftCode, DataTable _dt, int frameValue);

        void PlayCurrCraft(DataTable dt);
        void PlayCurrCraftTaskEnd(string modelName);

        void SetTagName(DataSet ds_Init);

        /// <summary>
        /// Takes the same `(string, bool)` pair as `PlcVarName_Trig_3DModel_Movement` in
        /// `IModelManagement3`.
        /// </summary>
        void PlcVarName_Trig_3DModel_Movement_Internal(string tagNamePlc, bool inputValue);

        /// <summary>
        /// Returns a `ConLink.Enthernet.NetComplexClient` chosen by a single `ipPortName` string.
        /// </summary>
        ConLink.Enthernet.NetComplexClient ClientConnection(string ipPortName);
        void SendMsg(string msg);


        void ImportModelToSql(System.Data.DataTable dt_ModelName);

        void ImportSignalToSql(System.Data.DataTable dt);



    }

    /// <summary>
    /// Repeats the one- and two-endpoint loading overloads with the same parameter order as
    /// `LoadModel`, and adds PLC-triggered movement and model visibility.
    /// </summary>
    public interface IModelManagement3
    {
        void Load_PlcVarName_Trig_3DModel_Movement_Interface(string ipPortOpName_1,string prefix0, string objectHeader0, int sendInterval0, string connectionString, string projectName);
        void Load_PlcVarName_Trig_3DModel_Movement_Interface(string ipPortOpName_1, string ipPortOpName_2, string prefix0, string objectHeader0, int sendInterval0, string connectionString, string projectName);
        void PlcVarName_Trig_3DModel_Movement(string tagNamePlc, bool inputValue);

        void ModelVisible(string modelName, bool visible);
    }
}

namespace ModelBasic
{
    /// <summary>
    /// Error text travels through an `ErrInfoHandler&lt;string&gt;`: `_Give` registers it,
    /// `_IsNull` reports whether one is set, and `ErrInfoTransmit` sends a message.
    /// </summary>
    public interface IErrHandler<T>
    {
        void ErrInfoTransmit_Give(ProgHandler.ErrInfoHandler<string> f);//委托赋值
        void ErrInfoTransmit(string s);
        bool ErrInfoTransmit_IsNull();
    }
}

namespace Global
{
    /// <summary>
    /// Holds only the four null checks that `IGlobalVar` and `IProjectVar` also declare, without
    /// the matching setters or calls.
    /// </summary>
    public interface BaseA
    {
        bool RefreshCraftTree_IsNull();
        bool TransmitCraftGroup_IsNull();
        bool TransmitModelName_IsNull();
        bool TransmitCraftGroup_UnSim_IsNull();
    }
}

namespace Global
{
    /// <summary>
    /// Each notification appears three times: a call, a `_Give` setter taking the delegate, and an
    /// `_IsNull` check.
    /// </summary>
    public interface IGlobalVar
    {
        void RefreshCraftTree();
        void TransmitCraftGroup(string craftName, int craftCode);
        void TransmitModelName(string modelName, int modelCode);
        void TransmitCraftGroup_UnSim(string craftName, int craftCode);
        void CloseSeatOperationForm();
        void CurrPostionInfoHandler_SeatOperation(DalmeVex.CurrPostion e);

        void CurrTreeSelectModelHandler_SeatOperation(int modelCode, string modelName);

        void TransitionEditorPageScriptNameUpdate(int internalVarCode, string internalVarName);

        /// <summary>
        /// The refresh callback is a plain `Action`. Every other setter takes a `Func` returning
        /// bool, so only those callbacks can hand a result back.
        /// </summary>
        void RefreshCraftTree_Give(Action f);

        void TransmitCraftGroup_Give(Func<string, int, bool> f);

        void TransmitModelName_Give(Func<string, int, bool> f);

        void TransmitCraftGroup_UnSim_Give(Func<string, int, bool> f);

        void CloseSeatOperationForm_Give(Func<bool> f);

        void CurrPostionInfoHandler_SeatOperation_Give(Func<DalmeVex.CurrPostion, bool> f);

        void CurrTreeSelectModelHandler_SeatOperation_Give(Func<int, string, bool> f);
        void TransitionEditorPageScriptNameUpdate_Give(Func<int, string, bool> f);

        bool RefreshCraftTree_IsNull();
        bool TransmitCraftGroup_IsNull();
        bool TransmitModelName_IsNull();
        bool TransmitCraftGroup_UnSim_IsNull();
        bool CloseSeatOperationForm_IsNull();
        bool CurrPostionInfoHandler_SeatOperation_IsNull();

        bool CurrTreeSelectModelHandler_SeatOperation_IsNull();
        bool TransitionEditorPageScriptNameUpdate_IsNull();
    }
}

namespace Global
{
    /// <summary>
    /// Mirrors `IGlobalVar` member for member and adds `ProjectNameFunc`, with its own `_Give`
    /// setter and `_IsNull` check.
    /// </summary>
    public interface IProjectVar
    {
        void RefreshCraftTree();
        void TransmitCraftGroup(string craftName, int craftCode);
        void TransmitModelName(string modelName, int modelCode);
        void TransmitCraftGroup_UnSim(string craftName, int craftCode);

        void ProjectNameFunc(string projectName);


        void CloseSeatOperationForm();
        void CurrPostionInfoHandler_SeatOperation(DalmeVex.CurrPostion e);

        void CurrTreeSelectModelHandler_SeatOperation(int modelCode, string modelName);

        void TransitionEditorPageScriptNameUpdate(int internalVarCode, string internalVarName);


        void RefreshCraftTree_Give(Action f);

        void TransmitCraftGroup_Give(Func<string, int, bool> f);

        void TransmitModelName_Give(Func<string, int, bool> f);

        void TransmitCraftGroup_UnSim_Give(Func<string, int, bool> f);

        void CloseSeatOperationForm_Give(Func<bool> f);

        void CurrPostionInfoHandler_SeatOperation_Give(Func<DalmeVex.CurrPostion, bool> f);

        void CurrTreeSelectModelHandler_SeatOperation_Give(Func<int, string, bool> f);
        void ProjectNameFunc_Give(Func<string, bool> f);

        void TransitionEditorPageScriptNameUpdate_Give(Func<int, string, bool> f);

        bool RefreshCraftTree_IsNull();
        bool TransmitCraftGroup_IsNull();
        bool TransmitModelName_IsNull();
        bool TransmitCraftGroup_UnSim_IsNull();
        bool CloseSeatOperationForm_IsNull();
        bool ProjectNameFunc_IsNull();
        bool CurrPostionInfoHandler_SeatOperation_IsNull();

        bool CurrTreeSelectModelHandler_SeatOperation_IsNull();
        bool TransitionEditorPageScriptNameUpdate_IsNull();



    }
}

namespace ProgHandler
{
    /// <summary>
    /// A void delegate with one argument of any type. `IErrHandler` uses it fixed to string.
    /// </summary>
    public delegate void ErrInfoHandler<T>(T t);

   
}

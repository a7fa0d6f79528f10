/*
 * Lets one part of the program call into another without holding a reference to it. A receiver
 * registers a delegate through a *_Give method, a sender triggers it through the method with the
 * same stem, and the matching *_IsNull method reports whether anything is registered. Every
 * trigger method checks for null first, so a trigger that runs before registration does nothing,
 * and the bool a Func returns is discarded. ProjectVar and GlobalVar each keep their own private
 * static CEF websocket send and receive delegates, so a delegate given to one class is never seen
 * by the other. In GlobalVar the script-name and project-name callbacks are static and shared by
 * all instances, while the other seven are per instance and cleared when an instance is
 * constructed.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

using ConLink;

using ModelBasic;

using DalmeVex;

namespace Global
{

    // 用于项目、窗体中
    public class ProjectVar : TheVar, IProjectVar
    {
        /// <summary>
        /// cef websocket发送数据回调函数对象
        /// </summary>
        private static Action<string> cefSend { get; set; }

        /// <summary>
        /// cef websocket接收数据回调函数对象
        /// </summary>
        private static Action<string> cefRec { get; set; }

        /// <summary>
        /// 刷新工艺任务树的回调函数对象
        /// </summary>
        public void RefreshCraftTree()
        {
            // Calls the delegate only when one has been stored through RefreshCraftTree_Give. With
            // nothing registered the call returns quietly, so a caller that needs to know the
            // refresh happened should check RefreshCraftTree_IsNull first.
            if (refreshCraftTree is { })
            {
                // No try/catch surrounds the call, so an exception thrown by the registered
                // delegate reaches whoever called RefreshCraftTree.
                refreshCraftTree();
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的工艺任务组对象
        /// </summary>
        public void TransmitCraftGroup(string craftName, int craftCode)
        {
            // Forwards both arguments unchanged and throws away the delegate's bool. For example,
            // after TransmitCraftGroup_Give(f), calling TransmitCraftGroup("A", 3) runs f("A", 3),
            // and whatever f returns is lost to the caller.
            if (transmitCraftGroup is { })
            {
                transmitCraftGroup(craftName, craftCode);
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的模板对象
        /// </summary>
        public void TransmitModelName(string modelName, int modelCode)
        {
            // The argument order is name then code. CurrTreeSelectModelHandler_SeatOperation takes
            // code then name, so take care when wiring one to the other.
            if (transmitModelName is { })
            {
                transmitModelName(modelName, modelCode);
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的未发调度的工艺任务组对象
        /// </summary>
        public void TransmitCraftGroup_UnSim(string craftName, int craftCode)
        {
            // Uses its own slot, separate from transmitCraftGroup, so a receiver registered for
            // one kind of group selection does not receive the other kind.
            if (transmitCraftGroup_UnSim is { })
            {
                transmitCraftGroup_UnSim(craftName, craftCode);
            }
        }

        /// <summary>
        /// 触发关闭坐席操作界面的回调函数对象
        /// </summary>
        public void CloseSeatOperationForm()
        {
            // The bool the close delegate returns is ignored here, so the caller cannot tell
            // whether the close went ahead.
            if (closeSeatOperationForm is { })
            {
                closeSeatOperationForm();
            }
        }

        /// <summary>
        /// 坐席操作界面用于接收位置信息的回调函数对象
        /// </summary>
        public void CurrPostionInfoHandler_SeatOperation(CurrPostion e)
        {
            // Passes e to the delegate as it is, including a null e. Any null handling is left to
            // the registered receiver.
            if (currPostionInfoHandler_SeatOperation is { })
            {
                currPostionInfoHandler_SeatOperation(e);
            }
        }

        /// <summary>
        /// 坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数对象
        /// </summary>
        public void CurrTreeSelectModelHandler_SeatOperation(int modelCode, string modelName)
        {
            // Code comes first and name second, the reverse of TransmitModelName.
            if (currTreeSelectModelHandler_SeatOperation is { })
            {
                currTreeSelectModelHandler_SeatOperation(modelCode, modelName);
            }
        }

        /// <summary>
        /// 流程编辑界面脚本名称变化的回调函数对象
        /// </summary>
        public void TransitionEditorPageScriptNameUpdate(int internalVarCode, string internalVarName)
        {
            // Forwards the code and name pair to whatever was last stored through
            // TransitionEditorPageScriptNameUpdate_Give.
            if (transitionEditorPageScriptNameUpdate is { })
            {
                transitionEditorPageScriptNameUpdate(internalVarCode, internalVarName);
            }
        }

        /// <summary>
        /// Here projectNameFunc is an instance property, so each ProjectVar keeps its own
        /// registration. GlobalVar's static one is shared across all its instances instead.
        /// </summary>
        public Func<string, bool> projectNameFunc { get; set; }
        /// <summary>
        /// 传递项目界面选中的项目名称函数对象
        /// </summary>
        public void ProjectNameFunc(string projectName)
        {
            // A registration made directly through the public setter works the same as one made
            // through ProjectNameFunc_Give.
            if (projectNameFunc is { })
            {
                projectNameFunc(projectName);
            }
        }

        /// <summary>
        /// cef websocket发送数据
        /// </summary>
        public static void CefSend(string str)
        {
            // ?.Invoke reads the delegate once and does nothing when it is unset. This static
            // belongs to ProjectVar alone, so a sender given to GlobalVar.CefSend_Give is not
            // reached from here.
            cefSend?.Invoke(str);
        }

        /// <summary>
        /// cef websocket接收数据
        /// </summary>
        public static void CefRec(string str)
        {
            // Same rule as CefSend: this uses ProjectVar's own receive delegate, which is empty
            // until ProjectVar.CefRec_Give supplies one.
            cefRec?.Invoke(str);
        }




        /// <summary>
        /// 提供刷新工艺任务树回调函数对象
        /// </summary>
        public void RefreshCraftTree_Give(Action f)
        {
            // Assignment replaces any earlier delegate rather than adding to it, so only the most
            // recent receiver is called. Passing null unregisters it and turns later
            // RefreshCraftTree calls into no-ops.
            refreshCraftTree = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup_Give(Func<String, int, bool> f)
        {
            // Replaces the current receiver. Calls made after this go only to f.
            transmitCraftGroup = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的模板回调函数对象
        /// </summary>
        public void TransmitModelName_Give(Func<String, int, bool> f)
        {
            transmitModelName = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的未发调度的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup_UnSim_Give(Func<String, int, bool> f)
        {
            // Registration here affects only TransmitCraftGroup_UnSim, not TransmitCraftGroup.
            transmitCraftGroup_UnSim = f;
        }

        /// <summary>
        /// 提供触发关闭坐席操作界面的回调函数对象
        /// </summary>
        public void CloseSeatOperationForm_Give(Func<bool> f)
        {
            // Passing null removes the close handler, and CloseSeatOperationForm_IsNull then
            // returns true.
            closeSeatOperationForm = f;
        }

        /// <summary>
        /// 提供坐席操作界面用于接收位置信息的回调函数对象
        /// </summary>
        public void CurrPostionInfoHandler_SeatOperation_Give(Func<CurrPostion, bool> f)
        {
            // Replaces any earlier position receiver. Only one receiver is called per position
            // update.
            currPostionInfoHandler_SeatOperation = f;
        }

        /// <summary>
        /// 提供坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数对象
        /// </summary>
        public void CurrTreeSelectModelHandler_SeatOperation_Give(Func<int, string, bool> f)
        {
            currTreeSelectModelHandler_SeatOperation = f;
        }

        /// <summary>
        /// 提供流程编辑界面脚本名称变化的回调委托函数对象
        /// </summary>
        public void TransitionEditorPageScriptNameUpdate_Give(Func<int, string, bool> f)
        {
            // Later TransitionEditorPageScriptNameUpdate calls go to f. Giving null stops them.
            transitionEditorPageScriptNameUpdate = f;
        }

        /// <summary>
        /// cef websocket发送数据回调函数对象传递
        /// </summary>
        public static void CefSend_Give(Action<string> f)
        {
            // Static, so one sender serves every ProjectVar instance, and each call replaces the
            // previous sender for all of them.
            cefSend = f;
        }

        /// <summary>
        /// cef websocket接收数据回调函数对象传递
        /// </summary>
        public static void CefRec_Give(Action<string> f)
        {
            // Also static and replacing. Only the last receiver given through ProjectVar is kept.
            cefRec = f;
        }

        /// <summary>
        /// 提供传递项目界面选中的项目名称回调函数对象
        /// </summary>
        public void ProjectNameFunc_Give(Func<string, bool> f)
        {
            // Stores to this instance only. Other ProjectVar objects keep their own
            // projectNameFunc.
            projectNameFunc = f;
        }




        /// <summary>
        /// 判断刷新工艺任务树回调函数对象是否为null
        /// </summary>
        public bool RefreshCraftTree_IsNull()
        {
            // `is { }` matches any non-null value, so this returns false once a delegate is
            // stored. For example: true before RefreshCraftTree_Give(f), false after it, and true
            // again after RefreshCraftTree_Give(null).
            if (refreshCraftTree is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的工艺任务组回调函数对象是否为null
        /// </summary>
        public bool TransmitCraftGroup_IsNull()
        {
            // Same non-null test applied to transmitCraftGroup. This and the other *_IsNull
            // methods never throw and have no side effects.
            if (transmitCraftGroup is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的模板回调函数对象是否为null
        /// </summary>
        public bool TransmitModelName_IsNull()
        {
            if (transmitModelName is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的未发调度的工艺任务组回调函数对象是否为null
        /// </summary>
        public bool TransmitCraftGroup_UnSim_IsNull()
        {
            if (transmitCraftGroup_UnSim is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断触发关闭坐席操作界面的回调函数对象对象是否为null
        /// </summary>
        public bool CloseSeatOperationForm_IsNull()
        {
            if (closeSeatOperationForm is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断坐席操作界面用于接收位置信息的回调函数对象是否为null
        /// </summary>
        public bool CurrPostionInfoHandler_SeatOperation_IsNull()
        {
            if (currPostionInfoHandler_SeatOperation is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数对象是否为null
        /// </summary>
        public bool CurrTreeSelectModelHandler_SeatOperation_IsNull()
        {
            if (currTreeSelectModelHandler_SeatOperation is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断流程编辑界面脚本名称变化的回调委托函数对象是否为null
        /// </summary>
        public bool TransitionEditorPageScriptNameUpdate_IsNull()
        {
            if (transitionEditorPageScriptNameUpdate is { }) return false;
            return true;
        }

        /// <summary>
        /// cef websocket发送数据回调函数对象判空
        /// </summary>
        public static bool CefSend_IsNull()
        {
            // Tests the class-wide static sender, so the result is the same whichever ProjectVar
            // object the caller holds.
            if (cefSend is { }) return false;
            return true;
        }

        /// <summary>
        /// cef websocket接收数据回调函数对象判空
        /// </summary>
        public static bool CefRec_IsNull()
        {
            if (cefRec is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断项目界面选中的项目名称回调函数对象是否为null
        /// </summary>
        public bool ProjectNameFunc_IsNull()
        {
            // Also reflects assignments made directly through the public projectNameFunc setter,
            // not only through ProjectNameFunc_Give.
            if (projectNameFunc is { }) return false;
            return true;
        }

    }

    // 用于模板管理器中
    public class GlobalVar : IGlobalVar, IProjectVar, BaseA
    {
        // 刷新工艺任务树
        public Action refreshCraftTree { get; set; }

        // 传递工艺任务树选中的工艺任务组对象
        public Func<string, int, bool> transmitCraftGroup { get; set; }

        // 传递工艺任务树选中的模板对象
        public Func<string, int, bool> transmitModelName { get; set; }

        // 传递工艺任务树选中的未发调度的工艺任务组对象
        public Func<string, int, bool> transmitCraftGroup_UnSim { get; set; }

        // 触发关闭坐席操作界面
        public Func<bool> closeSeatOperationForm { get; set; }

        // 坐席操作界面用于接收位置信息的回调函数对象
        public Func<CurrPostion, bool> currPostionInfoHandler_SeatOperation { get; set; }

        // 坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数对象
        public Func<int, string, bool> currTreeSelectModelHandler_SeatOperation { get; set; }

        // 流程编辑界面的脚本名称发生变化
        public static Func<int, string, bool> transitionEditorPageScriptNameUpdate { get; set; }

        /// <summary>
        /// Private and static, so it can be reached only through GlobalVar's CefSend, CefSend_Give
        /// and CefSend_IsNull. It is separate from ProjectVar's delegate of the same name.
        /// </summary>
        private static Action<string> cefSend { get; set; }

        /// <summary>
        /// Private static receive delegate, reached only through CefRec, CefRec_Give and
        /// CefRec_IsNull.
        /// </summary>
        private static Action<string> cefRec { get; set; }




        /// <summary>
        /// Static, so a project-name callback registered through any instance is seen by all
        /// instances.
        /// </summary>
        public static Func<string, bool> projectNameFunc{ get; set; }

        

        // 构造函数
        public GlobalVar()
        {
            // Only the seven per-instance callbacks are reset here. The static
            // transitionEditorPageScriptNameUpdate, projectNameFunc, cefSend and cefRec keep
            // whatever was registered before, so a new GlobalVar can fire them right away.
            refreshCraftTree = null;
            transmitCraftGroup = null;
            transmitModelName = null;
            transmitCraftGroup_UnSim = null;
            closeSeatOperationForm = null;
            currPostionInfoHandler_SeatOperation = null;
            currTreeSelectModelHandler_SeatOperation = null;
        }

        // 析构函数
        ~GlobalVar()
        {
            // Runs on the finalizer thread when an instance is collected; the shared static
            // callbacks stay for the live instances.
            refreshCraftTree = null;
            transmitCraftGroup = null;
            transmitModelName = null;
            transmitCraftGroup_UnSim = null;
            closeSeatOperationForm = null;
            currPostionInfoHandler_SeatOperation = null;
            currTreeSelectModelHandler_SeatOperation = null;
        }

        /// <summary>
        /// 刷新工艺任务树回调函数对象
        /// </summary>
        public void RefreshCraftTree()
        {
            // Same guarded call as in ProjectVar, but it reads this instance's refreshCraftTree,
            // so a delegate registered on another GlobalVar is not called.
            if (refreshCraftTree is { })
            {
                refreshCraftTree();
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup(string craftName, int craftCode)
        {
            // Discards the Func's bool result. Exceptions from the delegate are not caught.
            if (transmitCraftGroup is { })
            {
                transmitCraftGroup(craftName, craftCode);
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的模板回调函数对象
        /// </summary>
        public void TransmitModelName(string modelName, int modelCode)
        {
            if (transmitModelName is { })
            {
                transmitModelName(modelName, modelCode);
            }
        }

        /// <summary>
        /// 传递工艺任务树选中的未发调度的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup_UnSim(string craftName, int craftCode)
        {
            if (transmitCraftGroup_UnSim is { })
            {
                transmitCraftGroup_UnSim(craftName, craftCode);
            }
        }

        /// <summary>
        /// Has no effect until CloseSeatOperationForm_Give has stored a delegate on this same
        /// instance.
        /// </summary>
        public void CloseSeatOperationForm()
        {
            if (closeSeatOperationForm is { })
            {
                closeSeatOperationForm();
            }
        }

        /// <summary>
        /// 调用坐席操作界面用于接收位置信息的回调函数
        /// </summary>
        public void CurrPostionInfoHandler_SeatOperation(CurrPostion e)
        {
            // The position object is forwarded unchanged, and a null e is passed through as well.
            if (currPostionInfoHandler_SeatOperation is { })
            {
                currPostionInfoHandler_SeatOperation(e);
            }
        }

        /// <summary>
        /// 调用坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数
        /// </summary>
        public void CurrTreeSelectModelHandler_SeatOperation(int modelCode, string modelName)
        {
            // Arguments go in code-then-name order, matching the Func<int, string, bool>
            // signature.
            if (currTreeSelectModelHandler_SeatOperation is { })
            {
                currTreeSelectModelHandler_SeatOperation(modelCode, modelName);
            }
        }

        /// <summary>
        /// 调用流程编辑界面的脚本名称变化回调委托函数
        /// </summary>
        public void TransitionEditorPageScriptNameUpdate(int internalVarCode, string internalVarName)
        {
            // The delegate is static, so any instance calls whatever was last registered through
            // any GlobalVar. Constructing or finalizing an instance does not clear it.
            if (transitionEditorPageScriptNameUpdate is { })
            {
                transitionEditorPageScriptNameUpdate(internalVarCode, internalVarName);
            }
        }






        /// <summary>
        /// cef websocket发送数据
        /// </summary>
        public static void CefSend(string str)
        {
            // Uses GlobalVar's own static sender and is a no-op while it is unset.
            cefSend?.Invoke(str);
        }

        /// <summary>
        /// cef websocket接收数据
        /// </summary>
        public static void CefRec(string str)
        {
            cefRec?.Invoke(str);
        }



        /// <summary>
        /// 传递项目界面选中的项目名称
        /// </summary>
        public void ProjectNameFunc(string projectName)
        {
            // `!(x is null)` is the same non-null test the other methods write as `is { }`.
            if (!(projectNameFunc is null)) projectNameFunc(projectName);
        }






        /// <summary>
        /// 提供刷新工艺任务树回调函数对象
        /// </summary>
        public void RefreshCraftTree_Give(Action f)
        {
            // Replaces this instance's refresh delegate. Other GlobalVar instances keep their own.
            refreshCraftTree = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup_Give(Func<String, int, bool> f)
        {
            transmitCraftGroup = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的模板回调函数对象
        /// </summary>
        public void TransmitModelName_Give(Func<String, int, bool> f)
        {
            transmitModelName = f;
        }

        /// <summary>
        /// 提供传递工艺任务树选中的未发调度的工艺任务组回调函数对象
        /// </summary>
        public void TransmitCraftGroup_UnSim_Give(Func<String, int, bool> f)
        {
            transmitCraftGroup_UnSim = f;
        }

        /// <summary>
        /// Sets this instance's close handler. Giving null removes it.
        /// </summary>
        public void CloseSeatOperationForm_Give(Func<bool> f)
        {
            closeSeatOperationForm = f;
        }

        /// <summary>
        /// Sets this instance's position receiver, replacing any earlier one.
        /// </summary>
        public void CurrPostionInfoHandler_SeatOperation_Give(Func<CurrPostion, bool> f)
        {
            currPostionInfoHandler_SeatOperation = f;
        }

        /// <summary>
        /// Sets this instance's tree-selection receiver. The delegate receives code first, then
        /// name.
        /// </summary>
        public void CurrTreeSelectModelHandler_SeatOperation_Give(Func<int, string, bool> f)
        {
            currTreeSelectModelHandler_SeatOperation = f;
        }



        /// <summary>
        /// 提供流程编辑界面的脚本名称变化的回调委托函数对象
        /// </summary>
        public void TransitionEditorPageScriptNameUpdate_Give(Func<int, string, bool> f)
        {
            // Writes a static, so this replaces the script-name receiver for every GlobalVar
            // instance, not just the one it is called on.
            transitionEditorPageScriptNameUpdate = f;
        }

        /// <summary>
        /// cef websocket发送数据回调函数对象
        /// </summary>
        public static void CefSend_Give(Action<string> f)
        {
            // Static sender shared by all GlobalVar code paths. Each call replaces the previous
            // sender.
            cefSend = f;
        }

        /// <summary>
        /// cef websocket接收数据回调函数对象
        /// </summary>
        public static void CefRec_Give(Action<string> f)
        {
            cefRec = f;
        }

        /// <summary>
        /// 提供传递项目界面选中的项目名称回调函数对象
        /// </summary>
        public void ProjectNameFunc_Give(Func<string, bool> f)
        {
            // Writes the static projectNameFunc, so every instance's ProjectNameFunc now calls f.
            projectNameFunc = f;
        }





        /// <summary>
        /// 判断刷新工艺任务树回调函数对象是否为null
        /// </summary>
        public bool RefreshCraftTree_IsNull()
        {
            // Reports false once a delegate is registered on this instance. A registration on
            // another instance does not count.
            if (refreshCraftTree is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的工艺任务组回调函数对象是否为null
        /// </summary>
        public bool TransmitCraftGroup_IsNull()
        {
            if (transmitCraftGroup is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的模板回调函数对象是否为null
        /// </summary>
        public bool TransmitModelName_IsNull()
        {
            if (transmitModelName is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断传递工艺任务树选中的未发调度的工艺任务组回调函数对象是否为null
        /// </summary>
        public bool TransmitCraftGroup_UnSim_IsNull()
        {
            if (transmitCraftGroup_UnSim is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断触发关闭坐席操作界面的回调函数对象对象是否为null
        /// </summary>
        public bool CloseSeatOperationForm_IsNull()
        {
            if (closeSeatOperationForm is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断坐席操作界面用于接收位置信息的回调函数对象是否为null
        /// </summary>
        public bool CurrPostionInfoHandler_SeatOperation_IsNull()
        {
            if (currPostionInfoHandler_SeatOperation is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断坐席操作界面用于接收在工艺任务树中选中的模板信息的函数回调函数对象是否为null
        /// </summary>
        public bool CurrTreeSelectModelHandler_SeatOperation_IsNull()
        {
            if (currTreeSelectModelHandler_SeatOperation is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断流程编辑界面脚本名称变化的回调委托函数对象是否为null
        /// </summary>
        public bool TransitionEditorPageScriptNameUpdate_IsNull()
        {
            // Tests the static delegate, so the answer is the same for every instance.
            if (transitionEditorPageScriptNameUpdate is { }) return false;
            return true;
        }

        /// <summary>
        /// cef websocket发送数据回调函数对象判空
        /// </summary>
        public static bool CefSend_IsNull()
        {
            // Checks the shared static sender.
            if (cefSend is { }) return false;
            return true;
        }

        /// <summary>
        /// cef websocket接收数据回调函数对象判空
        /// </summary>
        public static bool CefRec_IsNull()
        {
            if (cefRec is { }) return false;
            return true;
        }

        /// <summary>
        /// 判断项目界面选中的项目名称回调函数对象是否为null
        /// </summary>
        public bool ProjectNameFunc_IsNull()
        {
            // Tests the static projectNameFunc, which is shared across instances and untouched by
            // the constructor and finalizer.
            if (projectNameFunc is { }) return false;
            return true;
        }
    }



}

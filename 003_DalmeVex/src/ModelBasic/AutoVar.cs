/*
 * Provides a factory that creates a ProjectVar and stores it in the static
 * ProjectVarDef.iProjectVar slot. It also holds a set of assignable delegate properties that other
 * code sets and invokes to pass craft-tree refreshes, craft-group, model-name and seat-operation
 * events.
 */
using System;
using Global;

namespace ModelBasic
{
    public class DeviceSettings
    {

    }


    public class NewIProjectVar
    {
        public static Global.IProjectVar GetNewIProjectVar()
        {
            ProjectVar Var = new ProjectVar();
            // Each call replaces whatever the shared slot held before, while callers that kept an
            // earlier instance still hold that older object.
            ProjectVarDef.iProjectVar = Var;
            return Var;
        }
    }

    public class TheVar
    {
        public System.Action refreshCraftTree { get; set; }
        public Func<string, int, bool> transmitCraftGroup { get; set; }
        public Func<string, int, bool> transmitModelName { get; set; }
        //非仿真工艺信息显示
        public Func<string, int, bool> transmitCraftGroup_UnSim { get; set; }

        public Func<bool> closeSeatOperationForm { get; set; }
        public Func<DalmeVex.CurrPostion, bool> currPostionInfoHandler_SeatOperation { get; set; }
        public Func<int, string, bool> currTreeSelectModelHandler_SeatOperation { get; set; }

        /// <summary>
        /// Unlike the other delegates this one is static, so a single assignment is shared across
        /// all TheVar instances.
        /// </summary>
        public static Func<int, string, bool> transitionEditorPageScriptNameUpdate { get; set; }

    }
}

/*
 * Holds the callbacks through which this code notifies whatever has registered with it, along with
 * a source of version text. ErrHandler<T> stores one delegate per notification. A caller registers
 * a delegate through a _Give method or a property, asks whether one is set through the matching
 * _IsNull method, and fires it through the method of the same name. Firing does nothing when no
 * delegate is set, and any bool the delegate returns is discarded. Most delegates belong to one
 * instance, but the script-name update, cefSend, cefRec and project-name callbacks are static.
 * WriteVersion builds its strings from StringTable lookups, and its static constructor fills
 * ProgramVersion from the same table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ProgHandler;
using StringResources;
using DalmeVex;

namespace ModelBasic
{
	/// <summary>
	/// Adds a registry of notification delegates to Error&lt;T&gt; and implements
	/// IErrHandler&lt;T&gt;; each stored delegate is optional, and every invoker checks for null
	/// before calling it.
	/// </summary>
	public class ErrHandler<T> : Error<T>, IErrHandler<T>
	{
		/// <summary>
		/// The backing fields are hidden from debugger variable views, so the debugger shows the
		/// same values only through the properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action refreshCraftTreeHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<string, int, bool> transmitCraftGroupHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<string, int, bool> transmitModelNameHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<string, int, bool> transmitCraftGroupUnSimHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<bool> closeSeatOperationFormHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<CurrPostion, bool> currPostionInfoSeatOperationHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<int, string, bool> currTreeSelectModelSeatOperationHandler;

		/// <summary>
		/// Static fields in a generic class exist once per closed type, so every
		/// ErrHandler&lt;T&gt; with the same T shares these four callbacks, and registering through
		/// one instance replaces what another instance registered.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Func<int, string, bool> transitionEditorPageScriptNameUpdateHandler;

		/// <summary>
		/// The two cef delegates have no public property; they are reached only through the private
		/// Get/Set helpers, which CefSend, CefRec and their _Give and _IsNull methods use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Action<string> cefSendHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Action<string> cefRecHandler;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Func<string, bool> projectNameFuncHandler;

		/// <summary>
		/// Each property reads or writes its backing field directly, with no check. Assigning
		/// replaces the stored delegate rather than combining with it, and assigning null
		/// unregisters it.
		/// </summary>
		public Action refreshCraftTree
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return refreshCraftTreeHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				refreshCraftTreeHandler = value;
			}
		}

		public Func<string, int, bool> transmitCraftGroup
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return transmitCraftGroupHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				transmitCraftGroupHandler = value;
			}
		}

		public Func<string, int, bool> transmitModelName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return transmitModelNameHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				transmitModelNameHandler = value;
			}
		}

		public Func<string, int, bool> transmitCraftGroup_UnSim
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return transmitCraftGroupUnSimHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				transmitCraftGroupUnSimHandler = value;
			}
		}

		public Func<bool> closeSeatOperationForm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return closeSeatOperationFormHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				closeSeatOperationFormHandler = value;
			}
		}

		public Func<CurrPostion, bool> currPostionInfoHandler_SeatOperation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return currPostionInfoSeatOperationHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				currPostionInfoSeatOperationHandler = value;
			}
		}

		public Func<int, string, bool> currTreeSelectModelHandler_SeatOperation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return currTreeSelectModelSeatOperationHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				currTreeSelectModelSeatOperationHandler = value;
			}
		}

		/// <summary>
		/// Static although it is fired from the instance method
		/// TransitionEditorPageScriptNameUpdate, so a call on any instance reaches the one shared
		/// delegate.
		/// </summary>
		public static Func<int, string, bool> transitionEditorPageScriptNameUpdate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return transitionEditorPageScriptNameUpdateHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				transitionEditorPageScriptNameUpdateHandler = value;
			}
		}

		/// <summary>
		/// Private accessor pair for cefSendHandler; CefSend, CefSend_Give and CefSend_IsNull all
		/// go through these instead of touching the field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Action<string> GetCefSendHandler()
		{
			return cefSendHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetCefSendHandler(Action<string> value)
		{
			cefSendHandler = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Action<string> GetCefRecHandler()
		{
			return cefRecHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetCefRecHandler(Action<string> value)
		{
			cefRecHandler = value;
		}

		public static Func<string, bool> projectNameFunc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return projectNameFuncHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				projectNameFuncHandler = value;
			}
		}

		/// <summary>
		/// Invoker pattern repeated below: read the property, and call the delegate only if it is
		/// set. With nothing registered, RefreshCraftTree returns without effect and throws
		/// nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RefreshCraftTree()
		{
			// The object cast makes this a plain reference test against null instead of a
			// comparison through the delegate equality operator.
			if ((object)refreshCraftTree != null)
			{
				refreshCraftTree();
			}
		}

		/// <summary>
		/// The delegate's bool result is dropped. If the registered transmitCraftGroup returns
		/// false for ("A", 3), the caller of TransmitCraftGroup cannot see it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitCraftGroup(string craftName, int craftCode)
		{
			if ((object)transmitCraftGroup != null)
			{
				transmitCraftGroup(craftName, craftCode);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitModelName(string modelName, int modelCode)
		{
			if ((object)transmitModelName != null)
			{
				transmitModelName(modelName, modelCode);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitCraftGroup_UnSim(string craftName, int craftCode)
		{
			if ((object)transmitCraftGroup_UnSim != null)
			{
				transmitCraftGroup_UnSim(craftName, craftCode);
			}
		}

		/// <summary>
		/// Fires errInfoTransmit, which is inherited rather than declared in this class, with the
		/// same null check as the other invokers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ErrInfoTransmit(string s)
		{
			if ((object)errInfoTransmit != null)
			{
				errInfoTransmit(s);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseSeatOperationForm()
		{
			if ((object)closeSeatOperationForm != null)
			{
				closeSeatOperationForm();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CurrTreeSelectModelHandler_SeatOperation(int modelCode, string modelName)
		{
			if ((object)currTreeSelectModelHandler_SeatOperation != null)
			{
				currTreeSelectModelHandler_SeatOperation(modelCode, modelName);
			}
		}

		/// <summary>
		/// Reads the static handler, so the target is whatever was registered last through any
		/// instance of this closed type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransitionEditorPageScriptNameUpdate(int internalVarCode, string internalVarName)
		{
			if (transitionEditorPageScriptNameUpdate != null)
			{
				transitionEditorPageScriptNameUpdate(internalVarCode, internalVarName);
			}
		}

		/// <summary>
		/// Static invoker that goes through GetCefSendHandler both for the null test and for the
		/// call, and passes str through unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CefSend(string str)
		{
			if (GetCefSendHandler() != null)
			{
				GetCefSendHandler()(str);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CefRec(string str)
		{
			if (GetCefRecHandler() != null)
			{
				GetCefRecHandler()(str);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ProjectNameFunc(string projectName)
		{
			if (projectNameFunc != null)
			{
				projectNameFunc(projectName);
			}
		}

		/// <summary>
		/// Same effect as assigning the refreshCraftTree property; passing null clears the
		/// registration, and RefreshCraftTree then does nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RefreshCraftTree_Give(Action f)
		{
			refreshCraftTree = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitCraftGroup_Give(Func<string, int, bool> f)
		{
			transmitCraftGroup = f;
		}

		/// <summary>
		/// Whether or not a handler was already stored, errInfoTransmit ends up holding f, so each
		/// call replaces the previous handler and passing null clears it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ErrInfoTransmit_Give(ErrInfoHandler<string> f)
		{
			ErrInfoHandler<string> errInfoHandler = f;
			if (errInfoTransmit == null)
			{
				errInfoTransmit = errInfoHandler;
			}
			else
			{
				errInfoTransmit = f;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitModelName_Give(Func<string, int, bool> f)
		{
			transmitModelName = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransmitCraftGroup_UnSim_Give(Func<string, int, bool> f)
		{
			transmitCraftGroup_UnSim = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseSeatOperationForm_Give(Func<bool> f)
		{
			closeSeatOperationForm = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CurrPostionInfoHandler_SeatOperation_Give(Func<CurrPostion, bool> f)
		{
			currPostionInfoHandler_SeatOperation = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CurrTreeSelectModelHandler_SeatOperation_Give(Func<int, string, bool> f)
		{
			currTreeSelectModelHandler_SeatOperation = f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransitionEditorPageScriptNameUpdate_Give(Func<int, string, bool> f)
		{
			transitionEditorPageScriptNameUpdate = f;
		}

		/// <summary>
		/// Static registration, shared by all instances of this closed type; it stores f through
		/// the private setter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CefSend_Give(Action<string> f)
		{
			SetCefSendHandler(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CefRec_Give(Action<string> f)
		{
			SetCefRecHandler(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ProjectNameFunc_Give(Func<string, bool> f)
		{
			projectNameFunc = f;
		}

		/// <summary>
		/// Returns true exactly when the matching invoker would skip the call, so a caller can
		/// learn whether a notification will reach anyone before it fires one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RefreshCraftTree_IsNull()
		{
			if ((object)refreshCraftTree == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TransmitCraftGroup_IsNull()
		{
			if ((object)transmitCraftGroup == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TransmitModelName_IsNull()
		{
			if ((object)transmitModelName == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TransmitCraftGroup_UnSim_IsNull()
		{
			if ((object)transmitCraftGroup_UnSim == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CloseSeatOperationForm_IsNull()
		{
			if ((object)closeSeatOperationForm == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CurrPostionInfoHandler_SeatOperation_IsNull()
		{
			if ((object)currPostionInfoHandler_SeatOperation == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CurrTreeSelectModelHandler_SeatOperation_IsNull()
		{
			if ((object)currTreeSelectModelHandler_SeatOperation == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TransitionEditorPageScriptNameUpdate_IsNull()
		{
			if ((object)transitionEditorPageScriptNameUpdate == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Static null checks like this one read the shared field, so their answer is the same from
		/// every instance of the closed type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CefSend_IsNull()
		{
			if ((object)GetCefSendHandler() == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CefRec_IsNull()
		{
			if ((object)GetCefRecHandler() == null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ProjectNameFunc_IsNull()
		{
			if ((object)projectNameFunc == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the inherited errInfoTransmit, the delegate that ErrInfoTransmit fires and
		/// ErrInfoTransmit_Give sets.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ErrInfoTransmit_IsNull()
		{
			if ((object)errInfoTransmit == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The base Error&lt;T&gt; constructor runs first; this body then sets the seven instance
		/// delegates to null, which they already are by default.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ErrHandler()
		{
			// Only the instance fields are reset here, so static callbacks registered earlier stay
			// in place when a new ErrHandler<T> is created.
			refreshCraftTreeHandler = null;
			transmitCraftGroupHandler = null;
			transmitModelNameHandler = null;
			transmitCraftGroupUnSimHandler = null;
			closeSeatOperationFormHandler = null;
			currPostionInfoSeatOperationHandler = null;
			currTreeSelectModelSeatOperationHandler = null;
		}
	}


	public class TransitionalClass
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TransitionalClass()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load_PlcVarName_Trig_3DModel_Movement_Interface(string ipPortOpName_1, string prefix0, string objectHeader0, int sendInterval0, string connectionString, string projectName)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load_PlcVarName_Trig_3DModel_Movement_Interface(string ipPortOpName_1, string ipPortOpName_2, string prefix0, string objectHeader0, int sendInterval0, string connectionString, string projectName)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PlcVarName_Trig_3DModel_Movement(string tagNamePlc, bool inputValue)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ModelVisible(string modelName, bool visible)
		{
		}
	}


	/// <summary>
	/// Supplies version text drawn entirely from StringTable lookups by numeric index.
	/// </summary>
	public class WriteVersion
	{
		/// <summary>
		/// Public and writable; the static constructor sets it, and any code can later overwrite
		/// it.
		/// </summary>
		public static string ProgramVersion;

		/// <summary>
		/// Builds a new list on every call, so callers may change the returned list without
		/// affecting later calls. Entries appear in the order of the lookups below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<string> GetVersion()
		{
			IList<string> list = new List<string>();
			list.Add(StringTable.jP07YDf6yv(2212));
			list.Add(StringTable.jP07YDf6yv(2272));
			list.Add(StringTable.jP07YDf6yv(2336));
			list.Add(StringTable.jP07YDf6yv(2400));
			list.Add(StringTable.jP07YDf6yv(2472));
			list.Add(StringTable.jP07YDf6yv(2528));
			list.Add(StringTable.jP07YDf6yv(2596));
			list.Add(StringTable.jP07YDf6yv(2680));
			list.Add(StringTable.jP07YDf6yv(2732));
			list.Add(StringTable.jP07YDf6yv(2788));
			list.Add(StringTable.jP07YDf6yv(2844));
			list.Add(StringTable.jP07YDf6yv(2910));
			list.Add(StringTable.jP07YDf6yv(2968));
			list.Add(StringTable.jP07YDf6yv(3092));
			list.Add(StringTable.jP07YDf6yv(3150));
			list.Add(StringTable.jP07YDf6yv(3232));
			list.Add(StringTable.jP07YDf6yv(3302));
			list.Add(StringTable.jP07YDf6yv(3414));
			list.Add(StringTable.jP07YDf6yv(3500));
			list.Add(StringTable.jP07YDf6yv(3548));
			list.Add(StringTable.jP07YDf6yv(3676));
			list.Add(StringTable.jP07YDf6yv(3738));
			list.Add(StringTable.jP07YDf6yv(3812));
			list.Add(StringTable.jP07YDf6yv(3916));
			list.Add(StringTable.jP07YDf6yv(3994));
			list.Add(StringTable.jP07YDf6yv(4158));
			list.Add(StringTable.jP07YDf6yv(4302));
			list.Add(StringTable.jP07YDf6yv(4382));
			list.Add(StringTable.jP07YDf6yv(4492));
			list.Add(StringTable.jP07YDf6yv(4616));
			list.Add(StringTable.jP07YDf6yv(4728));
			list.Add(StringTable.jP07YDf6yv(4820));
			list.Add(StringTable.jP07YDf6yv(4898));
			list.Add(StringTable.jP07YDf6yv(4972));
			list.Add(StringTable.jP07YDf6yv(5038));
			list.Add(StringTable.jP07YDf6yv(5110));
			// Each Add appends a separate entry, so an index used twice, as 1778 is here, puts the
			// same string in the list twice.
			list.Add(StringTable.jP07YDf6yv(1778));
			list.Add(StringTable.jP07YDf6yv(5166));
			list.Add(StringTable.jP07YDf6yv(1778));
			list.Add(StringTable.jP07YDf6yv(5326));
			list.Add(StringTable.jP07YDf6yv(5392));
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WriteVersion()
		{
		}

		/// <summary>
		/// Runs once, before the first access to WriteVersion, so ProgramVersion already holds the
		/// looked-up string when it is first read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static WriteVersion()
		{
			ProgramVersion = StringTable.jP07YDf6yv(5468);
		}
	}
}
namespace DalmeVex
{
	public class PlaceholderHost
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlaceholderHost()
		{
		}
	}
}

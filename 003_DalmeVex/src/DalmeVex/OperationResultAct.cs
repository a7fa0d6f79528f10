/*
 * A six-slot generic result carrier that extends OperateResult with properties Value1 through
 * Value6. Each property is a direct get/set over a private field with no validation. A new
 * instance starts with every slot at default(T), and callers fill and read the slots independently
 * and in any order.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using ConLink;
using NPOI.HPSF;

using System.IO.Ports;
using DalmeVex;
using Newtonsoft.Json;
using RobotBasic;
using DataLinkMesWork;

namespace DalmeVex
{
    /// <summary>
    /// Unlike the OperationResult variants, every slot here follows the ValueN pattern, so ValueN
    /// always returns the field of type TN.
    /// </summary>
    public class OperationResultAct<T1, T2, T3, T4, T5, T6> : OperateResult
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so inspecting an instance
        /// shows only the ValueN properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 value1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T2 value2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T3 value3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T4 value4;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T5 value5;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T6 value6;

        public T1 Value1
        {
            get
            {
                return this.value1;
            }
            set
            {
                this.value1 = value;
            }
        }

        public T2 Value2
        {
            get
            {
                return this.value2;
            }
            set
            {
                this.value2 = value;
            }
        }

        public T3 Value3
        {
            get
            {
                return this.value3;
            }
            set
            {
                this.value3 = value;
            }
        }

        public T4 Value4
        {
            get
            {
                return this.value4;
            }
            set
            {
                this.value4 = value;
            }
        }

        public T5 Value5
        {
            get
            {
                return this.value5;
            }
            set
            {
                this.value5 = value;
            }
        }

        /// <summary>
        /// Example: with T6 = bool, a new instance reads false from Value6 until true is assigned,
        /// and the value then stays until it is overwritten.
        /// </summary>
        public T6 Value6
        {
            get
            {
                return this.value6;
            }
            set
            {
                this.value6 = value;
            }
        }
    }
}

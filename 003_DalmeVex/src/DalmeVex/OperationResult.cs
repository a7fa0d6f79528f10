/*
 * Three generic result carriers that extend OperateResult with seven, eight or nine extra typed
 * slots, one per type parameter. Each slot is a private field behind a public property. The getter
 * returns the field and the setter overwrites it, with no checks, conversion or events. Callers
 * create an instance, assign the slots they need in any order, and read them back later. No slot
 * is tied to another slot or to state in the base class. A slot that was never assigned reads as
 * default(T), so an int slot gives 0 and a string slot gives null.
 */
using System.Diagnostics;

namespace DalmeVex
{
    /// <summary>
    /// Seven-slot variant whose properties have descriptive names rather than positional ones. The
    /// names put no constraint on the type arguments, so T1 through T7 can be any types.
    /// </summary>
    public class OperationResult<T1, T2, T3, T4, T5, T6, T7> : OperateResult
    {
        /// <summary>
        /// Marking each backing field DebuggerBrowsable Never hides it from debugger variable
        /// windows, so inspecting an instance shows each value once, through its property, not
        /// twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 identifier;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T2 handlerKind;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T3 tagKey;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T4 tagData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T5 statusCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T6 handlerPayload;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T7 handlerLabel;

        /// <summary>
        /// A plain pass-through: reading returns whatever the last assignment stored, or
        /// default(T1) if nothing was assigned, and for a reference type null can be stored.
        /// </summary>
        public T1 ID
        {
            get
            {
                return this.identifier;
            }
            set
            {
                this.identifier = value;
            }
        }

        public T2 HandlerType
        {
            get
            {
                return this.handlerKind;
            }
            set
            {
                this.handlerKind = value;
            }
        }

        /// <summary>
        /// TagID and TagValue are independent slots: setting one neither clears nor checks the
        /// other, so a caller that needs them to agree has to keep them in step itself.
        /// </summary>
        public T3 TagID
        {
            get
            {
                return this.tagKey;
            }
            set
            {
                this.tagKey = value;
            }
        }

        public T4 TagValue
        {
            get
            {
                return this.tagData;
            }
            set
            {
                this.tagData = value;
            }
        }

        /// <summary>
        /// Because HandlerCode has the generic type T5, no numeric range or set of allowed codes is
        /// enforced here; any value of T5 is stored as given.
        /// </summary>
        public T5 HandlerCode
        {
            get
            {
                return this.statusCode;
            }
            set
            {
                this.statusCode = value;
            }
        }

        public T6 HandlerValue
        {
            get
            {
                return this.handlerPayload;
            }
            set
            {
                this.handlerPayload = value;
            }
        }

        /// <summary>
        /// As the last slot of this variant, HandlerName is read and written independently of the
        /// other six; an instance with only HandlerName set still reads defaults everywhere else.
        /// </summary>
        public T7 HandlerName
        {
            get
            {
                return this.handlerLabel;
            }
            set
            {
                this.handlerLabel = value;
            }
        }
    }

    /// <summary>
    /// Eight-slot variant named by position: the first four properties use ordinal words and the
    /// last four use ValueN, so the T5 slot is reached through Value5, not Fifth.
    /// </summary>
    public class OperationResult<T1, T2, T3, T4, T5, T6, T7, T8> : OperateResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 value1;

        /// <summary>
        /// Field names do not always match slot numbers here: value22 backs Second and value62
        /// backs Value6, so follow the property that reads a field when tracing a value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T2 value22;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T3 value3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T4 value4;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T5 value5;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T6 value62;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T7 value7;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T8 value8;

        /// <summary>
        /// Example: for OperationResult&lt;int, ...&gt; with eight type arguments, a new instance
        /// returns 0 from First; after First = 5 it returns 5 until it is assigned again.
        /// </summary>
        public T1 First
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

        public T2 Second
        {
            get
            {
                return this.value22;
            }
            set
            {
                this.value22 = value;
            }
        }

        public T3 Third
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

        public T4 Fourth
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

        public T6 Value6
        {
            get
            {
                return this.value62;
            }
            set
            {
                this.value62 = value;
            }
        }

        public T7 Value7
        {
            get
            {
                return this.value7;
            }
            set
            {
                this.value7 = value;
            }
        }

        public T8 Value8
        {
            get
            {
                return this.value8;
            }
            set
            {
                this.value8 = value;
            }
        }
    }

    /// <summary>
    /// Nine-slot variant with the same naming pattern plus Value9. It derives from OperateResult
    /// directly, not from the eight-slot class, so it cannot be used where that type is expected.
    /// </summary>
    public class OperationResult<T1, T2, T3, T4, T5, T6, T7, T8, T9> : OperateResult
    {
        /// <summary>
        /// Several field names carry an extra 2 (value12, value32, value42, value52, value72,
        /// value82); each still backs the property whose getter returns it, for example value12
        /// backs First.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 value12;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T2 value2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T3 value32;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T4 value42;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T5 value52;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T6 value6;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T7 value72;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T8 value82;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T9 value9;

        public T1 First
        {
            get
            {
                return this.value12;
            }
            set
            {
                this.value12 = value;
            }
        }

        public T2 Second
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

        public T3 Third
        {
            get
            {
                return this.value32;
            }
            set
            {
                this.value32 = value;
            }
        }

        public T4 Fourth
        {
            get
            {
                return this.value42;
            }
            set
            {
                this.value42 = value;
            }
        }

        public T5 Value5
        {
            get
            {
                return this.value52;
            }
            set
            {
                this.value52 = value;
            }
        }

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

        public T7 Value7
        {
            get
            {
                return this.value72;
            }
            set
            {
                this.value72 = value;
            }
        }

        public T8 Value8
        {
            get
            {
                return this.value82;
            }
            set
            {
                this.value82 = value;
            }
        }

        /// <summary>
        /// Value9 is the only slot that the eight-slot variant lacks; like the others, it reads
        /// default(T9) until it is assigned.
        /// </summary>
        public T9 Value9
        {
            get
            {
                return this.value9;
            }
            set
            {
                this.value9 = value;
            }
        }
    }
}

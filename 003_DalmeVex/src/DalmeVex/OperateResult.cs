/*
 * Carries the outcome of an operation as a success flag, a message and an error code, and generic
 * subclasses add two to six typed payload properties. Every constructor chains to the
 * parameterless one, so a new result starts unsuccessful, with an empty message and error code
 * 10000, until the caller changes it.
 */
namespace DalmeVex
{
    public class OperateResult
    {
        /// <summary>
        /// 初始化一个默认的结果对象
        /// </summary>
        public OperateResult()
        {
            // No constructor sets IsSuccess to true, so callers must set it themselves when the
            // operation succeeds.
            this.IsSuccess = false;
            Message = "";
            ErrorCode = 10000;
        }

        /// <summary>
        /// 使用指定的消息初始化一个默认的结果对象
        /// </summary>
        /// <param name="msg">错误消息</param>
        public OperateResult(string msg) : this()
        {
            // Only the message changes here; ErrorCode stays 10000 and IsSuccess stays false.
            this.Message = msg;
        }

        /// <summary>
        /// 使用指定的消息初始化一个默认的结果对象
        /// </summary>
        /// <param name="err">错误代码</param>
        /// <param name="msg">错误消息</param>
        public OperateResult(int err, string msg) : this()
        {
            // These assignments run after the defaults from this(), so the given code and message
            // replace them.
            this.ErrorCode = err;
            this.Message = msg;
        }

        /// <summary>
        /// 结果是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 返回错误信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 获取或设置错误码
        /// </summary>
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// Unlike the First/Second forms, this three-argument variant gives its payloads the fixed
    /// names PlayIDList, PlayName and ModelName.
    /// </summary>
    public class OperationResult<T1, T2, T3> : OperateResult
    {
        public OperationResult() : base() { }

        public T1 PlayIDList { get; set; }
        public T2 PlayName { get; set; }
        public T3 ModelName { get; set; }

    }

    public class OperationResult<T1, T2> : OperateResult
    {
        public OperationResult() : base() { }

        public T1 First { get; set; }
        public T2 Second { get; set; }

    }

    public class OperationResult<T1, T2, T3, T4> : OperateResult
    {
        public OperationResult() : base() { }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
    }

    public class OperationResult<T1, T2, T3, T4, T5> : OperateResult
    {
        public OperationResult() : base() { }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        /// <summary>
        /// The fifth payload is named Value5, not Fifth.
        /// </summary>
        public T5 Value5 { get; set; }
    }

    public class OperationResult<T1, T2, T3, T4, T5, T6> : OperateResult
    {
        public OperationResult() : base() { }

        public T1 ID { get; set; }
        public T2 TagID { get; set; }
        public T3 TagValue { get; set; }
        public T4 ModelCode { get; set; }
        public T5 Visible { get; set; }
        public T6 ModelName { get; set; }
    }
}

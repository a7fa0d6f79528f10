using System;

namespace DalmeVex
{
    /// <summary>
    /// js回调类
    /// </summary>
    public class CallbackBsae
    {
        /// <summary>
        /// 请求数据回调
        /// </summary>
        private event Action<string> ExecMsg;

        /// <summary>
        /// Entry point for messages from the page; does nothing when ExecMsg has no subscriber.
        /// A subclass that raises its own ExecMsg takes the message over.
        /// </summary>
        public virtual void invoke(string msg)
        {
            ExecMsg?.Invoke(msg);
        }
    }
}

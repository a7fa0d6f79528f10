/*
 * Forwards each message given to invoke or receivemsg to the subscribers of this class's public
 * ExecMsg event.
 */
using System;

namespace DalmeVex
{
    /// <summary>
    /// js回调类
    /// </summary>
    public class CallbackObjectFromJs : CallbackBsae
    {

        /// <summary>
        /// This event hides the base class's private ExecMsg, so only handlers attached here are
        /// raised.
        /// </summary>
        public event Action<string> ExecMsg;

        public override void invoke(string msg) => receivemsg(msg);
        /// <summary>
        /// js接口
        /// </summary>
        /// <param name="msg"></param>
        public void receivemsg(string msg) {
            ExecMsg?.Invoke(msg);
        }

        ~CallbackObjectFromJs()
        {
        }

    }
}

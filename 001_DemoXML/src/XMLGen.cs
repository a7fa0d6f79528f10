/*
 * Declares one delegate type in the DemoXML namespace.
 */
using System;
using System.Windows.Forms;

namespace DemoXML
{
    #region Delegate
    /// <summary>
    /// Any method with no parameters and a void return matches.
    /// </summary>
    public delegate void SelectNodeList_TagIDHandler();
    #endregion
}

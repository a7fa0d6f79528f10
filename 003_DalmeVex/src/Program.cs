using System;
using System.Windows.Forms;
using DalmeVex;
using ModelBasic;

static class Program
{
    /// <summary>
    /// Starts the program; the first argument is the connection string,
    /// Server=...;Database=...;User ID=...;Password=...
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        ErrHandler<string> errHandler = new ErrHandler<string>();
        errHandler.ErrInfoTransmit_Give(message => MessageBox.Show(message));
        ErrDef.iErrHandler = errHandler;
        NewIProjectVar.GetNewIProjectVar();
        Application.Run(new ModelManagement(args.Length > 0 ? args[0] : ""));
    }
}

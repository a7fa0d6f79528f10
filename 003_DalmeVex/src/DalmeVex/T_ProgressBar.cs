using System.Drawing;
using System.Windows.Forms;

namespace DalmeVex
{
    /// <summary>
    /// A small window with one progress bar from 0 to max.
    /// </summary>
    public class T_ProgressBar : Form
    {
        public readonly ProgressBar Bar = new ProgressBar { Dock = DockStyle.Fill };

        public T_ProgressBar(string title, int max)
        {
            Text = title;
            ClientSize = new Size(400, 30);
            Bar.Maximum = max;
            Controls.Add(Bar);
        }

        public void ShowProgress(int value)
        {
            Bar.Value = value;
            Application.DoEvents();
        }
    }

    /// <summary>
    /// A small window with two progress bars: the rows of the table in hand, and the tables done.
    /// </summary>
    public class T_ProgressBar_2 : Form
    {
        public readonly ProgressBar BarRows = new ProgressBar { Dock = DockStyle.Top };
        public readonly ProgressBar BarTables = new ProgressBar { Dock = DockStyle.Top };

        public T_ProgressBar_2(string title, int tableCount)
        {
            Text = title;
            ClientSize = new Size(400, 60);
            BarTables.Maximum = tableCount;
            Controls.Add(BarTables);
            Controls.Add(BarRows);
        }

        public void ShowProgressSet(int rowCount)
        {
            BarRows.Maximum = rowCount;
            BarRows.Value = 0;
        }

        public void ShowProgress(int row)
        {
            BarRows.Value = row;
            Application.DoEvents();
        }

        public void ShowProgress_All(int table)
        {
            BarTables.Value = table;
            Application.DoEvents();
        }
    }
}

// Stand-in for the licence check and its registration window (DataLinkMesWork.KeyWordTest, Reg).
// The check stays in force: KeyWordNew always refuses, and nothing here makes or takes a key.
using System.Windows.Forms;

namespace DataLinkMesWork
{
    public static class KeyWordTest
    {
        public static bool KeyWordNew(ref string wordKeyTime)
        {
            return false;
        }
    }

    /// <summary>A plain window with no key to give; it closes itself once shown.</summary>
    public class Reg : Form
    {
        public Reg()
        {
            Text = "Registration";
            Shown += (sender, e) => Close();
        }
    }
}

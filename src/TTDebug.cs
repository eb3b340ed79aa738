using System.Diagnostics;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public static class TTDebug
    {
        public static void Message(string sIn)
        {
            if (TTUI.SBMessage != null)
                TTUI.SBMessage.Text = sIn;
            Trace.WriteLine(sIn);
            if (TTSettings.Debug && TTSettings.Nag)
                MessageBox.Show(sIn, "Debug");
        }
    }
}

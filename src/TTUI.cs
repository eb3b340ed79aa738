/*
 * Holds shared WinForms toolbar, status bar, menu and editor controls and their handlers as static
 * fields. Every field starts null. The FTPage, FTSPage and MSet arrays start with six, six and
 * three empty slots, which must be filled before their elements are used.
 */
using System;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public static class TTUI
    {
        public static ToolStripComboBox ABMag, ABPage, ABSPage, ABInst;
        public static ToolStripButton ABBack, ABNext;
        public static EventHandler ABMagSIC, ABPageSIC, ABSPageSIC, ABInstSIC;

        public static ToolStripStatusLabel SBPages, SBX, SBY, SBData, SBMessage, SBCRCsLoaded, SBPageCRC, SBCalcCRC;
        public static ContextMenuStrip SBTree;
        public static ToolStripMenuItem MSRCopy, MSRPaste, M27Copy, M27Paste, MCFCopy, MCFPaste;

        public static ContextMenuStrip RClick;

        public static PictureBox Cursor;
        public static CheckedListBox CFlags;
        public static ItemCheckEventHandler CFlagsIC;
        public static TextBox TBChar, TBCRC;
        public static ComboBox CLang;
        public static TextBox[] FTPage = new TextBox[6];
        public static TextBox[] FTSPage = new TextBox[6];
        public static Button[] MSet = new Button[3];
    }
}

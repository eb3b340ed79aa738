/*
 * The main window. It builds every control that TTUI lists before any class reading TTUI is made,
 * then joins the viewer, status bar, address bar and cursor to them. A loaded file gets a new
 * binder, address bar and cursor; keys go to the cursor, which decides what each one does.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public class Main : Form
    {
        public TTFileManager FileMgr { get; }
        public TTViewer Viewer { get; }
        public TTStatusBar StatusBar { get; }
        public TTCRCBinder Binder { get; private set; }
        public TTAddressBar AddressBar { get; private set; }
        public TTCursor TextCursor { get; private set; }

        private PictureBox PBViewer;

        // The viewer can hold the focus, which keeps it away from the boxes that TTCursor leaves
        // alone, and takes every character and the keys that would otherwise move the focus or
        // press a button, so that they reach TTCursor through the window's KeyPreview.
        private class ViewerBox : PictureBox
        {
            public ViewerBox()
            {
                SetStyle(ControlStyles.Selectable, true);
                TabStop = true;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                switch (keyData)
                {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                case Keys.Escape:
                    return true;
                }
                return base.IsInputKey(keyData);
            }

            protected override bool IsInputChar(char charCode) => true;
        }

        public Main()
        {
            FileMgr = new TTFileManager(this);
            InitializeComponent();
            StatusBar = new TTStatusBar();
            Viewer = new TTViewer(PBViewer, StatusBar);
            AddressBar = new TTAddressBar(Viewer, StatusBar, null);
            TextCursor = new TTCursor(this, Viewer, AddressBar, StatusBar);
            CloseFile();
        }

        #region Files
        // Starts over with a binder: the old address bar lets go of its lists, and a new one and a
        // cursor for it are made.
        private void Bind(TTCRCBinder bIn)
        {
            AddressBar.Clear();
            Binder = bIn;
            AddressBar = new TTAddressBar(Viewer, StatusBar, Binder);
            TextCursor = new TTCursor(this, Viewer, AddressBar, StatusBar);
            TTUI.ABMag.Enabled = TTUI.ABPage.Enabled = TTUI.ABSPage.Enabled = TTUI.ABInst.Enabled = true;
            Viewer.Page = null;
            TextCursor.Reset();
            StatusBar.Pages = Binder.Count;
            StatusBar.CRCTree = Binder.CRCTree;
            if (Binder.Count > 0)
                AddressBar.Reset();
        }

        public void Open(string sFile)
        {
            var bLoad = new TTCRCBinder();
            bLoad.Load(sFile);
            if (bLoad.Count == 0)
            {
                if (File.Exists(sFile))
                    MessageBox.Show("The file holds no teletext pages.", "Unable To Open File",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Bind(bLoad);
            FileMgr.New();
            FileMgr.File = sFile;
            ActiveControl = PBViewer;
        }

        public void OpenFileDialog()
        {
            using (var dOpen = new System.Windows.Forms.OpenFileDialog { Filter = Filter })
                if (dOpen.ShowDialog(this) == DialogResult.OK)
                    Open(dOpen.FileName);
        }

        private const string Filter = "Teletext captures (*.t42)|*.t42|All files (*.*)|*.*";

        public void SaveFile()
        {
            if (Binder == null)
                return;
            if (!FileMgr.FileIsOpen)
                SaveFileAs();
            else if (Binder.Save(FileMgr.File))
                FileMgr.Modified = false;
        }

        private void SaveFileAs()
        {
            if (Binder == null)
                return;
            using (var dSave = new SaveFileDialog { Filter = Filter, DefaultExt = "t42" })
                if (dSave.ShowDialog(this) == DialogResult.OK && Binder.Save(dSave.FileName))
                {
                    FileMgr.ChangeFile(dSave.FileName);
                    FileMgr.Modified = false;
                }
        }

        private void NewFile()
        {
            Bind(new TTCRCBinder());
            FileMgr.New();
        }

        private void CloseFile()
        {
            AddressBar.Clear();
            Binder = null;
            Viewer.Page = null;
            TextCursor.Reset();
            StatusBar.Pages = 0;
            StatusBar.CRCTree = new TTCRCBinder().CRCTree;
            FileMgr.Close();
        }
        #endregion

        #region Page commands
        // The Renumber dialog: idOut takes the address only on OK.
        private bool AskAddress(TTMPS idIn, TTMPS idOut)
        {
            using (var fAsk = new Renumber(idIn, idOut))
                return fAsk.ShowDialog(this) == DialogResult.OK;
        }

        public void NewPage()
        {
            if (Binder == null)
                NewFile();
            var newID = new TTMPS();
            if (AskAddress(Viewer.Blank ? new TTMPS() : Viewer.Page.ID, newID))
                NewPage(newID);
        }

        public void NewPage(TTMPS idIn)
        {
            Binder.New(idIn);
            StatusBar.Pages = Binder.Count;
            AddressBar.GoToLast(idIn);
            FileMgr.Modified = true;
        }

        public void RenumberPage()
        {
            var newID = new TTMPS();
            if (AskAddress(Viewer.Page.ID, newID))
                RenumberPage(newID);
        }

        public void RenumberPage(TTMPS newID)
        {
            Binder.Renumber(Viewer.Page, newID);
            AddressBar.GoToLast(newID);
            FileMgr.Modified = true;
        }

        public void DeleteLine()
        {
            Viewer.Page.Data.Remove(StatusBar.Y);
            Viewer.Refresh();
            FileMgr.Modified = true;
        }
        #endregion

        #region Side panel
        private void CFlags_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (Viewer.Blank)
                return;
            Viewer.Page.Control[e.Index + 3] = e.NewValue == CheckState.Checked;
            Viewer.Page.RewriteHeader();
            FileMgr.Modified = true;
        }

        // The viewer selects the shown page's language, which matches it and so changes nothing.
        private void CLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Viewer.Blank || TTUI.CLang.SelectedIndex < 0 || (Lang)TTUI.CLang.SelectedIndex == Viewer.Page.Language)
                return;
            Viewer.Page.SetLanguage((Lang)TTUI.CLang.SelectedIndex);
            Viewer.Refresh();
            FileMgr.Modified = true;
        }

        // A box that does not hold one to iDigits hex digits turns red.
        private static bool Hex(TextBox tbIn, int iDigits, out int iOut)
        {
            bool bOK = TTValidate.Hex(tbIn.Text, iDigits, out iOut);
            tbIn.BackColor = bOK ? SystemColors.Window : Color.Red;
            return bOK;
        }

        private void SetChar_Click(object sender, EventArgs e)
        {
            if (Hex(TTUI.TBChar, 2, out int iChar))
                TextCursor.Set((byte)iChar);
        }

        private void SetCRC_Click(object sender, EventArgs e)
        {
            if (!Hex(TTUI.TBCRC, 4, out int iCRC) || Viewer.Blank)
                return;
            Viewer.Page.CRC = (ushort)iCRC;
            Viewer.PopulateFastText();
            StatusBar.UpdateCRC();
            FileMgr.Modified = true;
        }

        private void EditFastText_Click(object sender, EventArgs e)
        {
            if (Viewer.Blank)
                return;
            var ftOut = new TTFastText();
            byte[] bDCLC = Viewer.Page.Data.DCLC;
            using (var fEdit = new FTEditor(Viewer.Page.FastText, ftOut, bDCLC))
                if (fEdit.ShowDialog(this) == DialogResult.OK)
                    SetFastText(ftOut, bDCLC);
        }

        // Writes the FastText editor's links and codes to the shown page's packet 27.
        public void SetFastText(TTFastText ftIn, byte[] bDCLC)
        {
            Viewer.Page.SetFastText(ftIn, bDCLC);
            Viewer.Refresh();
            FileMgr.Modified = true;
        }
        #endregion

        #region Keys and mouse
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            TextCursor.CTRL(e);
            // A key that CTRL took (Ctrl++ and Ctrl+- among them) is not typed as well.
            e.SuppressKeyPress = e.Handled;
            TextCursor.Command(e.KeyCode);
        }

        // The cursor box sits on the viewer, so its events are moved to the viewer's co-ordinates.
        private static MouseEventArgs ViewerArgs(object sender, MouseEventArgs e)
        {
            return sender == TTUI.Cursor
                ? new MouseEventArgs(e.Button, e.Clicks, e.X + TTUI.Cursor.Left, e.Y + TTUI.Cursor.Top, e.Delta)
                : e;
        }

        private void Viewer_MouseMove(object sender, MouseEventArgs e)
        {
            TextCursor.HoverXY(ViewerArgs(sender, e));
        }

        private void Viewer_MouseDown(object sender, MouseEventArgs e)
        {
            // The viewer takes the focus from the side panel, so that the keys reach the cursor.
            PBViewer.Focus();
            MouseEventArgs mXY = ViewerArgs(sender, e);
            TextCursor.ClickXY(mXY);
            if (e.Button == MouseButtons.Right && !Viewer.Blank)
            {
                TextCursor.Menu();
                TTUI.RClick.Show(PBViewer, mXY.Location);
            }
        }

        private void RClick_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            TextCursor.Set(byte.Parse(e.ClickedItem.Text, NumberStyles.HexNumber));
        }
        #endregion

        #region Controls
        private static ToolStripMenuItem Item(string sText, EventHandler eClick, string sKeys = null)
        {
            return new ToolStripMenuItem(sText, null, eClick) { ShortcutKeyDisplayString = sKeys };
        }

        private static ToolStripComboBox Combo(string sName, int iWidth)
        {
            return new ToolStripComboBox(sName)
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                AutoSize = false,
                Width = iWidth,
                ToolTipText = sName
            };
        }

        private static ToolStripStatusLabel Label(string sText)
        {
            return new ToolStripStatusLabel(sText) { BorderSides = ToolStripStatusLabelBorderSides.Right };
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            // Address bar
            TTUI.ABMag = Combo("Magazine", 40);
            TTUI.ABPage = Combo("Page", 48);
            TTUI.ABSPage = Combo("Subpage", 60);
            TTUI.ABInst = Combo("Instance", 60);
            TTUI.ABBack = new ToolStripButton("< Back");
            TTUI.ABNext = new ToolStripButton("Next >");
            TTUI.ABMagSIC = (sender, e) => AddressBar.Mag = TTUI.ABMag.SelectedIndex;
            TTUI.ABPageSIC = (sender, e) => AddressBar.Page = TTUI.ABPage.SelectedIndex;
            TTUI.ABSPageSIC = (sender, e) => AddressBar.SubPage = TTUI.ABSPage.SelectedIndex;
            TTUI.ABInstSIC = (sender, e) => AddressBar.Instance = TTUI.ABInst.SelectedIndex;
            TTUI.ABBack.Click += (sender, e) => AddressBar.Back();
            TTUI.ABNext.Click += (sender, e) => AddressBar.Next();
            var tsAddress = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tsAddress.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripLabel("Page"), TTUI.ABMag, TTUI.ABPage, new ToolStripLabel("/"), TTUI.ABSPage,
                new ToolStripLabel("#"), TTUI.ABInst, TTUI.ABBack, TTUI.ABNext
            });

            // Menus
            TTUI.MSRCopy = Item("Copy Row", (sender, e) => TextCursor.IntCopy());
            TTUI.MSRPaste = Item("Paste Row", (sender, e) => TextCursor.IntPaste());
            TTUI.M27Copy = Item("Copy X/27", (sender, e) => TextCursor.IntCopy27());
            TTUI.M27Paste = Item("Paste X/27", (sender, e) => TextCursor.IntPaste27());
            TTUI.MCFCopy = Item("Copy Flags", (sender, e) => TextCursor.CFlagCopy());
            TTUI.MCFPaste = Item("Paste Flags", (sender, e) => TextCursor.CFlagPaste());
            TTUI.MSRPaste.Enabled = TTUI.M27Paste.Enabled = TTUI.MCFPaste.Enabled = false;
            var msMain = new MenuStrip();
            msMain.Items.Add(new ToolStripMenuItem("&File", null,
                Item("&New", (sender, e) => { NewFile(); NewPage(); }),
                Item("&Open...", (sender, e) => OpenFileDialog(), "Ctrl+O"),
                Item("&Save", (sender, e) => SaveFile(), "Ctrl+S"),
                Item("Save &As...", (sender, e) => SaveFileAs()),
                Item("&Close", (sender, e) => CloseFile()),
                new ToolStripSeparator(),
                Item("E&xit", (sender, e) => Close())));
            msMain.Items.Add(new ToolStripMenuItem("&Edit", null,
                TTUI.MSRCopy, TTUI.MSRPaste, new ToolStripSeparator(),
                TTUI.M27Copy, TTUI.M27Paste, new ToolStripSeparator(),
                TTUI.MCFCopy, TTUI.MCFPaste));
            MainMenuStrip = msMain;

            // Status bar
            TTUI.SBPages = Label("Pages: 0");
            TTUI.SBX = Label("X: 00");
            TTUI.SBY = Label("Y: 00");
            TTUI.SBData = Label("Data: 00");
            TTUI.SBMessage = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            TTUI.SBCRCsLoaded = Label("CRCs: 0");
            TTUI.SBPageCRC = Label("CRC: ----");
            TTUI.SBCalcCRC = new ToolStripStatusLabel("Calc: ----");
            TTUI.SBTree = new ContextMenuStrip();
            MouseEventHandler mTree = (sender, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    TTUI.SBTree.Show(MousePosition);
            };
            TTUI.SBPageCRC.MouseUp += mTree;
            TTUI.SBCalcCRC.MouseUp += mTree;
            var ssMain = new StatusStrip();
            ssMain.Items.AddRange(new ToolStripItem[]
            {
                TTUI.SBPages, TTUI.SBX, TTUI.SBY, TTUI.SBData, TTUI.SBMessage, TTUI.SBCRCsLoaded, TTUI.SBPageCRC,
                TTUI.SBCalcCRC
            });

            // Viewer, with the cursor box on it
            PBViewer = new ViewerBox { Location = new Point(4, 4), Size = new Size(480, 300), BackColor = Color.Black };
            TTUI.Cursor = new PictureBox { Size = new Size(12, 12), Visible = false };
            PBViewer.Controls.Add(TTUI.Cursor);
            TTUI.RClick = new ContextMenuStrip();
            TTUI.RClick.ItemClicked += RClick_ItemClicked;
            foreach (Control cMouse in new Control[] { PBViewer, TTUI.Cursor })
            {
                cMouse.MouseMove += Viewer_MouseMove;
                cMouse.MouseDown += Viewer_MouseDown;
            }

            // Side panel
            var pSide = new Panel { Location = new Point(490, 4), Size = new Size(174, 420) };
            int iTop = 0;
            void Place(Control cIn, int iLeft = 0, bool bNextRow = true)
            {
                cIn.Location = new Point(iLeft, iTop);
                pSide.Controls.Add(cIn);
                if (bNextRow)
                    iTop += cIn.Height + 4;
            }
            void Divide()
            {
                Place(new DividingLine());
            }
            // A hex box with its Set button, MSet[iSet].
            TextBox HexRow(string sLabel, int iDigits, int iSet, EventHandler eSet)
            {
                Place(new Label { Text = sLabel, AutoSize = true });
                var tbHex = new TextBox { Width = 100, MaxLength = iDigits };
                TTUI.MSet[iSet] = new Button { Text = "Set", Width = 70, Height = 22 };
                TTUI.MSet[iSet].Click += eSet;
                Place(tbHex, 0, false);
                Place(TTUI.MSet[iSet], 104);
                Divide();
                return tbHex;
            }

            TTUI.CFlags = new CheckedListBox { Width = 174, Height = 124, CheckOnClick = true, IntegralHeight = false };
            TTUI.CFlags.Items.AddRange(new object[]
            {
                "Erase Page", "Newsflash", "Subtitle", "Suppress Header", "Update Indicator",
                "Interrupted Sequence", "Inhibit Display", "Magazine Serial"
            });
            TTUI.CFlagsIC = CFlags_ItemCheck;
            TTUI.CFlags.ItemCheck += TTUI.CFlagsIC;
            Place(TTUI.CFlags);
            Divide();
            TTUI.CLang = new ComboBox { Width = 174, DropDownStyle = ComboBoxStyle.DropDownList };
            TTUI.CLang.Items.AddRange(Enum.GetNames(typeof(Lang)));
            TTUI.CLang.SelectedIndexChanged += CLang_SelectedIndexChanged;
            Place(TTUI.CLang);
            Divide();
            TTUI.TBChar = HexRow("Character", 2, 0, SetChar_Click);
            TTUI.TBCRC = HexRow("CRC", 4, 1, SetCRC_Click);
            Place(new Label { Text = "FastText", AutoSize = true });
            Color[] cLinks = { Color.Red, Color.Lime, Color.Yellow, Color.Cyan, Color.WhiteSmoke, Color.Gainsboro };
            for (int i = 0; i < 6; i++)
            {
                TTUI.FTPage[i] = new TextBox { Width = 60, ReadOnly = true, BackColor = cLinks[i] };
                TTUI.FTSPage[i] = new TextBox { Width = 110, ReadOnly = true };
                Place(TTUI.FTPage[i], 0, false);
                Place(TTUI.FTSPage[i], 64);
            }
            TTUI.MSet[2] = new Button { Text = "Edit...", Width = 174, Height = 22 };
            TTUI.MSet[2].Click += EditFastText_Click;
            Place(TTUI.MSet[2]);
            pSide.Height = iTop;

            var pMain = new Panel { Dock = DockStyle.Fill };
            pMain.Controls.Add(PBViewer);
            pMain.Controls.Add(pSide);

            Controls.Add(pMain);
            Controls.Add(ssMain);
            Controls.Add(tsAddress);
            Controls.Add(msMain);
            ClientSize = new Size(670, Math.Max(iTop, 304) + 8 + msMain.PreferredSize.Height +
                                      tsAddress.PreferredSize.Height + ssMain.PreferredSize.Height);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            KeyDown += Main_KeyDown;
            KeyPress += (sender, e) => TextCursor.Input(e);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}

/*
 * Shows one page in a 40 x 25 grid of 12 x 12 pixel cells and fills the side panel from it. Each
 * row's level 1 spacing attributes are worked into a TTCell per cell, and each glyph is copied
 * from its sheet of TTG.bCS in the cell's colours. The cursor box shows its cell inverted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public class TTViewer
    {
        private const int Cols = 40, Rows = 25, Cell = 12;
        private static readonly Color[] Colours =
        {
            Color.Black, Color.Red, Color.Lime, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White
        };
        private static int[] _Sheet;
        private static int _SheetWidth;

        private readonly PictureBox _Box;
        private readonly TTStatusBar StatusBar;
        private readonly Bitmap _Image = new Bitmap(Cols * Cell, Rows * Cell, PixelFormat.Format32bppArgb);
        private readonly int[] _Frame = new int[Cols * Cell * Rows * Cell];
        private TTPage _Page;

        public TTViewer(PictureBox pbIn, TTStatusBar sbIn)
        {
            _Box = pbIn;
            StatusBar = sbIn;
            _Box.Image = _Image;
            TTUI.Cursor.LocationChanged += (sender, e) => DrawCursor();
            if (_Sheet == null)
                _Sheet = Pixels(TTG.bCS, out _SheetWidth);
            Draw();
        }

        public bool Blank => _Page == null;

        public TTPage Page
        {
            get => _Page;
            set
            {
                _Page = value;
                Draw();
                PopulateFlags();
                TTUI.CLang.SelectedIndex = Blank ? -1 : (int)_Page.Language;
                TTUI.TBCRC.Text = Blank ? "" : _Page.CRC.ToString("X4");
                TTUI.TBCRC.BackColor = SystemColors.Window;
                PopulateFastText();
                TTUI.M27Copy.Enabled = TTUI.MCFCopy.Enabled = !Blank;
                if (Blank)
                    TTUI.M27Paste.Enabled = TTUI.MCFPaste.Enabled = false;
                StatusBar.Page = _Page;
            }
        }

        /// <summary>
        /// Draws the page again after an edit, fills the FastText rows again and updates the
        /// calculated CRC.
        /// </summary>
        public void Refresh()
        {
            Draw();
            if (!Blank)
                TTUI.CLang.SelectedIndex = (int)_Page.Language;
            PopulateFastText();
            StatusBar.UpdateCRC();
        }

        public void PopulateFlags()
        {
            TTUI.CFlags.ItemCheck -= TTUI.CFlagsIC;
            for (int i = 0; i < TTUI.CFlags.Items.Count; i++)
                TTUI.CFlags.SetItemChecked(i, !Blank && _Page.Control[i + 3]);
            TTUI.CFlags.ItemCheck += TTUI.CFlagsIC;
        }

        public void PopulateFastText()
        {
            for (int i = 0; i < 6; i++)
            {
                TTMPS tLink = Blank ? null : _Page.FastText.Link[i];
                TTUI.FTPage[i].Text = tLink == null ? "" : tLink.Mag.ToString("X1") + tLink.Page.ToString("X2");
                TTUI.FTSPage[i].Text = tLink == null ? "" : tLink.SubPage.ToString("X4");
            }
        }

        #region CRC search
        /// <summary>
        /// The single-character changes that make the calculated CRC equal the page's CRC: X is the
        /// column, Y the row and Value the character.
        /// </summary>
        public List<TTXYD> BruteMatches()
        {
            var lOut = new List<TTXYD>();
            foreach (List<byte> lMatch in _Page.Brute())
                if (lMatch[0] != _Page.Data.Get(lMatch[2], lMatch[1]))
                    lOut.Add(new TTXYD { Value = lMatch[0], Y = lMatch[1], X = lMatch[2] });
            lOut.Sort((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
            return lOut;
        }

        public void Brute()
        {
            string sOut;
            Cursor.Current = Cursors.WaitCursor;
            if (_Page.CRC == _Page.CalcCRC)
                sOut = "The page's CRC already matches its contents.";
            else
            {
                List<TTXYD> lMatch = BruteMatches();
                sOut = lMatch.Count == 0 ? "No single-character change matches the page's CRC." : "";
                foreach (TTXYD xyd in lMatch)
                    sOut += string.Format("Row {0}, Column {1}: '{2}' ({3:X2})\n", xyd.Y, xyd.X, (char)xyd.Value, xyd.Value);
            }
            Cursor.Current = Cursors.Default;
            MessageBox.Show(sOut, "CRC Search", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region Drawing
        private static int[] Pixels(Bitmap bIn, out int iWidth)
        {
            iWidth = bIn.Width;
            var iOut = new int[bIn.Width * bIn.Height];
            BitmapData bd = bIn.LockBits(new Rectangle(0, 0, bIn.Width, bIn.Height), ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);
            Marshal.Copy(bd.Scan0, iOut, 0, iOut.Length);
            bIn.UnlockBits(bd);
            return iOut;
        }

        /// <summary>
        /// Works a row's spacing attributes into one cell each. Set-at attributes take effect in
        /// their own cell, set-after ones from the next; a control cell shows a space, or the held
        /// mosaic while Hold is on.
        /// </summary>
        private TTCell[] Attributes(byte yRow, byte[] bCodes)
        {
            var cOut = new TTCell[Cols];
            int iFore = 7, iBack = 0;
            bool bMosaic = false, bSeparated = false, bHold = false, bDouble = false, bFlash = false, bConceal = false;
            byte bHeld = 0x20;
            bool bHeldSeparated = false;
            for (byte x = 0; x < Cols; x++)
            {
                byte b = yRow == 0 && x < 8 ? (byte)0x20 : _Page.Data.Get(x, yRow);
                switch (b)
                {
                case 0x09: bFlash = false; break;
                case 0x0C: if (bDouble) bHeld = 0x20; bDouble = false; break;
                case 0x18: bConceal = true; break;
                case 0x19: bSeparated = false; break;
                case 0x1A: bSeparated = true; break;
                case 0x1C: iBack = 0; break;
                case 0x1D: iBack = iFore; break;
                case 0x1E: bHold = true; break;
                }
                if (bMosaic && (b & 0x20) == 0x20)
                {
                    bHeld = b;
                    bHeldSeparated = bSeparated;
                }
                bool bShowHeld = b < 0x20 && bMosaic && bHold;
                bCodes[x] = b >= 0x20 ? b : bShowHeld ? bHeld : (byte)0x20;
                cOut[x] = new TTCell
                {
                    Colours = new TTCell.TTCellColour { Text = Colours[iFore], Back = Colours[iBack] },
                    Double = new TTCell.TTCellDouble { Height = bDouble },
                    Graphics = new TTCell.TTGraphics
                    {
                        On = bMosaic,
                        Seperated = bShowHeld ? bHeldSeparated : bSeparated,
                        Mosaic = new TTCell.TTMosaic { Hold = bHold, Seperated = bHeldSeparated, LastChar = bHeld }
                    },
                    Blink = bFlash,
                    Conceal = bConceal
                };
                if (b < 0x08)
                {
                    if (bMosaic) bHeld = 0x20;
                    iFore = b; bMosaic = false; bConceal = false;
                }
                else if (b >= 0x10 && b < 0x18)
                {
                    iFore = b - 0x10; bMosaic = true; bConceal = false;
                }
                else if (b == 0x08) bFlash = true;
                else if (b == 0x0D) { if (!bDouble) bHeld = 0x20; bDouble = true; }
                else if (b == 0x1F) bHold = false;
            }
            return cOut;
        }

        private void Draw()
        {
            var bCodes = new byte[Cols];
            var bAbove = new byte[Cols];
            TTCell[] cAbove = null;
            for (byte y = 0; y < Rows; y++)
            {
                if (Blank)
                {
                    for (int x = 0; x < Cols; x++)
                        DrawCell(x, y, 0x20, 0, Color.Black, Color.Black);
                    continue;
                }
                // The row under one with double height shows the lower halves of that row instead.
                bool bLower = cAbove != null && Array.Exists(cAbove, c => c.Double.Height);
                TTCell[] cRow = bLower ? cAbove : Attributes(y, bCodes);
                for (int x = 0; x < Cols; x++)
                {
                    TTCell c = cRow[x];
                    byte b = bLower ? bAbove[x] : bCodes[x];
                    if (bLower && !c.Double.Height)
                        b = 0x20;
                    int iSheet = TTSettings.Graphics && c.Graphics.On && (b & 0x20) == 0x20
                        ? c.Graphics.Seperated ? (int)TTG.Sheets.GS : (int)TTG.Sheets.GC
                        : (int)TTG.Sheets.Tx;
                    if (c.Double.Height)
                        iSheet += bLower ? TTG.Sheets.DTxL - TTG.Sheets.Tx : TTG.Sheets.DTxU - TTG.Sheets.Tx;
                    DrawCell(x, y, b, iSheet, c.Colours.Text, c.Colours.Back);
                }
                // Double height works on rows 1 to 22 only, and never twice in a row.
                cAbove = !bLower && y >= 1 && y <= 22 ? cRow : null;
                Array.Copy(bCodes, bAbove, Cols);
            }
            BitmapData bd = _Image.LockBits(new Rectangle(0, 0, _Image.Width, _Image.Height), ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);
            Marshal.Copy(_Frame, 0, bd.Scan0, _Frame.Length);
            _Image.UnlockBits(bd);
            _Box.Invalidate();
            DrawCursor();
        }

        private void DrawCell(int x, int y, byte bCode, int iSheet, Color cText, Color cBack)
        {
            int iText = cText.ToArgb(), iBack = cBack.ToArgb();
            int iSrc = iSheet * Cell * _SheetWidth + (bCode - 0x20) * Cell;
            int iDst = y * Cell * Cols * Cell + x * Cell;
            for (int j = 0; j < Cell; j++)
                for (int i = 0; i < Cell; i++)
                {
                    int p = _Sheet[iSrc + j * _SheetWidth + i];
                    // A glyph pixel is an opaque, light one.
                    bool bOn = (p >> 24 & 0xFF) >= 0x80 && (p & 0x808080) != 0;
                    _Frame[iDst + j * Cols * Cell + i] = bOn ? iText : iBack;
                }
        }

        private void DrawCursor()
        {
            var bCursor = new Bitmap(Cell, Cell);
            Point pAt = TTUI.Cursor.Location;
            for (int j = 0; j < Cell; j++)
                for (int i = 0; i < Cell; i++)
                {
                    int x = pAt.X + i, y = pAt.Y + j;
                    int p = x < Cols * Cell && y < Rows * Cell ? _Frame[y * Cols * Cell + x] : 0;
                    bCursor.SetPixel(i, j, Color.FromArgb(p ^ 0x00FFFFFF | unchecked((int)0xFF000000)));
                }
            Image iOld = TTUI.Cursor.Image;
            TTUI.Cursor.Image = bCursor;
            iOld?.Dispose();
        }
        #endregion
    }
}
